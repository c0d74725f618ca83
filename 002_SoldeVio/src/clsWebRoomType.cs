using System;
using System.Collections;

namespace SoldeVio
{
	/// <summary>
	/// A room type sold on the web and the ZENLETRA room type ids it maps to. Group 2 is used
	/// by interconnecting rooms only.
	/// </summary>
	public class clsWebRoomType
	{
		public string webRoomTypeName;
		public int IsInterConnecting;
		public ArrayList ZenletraRoomTypesMappedToGroup1 = new ArrayList();
		public ArrayList ZenletraRoomTypesMappedToGroup2 = new ArrayList();
	}
}
