/*
 * Shows the room availability data loaded by the settings object of the injected clsDbi,
 * read-only, in four grid tabs: one letter per room per day, the Rooms0.Dat entries, the available
 * count per room type per day, and the StatAfft.Dat entries. The Load handler calls
 * ShowAvailability once, and any exception it throws ends up in a message box. ShowAvailability
 * first asks the settings to load the availability data and then takes every row from the
 * settings' lists and arrays. For each grid it builds a fresh DataTable, a matching
 * DataGridTableStyle and then the rows.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SoldeVio
{
	public class frmAvailability : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Must be set before the form is shown, because the Load handler reads thisDbi.thisSetting
		/// straight away.
		/// </summary>
		public clsDbi thisDbi;

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabAvailabilityByRoom;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.DataGrid dgZenletraRoomAvailability;
		private System.Windows.Forms.TabPage tabRooms0Dat;
		private DataGrid dgRooms0Dat;
		private TabPage tabAvailabilityByZenletraRoomType;
		private DataGrid dgZenletraRoomTypeAvailability;
		/// <summary>
		/// These initial "Mapping" tables are cleared and then replaced by ShowAvailability, so
		/// only the tables it builds are ever bound.
		/// </summary>
		private System.Data.DataTable dtZenletraRoomAvailability = new DataTable("Mapping");
		private System.Data.DataTable dtZenletraRoomTypeAvailability = new DataTable("Mapping");
		private System.Data.DataTable dtRooms0Dat = new DataTable("Mapping");
		private System.Data.DataTable dtStatAfftDat = new DataTable("Mapping");
		/// <summary>
		/// Replaced by a new style for each grid in ShowAvailability, so each grid keeps its own
		/// style object.
		/// </summary>
		private System.Windows.Forms.DataGridTableStyle thisStyle = new System.Windows.Forms.DataGridTableStyle();
		private TabPage tabStatAfftDat;
		private DataGrid dgStatAfftDat;





		public frmAvailability(clsDbi importedDbi)
		{
			InitializeComponent();
			// Assigned after InitializeComponent, which only wires the Load event; Load fires
			// later, once the form is shown, so thisDbi is already set when ShowAvailability runs.
			this.thisDbi = importedDbi;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAvailability));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabAvailabilityByRoom = new System.Windows.Forms.TabPage();
			this.label7 = new System.Windows.Forms.Label();
			this.dgZenletraRoomAvailability = new System.Windows.Forms.DataGrid();
			this.tabRooms0Dat = new System.Windows.Forms.TabPage();
			this.dgRooms0Dat = new System.Windows.Forms.DataGrid();
			this.tabAvailabilityByZenletraRoomType = new System.Windows.Forms.TabPage();
			this.dgZenletraRoomTypeAvailability = new System.Windows.Forms.DataGrid();
			this.tabStatAfftDat = new System.Windows.Forms.TabPage();
			this.dgStatAfftDat = new System.Windows.Forms.DataGrid();
			this.tabControl1.SuspendLayout();
			this.tabAvailabilityByRoom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgZenletraRoomAvailability)).BeginInit();
			this.tabRooms0Dat.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgRooms0Dat)).BeginInit();
			this.tabAvailabilityByZenletraRoomType.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgZenletraRoomTypeAvailability)).BeginInit();
			this.tabStatAfftDat.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgStatAfftDat)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabAvailabilityByRoom);
			this.tabControl1.Controls.Add(this.tabRooms0Dat);
			this.tabControl1.Controls.Add(this.tabAvailabilityByZenletraRoomType);
			this.tabControl1.Controls.Add(this.tabStatAfftDat);
			this.tabControl1.Location = new System.Drawing.Point(-4, 7);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(473, 493);
			this.tabControl1.TabIndex = 366;
			// 
			// tabAvailabilityByRoom
			// 
			this.tabAvailabilityByRoom.Controls.Add(this.label7);
			this.tabAvailabilityByRoom.Controls.Add(this.dgZenletraRoomAvailability);
			this.tabAvailabilityByRoom.Location = new System.Drawing.Point(4, 22);
			this.tabAvailabilityByRoom.Name = "tabAvailabilityByRoom";
			this.tabAvailabilityByRoom.Padding = new System.Windows.Forms.Padding(3);
			this.tabAvailabilityByRoom.Size = new System.Drawing.Size(465, 467);
			this.tabAvailabilityByRoom.TabIndex = 0;
			this.tabAvailabilityByRoom.Text = "Availability By ZENLETRA Room";
			this.tabAvailabilityByRoom.UseVisualStyleBackColor = true;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(1, 3);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(440, 21);
			this.label7.TabIndex = 366;
			this.label7.Text = "Room Availability in ZENLETRA (A = Availability only, O = Occupancy Only, B = Both):";
			// 
			// dgZenletraRoomAvailability
			// 
			this.dgZenletraRoomAvailability.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgZenletraRoomAvailability.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgZenletraRoomAvailability.DataMember = "";
			this.dgZenletraRoomAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dgZenletraRoomAvailability.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgZenletraRoomAvailability.Location = new System.Drawing.Point(4, 24);
			this.dgZenletraRoomAvailability.Name = "dgZenletraRoomAvailability";
			this.dgZenletraRoomAvailability.ParentRowsVisible = false;
			this.dgZenletraRoomAvailability.ReadOnly = true;
			this.dgZenletraRoomAvailability.Size = new System.Drawing.Size(458, 437);
			this.dgZenletraRoomAvailability.TabIndex = 365;
			// 
			// tabRooms0Dat
			// 
			this.tabRooms0Dat.Controls.Add(this.dgRooms0Dat);
			this.tabRooms0Dat.Location = new System.Drawing.Point(4, 22);
			this.tabRooms0Dat.Name = "tabRooms0Dat";
			this.tabRooms0Dat.Padding = new System.Windows.Forms.Padding(3);
			this.tabRooms0Dat.Size = new System.Drawing.Size(465, 467);
			this.tabRooms0Dat.TabIndex = 1;
			this.tabRooms0Dat.Text = "Rooms0.Dat";
			this.tabRooms0Dat.UseVisualStyleBackColor = true;
			// 
			// dgRooms0Dat
			// 
			this.dgRooms0Dat.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgRooms0Dat.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgRooms0Dat.DataMember = "";
			this.dgRooms0Dat.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dgRooms0Dat.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgRooms0Dat.Location = new System.Drawing.Point(3, 15);
			this.dgRooms0Dat.Name = "dgRooms0Dat";
			this.dgRooms0Dat.ParentRowsVisible = false;
			this.dgRooms0Dat.ReadOnly = true;
			this.dgRooms0Dat.Size = new System.Drawing.Size(458, 437);
			this.dgRooms0Dat.TabIndex = 366;
			// 
			// tabAvailabilityByZenletraRoomType
			// 
			this.tabAvailabilityByZenletraRoomType.Controls.Add(this.dgZenletraRoomTypeAvailability);
			this.tabAvailabilityByZenletraRoomType.Location = new System.Drawing.Point(4, 22);
			this.tabAvailabilityByZenletraRoomType.Name = "tabAvailabilityByZenletraRoomType";
			this.tabAvailabilityByZenletraRoomType.Size = new System.Drawing.Size(465, 467);
			this.tabAvailabilityByZenletraRoomType.TabIndex = 2;
			this.tabAvailabilityByZenletraRoomType.Text = "Availability By Room Type";
			this.tabAvailabilityByZenletraRoomType.UseVisualStyleBackColor = true;
			// 
			// dgZenletraRoomTypeAvailability
			// 
			this.dgZenletraRoomTypeAvailability.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgZenletraRoomTypeAvailability.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgZenletraRoomTypeAvailability.DataMember = "";
			this.dgZenletraRoomTypeAvailability.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dgZenletraRoomTypeAvailability.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgZenletraRoomTypeAvailability.Location = new System.Drawing.Point(3, 15);
			this.dgZenletraRoomTypeAvailability.Name = "dgZenletraRoomTypeAvailability";
			this.dgZenletraRoomTypeAvailability.ParentRowsVisible = false;
			this.dgZenletraRoomTypeAvailability.ReadOnly = true;
			this.dgZenletraRoomTypeAvailability.Size = new System.Drawing.Size(458, 437);
			this.dgZenletraRoomTypeAvailability.TabIndex = 366;
			// 
			// tabStatAfftDat
			// 
			this.tabStatAfftDat.Controls.Add(this.dgStatAfftDat);
			this.tabStatAfftDat.Location = new System.Drawing.Point(4, 22);
			this.tabStatAfftDat.Name = "tabStatAfftDat";
			this.tabStatAfftDat.Size = new System.Drawing.Size(465, 467);
			this.tabStatAfftDat.TabIndex = 3;
			this.tabStatAfftDat.Text = "StatAfft.Dat";
			this.tabStatAfftDat.UseVisualStyleBackColor = true;
			// 
			// dgStatAfftDat
			// 
			this.dgStatAfftDat.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgStatAfftDat.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgStatAfftDat.DataMember = "";
			this.dgStatAfftDat.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.dgStatAfftDat.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgStatAfftDat.Location = new System.Drawing.Point(3, 15);
			this.dgStatAfftDat.Name = "dgStatAfftDat";
			this.dgStatAfftDat.ParentRowsVisible = false;
			this.dgStatAfftDat.ReadOnly = true;
			this.dgStatAfftDat.Size = new System.Drawing.Size(458, 437);
			this.dgStatAfftDat.TabIndex = 367;
			// 
			// frmAvailability
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(464, 493);
			this.Controls.Add(this.tabControl1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAvailability";
			this.ShowInTaskbar = false;
			this.Text = "ZENLETRA Veldaria Updater - Edit Room Type Mapping";
			this.Load += new System.EventHandler(this.frmAvailability_Load);
			this.SizeChanged += new System.EventHandler(this.frmAvailability_SizeChanged);
			this.tabControl1.ResumeLayout(false);
			this.tabAvailabilityByRoom.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgZenletraRoomAvailability)).EndInit();
			this.tabRooms0Dat.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgRooms0Dat)).EndInit();
			this.tabAvailabilityByZenletraRoomType.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgZenletraRoomTypeAvailability)).EndInit();
			this.tabStatAfftDat.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgStatAfftDat)).EndInit();
			this.ResumeLayout(false);

		}

		private void frmAvailability_Load(object sender, System.EventArgs e)
		{
			try
			{
				// The whole exception text, message, stack trace and source are shown together in
				// one box, and the form stays open with whatever grids were filled before the
				// failure.
				this.ShowAvailability();

			}
			catch (Exception ex)
			{
				MessageBox.Show("Failure getting Availability Data for display " + ex.ToString() + " , " + ex.Message + " , " + ex.StackTrace + " , " + ex.Source);
			}
		}

		private void ShowAvailability()
		{
			long i, j, k;
			int l, m;

			// If the availability data cannot be loaded, every grid stays empty and no message is
			// shown.
			if (this.thisDbi.thisSetting.getZenletraAvailabilityData() == false)
				return;

			// Need to know the first booking, which pushes us back to before the first day
			int daysBack = 0;
			clsDaysBetween thisDays = this.thisDbi.thisSetting.daysBetween(this.thisDbi.thisSetting.firstDayValue, this.thisDbi.thisSetting.RefDate);

			if (thisDays.errDescription.success == false)
				return;

			// One less than the day count between firstDayValue and RefDate; it is the array
			// column that is paired with RefDate. For example, a count of 5 gives daysBack 4, so
			// bookingsByRoomIndex column 4 is shown under RefDate's date.
			daysBack = (int)thisDays.daysBetween - 1;

			// Set ZENLETRA activity for room availability as we do it now
			long lastActivityDay = this.thisDbi.thisSetting.Lookahead + 1 ; // Default lookahead

			// GetUpperBound(1) is the last column index of the bookings array. Example: Lookahead
			// 30 gives 31; with an upper bound of 40 the value becomes 40 and the loops cover
			// columns daysBack to 39. If daysBack is not below this value, no date columns are
			// added at all.
			if (lastActivityDay < this.thisDbi.thisSetting.bookingsByRoomIndex.GetUpperBound(1))
				lastActivityDay = this.thisDbi.thisSetting.bookingsByRoomIndex.GetUpperBound(1) ;

			// Show availability by ZENLETRA Rooms
			dtZenletraRoomAvailability.Clear();
			// The table name must match the style's MappingName set below, or the DataGrid ignores
			// the custom column styles.
			dtZenletraRoomAvailability = new DataTable("ZENLETRARoomTypes");
			dtZenletraRoomAvailability.Columns.Add("RoomId", Type.GetType("System.Int32") );
			dtZenletraRoomAvailability.Columns.Add("RoomTypeId", Type.GetType("System.Int32") );
			dtZenletraRoomAvailability.Columns.Add("RoomTypeCode", Type.GetType("System.String") );
			dtZenletraRoomAvailability.Columns.Add("RoomTypeName", Type.GetType("System.String") );
			dtZenletraRoomAvailability.Columns.Add("RoomNumber", Type.GetType("System.String") );
            dtZenletraRoomAvailability.Columns.Add("Alias", Type.GetType("System.String"));
			dtZenletraRoomAvailability.Columns.Add("AliasSt", Type.GetType("System.String") );
			dtZenletraRoomAvailability.Columns.Add("Included", Type.GetType("System.String") );
			dtZenletraRoomAvailability.Columns.Add("OldIncluded", Type.GetType("System.String") );
			for (m=daysBack; m<lastActivityDay; m++)
			{
				// Column m is labelled with RefDate plus (m - daysBack) days, so the first date
				// column is always RefDate itself. Names use day-month-year with no zero padding;
				// since each day differs, the names never collide.
				DateTime currentDate = this.thisDbi.thisSetting.RefDate.AddDays(m - daysBack);
				string columnName = currentDate.Day.ToString().Trim() + "-" + currentDate.Month.ToString().Trim() + "-" + currentDate.Year.ToString().Trim();
				dtZenletraRoomAvailability.Columns.Add(columnName ,Type.GetType("System.String") );
			}

			// The style's MappingName is taken from the table just built; every table here is
			// named "ZENLETRARoomTypes".
			this.thisStyle = new DataGridTableStyle();
			this.thisStyle.MappingName = dtZenletraRoomAvailability.TableName;

			this.dgZenletraRoomAvailability.DataSource = this.dtZenletraRoomAvailability;
			foreach (DataColumn thisColumn in this.dtZenletraRoomAvailability.Columns)
			{
                thisColumn.ReadOnly = true;
                DataGridTextBoxColumn thisTextBoxColumn = new DataGridTextBoxColumn();
				thisTextBoxColumn.MappingName = thisColumn.ColumnName;
				thisTextBoxColumn.HeaderText = thisColumn.ColumnName;
				switch(thisColumn.ColumnName)
				{
					case "RoomNumber":
					case "RoomTypeId":
						// Only the named columns get 80; every other column, the date columns
						// included, is 40 wide.
						thisTextBoxColumn.Width = 80;
						break;
					default:
						thisTextBoxColumn.Width = 40;
						break ;
				}
				
				thisStyle.GridColumnStyles.Add(thisTextBoxColumn);
			}
	
			// Existing styles are removed first so that only this new style maps to the new table
			// when the form is refreshed.
			this.dgZenletraRoomAvailability.TableStyles.Clear();
			this.dgZenletraRoomAvailability.TableStyles.Add(thisStyle);
			this.dgZenletraRoomAvailability.RowHeadersVisible = true;

			// Rows come from numRooms, not roomData.Count, so roomData must hold at least numRooms
			// entries or the cast below throws.
			i = this.thisDbi.thisSetting.numRooms;
			for (int iRows=0; iRows<i; iRows++)
			{
				DataRow thisRow = this.dtZenletraRoomAvailability.NewRow();
				clsZenletraRoomDataFile roomData = (clsZenletraRoomDataFile) this.thisDbi.thisSetting.roomData[iRows];
				int roomType = roomData.roomType;

				// RoomId is the room's position in roomData, not a value read from the room
				// record.
				thisRow["RoomId"] = iRows;
				thisRow["RoomTypeId"] = roomType;
				if (roomData.affectOccupancy == true)
				{
					// Room types are numbered from 1 while roomTypeData is indexed from 0, so type
					// 3 reads element 2. Type 0, a negative type or a type past the list gives
					// "????"; rooms that do not affect occupancy get blank type fields.
					if (roomType > 0 && roomType - 1 < this.thisDbi.thisSetting.roomTypeData.Count)
					{
						clsZenletraRoomType roomDataIndex = (clsZenletraRoomType) this.thisDbi.thisSetting.roomTypeData[roomType - 1];
						thisRow["RoomTypeCode"] = roomDataIndex.roomTypeCode;
						thisRow["RoomTypeName"] = roomDataIndex.roomTypeName;
					}
					else
					{
						thisRow["RoomTypeCode"] = "????";
						thisRow["RoomTypeName"] = "????";
					}
				}
				else
				{
					thisRow["RoomTypeCode"] = "";
					thisRow["RoomTypeName"] = "";
				}
				thisRow["RoomNumber"] = roomData.number;
				thisRow["Alias"] = roomData.alias.ToString();
				thisRow["AliasSt"] = roomData.aliasSt;
				// Both flags are stored as the bool text "True" or "False", so the current and the
				// Rooms1.Dat inclusion can be compared side by side.
				thisRow["Included"] = roomData.affectOccupancy.ToString();
				thisRow["OldIncluded"] = roomData.affectOccupancyFromRooms1Dat.ToString();

				for (int iColumns=daysBack; iColumns<lastActivityDay; iColumns++)
				{
					DateTime currentDate = this.thisDbi.thisSetting.RefDate.AddDays(iColumns - daysBack);
					string columnName = currentDate.Day.ToString().Trim() + "-" + currentDate.Month.ToString().Trim() + "-" + currentDate.Year.ToString().Trim();

					string availabilityLetter = "";

					// The array is indexed by the same room position as the row and by the same
					// day column as the header, so both loops must use matching bounds. Codes 1
					// and 4 show B, 2 and 3 show A, 5 shows O; any other code leaves the cell
					// blank, matching the legend in label7.
					switch (this.thisDbi.thisSetting.bookingsByRoomIndex[iRows, iColumns])
					{
						case 1: // Booked and occupied
						case 4:
							availabilityLetter = "B";
							break;
						case 2: // Bookable
						case 3: // Unbookable
							availabilityLetter = "A";
							break;
						case 5: // Occupied only
							availabilityLetter = "O";
							break;
						default:
							availabilityLetter = "" ;
							break;
					}

					thisRow[columnName] = availabilityLetter;
				}

				dtZenletraRoomAvailability.Rows.Add(thisRow);
			}


			dtRooms0Dat.Clear();
			dtRooms0Dat = new DataTable("ZENLETRARoomTypes");
			dtRooms0Dat.Columns.Add("RoomId", Type.GetType("System.Int32") );
			// Only RoomNumber matches a wide-column case in this grid, so Index and inUse are 40
			// wide.
			dtRooms0Dat.Columns.Add("Index", Type.GetType("System.Int32") );
			dtRooms0Dat.Columns.Add("RoomNumber", Type.GetType("System.String") );
			dtRooms0Dat.Columns.Add("inUse", Type.GetType("System.String") );

			this.thisStyle = new DataGridTableStyle();
			this.thisStyle.MappingName = dtRooms0Dat.TableName;

			this.dgRooms0Dat.DataSource = this.dtRooms0Dat;
			foreach (DataColumn thisColumn in this.dtRooms0Dat.Columns)
			{
				thisColumn.ReadOnly = true;
				DataGridTextBoxColumn thisTextBoxColumn = new DataGridTextBoxColumn();
				thisTextBoxColumn.MappingName = thisColumn.ColumnName;
				thisTextBoxColumn.HeaderText = thisColumn.ColumnName;
				switch(thisColumn.ColumnName)
				{
					case "RoomNumber":
					case "RoomTypeId":
						thisTextBoxColumn.Width = 80;
						break;
					default:
						thisTextBoxColumn.Width = 40;
						break;
				}
				
				thisStyle.GridColumnStyles.Add(thisTextBoxColumn);
			}
	
			this.dgRooms0Dat.TableStyles.Clear();
			this.dgRooms0Dat.TableStyles.Add(thisStyle);
			this.dgRooms0Dat.RowHeadersVisible = true;

			// One row per roomData0 entry, with RoomId again being the list position.
			j = this.thisDbi.thisSetting.roomData0.Count;
			for (int iRows=0; iRows<j; iRows++)
			{
				DataRow thisRow = this.dtRooms0Dat.NewRow();

				thisRow["RoomId"] = iRows;
				thisRow["Index"] = ((clsRooms0Dat)this.thisDbi.thisSetting.roomData0[iRows]).Index;
				thisRow["RoomNumber"] = ((clsRooms0Dat)this.thisDbi.thisSetting.roomData0[iRows]).number;
				thisRow["inUse"] = ((clsRooms0Dat)this.thisDbi.thisSetting.roomData0[iRows]).inUse.ToString();

				dtRooms0Dat.Rows.Add(thisRow);
			}


			// Show availability by ZENLETRA Room Types
			dtZenletraRoomTypeAvailability.Clear();
			dtZenletraRoomTypeAvailability = new DataTable("ZENLETRARoomTypes");
			dtZenletraRoomTypeAvailability.Columns.Add("RoomTypeId", Type.GetType("System.Int32") );
			dtZenletraRoomTypeAvailability.Columns.Add("RoomTypeName", Type.GetType("System.String") );
			dtZenletraRoomTypeAvailability.Columns.Add("RoomTypeCode", Type.GetType("System.String") );
			dtZenletraRoomTypeAvailability.Columns.Add("NumberOfRooms", Type.GetType("System.Int32") );
			dtZenletraRoomTypeAvailability.Columns.Add("AffectOccupancy", Type.GetType("System.String") );
			for (m=daysBack; m<lastActivityDay; m++)
			{
				DateTime currentDate = this.thisDbi.thisSetting.RefDate.AddDays(m - daysBack);
				string columnName = currentDate.Day.ToString().Trim() + "-" + currentDate.Month.ToString().Trim() + "-" + currentDate.Year.ToString().Trim();
				// Unlike the per-room grid, these day cells are Int32 counts rather than letters.
				dtZenletraRoomTypeAvailability.Columns.Add(columnName, Type.GetType("System.Int32") );
			}

			this.thisStyle = new DataGridTableStyle();
			this.thisStyle.MappingName = dtZenletraRoomTypeAvailability.TableName;

			this.dgZenletraRoomTypeAvailability.DataSource = this.dtZenletraRoomTypeAvailability;
			foreach (DataColumn thisColumn in this.dtZenletraRoomTypeAvailability.Columns)
			{
				thisColumn.ReadOnly = true;
				DataGridTextBoxColumn thisTextBoxColumn = new DataGridTextBoxColumn();
				thisTextBoxColumn.MappingName = thisColumn.ColumnName;
				thisTextBoxColumn.HeaderText = thisColumn.ColumnName;
				switch(thisColumn.ColumnName)
				{
					case "RoomTypeId":
						// Short headers replace the column names here; date columns fall through
						// to width 40 with their date header.
						thisTextBoxColumn.HeaderText = "Id";
						thisTextBoxColumn.Width = 20;
						break;
					case "RoomTypeName":
						thisTextBoxColumn.HeaderText = "Name";
						thisTextBoxColumn.Width = 125;
						break;
					case "RoomTypeCode":
						thisTextBoxColumn.HeaderText = "Code";
						thisTextBoxColumn.Width = 65;
						break;
					case "AffectOccupancy":
						thisTextBoxColumn.HeaderText = "Affect Occupancy";
						thisTextBoxColumn.Width = 90;
						break;
					case "NumberOfRooms":
						thisTextBoxColumn.HeaderText = "Number of Rooms";
						thisTextBoxColumn.Width = 90;
						break;
					default:
						thisTextBoxColumn.Width = 40;
						break ;
				}
				
				thisStyle.GridColumnStyles.Add(thisTextBoxColumn);
			}
	
			this.dgZenletraRoomTypeAvailability.TableStyles.Clear();
			this.dgZenletraRoomTypeAvailability.TableStyles.Add(thisStyle);
			this.dgZenletraRoomTypeAvailability.RowHeadersVisible = true;

			// One row per entry in roomTypeData, in list order.
			k = this.thisDbi.thisSetting.roomTypeData.Count ;
			for (int iRows=0; iRows<k; iRows++)
			{
				DataRow thisRow = this.dtZenletraRoomTypeAvailability.NewRow();
				clsZenletraRoomType roomType = (clsZenletraRoomType) this.thisDbi.thisSetting.roomTypeData[iRows];

				int RoomTypeId = roomType.roomTypeId;
				thisRow["RoomTypeId"] = RoomTypeId;
				thisRow["RoomTypeName"] = roomType.roomTypeName;
				thisRow["RoomTypeCode"] = roomType.roomTypeCode;
				thisRow["NumberOfRooms"] = roomType.numberOfRooms;
				if (roomType.affectOccupancy == 0)
				{
					// DataRow name lookup falls back to a case-insensitive match, so
					// "affectOccupancy" fills the AffectOccupancy column. Any nonzero value shows
					// "Yes".
					thisRow["affectOccupancy"] = "No";
				}
				else
				{
					thisRow["affectOccupancy"] = "Yes";
				}

				for (int iColumns=daysBack; iColumns<lastActivityDay; iColumns++)
				{
					DateTime currentDate = this.thisDbi.thisSetting.RefDate.AddDays(iColumns - daysBack);
					string columnName = currentDate.Day.ToString().Trim() + "-" + currentDate.Month.ToString().Trim() + "-" + currentDate.Year.ToString().Trim();

					// The availability array is read at iRows + 1, so the room type at list
					// position 0 uses array row 1, in line with the 1-based room type numbers used
					// in the per-room grid.
					int roomCount = this.thisDbi.thisSetting.availabilityAndOccupancy[iRows + 1, iColumns].available;

					thisRow[columnName] = roomCount;
				}

				dtZenletraRoomTypeAvailability.Rows.Add(thisRow);
			}


			// Show the times within StatAfft.Dat
			dtStatAfftDat.Clear();
			// Each entry of tertiaryBookingData becomes one row; Index is its list position.
			dtStatAfftDat = new DataTable("ZENLETRARoomTypes");
			dtStatAfftDat.Columns.Add("Index", Type.GetType("System.Int32") );
			dtStatAfftDat.Columns.Add("StartDate", Type.GetType("System.String") );
			dtStatAfftDat.Columns.Add("EndDate", Type.GetType("System.String") );
			dtStatAfftDat.Columns.Add("RoomNumber", Type.GetType("System.Int32") );
			dtStatAfftDat.Columns.Add("BookingType", Type.GetType("System.String") );
			dtStatAfftDat.Columns.Add("BookingStatus", Type.GetType("System.String") );
			dtStatAfftDat.Columns.Add("RoomTypesAffected", Type.GetType("System.String") );

			this.thisStyle = new DataGridTableStyle();
			this.thisStyle.MappingName = dtStatAfftDat.TableName;

			this.dgStatAfftDat.DataSource = this.dtStatAfftDat;
			foreach (DataColumn thisColumn in this.dtStatAfftDat.Columns)
			{
				thisColumn.ReadOnly = true;
				DataGridTextBoxColumn thisTextBoxColumn = new DataGridTextBoxColumn();
				thisTextBoxColumn.MappingName = thisColumn.ColumnName;
				thisTextBoxColumn.HeaderText = thisColumn.ColumnName;
				switch(thisColumn.ColumnName)
				{
					case "RoomNumber":
					case "RoomTypeId":
						thisTextBoxColumn.Width = 80;
						break;
					default:
						thisTextBoxColumn.Width = 40;
						break;
				}
				
				thisStyle.GridColumnStyles.Add(thisTextBoxColumn);
			}
	
			this.dgStatAfftDat.TableStyles.Clear();
			this.dgStatAfftDat.TableStyles.Add(thisStyle);
			this.dgStatAfftDat.RowHeadersVisible = true;

			l = this.thisDbi.thisSetting.tertiaryBookingData.Count;
			for (int iRows=0; iRows<l; iRows++)
			{
				DataRow thisRow = this.dtStatAfftDat.NewRow();
				clsZenletraTertiaryOccupancyDataFile thisEntry = (clsZenletraTertiaryOccupancyDataFile) this.thisDbi.thisSetting.tertiaryBookingData[iRows];

				thisRow["Index"] = iRows;
				int startDateValue = thisEntry.startDateValue;
				DateTime startDateTime = new DateTime() ;
				// The packed value is split as day = value % 100, month = (value / 100) % 13 and
				// year = value / 1300. A value of Y*1300 + M*100 + D gives year Y, month M and day
				// D as long as D is below 100 and M is below 13.
				int startDay = startDateValue % 100 ;
				int startYear = startDateValue / 1300 ;
				int startMonth = startDateValue / 100 % 13 ;
				string startDate = "";
				try
				{
					// An impossible result such as month 0 or day 0 makes the DateTime constructor
					// throw ArgumentOutOfRangeException, and the cell then shows "Undefined: "
					// with the raw value. ToShortDateString follows the current culture.
					startDateTime = new DateTime(startYear, startMonth, startDay, 0, 0, 0);
					startDate = startDateTime.ToShortDateString();
				}
				catch (ArgumentOutOfRangeException)
				{
					startDate = "Undefined: " + startDateValue.ToString();
				}

				// The start variables are reused to decode the end date with the same arithmetic
				// and the same fallback.
				startDateValue = thisEntry.endDateValue;
				startDateTime = new DateTime() ;
				startDay = startDateValue % 100 ;
				startYear = startDateValue / 1300 ;
				startMonth = startDateValue / 100 % 13 ;
				string endDate = "";
				try
				{
					startDateTime = new DateTime(startYear, startMonth, startDay, 0, 0, 0);
					endDate = startDateTime.ToShortDateString();
				}
				catch (ArgumentOutOfRangeException)
				{
					endDate = "Undefined: " + startDateValue.ToString();
				}

				thisRow["StartDate"] = startDate;
				thisRow["EndDate"] = endDate;
				// Convert.ToInt32 turns the stored room into the Int32 the RoomNumber column
				// needs.
				thisRow["RoomNumber"] = Convert.ToInt32(thisEntry.room)  ;

				thisRow["BookingType"] = thisEntry.bookingType ;
				thisRow["BookingStatus"] = thisEntry.bookingStatus ;
				string roomTypesAffected = "";
				// Room type counts are listed only for booked-but-not-allocated entries with a
				// count array; all other entries leave the column empty.
				if (thisEntry.bookingStatus == clsBase.zenletraBookingType.bookedNotAllocated && thisEntry.roomTypesAffected != null)
				{
					// Exactly 32 slots are read, so the array must have at least 32 elements.
					// Counts of 2 in slot 3 and 1 in slot 5 produce "RT 3: 2;RT 5: 1;". Zero and
					// negative counts are left out.
					for (int iRoomType=0; iRoomType<32; iRoomType++)
					{
						int countRoomTypes = thisEntry.roomTypesAffected[iRoomType];
						if (countRoomTypes > 0)
							roomTypesAffected = roomTypesAffected + "RT " + iRoomType.ToString() + ": " + countRoomTypes.ToString() + ";" ;
					}
				}
				thisRow["RoomTypesAffected"] = roomTypesAffected ;

				dtStatAfftDat.Rows.Add(thisRow);
			}

			return;
		}

		private void butClose_Click(object sender, System.EventArgs e)
		{
			// Closes the form; disposal then runs through the Dispose override above.
			this.Close();
		}

		/// <summary>
		/// Wired to SizeChanged but does nothing; the grids follow resizes through their four-side
		/// anchors set in InitializeComponent.
		/// </summary>
		private void frmAvailability_SizeChanged(object sender, System.EventArgs e)
		{
		}
	}
}
