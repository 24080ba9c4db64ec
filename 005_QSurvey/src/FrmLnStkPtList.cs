/*
 * Lets the user pick one point from a tab-separated point file and passes its plane coordinates
 * and name to the owning FrmLineStake as the start or end point of a stake line. The file is read
 * once into PtInfo and shown seven rows per page, with the spin box choosing the page. Checking a
 * row records its index into PtInfo in ptIndex. The OK picture accepts exactly one checked row,
 * then either copies the file's X and Y fields or converts its B, L and height fields, depending
 * on a mode toggled by clicking the first column header.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using QUADATIA.CoordLib;
using CGeoObj;
using MP3_Player;

namespace QSurvey
{
	public class FrmLnStkPtList : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label label5;

		private System.Windows.Forms.TextBox txtSplit;

		private System.Windows.Forms.Label lblInfo;

		private System.Windows.Forms.ListView lstCoorLib;

		private System.Windows.Forms.ColumnHeader clhName;

		private System.Windows.Forms.ColumnHeader clhB;

		private System.Windows.Forms.ColumnHeader clhL;

		private System.Windows.Forms.ColumnHeader clhHeight;

		private System.Windows.Forms.ColumnHeader clhX;

		private System.Windows.Forms.ColumnHeader clhY;

		private System.Windows.Forms.ColumnHeader clhH;

		private System.Windows.Forms.NumericUpDown numericUpDown1;

		private System.Windows.Forms.PictureBox picOK;

		private System.Windows.Forms.PictureBox picClose;

		private System.Windows.Forms.Button btnLib;

		public System.Windows.Forms.TextBox txtDtl;

		private System.Windows.Forms.OpenFileDialog openFileDialog1;

		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Owning stake form; when it is null, Load reads nothing and OK does nothing.
		/// </summary>
		private FrmLineStake m_ParentLine;

		/// <summary>
		/// 0 sends the chosen point to the start fields (m_X, m_Y, tbPt1Name); any other value
		/// sends it to the end fields.
		/// </summary>
		private byte m_stkPtIndex;

		/// <summary>
		/// Indices into PtInfo of the checked rows; cleared on every page load, so it only holds
		/// rows from the page on screen.
		/// </summary>
		private ArrayList ptIndex = new ArrayList(1);

		/// <summary>
		/// One string[] per accepted line, with at least eight fields: 0 name, 2 B, 3 L, 4 height,
		/// 5 X, 6 Y, 7 H, matching the list columns; field 1 is never shown or read.
		/// </summary>
		private ArrayList PtInfo = new ArrayList(1);

		/// <summary>
		/// False makes OK take fields 5 and 6 as X and Y; true makes it convert fields 2 to 4. Only
		/// a click on the first column header flips it.
		/// </summary>
		private bool m_CoordBlh;

		/// <summary>
		/// Shared angle parser; each FromString overwrites Radian, so B's value is read before L is
		/// parsed.
		/// </summary>
		private CDms dms = new CDms();

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(FrmLnStkPtList));
			this.label5 = new System.Windows.Forms.Label();
			this.txtSplit = new System.Windows.Forms.TextBox();
			this.lblInfo = new System.Windows.Forms.Label();
			this.lstCoorLib = new System.Windows.Forms.ListView();
			this.clhName = new System.Windows.Forms.ColumnHeader();
			this.clhB = new System.Windows.Forms.ColumnHeader();
			this.clhL = new System.Windows.Forms.ColumnHeader();
			this.clhHeight = new System.Windows.Forms.ColumnHeader();
			this.clhX = new System.Windows.Forms.ColumnHeader();
			this.clhY = new System.Windows.Forms.ColumnHeader();
			this.clhH = new System.Windows.Forms.ColumnHeader();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.picOK = new System.Windows.Forms.PictureBox();
			this.picClose = new System.Windows.Forms.PictureBox();
			this.btnLib = new System.Windows.Forms.Button();
			this.txtDtl = new System.Windows.Forms.TextBox();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.label1 = new System.Windows.Forms.Label();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			this.txtSplit.BackColor = System.Drawing.Color.Gray;
			this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
			componentResourceManager.ApplyResources(this.txtSplit, "txtSplit");
			this.txtSplit.Name = "txtSplit";
			componentResourceManager.ApplyResources(this.lblInfo, "lblInfo");
			this.lblInfo.Name = "lblInfo";
			this.lstCoorLib.BackColor = System.Drawing.Color.White;
			this.lstCoorLib.CheckBoxes = true;
			this.lstCoorLib.Columns.Add(this.clhName);
			this.lstCoorLib.Columns.Add(this.clhB);
			this.lstCoorLib.Columns.Add(this.clhL);
			this.lstCoorLib.Columns.Add(this.clhHeight);
			this.lstCoorLib.Columns.Add(this.clhX);
			this.lstCoorLib.Columns.Add(this.clhY);
			this.lstCoorLib.Columns.Add(this.clhH);
			this.lstCoorLib.FullRowSelect = true;
			componentResourceManager.ApplyResources(this.lstCoorLib, "lstCoorLib");
			this.lstCoorLib.Name = "lstCoorLib";
			this.lstCoorLib.View = System.Windows.Forms.View.Details;
			this.lstCoorLib.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(lstCoorLib_ItemCheck);
			this.lstCoorLib.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(lstCoorLib_ColumnClick);
			componentResourceManager.ApplyResources(this.clhName, "clhName");
			componentResourceManager.ApplyResources(this.clhB, "clhB");
			componentResourceManager.ApplyResources(this.clhL, "clhL");
			componentResourceManager.ApplyResources(this.clhHeight, "clhHeight");
			componentResourceManager.ApplyResources(this.clhX, "clhX");
			componentResourceManager.ApplyResources(this.clhY, "clhY");
			componentResourceManager.ApplyResources(this.clhH, "clhH");
			this.numericUpDown1.BackColor = System.Drawing.Color.White;
			componentResourceManager.ApplyResources(this.numericUpDown1, "numericUpDown1");
			this.numericUpDown1.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.numericUpDown1.ValueChanged += new System.EventHandler(numericUpDown1_ValueChanged);
			componentResourceManager.ApplyResources(this.picOK, "picOK");
			this.picOK.Name = "picOK";
			this.picOK.Click += new System.EventHandler(picOK_Click);
			componentResourceManager.ApplyResources(this.picClose, "picClose");
			this.picClose.Name = "picClose";
			this.picClose.Click += new System.EventHandler(picClose_Click);
			componentResourceManager.ApplyResources(this.btnLib, "btnLib");
			this.btnLib.Name = "btnLib";
			this.btnLib.Click += new System.EventHandler(btnLib_Click);
			this.txtDtl.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
			componentResourceManager.ApplyResources(this.txtDtl, "txtDtl");
			this.txtDtl.Name = "txtDtl";
			this.openFileDialog1.FileName = "*.txt";
			componentResourceManager.ApplyResources(this.openFileDialog1, "openFileDialog1");
			this.openFileDialog1.FilterIndex = 0;
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			base.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			componentResourceManager.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.txtDtl);
			base.Controls.Add(this.btnLib);
			base.Controls.Add(this.picClose);
			base.Controls.Add(this.picOK);
			base.Controls.Add(this.label5);
			base.Controls.Add(this.txtSplit);
			base.Controls.Add(this.lblInfo);
			base.Controls.Add(this.lstCoorLib);
			base.Controls.Add(this.numericUpDown1);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			base.Name = "FrmLnStkPtList";
			base.Load += new System.EventHandler(LnStkPtList_Load);
			base.ResumeLayout(false);
		}

		public FrmLnStkPtList()
		{
			this.InitializeComponent();
			// Outside zh-CN the last three headers get English titles: Northing/Easting when there
			// is no temporary parameter set, otherwise Latitude or Longitude wherever the datum's
			// North or Eath flag is false.
			if (CultureInfo.CurrentCulture.CompareInfo.Name != "zh-CN")
			{
				string northTitle = string.Empty;
				string eastTitle = string.Empty;
				if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.North)
				{
					northTitle = "Northing";
				}
				else
				{
					northTitle = "Latitude";
				}
				if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.Eath)
				{
					eastTitle = "Easting";
				}
				else
				{
					eastTitle = "Longitude";
				}
				this.lstCoorLib.Columns[4].Text = northTitle;
				this.lstCoorLib.Columns[5].Text = eastTitle;
				this.lstCoorLib.Columns[6].Text = "Height";
			}
		}

		/// <summary>
		/// Chains to the parameterless constructor, so the headers are already titled; this one
		/// only sets the note label.
		/// </summary>
		public FrmLnStkPtList(ref FrmLineStake lineStk, byte stkPtIndex) : this()
		{
			this.m_ParentLine = lineStk;
			this.m_stkPtIndex = stkPtIndex;
			if (CultureInfo.CurrentCulture.CompareInfo.Name == "zh-CN")
			{
				this.label1.Text = QSurvey.Properties.Resources.Stake_Note;
				return;
			}
			string northTitle = string.Empty;
			string eastTitle = string.Empty;
			if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.North)
			{
				northTitle = "Northing";
			}
			else
			{
				northTitle = "Latitude";
			}
			if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.Eath)
			{
				eastTitle = "Easting";
			}
			else
			{
				eastTitle = "Longitude";
			}
			// The English note names the columns with the same north and east titles the headers
			// use.
			this.label1.Text = string.Concat(new string[]
			{
				"Note: The data in format as \"Name B L H ",
				northTitle,
				eastTitle,
				" Height\" is available in any text file. Column split by \"Tab\"."
			});
		}

		/// <summary>
		/// Rebuilds PtInfo from the path in txtDtl and sizes the page spinner; a missing file
		/// leaves PtInfo empty.
		/// </summary>
		private void readDtl()
		{
			this.PtInfo.Clear();
			if (File.Exists(this.txtDtl.Text))
			{
				using (StreamReader streamReader = new StreamReader(this.txtDtl.Text))
				{
					// The first line is discarded as a header.
					streamReader.ReadLine();
					while (streamReader.Peek() >= 0)
					{
						string text = streamReader.ReadLine();
						// A line whose first tab is at position 0, meaning an empty name, is
						// dropped as well.
						if (text != "" && text.IndexOf("\t") > 0)
						{
							string[] value = text.Split(new char[]
							{
								'\t'
							});
							// Shorter rows are skipped so that the later reads of fields 2 to 7
							// stay in range.
							if (value.Length >= 8)
							{
								this.PtInfo.Add(value);
							}
						}
					}
				}
			}
			// The page count is ceil(count / 7): 15 points give ceil(2.14) = 3 pages, and an empty
			// file gives 0.
			this.numericUpDown1.Maximum = Convert.ToDecimal(Math.Ceiling((double)this.PtInfo.Count * 1.0 / 7.0));
			if (this.PtInfo.Count > 0)
			{
				this.numericUpDown1.Minimum = 1m;
			}
		}

		/// <summary>
		/// Shows page i, counted from 1; a value below 1 leaves the list as it is and only
		/// refreshes the summary label.
		/// </summary>
		private void loadDtl(int i, bool coordBlh)
		{
			if (i >= 1)
			{
				// Clearing ptIndex along with the items drops any selection on a page change,
				// since the new items start unchecked.
				this.lstCoorLib.Items.Clear();
				this.ptIndex.Clear();
				// Page i covers rows (i-1)*7 to (i-1)*7+6, so page 3 is rows 14 to 20; the last
				// page may hold fewer.
				int num = (i - 1) * 7;
				for (int j = num; j < num + 7; j++)
				{
					if (this.PtInfo.Count > j)
					{
						ListViewItem listViewItem = new ListViewItem();
						listViewItem.Text = ((string[])this.PtInfo[j])[0];
						listViewItem.SubItems.Add(((string[])this.PtInfo[j])[2]);
						listViewItem.SubItems.Add(((string[])this.PtInfo[j])[3]);
						listViewItem.SubItems.Add(((string[])this.PtInfo[j])[4]);
						listViewItem.SubItems.Add(((string[])this.PtInfo[j])[5]);
						listViewItem.SubItems.Add(((string[])this.PtInfo[j])[6]);
						listViewItem.SubItems.Add(((string[])this.PtInfo[j])[7]);
						this.lstCoorLib.Items.Add(listViewItem);
					}
				}
			}
			// Shows the total point count and the page count, with resource texts between them.
			this.lblInfo.Text = this.PtInfo.Count.ToString() + QSurvey.Properties.Resources.LnStkList_Points + this.numericUpDown1.Maximum + QSurvey.Properties.Resources.LnStkList_Page;
		}

		/// <summary>
		/// The spinner value is the page number, and each change redraws that page.
		/// </summary>
		private void numericUpDown1_ValueChanged(object sender, System.EventArgs e)
		{
			this.loadDtl(Convert.ToInt32(this.numericUpDown1.Value), this.m_CoordBlh);
			this.lblInfo.Text = this.PtInfo.Count.ToString() + QSurvey.Properties.Resources.LnStkList_Points + this.numericUpDown1.Maximum + QSurvey.Properties.Resources.LnStkList_Page;
		}

		/// <summary>
		/// ItemCheck fires before the change, so CurrentValue is the old state: Unchecked means the
		/// row is being checked and its index is added; Checked means the first matching index is
		/// removed.
		/// </summary>
		private void lstCoorLib_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// Reacts only while the list has focus, that is, to the user's own clicks.
			if (this.lstCoorLib.Focused)
			{
				// Turns the row on the page into an index into PtInfo: row 3 on page 2 gives 3 + 7
				// = 10.
				int num = e.Index + Convert.ToInt32((this.numericUpDown1.Value - 1m) * 7m);
				if (e.CurrentValue == CheckState.Unchecked)
				{
					this.ptIndex.Add(num);
					return;
				}
				if (e.CurrentValue == CheckState.Checked)
				{
					for (int i = 0; i < this.ptIndex.Count; i++)
					{
						int num2 = (int)this.ptIndex[i];
						if (num2 == num)
						{
							this.ptIndex.RemoveAt(i);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Takes the starting file path from the parent and shows the first page.
		/// </summary>
		private void LnStkPtList_Load(object sender, System.EventArgs e)
		{
			if (this.m_ParentLine != null)
			{
				this.txtDtl.Text = this.m_ParentLine.m_ptListFile;
				this.readDtl();
				this.loadDtl(1, this.m_CoordBlh);
			}
		}

		/// <summary>
		/// With zero or several checked rows it shows the start or end message, chosen by
		/// m_stkPtIndex, and the form stays open.
		/// </summary>
		private void picOK_Click(object sender, System.EventArgs e)
		{
			if (this.m_ParentLine != null)
			{
				if (this.ptIndex.Count == 1)
				{
					if (this.m_stkPtIndex == 0)
					{
						if (!this.m_CoordBlh)
						{
							this.m_ParentLine.m_X = double.Parse(((string[])this.PtInfo[(int)this.ptIndex[0]])[5]);
							this.m_ParentLine.m_Y = double.Parse(((string[])this.PtInfo[(int)this.ptIndex[0]])[6]);
						}
						else
						{
							double num = 0.0;
							double radL = 0.0;
							double radB = 0.0;
							// The angle format of B and L follows the global BLH type: DMS and
							// DDFF are parsed by CDms, and DD is read as decimal degrees. Any
							// other type leaves both angles at 0.
							if (CGbParas.sdata._blhtype == BLHType.DMS)
							{
								this.dms.FromString(((string[])this.PtInfo[(int)this.ptIndex[0]])[2], CDms.StringType.DD_MM_SS, true);
								radB = this.dms.Radian;
								this.dms.FromString(((string[])this.PtInfo[(int)this.ptIndex[0]])[3], CDms.StringType.DD_MM_SS, false);
								radL = this.dms.Radian;
							}
							else if (CGbParas.sdata._blhtype == BLHType.DDFF)
							{
								this.dms.FromString(((string[])this.PtInfo[(int)this.ptIndex[0]])[2], CDms.StringType.DDMM_MM, true);
								radB = this.dms.Radian;
								this.dms.FromString(((string[])this.PtInfo[(int)this.ptIndex[0]])[3], CDms.StringType.DDMM_MM, false);
								radL = this.dms.Radian;
							}
							else if (CGbParas.sdata._blhtype == BLHType.DD)
							{
								try
								{
									// Decimal degrees to radians: 30.5 becomes 30.5 × π / 180 ≈
									// 0.5323. A field that fails to parse becomes 0.
									radB = double.Parse(((string[])this.PtInfo[(int)this.ptIndex[0]])[2]) * Math.PI / 180.0;
								}
								catch
								{
									radB = 0.0;
								}
								try
								{
									radL = double.Parse(((string[])this.PtInfo[(int)this.ptIndex[0]])[3]) * Math.PI / 180.0;
								}
								catch
								{
									radL = 0.0;
								}
							}
							// Converts with the datum and temporary parameters and writes x and y
							// by ref straight into the parent's start fields; num is not read
							// afterward.
							Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, radB, radL, double.Parse(((string[])this.PtInfo[(int)this.ptIndex[0]])[4]), ref this.m_ParentLine.m_X, ref this.m_ParentLine.m_Y, ref num);
						}
						// The name comes from field 0 in both modes.
						this.m_ParentLine.tbPt1Name.Text = ((string[])this.PtInfo[(int)this.ptIndex[0]])[0];
					}
					else
					{
						// The same steps as the start branch, aimed at the end fields.
						if (!this.m_CoordBlh)
						{
							this.m_ParentLine.m_X2 = double.Parse(((string[])this.PtInfo[(int)this.ptIndex[0]])[5]);
							this.m_ParentLine.m_Y2 = double.Parse(((string[])this.PtInfo[(int)this.ptIndex[0]])[6]);
						}
						else
						{
							double num2 = 0.0;
							double radL2 = 0.0;
							double radB2 = 0.0;
							if (CGbParas.sdata._blhtype == BLHType.DMS)
							{
								this.dms.FromString(((string[])this.PtInfo[(int)this.ptIndex[0]])[2], CDms.StringType.DD_MM_SS, true);
								radB2 = this.dms.Radian;
								this.dms.FromString(((string[])this.PtInfo[(int)this.ptIndex[0]])[3], CDms.StringType.DD_MM_SS, false);
								radL2 = this.dms.Radian;
							}
							else if (CGbParas.sdata._blhtype == BLHType.DDFF)
							{
								this.dms.FromString(((string[])this.PtInfo[(int)this.ptIndex[0]])[2], CDms.StringType.DDMM_MM, true);
								radB2 = this.dms.Radian;
								this.dms.FromString(((string[])this.PtInfo[(int)this.ptIndex[0]])[3], CDms.StringType.DDMM_MM, false);
								radL2 = this.dms.Radian;
							}
							else if (CGbParas.sdata._blhtype == BLHType.DD)
							{
								try
								{
									radB2 = double.Parse(((string[])this.PtInfo[(int)this.ptIndex[0]])[2]) * Math.PI / 180.0;
								}
								catch
								{
									radB2 = 0.0;
								}
								try
								{
									radL2 = double.Parse(((string[])this.PtInfo[(int)this.ptIndex[0]])[3]) * Math.PI / 180.0;
								}
								catch
								{
									radL2 = 0.0;
								}
							}
							Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, radB2, radL2, double.Parse(((string[])this.PtInfo[(int)this.ptIndex[0]])[4]), ref this.m_ParentLine.m_X2, ref this.m_ParentLine.m_Y2, ref num2);
						}
						this.m_ParentLine.tbPt2Name.Text = ((string[])this.PtInfo[(int)this.ptIndex[0]])[0];
					}
					// When the form is shown with ShowDialog, this closes it and returns OK to the
					// caller.
					base.DialogResult = DialogResult.OK;
					return;
				}
				if (this.m_stkPtIndex == 0)
				{
					MessageBox.Show(QSurvey.Properties.Resources.LnStkPtList_Start);
					return;
				}
				MessageBox.Show(QSurvey.Properties.Resources.LnStkPtList_End);
			}
		}

		private void picClose_Click(object sender, System.EventArgs e)
		{
			base.Close();
		}

		/// <summary>
		/// Picking a file replaces the path, rereads it and shows page 1; cancelling changes
		/// nothing.
		/// </summary>
		private void btnLib_Click(object sender, System.EventArgs e)
		{
			if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				this.txtDtl.Text = this.openFileDialog1.FileName;
				this.readDtl();
				this.loadDtl(1, this.m_CoordBlh);
			}
		}

		/// <summary>
		/// Only the first header acts: it toggles the mode, reloads the current page (which clears
		/// the selection) and retitles the header Name/B or Name/X.
		/// </summary>
		private void lstCoorLib_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			if (e.Column == 0)
			{
				this.m_CoordBlh = !this.m_CoordBlh;
				int num = Convert.ToInt32(this.numericUpDown1.Value);
				// A page value of 0 is treated as page 1.
				if (num == 0)
				{
					num = 1;
				}
				this.loadDtl(num, this.m_CoordBlh);
				if (this.m_CoordBlh)
				{
					this.lstCoorLib.Columns[0].Text = QSurvey.Properties.Resources.DltFile_Name + "/B";
					return;
				}
				this.lstCoorLib.Columns[0].Text = QSurvey.Properties.Resources.DltFile_Name + "/X";
			}
		}
	}
}
