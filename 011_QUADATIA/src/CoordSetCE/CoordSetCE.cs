/*
 * Builds a two-tab editing control for a datum: ellipsoid and transverse Mercator values on one
 * tab, optional seven parameters on the other. LoadDatum and NewDatum set datumPar and tempPar and
 * copy them into the controls. SaveDatum parses the controls into new objects, writes them, and
 * only then replaces the fields. A null tempPar and an unchecked seven-parameter box stand for
 * each other in both directions.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using QUADATIA.CoordLib;

namespace CoordSetCE
{
    /// <summary>
    /// 坐标系统设置控件: shows and edits a datum (ellipsoid, projection) and its seven parameters,
    /// and loads and saves them as name.dam in DamFolder.
    /// </summary>
    public class CoordSetCE : UserControl
    {
        /// <summary>
        /// The datum library folder (the program's coor folder); names are taken relative to it.
        /// </summary>
        public static string DamFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "coor");

        public QUADATIADatumPar datumPar;
        /// <summary>null when the datum has no seven parameters</summary>
        public QUADATIATempPar tempPar;

        private TabControl tabPars;
        private TextBox txtA, txtInvF, txtAdd, txtL0, txtK0, txtFalseE, txtFalseN;
        private TextBox txtDx, txtDy, txtDz, txtRx, txtRy, txtRz, txtScale;
        private ComboBox cboFenDai;
        private CheckBox chkAdd, chkNorth, chkEath, chkTemp;

        public CoordSetCE()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.tabPars = new TabControl();
            TabPage tabDatum = new TabPage("Datum");
            TabPage tabTemp = new TabPage("7 Pars");
            this.SuspendLayout();
            this.txtA = AddRow(tabDatum, 0, "a (m)");
            this.txtInvF = AddRow(tabDatum, 1, "1/f");
            this.txtAdd = AddRow(tabDatum, 2, "Zone");
            this.txtAdd.Width = 40;
            this.cboFenDai = new ComboBox();
            this.cboFenDai.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboFenDai.Items.AddRange(new object[] { "No zones", "3° zones", "6° zones" });
            this.cboFenDai.Location = new Point(128, 2 * 22 + 2);
            this.cboFenDai.Size = new Size(96, 20);
            tabDatum.Controls.Add(this.cboFenDai);
            this.txtL0 = AddRow(tabDatum, 3, "L0 (°)");
            this.txtK0 = AddRow(tabDatum, 4, "Scale K0");
            this.txtFalseE = AddRow(tabDatum, 5, "False E");
            this.txtFalseN = AddRow(tabDatum, 6, "False N");
            this.chkAdd = AddCheck(tabDatum, 7, 2, "Zone in y");
            this.chkNorth = AddCheck(tabDatum, 7, 96, "x north");
            this.chkEath = AddCheck(tabDatum, 8, 96, "y east");
            this.chkTemp = AddCheck(tabTemp, 0, 2, "Use seven parameters");
            this.chkTemp.Width = 200;
            this.txtDx = AddRow(tabTemp, 1, "dX (m)");
            this.txtDy = AddRow(tabTemp, 2, "dY (m)");
            this.txtDz = AddRow(tabTemp, 3, "dZ (m)");
            this.txtRx = AddRow(tabTemp, 4, "rX (\")");
            this.txtRy = AddRow(tabTemp, 5, "rY (\")");
            this.txtRz = AddRow(tabTemp, 6, "rZ (\")");
            this.txtScale = AddRow(tabTemp, 7, "Scale (ppm)");
            this.tabPars.Controls.Add(tabDatum);
            this.tabPars.Controls.Add(tabTemp);
            this.tabPars.Dock = DockStyle.Fill;
            this.Controls.Add(this.tabPars);
            this.Name = "CoordSetCE";
            this.Size = new Size(240, 240);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Adds a caption at x 2 and a text box at x 84 on a 22-pixel row. For row 3, for example,
        /// the box sits at y 68 and the label at y 71.
        /// </summary>
        private static TextBox AddRow(Control page, int row, string text)
        {
            Label lbl = new Label();
            lbl.Text = text;
            lbl.Location = new Point(2, row * 22 + 5);
            lbl.Size = new Size(80, 18);
            TextBox txt = new TextBox();
            txt.Location = new Point(84, row * 22 + 2);
            txt.Size = new Size(140, 20);
            page.Controls.Add(lbl);
            page.Controls.Add(txt);
            return txt;
        }

        private static CheckBox AddCheck(Control page, int row, int x, string text)
        {
            CheckBox chk = new CheckBox();
            chk.Text = text;
            chk.Location = new Point(x, row * 22 + 2);
            chk.Size = new Size(92, 20);
            page.Controls.Add(chk);
            return chk;
        }

        /// <summary>
        /// No editing when true (viewing a coordinate system).
        /// </summary>
        public bool ReadOnly
        {
            // Text boxes turn read-only rather than disabled, so their values stay selectable,
            // while the combo and check boxes are disabled. Only the direct children of each tab
            // page are reached.
            set
            {
                foreach (TabPage page in this.tabPars.TabPages)
                    foreach (Control c in page.Controls)
                    {
                        if (c is TextBox)
                            ((TextBox)c).ReadOnly = value;
                        else if (!(c is Label))
                            c.Enabled = !value;
                    }
            }
        }

        /// <summary>
        /// For the name "Beijing54" this gives DamFolder\Beijing54.dam. A name with a folder part
        /// lands in a subfolder of DamFolder.
        /// </summary>
        public static string DamPath(string name)
        {
            return Path.Combine(DamFolder, name + ".dam");
        }

        /// <summary>
        /// Reads name.dam of DamFolder into datumPar and tempPar and shows it; false when there is
        /// no such file.
        /// </summary>
        public bool LoadDatum(string name)
        {
            string path = DamPath(name);
            if (!File.Exists(path))
            {
                return false;
            }
            // ReadDam sets tempPar through the out argument, and it is null when the file has no
            // Dx key, so the seven-parameter box follows the file.
            this.datumPar = QUADATIADatumPar.ReadDam(path, out this.tempPar);
            this.ShowPars();
            return true;
        }

        /// <summary>
        /// A new datum: WGS-84, transverse Mercator with no zones, no seven parameters.
        /// </summary>
        public void NewDatum()
        {
            this.datumPar = new QUADATIADatumPar();
            this.tempPar = null;
            this.ShowPars();
        }

        /// <summary>
        /// Takes the shown values into datumPar and tempPar and writes them as name.dam of
        /// DamFolder. A value that is no number throws FormatException.
        /// </summary>
        public void SaveDatum(string name)
        {
            // Fresh objects are built so that a FormatException from any box leaves datumPar,
            // tempPar and the file untouched.
            QUADATIADatumPar d = new QUADATIADatumPar();
            d.A = Num(this.txtA);
            d.InvF = Num(this.txtInvF);
            // SelectedIndex is -1 when nothing is chosen, and Math.Max turns that into 0, no
            // zones.
            d.PPs.FenDai = (FenDaiStyle)Math.Max(0, this.cboFenDai.SelectedIndex);
            // The zone is parsed as a double and truncated, so "3.7" saves zone 3.
            d.PPs.Add = (int)Num(this.txtAdd);
            d.PPs.L0 = Num(this.txtL0);
            d.PPs.K0 = Num(this.txtK0);
            d.PPs.FalseE = Num(this.txtFalseE);
            d.PPs.FalseN = Num(this.txtFalseN);
            d.PPs.bAdd = this.chkAdd.Checked;
            d.PPs.North = this.chkNorth.Checked;
            d.PPs.Eath = this.chkEath.Checked;
            QUADATIATempPar t = null;
            if (this.chkTemp.Checked)
            {
                t = new QUADATIATempPar();
                t.Dx = Num(this.txtDx);
                t.Dy = Num(this.txtDy);
                t.Dz = Num(this.txtDz);
                t.Rx = Num(this.txtRx);
                t.Ry = Num(this.txtRy);
                t.Rz = Num(this.txtRz);
                t.Scale = Num(this.txtScale);
            }
            string path = DamPath(name);
            // This creates DamFolder, or a subfolder named in name, when it is missing, and does
            // nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            d.WriteDam(path, t);
            // The fields change only after WriteDam returns, so a failed write keeps the previous
            // values.
            this.datumPar = d;
            this.tempPar = t;
        }

        private void ShowPars()
        {
            QUADATIADatumPar d = this.datumPar;
            this.txtA.Text = Str(d.A);
            this.txtInvF.Text = Str(d.InvF);
            // FenDaiStyle values 0 to 2 match the combo's three items in order.
            this.cboFenDai.SelectedIndex = (int)d.PPs.FenDai;
            this.txtAdd.Text = d.PPs.Add.ToString();
            this.txtL0.Text = Str(d.PPs.L0);
            this.txtK0.Text = Str(d.PPs.K0);
            this.txtFalseE.Text = Str(d.PPs.FalseE);
            this.txtFalseN.Text = Str(d.PPs.FalseN);
            this.chkAdd.Checked = d.PPs.bAdd;
            this.chkNorth.Checked = d.PPs.North;
            this.chkEath.Checked = d.PPs.Eath;
            // With no seven parameters, a new QUADATIATempPar with all zero fields fills the
            // boxes, and chkTemp shows unchecked.
            QUADATIATempPar t = this.tempPar ?? new QUADATIATempPar();
            this.chkTemp.Checked = this.tempPar != null;
            this.txtDx.Text = Str(t.Dx);
            this.txtDy.Text = Str(t.Dy);
            this.txtDz.Text = Str(t.Dz);
            this.txtRx.Text = Str(t.Rx);
            this.txtRy.Text = Str(t.Ry);
            this.txtRz.Text = Str(t.Rz);
            this.txtScale.Text = Str(t.Scale);
        }

        /// <summary>
        /// The round-trip "R" format in invariant culture lets Num parse a shown value back to the
        /// same double, with '.' as the decimal point whatever the device locale.
        /// </summary>
        private static string Str(double v)
        {
            return v.ToString("R", CultureInfo.InvariantCulture);
        }

        private static double Num(TextBox txt)
        {
            return double.Parse(txt.Text, CultureInfo.InvariantCulture);
        }
    }
}
