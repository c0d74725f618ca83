using System;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices; // for setting GUID for the component

namespace Resources
{
	[Guid("2650D0DB-EF26-4e12-9CFA-726D1C6E25B0")]
	public class clsProperCaser
	{
		/// <summary>
		/// These three arrays are built lazily and shared by every instance using defaults.
		/// Changing an element through the public properties changes them for all instances.
		/// </summary>
		private static string[] lowerCaseWords_Default = null;
		private static string[] upperCasePrefixes_Default = null;
		private static string[] fixedCaseWords_Default = null;

		private static string[] DefaultLCW
		{
			get
			{
				if (lowerCaseWords_Default == null)
					lowerCaseWords_Default = new string[]{"of","the","and","or","a","an","von","'s"};

				return lowerCaseWords_Default;
			}
		}

		private static string[] DefaultUCP
		{
			get
			{
				// Compared case-sensitively after the first letter is raised, so each prefix must
				// be a capital letter followed by lower case, as in "Mc".
				if (upperCasePrefixes_Default == null)
					upperCasePrefixes_Default = new string[]{"Mc","O'","Mac"};

				return upperCasePrefixes_Default;
			}
		}
		private static string[] DefaultFCW
		{
			get
			{
				if (fixedCaseWords_Default == null)
					fixedCaseWords_Default = new string[]{
															"3M",
															"AA",
															"AAV",
															"AB",
															"ABB",
															"AC",
															"ACC",
															"ACMA",
															"ACP",
															"ADO",
															"ADT",
															"AG",
															"AGM",
															"AGR",
															"AKL",
															"AKZO",
															"AM",
															"AMI",
															"AMP",
															"ANZ",
															"API",
															"APS",
															"ASB",
															"ATS",
															"BASF",
															"BBDO",
															"BM",
															"BNZ",
															"BMH",
															"BP",
															"BRC",
															"BRP",
															"BTI",
															"CBS",
															"CCH",
															"CCS",
															"CDP",
															"CKM",
															"CNC",
															"CRL",
															"CYPFS",
															"DAC",
															"DDB",
															"DF",
															"DHL",
															"DIC",
															"DKS",
															"DNA",
															"DPA",
															"DPS",
															"DS",
															"EAP",
															"EBOS",
															"EDS",
															"EMC",
															"EMI",
															"ESR",
															"ETEL",
															"FAB",
															"FADE",
															"FAI",
															"FCX",
															"FM",
															"GB",
															"GEA",
															"GP",
															"GUD",
															"HSBC",
															"HTS",
															"HSA",
															"IAG",
															"ICA",
															"IDA",
															"IGL",
															"IHC",
															"IMS",
															"INX",
															"IRD",
															"ISL",
															"ISS",
															"ITP",
															"JA",
															"KBB",
															"KBL",
															"KDL",
															"KFC",
															"KFPW",
															"KK",
															"KPMG",
															"LMVD",
															"MAF",
															"MBE",
															"MF",
															"MG",
															"MGE",
															"MHz",
															"MQ",
															"MV",
															"NATO",
															"NBNZ",
															"NCI",
															"NCR",
															"NI",
															"NMNZ",
															"NYCO",
															"NYK",
															"NZ",
															"NZDF",
															"NZF",
															"NZI",
															"NZL",
															"NZTBC",
															"NZTS",
															"NZX",
															"OMYA",
															"OGGI",
															"OPSM",
															"PB",
															"PC",
															"PDQ",
															"PPL",
															"PM",
															"PMI",
															"PMP",
															"PO",
															"PR",
															"PSIS",
															"QANTAS",
															"RCL",
															"RPL",
															"RSA",
															"SCA",
															"SE",
															"SGS",
															"SI",
															"SICPA",
															"SMC",
															"SME",
															"SPCA",
															"SRT",
															"STA",
															"T/A",
															"TAB",
															"TNT",
															"TSE",
															"TSS",
															"UBS",
															"UF",
															"UMR",
															"USA",
															"USF",
															"USG",
															"VSA",
															"WCC",
															"WINZ",
															"WLG",
															"WN",
															"YHA",
															"YMCA",
															"YWCA"};

				return fixedCaseWords_Default;
			}
		}

		private string[] lowerCaseWords;
		private string[] fixedCaseWords;
		private string[] upperCasePrefixes;

		public string[] LowerCaseWords 
		{
			get { return lowerCaseWords; }
			set { lowerCaseWords = value; }
		}

		public string[] UpperCasePrefixes
		{
			get { return upperCasePrefixes; }
			set { upperCasePrefixes = value; }
		}

		public string[] FixedCaseWords
		{
			get { return fixedCaseWords; }
			set { fixedCaseWords = value; }
		}


		/// <summary>
		/// With false, all three lists stay null and every word simply gets its first letter
		/// raised.
		/// </summary>
		public clsProperCaser(bool useDefaultExceptions)
		{
			if (useDefaultExceptions)
			{
				lowerCaseWords = DefaultLCW;
				upperCasePrefixes = DefaultUCP;
				fixedCaseWords = DefaultFCW;
			}
		}

		public string ProperCase(string original)
		{
			//if requested string isn't real, return an empty string
			if (original==null || original.Length==0)
				return "";

			// Convert the whole string to lower case. Then look for words with a
			//   regular expression, and call out to HandleSingleWord routine for each match.
			//   A possessive "'s" is a word of its own, so it stays in lower case.

			string working = 
				Regex.Replace(original.ToLower(),"\\b(\\w+|'s)\\b",
				new MatchEvaluator(HandleSingleWord));

			// While we've lower- and upper-cased the words as appropriate, the first character
			//    of the string is often not upper-case.

			return Char.ToUpper(working[0]) + (working.Length>1 ? working.Substring(1) : "");
		}

		private string HandleSingleWord(Match m)
		{
			string s = m.Groups[1].Value;

			// If it's a word that we don't upper-case (eg, "and"), return immediately.
			if (lowerCaseWords != null)
				foreach(string t in lowerCaseWords)
					if (s==t)
						return s;

			// If it's in the fixed-case list (eg, "NCR"), return the word
			//  with the same case as we have in the list. This basically deals with words
			//  that our routine can't deal with well because they don't follow normal
			//  proper-case, and which have different upper and lower case forms, eg, "MHz".
			if (fixedCaseWords != null)
				foreach(string t in fixedCaseWords)
					if (String.Compare(s,t,true)==0)
						return t;

			// Words of length 1 are trivial - just upper case and return them.
			if (s.Length == 1)
				return Char.ToUpper(s[0]).ToString();

			// Upper case the first letter of the word
			s = Char.ToUpper(s[0]) + s.Substring(1);

			// Check for special prefixes which need the next letter upper-cased,
			//   even though they appear in the middle of the string.
			if (upperCasePrefixes != null)
				foreach(string t in upperCasePrefixes)
					if (s.StartsWith(t) && s.Length>t.Length)
						return s.Substring(0,t.Length) + Char.ToUpper(s[t.Length]) +
							(s.Length>t.Length+1 ? s.Substring(t.Length+1) : "");

			// None of our rules triggered - just return the word with it's first letter upper-cased.
			return s;
		}

		// a very easy to use shortcut.
		public static string ProperCaseWithDefaults(string s)
		{
			return (new clsProperCaser(true)).ProperCase(s);
		}

	}
}
