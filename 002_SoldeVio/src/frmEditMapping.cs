/*
 * Lets the user map one web room type to two ordered groups of room type ids, working on the
 * clsSetting passed in and shared with the caller. Load fills the combo with web room types and
 * the list with room types shown as "id: name (code)". Picking a web room type loads its two
 * stored groups into the two list boxes. Add, move and remove change only those list boxes and set
 * unsavedChange. Save turns each list entry back into an id through GetIdFromRoomTypeName, writes
 * the groups into the selected clsWebRoomType and saves the setting, so the "id:" prefix is the
 * only link between list text and stored ids.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace SoldeVio
{
	public class frmEditMapping : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button butClose;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.CheckBox chkInterconnecting;
		private System.Windows.Forms.ListBox lstSecondZenletraRooms;
		private System.Windows.Forms.ListBox lstFirstZenletraRooms;
		private System.Windows.Forms.ComboBox cmbWebRoomTypes;
		private System.Windows.Forms.ListBox lstZenletraRoomTypes;
		private System.Windows.Forms.Button butAddToList2;
		private System.Windows.Forms.Button butAddToList1;
		private System.Windows.Forms.Button butUpList1;
		private System.Windows.Forms.Button butUpList2;
		private System.Windows.Forms.Button butDownList2;
		private System.Windows.Forms.Button butDownList1;
		private System.Windows.Forms.Button butRemove2;
		private System.Windows.Forms.Button butRemove1;
		private System.Windows.Forms.Button butSave;
		/// <summary>
		/// Shared with the caller: Save writes straight into its theseWebRoomTypes entries, and the
		/// constructor hooks its LogThis event.
		/// </summary>
		public clsSetting thisSetting;
		/// <summary>
		/// Set by every edit and by toggling the checkbox. Cleared when a web room type is loaded
		/// or saved, and checked before switching type or closing.
		/// </summary>
		public bool unsavedChange;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Index into both cmbWebRoomTypes and theseWebRoomTypes, which share the same order
		/// because Load adds them in sequence. -1 means nothing is loaded, and Save then does
		/// nothing.
		/// </summary>
		public int thisSeletedWebRoomTypeIndex = -1;
		/// <summary>
		/// Set only when the user answers Yes after a save, and never reset here. It is left for
		/// the code that showed the form to read.
		/// </summary>
		public bool reopenEditMappingDialogue;

		public frmEditMapping(clsSetting importedSetting)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			thisSetting = importedSetting;
			// Each LogThis entry raised by the setting arrives in addToLog, which hands it
			// straight back to thisSetting.logIt.
			thisSetting.LogThis += new clsSetting.DelLogThis(addToLog);

		}

		public void addToLog(DateTime entryDate, string userTitle, string userDescription, string functionName, string nonPublicText)
		{
			thisSetting.logIt(entryDate, userTitle, userDescription, functionName, nonPublicText);
		}

		/// <summary>
		/// clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources =
                new System.Resources.ResourceManager(typeof(frmEditMapping));
            this.butClose = new System.Windows.Forms.Button();
            this.butSave = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.butRemove2 = new System.Windows.Forms.Button();
            this.butRemove1 = new System.Windows.Forms.Button();
            this.butAddToList2 = new System.Windows.Forms.Button();
            this.butAddToList1 = new System.Windows.Forms.Button();
            this.chkInterconnecting = new System.Windows.Forms.CheckBox();
            this.lstZenletraRoomTypes = new System.Windows.Forms.ListBox();
            this.lstSecondZenletraRooms = new System.Windows.Forms.ListBox();
            this.lstFirstZenletraRooms = new System.Windows.Forms.ListBox();
            this.cmbWebRoomTypes = new System.Windows.Forms.ComboBox();
            this.butDownList2 = new System.Windows.Forms.Button();
            this.butDownList1 = new System.Windows.Forms.Button();
            this.butUpList1 = new System.Windows.Forms.Button();
            this.butUpList2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // butClose
            // 
            this.butClose.Location = new System.Drawing.Point(286, 456);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(100, 34);
            this.butClose.TabIndex = 383;
            this.butClose.Text = "&Close";
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // butSave
            // 
            this.butSave.Enabled = false;
            this.butSave.Location = new System.Drawing.Point(86, 456);
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(100, 34);
            this.butSave.TabIndex = 376;
            this.butSave.Text = "&Save";
            this.butSave.Click += new System.EventHandler(this.butSave_Click);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(16, 8);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(136, 21);
            this.label12.TabIndex = 375;
            this.label12.Text = "Select Web Room Type:";
            // 
            // butRemove2
            // 
            this.butRemove2.Enabled = false;
            this.butRemove2.Location = new System.Drawing.Point(240, 424);
            this.butRemove2.Name = "butRemove2";
            this.butRemove2.Size = new System.Drawing.Size(192, 24);
            this.butRemove2.TabIndex = 374;
            this.butRemove2.Text = "Remove &Selected";
            this.butRemove2.Click += new System.EventHandler(this.butRemove2_Click);
            // 
            // butRemove1
            // 
            this.butRemove1.Enabled = false;
            this.butRemove1.Location = new System.Drawing.Point(40, 424);
            this.butRemove1.Name = "butRemove1";
            this.butRemove1.Size = new System.Drawing.Size(192, 24);
            this.butRemove1.TabIndex = 373;
            this.butRemove1.Text = "&Remove Selected ";
            this.butRemove1.Click += new System.EventHandler(this.butRemove1_Click);
            // 
            // butAddToList2
            // 
            this.butAddToList2.Enabled = false;
            this.butAddToList2.Image = ((System.Drawing.Image)(resources.GetObject("butAddToList2.Image")));
            this.butAddToList2.Location = new System.Drawing.Point(327, 264);
            this.butAddToList2.Name = "butAddToList2";
            this.butAddToList2.Size = new System.Drawing.Size(26, 28);
            this.butAddToList2.TabIndex = 372;
            this.butAddToList2.Click += new System.EventHandler(this.butAddToList2_Click);
            // 
            // butAddToList1
            // 
            this.butAddToList1.Enabled = false;
            this.butAddToList1.Image = ((System.Drawing.Image)(resources.GetObject("butAddToList1.Image")));
            this.butAddToList1.Location = new System.Drawing.Point(115, 264);
            this.butAddToList1.Name = "butAddToList1";
            this.butAddToList1.Size = new System.Drawing.Size(26, 28);
            this.butAddToList1.TabIndex = 371;
            this.butAddToList1.Click += new System.EventHandler(this.butAddToList1_Click);
            // 
            // chkInterconnecting
            // 
            this.chkInterconnecting.Enabled = false;
            this.chkInterconnecting.Location = new System.Drawing.Point(16, 32);
            this.chkInterconnecting.Name = "chkInterconnecting";
            this.chkInterconnecting.Size = new System.Drawing.Size(328, 16);
            this.chkInterconnecting.TabIndex = 370;
            this.chkInterconnecting.Text = "This Web Room Type consists of Interconnecting Rooms";
            this.chkInterconnecting.CheckedChanged += new System.EventHandler(this.chkInterconnecting_CheckedChanged);
            // 
            // lstZenletraRoomTypes
            // 
            this.lstZenletraRoomTypes.Enabled = false;
            this.lstZenletraRoomTypes.Location = new System.Drawing.Point(16, 56);
            this.lstZenletraRoomTypes.Name = "lstZenletraRoomTypes";
            this.lstZenletraRoomTypes.Size = new System.Drawing.Size(440, 199);
            this.lstZenletraRoomTypes.TabIndex = 369;
            this.lstZenletraRoomTypes.DoubleClick += new System.EventHandler(this.lstZenletraRoomTypes_DoubleClick);
            // 
            // lstSecondZenletraRooms
            // 
            this.lstSecondZenletraRooms.Enabled = false;
            this.lstSecondZenletraRooms.Location = new System.Drawing.Point(240, 304);
            this.lstSecondZenletraRooms.Name = "lstSecondZenletraRooms";
            this.lstSecondZenletraRooms.Size = new System.Drawing.Size(192, 108);
            this.lstSecondZenletraRooms.TabIndex = 368;
            // 
            // lstFirstZenletraRooms
            // 
            this.lstFirstZenletraRooms.Enabled = false;
            this.lstFirstZenletraRooms.Location = new System.Drawing.Point(40, 304);
            this.lstFirstZenletraRooms.Name = "lstFirstZenletraRooms";
            this.lstFirstZenletraRooms.Size = new System.Drawing.Size(192, 108);
            this.lstFirstZenletraRooms.TabIndex = 367;
            // 
            // cmbWebRoomTypes
            // 
            this.cmbWebRoomTypes.Location = new System.Drawing.Point(152, 8);
            this.cmbWebRoomTypes.Name = "cmbWebRoomTypes";
            this.cmbWebRoomTypes.Size = new System.Drawing.Size(304, 21);
            this.cmbWebRoomTypes.TabIndex = 366;
            this.cmbWebRoomTypes.Text = "comboBox1";
            this.cmbWebRoomTypes.SelectedIndexChanged += new System.EventHandler(this.cmbWebRoomTypes_SelectedIndexChanged);
            // 
            // butDownList2
            // 
            this.butDownList2.Enabled = false;
            this.butDownList2.Image = ((System.Drawing.Image)(resources.GetObject("butDownList2.Image")));
            this.butDownList2.Location = new System.Drawing.Point(438, 376);
            this.butDownList2.Name = "butDownList2";
            this.butDownList2.Size = new System.Drawing.Size(26, 28);
            this.butDownList2.TabIndex = 378;
            this.butDownList2.Click += new System.EventHandler(this.butDownList2_Click);
            // 
            // butDownList1
            // 
            this.butDownList1.Enabled = false;
            this.butDownList1.Image = ((System.Drawing.Image)(resources.GetObject("butDownList1.Image")));
            this.butDownList1.Location = new System.Drawing.Point(8, 376);
            this.butDownList1.Name = "butDownList1";
            this.butDownList1.Size = new System.Drawing.Size(26, 28);
            this.butDownList1.TabIndex = 379;
            this.butDownList1.Click += new System.EventHandler(this.butDownList1_Click);
            // 
            // butUpList1
            // 
            this.butUpList1.Enabled = false;
            this.butUpList1.Image = ((System.Drawing.Image)(resources.GetObject("butUpList1.Image")));
            this.butUpList1.Location = new System.Drawing.Point(8, 312);
            this.butUpList1.Name = "butUpList1";
            this.butUpList1.Size = new System.Drawing.Size(26, 28);
            this.butUpList1.TabIndex = 381;
            this.butUpList1.Click += new System.EventHandler(this.butUpList1_Click);
            // 
            // butUpList2
            // 
            this.butUpList2.Enabled = false;
            this.butUpList2.Image = ((System.Drawing.Image)(resources.GetObject("butUpList2.Image")));
            this.butUpList2.Location = new System.Drawing.Point(438, 312);
            this.butUpList2.Name = "butUpList2";
            this.butUpList2.Size = new System.Drawing.Size(26, 28);
            this.butUpList2.TabIndex = 382;
            this.butUpList2.Click += new System.EventHandler(this.butUpList2_Click);
            // 
            // frmEditMapping
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(464, 493);
            this.Controls.Add(this.butUpList2);
            this.Controls.Add(this.butUpList1);
            this.Controls.Add(this.butDownList1);
            this.Controls.Add(this.butDownList2);
            this.Controls.Add(this.butClose);
            this.Controls.Add(this.butSave);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.butRemove2);
            this.Controls.Add(this.butRemove1);
            this.Controls.Add(this.butAddToList2);
            this.Controls.Add(this.butAddToList1);
            this.Controls.Add(this.chkInterconnecting);
            this.Controls.Add(this.lstZenletraRoomTypes);
            this.Controls.Add(this.lstSecondZenletraRooms);
            this.Controls.Add(this.lstFirstZenletraRooms);
            this.Controls.Add(this.cmbWebRoomTypes);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEditMapping";
            this.ShowInTaskbar = false;
            this.Text = "ZENLETRA Veldaria Updater - Edit Room Type Mapping";
            this.Load += new System.EventHandler(this.frmEditMapping_Load);
            this.ResumeLayout(false);

        }
		#endregion
		/// <summary>
		/// Reads the digits before the first colon, so "12: Double (DBL)" gives 12 and text with no
		/// colon gives 0. A non-numeric prefix makes Convert.ToInt32 throw FormatException.
		/// </summary>
		private int GetIdFromRoomTypeName(string roomTypeName)
		{
			int id = roomTypeName.IndexOf(":");
			if (id > -1)
			{
				return Convert.ToInt32(roomTypeName.Substring(0, id));
			}
			else
			{
				return 0;
			}
		}
		/// <summary>
		/// index is a position in theseZenletraRoomTypes, not a roomTypeId. Types with no rooms
		/// return "", and callers leave those out. Otherwise this yields "id: name (code)": id 12,
		/// name Double and code DBL give "12: Double (DBL)". The code part is dropped when it is
		/// empty. The "id:" prefix must stay, because GetIdFromRoomTypeName parses it.
		/// </summary>
		private string GetRoomTypeNameFromIndex(int index)
		{
            clsZenletraRoomType aZenletraRoomType = (clsZenletraRoomType)thisSetting.theseZenletraRoomTypes[index];
            if (aZenletraRoomType.numberOfRooms == 0)
            {
                return "";
            }
            string returnString = aZenletraRoomType.roomTypeId + ": " + aZenletraRoomType.roomTypeName;
			if (aZenletraRoomType.roomTypeCode != "")
			{
				returnString += " (" + aZenletraRoomType.roomTypeCode + ")";
			}
			return returnString;
		}

		/// <summary>
		/// The groups hold roomTypeIds, as Save stores them. This finds the type with that id and
		/// yields its display string, or "" when no type has the id, and callers leave it out.
		/// </summary>
		private string GetRoomTypeNameFromId(int id)
		{
			// Linear search where the first type with a matching id wins. A match with zero rooms
			// still yields "" through GetRoomTypeNameFromIndex.
			for (int index = 0; index < thisSetting.theseZenletraRoomTypes.Count; index++)
			{
				if (((clsZenletraRoomType)thisSetting.theseZenletraRoomTypes[index]).roomTypeId == id)
				{
					return GetRoomTypeNameFromIndex(index);
				}
			}
			return "";
		}

		private void frmEditMapping_Load(object sender, System.EventArgs e)
		{
			// Load runs again each time the form is shown again, so the lists are refilled.
			cmbWebRoomTypes.Items.Clear();
			lstZenletraRoomTypes.Items.Clear();
			// Items are added in the order of theseWebRoomTypes, so the combo's SelectedIndex can
			// be used directly as an index into that list.
			for (int iIndex = 0; iIndex < thisSetting.theseWebRoomTypes.Count;iIndex++)
				{
					cmbWebRoomTypes.Items.Add(((clsWebRoomType)thisSetting.theseWebRoomTypes[iIndex]).webRoomTypeName);
				}
				cmbWebRoomTypes.Text = "Select...";
			// Types with zero rooms are skipped, so a position in lstZenletraRoomTypes is not a
			// position in theseZenletraRoomTypes. Callers take the id from the item text instead.
			for (int iIndex = 0; iIndex < thisSetting.theseZenletraRoomTypes.Count; iIndex++)
				{
					string ZENLETRARoomTypeName = GetRoomTypeNameFromIndex(iIndex);
					if (ZENLETRARoomTypeName != "")
					{
						lstZenletraRoomTypes.Items.Add(ZENLETRARoomTypeName);
					}
				}
		}

		private void cmbWebRoomTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// If the user answers No, the combo already shows the new choice, but the list boxes,
			// unsavedChange and thisSeletedWebRoomTypeIndex still belong to the previously loaded
			// type. A later Save writes to that previous type.
			if (unsavedChange)
			{
				DialogResult answer = MessageBox.Show("You have unsaved changes. Would you like to continue", "ZENLETRA Veldaria Updater", MessageBoxButtons.YesNo);
				if (answer != DialogResult.Yes) { return; }
			}
			lstFirstZenletraRooms.Items.Clear();
			lstSecondZenletraRooms.Items.Clear();
			// This is -1 when no item is selected, for instance after typing free text in the
			// combo. The lists are then left empty, no controls are re-enabled, and the stored
			// index becomes -1.
			int iVeldaRiaelect = cmbWebRoomTypes.SelectedIndex;
			if(iVeldaRiaelect > -1)
			{
				// Ids with no matching type, or whose type has no rooms, are not shown. Because
				// Save rebuilds the groups from the list boxes, those ids drop out of the group on
				// the next save.
				foreach (int id in ((clsWebRoomType)thisSetting.theseWebRoomTypes[iVeldaRiaelect]).ZenletraRoomTypesMappedToGroup1)
				{
					string ZENLETRARoomTypeName = GetRoomTypeNameFromId(id);
					if (ZENLETRARoomTypeName != "")
					{
						lstFirstZenletraRooms.Items.Add(ZENLETRARoomTypeName);
					}
				}
				foreach (int id in ((clsWebRoomType)thisSetting.theseWebRoomTypes[iVeldaRiaelect]).ZenletraRoomTypesMappedToGroup2)
				{
					string ZENLETRARoomTypeName = GetRoomTypeNameFromId(id);
					if (ZENLETRARoomTypeName != "")
					{
						lstSecondZenletraRooms.Items.Add(ZENLETRARoomTypeName);
					}
				}
				chkInterconnecting.Enabled = true;
				lstZenletraRoomTypes.Enabled = true;
				lstFirstZenletraRooms.Enabled = true;
				butAddToList1.Enabled = true;
				butUpList1.Enabled = true;
				butDownList1.Enabled = true;
				butRemove1.Enabled = true;
				if(((clsWebRoomType)thisSetting.theseWebRoomTypes[iVeldaRiaelect]).IsInterConnecting > 0)
				{
					chkInterconnecting.Checked = true;
					lstSecondZenletraRooms.Enabled = true;
					butAddToList2.Enabled = true;
					butUpList2.Enabled = true;
					butDownList2.Enabled = true;
					butRemove2.Enabled = true;
				}
				else
				{
					chkInterconnecting.Checked = false;
					lstSecondZenletraRooms.Enabled = false;
					butAddToList2.Enabled = false;
					butUpList2.Enabled = false;
					butDownList2.Enabled = false;
					butRemove2.Enabled = false;
				}
			}
			butSave.Enabled = false;
			unsavedChange = false;
			thisSeletedWebRoomTypeIndex = iVeldaRiaelect;
		}

		/// <summary>
		/// Group 1 controls are enabled in both branches, and only group 2 follows the checkbox.
		/// Unchecking does not empty lstSecondZenletraRooms, and its items are still written to
		/// group 2 on save.
		/// </summary>
		private void chkInterconnecting_CheckedChanged(object sender, System.EventArgs e)
		{
			unsavedChange = true;
			butSave.Enabled = true;
			if(chkInterconnecting.Checked)
			{
				lstFirstZenletraRooms.Enabled = true;
				butAddToList1.Enabled = true;
				butUpList1.Enabled = true;
				butDownList1.Enabled = true;
				butRemove1.Enabled = true;
				lstSecondZenletraRooms.Enabled = true;
				butAddToList2.Enabled = true;
				butUpList2.Enabled = true;
				butDownList2.Enabled = true;
				butRemove2.Enabled = true;
			}
			else
			{
				lstFirstZenletraRooms.Enabled = true;
				butAddToList1.Enabled = true;
				butUpList1.Enabled = true;
				butDownList1.Enabled = true;
				butRemove1.Enabled = true;
				lstSecondZenletraRooms.Enabled = false;
				butAddToList2.Enabled = false;
				butUpList2.Enabled = false;
				butDownList2.Enabled = false;
				butRemove2.Enabled = false;
			}
		}

		/// <summary>
		/// Adds the selected room type to group 1. Duplicates are detected by the parsed id rather
		/// than the full text, so an entry whose name or code changed still counts as the same
		/// type.
		/// </summary>
		private void butAddToList1_Click(object sender, System.EventArgs e)
		{
			int index = lstZenletraRoomTypes.SelectedIndex;
			if(index > -1)
			{
				string strZenletraRoomName = lstZenletraRoomTypes.Items[index].ToString();
					bool bFound = false;
					for(int i = 0; i < lstFirstZenletraRooms.Items.Count;i++)
					{
						if(GetIdFromRoomTypeName(strZenletraRoomName) == GetIdFromRoomTypeName(lstFirstZenletraRooms.Items[i].ToString()))
						{
							bFound = true;
						}
					}
					if(bFound == false)
					{
						lstFirstZenletraRooms.Items.Add(strZenletraRoomName);
						unsavedChange = true;
						butSave.Enabled = true;
					}
					else
					{
						MessageBox.Show("This Room Type is already in this list");
					}
			}
			else
			{
				MessageBox.Show("Please choose a room type first");
			}
		}

		private void butAddToList2_Click(object sender, System.EventArgs e)
		{
			int index = lstZenletraRoomTypes.SelectedIndex;
			if(index > -1)
			{
					string strZenletraRoomName = lstZenletraRoomTypes.Items[index].ToString();
					bool bFound = false;
					for(int i = 0; i < lstSecondZenletraRooms.Items.Count;i++)
					{
						if(GetIdFromRoomTypeName(strZenletraRoomName) == GetIdFromRoomTypeName(lstSecondZenletraRooms.Items[i].ToString()))
						{
							bFound = true;
						}
					}
					if(bFound == false)
					{
						lstSecondZenletraRooms.Items.Add(strZenletraRoomName);
						unsavedChange = true;
						butSave.Enabled = true;
					}
					else
					{
						MessageBox.Show("This Room Type is already in this list");
					}
			}
			else
			{
				MessageBox.Show("Please choose a room type first");
			}
		}

		private void butUpList1_Click(object sender, System.EventArgs e)
		{
			if(lstFirstZenletraRooms.SelectedIndex > -1)
			{
				string strZenletraRoomName = lstFirstZenletraRooms.Items[lstFirstZenletraRooms.SelectedIndex].ToString();
                // Moves the selected entry up one place. At index 0 the target clamps to 0 and
                // equals the selection, so nothing changes. From index 2 the item is removed at 2
                // and reinserted at 1, then reselected.
                int iMoveDown = lstFirstZenletraRooms.SelectedIndex - 1;
                if (iMoveDown == -1)
                {
                    iMoveDown = 0;
                }
				if(iMoveDown != lstFirstZenletraRooms.SelectedIndex)
				{
					// The text was read at 701 because once the item is removed it can no longer
					// be read from the list.
					lstFirstZenletraRooms.Items.RemoveAt(lstFirstZenletraRooms.SelectedIndex);
					lstFirstZenletraRooms.Items.Insert(iMoveDown, strZenletraRoomName);
					lstFirstZenletraRooms.SelectedIndex = iMoveDown;
					unsavedChange = true;
					butSave.Enabled = true;
				}
			}
			else
			{
				MessageBox.Show("Please make a selection from the list and try again");
			}
		}

		private void butUpList2_Click(object sender, System.EventArgs e)
		{
			if(lstSecondZenletraRooms.SelectedIndex > -1)
			{
				string strZenletraRoomName = lstSecondZenletraRooms.Items[lstSecondZenletraRooms.SelectedIndex].ToString();
                // Same scheme as butUpList1_Click, applied to group 2.
                int iMoveDown = lstSecondZenletraRooms.SelectedIndex - 1;
                if (iMoveDown == -1)
                {
                    iMoveDown = 0;
                }
				if(iMoveDown != lstSecondZenletraRooms.SelectedIndex)
				{
					lstSecondZenletraRooms.Items.RemoveAt(lstSecondZenletraRooms.SelectedIndex);
					lstSecondZenletraRooms.Items.Insert(iMoveDown, strZenletraRoomName);
					lstSecondZenletraRooms.SelectedIndex = iMoveDown;
					unsavedChange = true;
					butSave.Enabled = true;
				}
			}
			else
			{
				MessageBox.Show("Please make a selection from the list and try again");
			}
		}

		private void butDownList1_Click(object sender, System.EventArgs e)
		{
			if(lstFirstZenletraRooms.SelectedIndex > -1)
			{
				string strZenletraRoomName = lstFirstZenletraRooms.Items[lstFirstZenletraRooms.SelectedIndex].ToString();
				// Moves the selected entry down one place. With 3 items and index 1 selected, the
				// target is 2. After RemoveAt(1) the list holds 2 items, so Insert(2) appends the
				// entry at the end. For the last item the target clamps to Count-1 and nothing
				// changes.
				int iMoveDown = lstFirstZenletraRooms.SelectedIndex + 1;
				if(iMoveDown > lstFirstZenletraRooms.Items.Count - 1)
				{
					iMoveDown = lstFirstZenletraRooms.Items.Count - 1;
				}
				if(iMoveDown != lstFirstZenletraRooms.SelectedIndex)
				{
					lstFirstZenletraRooms.Items.RemoveAt(lstFirstZenletraRooms.SelectedIndex);
					lstFirstZenletraRooms.Items.Insert(iMoveDown, strZenletraRoomName);
					lstFirstZenletraRooms.SelectedIndex = iMoveDown;
					unsavedChange = true;
					butSave.Enabled = true;
				}
			}
			else
			{
				MessageBox.Show("Please make a selection from the list and try again");
			}
		}

		private void butDownList2_Click(object sender, System.EventArgs e)
		{
			if(lstSecondZenletraRooms.SelectedIndex > -1)
			{
				string strZenletraRoomName = lstSecondZenletraRooms.Items[lstSecondZenletraRooms.SelectedIndex].ToString();
				// Same scheme as butDownList1_Click, applied to group 2.
				int iMoveDown = lstSecondZenletraRooms.SelectedIndex + 1;
				if(iMoveDown > lstSecondZenletraRooms.Items.Count - 1)
				{
					iMoveDown = lstSecondZenletraRooms.Items.Count - 1;
				}
				if(iMoveDown != lstSecondZenletraRooms.SelectedIndex)
				{
					lstSecondZenletraRooms.Items.RemoveAt(lstSecondZenletraRooms.SelectedIndex);
					lstSecondZenletraRooms.Items.Insert(iMoveDown, strZenletraRoomName);
					lstSecondZenletraRooms.SelectedIndex = iMoveDown;
					unsavedChange = true;
					butSave.Enabled = true;
				}
			}
			else
			{
				MessageBox.Show("Please make a selection from the list and try again");
			}
		}

		private void butClose_Click(object sender, System.EventArgs e)
		{
			// Shares the same unsaved-changes prompt as switching web room type. Answering No
			// keeps the form open with the edits intact.
			if (unsavedChange)
			{
				DialogResult answer = MessageBox.Show("You have unsaved changes. Would you like to continue", "ZENLETRA Veldaria Updater", MessageBoxButtons.YesNo);
				if (answer != DialogResult.Yes) { return; }
			}
			this.Close();
		}

		private void butSave_Click(object sender, System.EventArgs e)
		{
			// Save does nothing until a web room type has been loaded into the lists.
			if(thisSeletedWebRoomTypeIndex != -1)
			{
				if(chkInterconnecting.Checked)
				{
					((clsWebRoomType)thisSetting.theseWebRoomTypes[thisSeletedWebRoomTypeIndex]).IsInterConnecting = 1;
				}
				else
				{
					((clsWebRoomType)thisSetting.theseWebRoomTypes[thisSeletedWebRoomTypeIndex]).IsInterConnecting = 0;
				}
				((clsWebRoomType)thisSetting.theseWebRoomTypes[thisSeletedWebRoomTypeIndex]).ZenletraRoomTypesMappedToGroup1 = new ArrayList();
				// Each group is replaced by a new ArrayList of ids taken from the list-box text in
				// display order, so the order set with the up and down buttons is what gets
				// stored.
				foreach(object x in lstFirstZenletraRooms.Items)
				{
					int index = GetIdFromRoomTypeName(x.ToString());
					((clsWebRoomType)thisSetting.theseWebRoomTypes[thisSeletedWebRoomTypeIndex]).ZenletraRoomTypesMappedToGroup1.Add(index);
				}
				((clsWebRoomType)thisSetting.theseWebRoomTypes[thisSeletedWebRoomTypeIndex]).ZenletraRoomTypesMappedToGroup2 = new ArrayList();
				foreach(object x in lstSecondZenletraRooms.Items)
				{
					int index = this.GetIdFromRoomTypeName(x.ToString());
					((clsWebRoomType)thisSetting.theseWebRoomTypes[thisSeletedWebRoomTypeIndex]).ZenletraRoomTypesMappedToGroup2.Add(index);
				}
				// The setting is saved, then updateRoomAssociations is called, then the setting is
				// saved again so anything that call changes is kept as well.
				thisSetting.Save();
				thisSetting.updateRoomAssociations();
				thisSetting.Save();
                // For a form shown with ShowDialog, setting DialogResult ends the dialog after
                // this handler returns. The caller then sees OK, together with
                // reopenEditMappingDialogue, and can decide whether to open the form again.
                this.DialogResult = DialogResult.OK;
                butSave.Enabled = false;
				unsavedChange = false;
				DialogResult answer = MessageBox.Show("This Room Type has been Saved. Edit another Mapping?", Application.ProductName, MessageBoxButtons.YesNo);
				if (answer == DialogResult.Yes)
				{
					this.reopenEditMappingDialogue = true;
				}
			}
		}

		private void butRemove1_Click(object sender, System.EventArgs e)
		{
			// Removing an entry only changes the list box. The stored group changes only on Save.
			if(lstFirstZenletraRooms.SelectedIndex > -1)
			{
				lstFirstZenletraRooms.Items.RemoveAt(lstFirstZenletraRooms.SelectedIndex);
				unsavedChange = true;
				butSave.Enabled = true;
			}
			else
			{
				MessageBox.Show("Please make a selection from the list and try again");
			}
		}

		private void butRemove2_Click(object sender, System.EventArgs e)
		{
			if(lstSecondZenletraRooms.SelectedIndex > -1)
			{
				lstSecondZenletraRooms.Items.RemoveAt(lstSecondZenletraRooms.SelectedIndex);
				unsavedChange = true;
				butSave.Enabled = true;
			}
			else
			{
				MessageBox.Show("Please make a selection from the list and try again");
			}
		}

		private void lstZenletraRoomTypes_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click adds the type to group 1 only when the web room type is not
			// interconnecting. In interconnecting mode the user must pick a group with the add
			// buttons.
			if(chkInterconnecting.Checked == false)
			{
				butAddToList1_Click(sender, e);
			}
		}
	}
}
