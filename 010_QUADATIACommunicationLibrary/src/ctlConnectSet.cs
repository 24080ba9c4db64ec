/*
 * Provides a Windows Forms control where the user picks a handheld model, a receiver, a
 * communication type, a port and a baud rate, and turns those choices into a QuadatiaGps object.
 * The constructor works out a config file path from the executing assembly's location and loads
 * saved settings through LoadConfig, which falls back to DefaultHpcConfig. It then fills the combo
 * boxes and selects the entries that match the loaded fields. Choosing a handheld runs
 * UpdateHpcSelection, which rebuilds the communication type list; selecting an entry there runs
 * OnCommTypeChanged, which sets commType and rebuilds the port list. SaveData reads the boxes back
 * into the shared fields, rewrites the file through SaveConfig and builds NewGps through GetGps.
 */
namespace QUADATIA.CommunicationLibrary
{
    using QUADATIA.Bussiness;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Text;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// A UserControl that also implements SaveData. The private fields are the working copy of the
    /// settings: LoadConfig, DefaultHpcConfig and the selection handlers write them, and SaveConfig
    /// and GetGps read them.
    /// </summary>
    public class ctlConnectSet : UserControl, SaveData
    {
        private ComboBox cmbHpc;
        private Button btnTip1;
        private Button btnTip2;
        private Button btnTip3;
        private ComboBox cmbReceiver;
        private Button btnHpcHelp;
        private ComboBox cmbCommType;
        private ComboBox cmbBaudrate;
        private ComboBox cmbPort;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private TextBox txtHpcInfo;
        private PictureBox picHpc;
        private Label label5;
        private bool modified;
        public Form parentForm;
        /// <summary>
        /// Added to cmbHpc in this order, so cmbHpc.SelectedIndex is a position in this array, and
        /// OnHpcHelpClick switches on that position.
        /// </summary>
        private readonly string[] hpcNames = new string[] { QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLtXpGYdAA=="), QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlA53aERuFzU="), QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlCR1cER6FjY="), QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlC96dmEDA1hDQSs="), QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlCR5eEbhBlg="), QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlC51eEbkGzc="), QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlCR/aHbkGzc="), QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlA51dkbmBiNQXg==") };
        /// <summary>
        /// Current handheld name. UpdateHpcSelection and OnCommTypeChanged match it against literal
        /// case labels, and SaveConfig writes it as the first field of the config line.
        /// </summary>
        private string hpcModel = QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlJ9zeEbgWlJb");
        public QuadatiaGps NewGps;
        private GpsCfg.OEM_Type oemType;
        private GpsCfg.QUADATIA_Type receiverType;
        private GpsCfg.CommType commType = GpsCfg.CommType.BlueTooth_Q5;
        /// <summary>
        /// 0x4b00 is 19200. LoadConfig, SaveData and OnApplyClick reset to this value on failure,
        /// but DefaultHpcConfig does not touch it.
        /// </summary>
        private int baudrate = 0x4b00;
        private int commPort = 1;
        /// <summary>
        /// Chooses which field places the receiver selection: receiverType when true, oemType when
        /// false. SaveConfig writes it as the seventh field.
        /// </summary>
        private bool isNativeReceiver = true;
        private Bitmap hpcImage;
        private IContainer components;
        /// <summary>
        /// Ends up as a top-level path under the assembly's drive root with a fixed name appended.
        /// LoadConfig() and SaveConfig() use it when called without a path.
        /// </summary>
        private string configPath = string.Empty;
        private string hpcDescription = string.Empty;
        private string assemblyDir = string.Empty;

        public ctlConnectSet()
        {
            this.InitializeComponent();
            // CodeBase is a URI string. Group 1 of the pattern match, with a fixed substring
            // replaced by the platform separator, becomes a local path to the assembly file, and
            // both fields start from it.
            this.configPath = this.assemblyDir = Regex.Match(Assembly.GetExecutingAssembly().GetName().CodeBase, QUADATIA.CommunicationLibrary.t.M("qZogqTU3q3OjZX0jxeoa6Beu2KUHk3ltNabrQ7B5AZQIxcV1FKE+ojGzf1C/UC7cf1By5cUkYYyyfj0f5fgEoZnC4iECP8BdVbJyyA==")).Groups[1].Value.Replace(QUADATIA.CommunicationLibrary.t.M("qZogqTU3q3OjZX0jxeoa6Q=="), Path.DirectorySeparatorChar.ToString());
            // Moves up one directory at a time until the parent is the root. Example: \Program
            // Files\App\lib.dll becomes \Program Files\App, then \Program Files, where the parent
            // is \ and the loop stops.
            while (Path.GetPathRoot(this.configPath) != Path.GetDirectoryName(this.configPath))
            {
                this.configPath = Path.GetDirectoryName(this.configPath);
            }
            // Joined by plain concatenation rather than Path.Combine, so any separator has to come
            // from the appended text.
            this.configPath = this.configPath + QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlJhwf0HxRjAO");
            FileInfo info = new FileInfo(this.assemblyDir);
            // Replaces the assembly file path with the path of its containing directory.
            this.assemblyDir = info.Directory.FullName;
            // Runs before the lists are filled and the handlers attached, so the selections made
            // below reflect the loaded or default fields.
            this.LoadConfig();
            for (int i = 0; i < this.hpcNames.Length; i++)
            {
                this.cmbHpc.Items.Add(this.hpcNames[i]);
            }
            // The receiver list is built in three parts: native type names at indexes 0 to
            // QUADATIA_Type_String.Length - 1, one extra entry at index
            // QUADATIA_Type_String.Length, then the OEM names. SaveData and the constructor both
            // rely on this layout.
            foreach (string str in GpsCfg.QUADATIA_Type_String)
            {
                this.cmbReceiver.Items.Add(str);
            }
            this.cmbReceiver.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLtXpGYdAA"));
            foreach (string str2 in GpsCfg.OEM_String)
            {
                this.cmbReceiver.Items.Add(str2);
            }
            // Attached after the lists are filled but before the selections below, so setting
            // cmbHpc.SelectedIndex runs OnHpcChanged and, through it, OnCommTypeChanged.
            this.cmbCommType.SelectedIndexChanged += new EventHandler(this.OnCommTypeChanged);
            this.cmbHpc.SelectedIndexChanged += new EventHandler(this.OnHpcChanged);
            // Copies taken before the selection events run, because OnCommTypeChanged overwrites
            // commType when UpdateHpcSelection picks an entry.
            GpsCfg.CommType tCType = this.commType;
            int portIndex = this.commPort;
            // Off Windows CE the handheld model is forced to one fixed name, whatever the config
            // file said.
            if (Environment.OSVersion.Platform != PlatformID.WinCE)
            {
                this.hpcModel = QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLJkekLqETA=");
            }
            // If the name is not in hpcNames, IndexOf returns -1 and no handheld is selected.
            // UpdateHpcSelection then finds no matching case.
            this.cmbHpc.SelectedIndex = Array.IndexOf<string>(this.hpcNames, this.hpcModel);
            // Restores the loaded value, which the event chain started by the previous line may
            // have replaced.
            this.commType = tCType;
            // Runs a second time with the loaded type so that type is selected, instead of the
            // default the -1 call chose. Example: HCE920Plus with Serial selects index 1, and
            // OnCommTypeChanged then sets Serial again.
            this.UpdateHpcSelection((int) tCType);
            if (this.isNativeReceiver)
            {
                // Quadatia_Types and the native part of the receiver list share indexes, so the
                // enum's position is the list index. If the value is missing, IndexOf gives -1 and
                // nothing is selected.
                this.cmbReceiver.SelectedIndex = Array.IndexOf<GpsCfg.QUADATIA_Type>(GpsCfg.Quadatia_Types, this.receiverType);
            }
            else
            {
                // The receiver list holds the native types, then one extra entry, then the OEM
                // types, so an OEM value n sits at index QUADATIA_Type_String.Length + 1 + n; with
                // 5 native types, OEM value 2 lands at index 8.
                this.cmbReceiver.SelectedIndex = (((int) this.oemType) + GpsCfg.QUADATIA_Type_String.Length) + 1;
            }
            // Matches by text, so the saved number must equal one of the resource strings in the
            // baud list exactly. Otherwise the index is -1.
            this.cmbBaudrate.SelectedIndex = this.cmbBaudrate.Items.IndexOf(this.baudrate.ToString());
            // The port list was just rebuilt by OnCommTypeChanged. A bare number such as 1 matches
            // only lists made of number strings, such as the 0 to 17 list for H32 Plus.
            this.cmbPort.SelectedIndex = this.cmbPort.Items.IndexOf(portIndex.ToString());
        }

        private void OnHpcChanged(object sender, EventArgs e)
        {
            // -1 matches no communication type, so each model's default branch picks the list
            // entry. For H32 Plus nothing is selected, because that case reacts only to 1 and 6.
            this.UpdateHpcSelection(-1);
        }

        /// <summary>
        /// Sets the model, communication type and port from the platform and from which of two
        /// directories exist. It leaves the receiver fields and the baud rate to its callers.
        /// </summary>
        public void DefaultHpcConfig()
        {
            if (Environment.OSVersion.Platform != PlatformID.WinCE)
            {
                this.hpcModel = QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLJkekLqETA=");
                this.commType = GpsCfg.CommType.Serial;
                this.commPort = 1;
            }
            else if (Directory.Exists(QUADATIA.CommunicationLibrary.t.M("QZBwqyPIjiRveX3qF0IS")))
            {
                this.hpcModel = QUADATIA.CommunicationLibrary.t.M("QZBwqyPIlLBweUH2DVwBaFU=");
                this.commType = GpsCfg.CommType.BlueTooth_IC;
                this.commPort = 1;
            }
            else if (Directory.Exists(QUADATIA.CommunicationLibrary.t.M("QZBwqyPIlLRpdELqRCwm")))
            {
                this.hpcModel = QUADATIA.CommunicationLibrary.t.M("QZBwqyPIlLBweUH2DVwBaBk=");
                this.commType = GpsCfg.CommType.BlueTooth_Q5;
                // The port number follows the Q series hardware type. A type not listed here keeps
                // whatever commPort already holds.
                switch (ZCore.Instance.QSeriesType)
                {
                    case ZCore.QType.QSeries:
                    case ZCore.QType.Q5B:
                        this.commPort = 5;
                        break;

                    case ZCore.QType.Q1A:
                    case ZCore.QType.Q1B:
                        this.commPort = 3;
                        break;

                    case ZCore.QType.QM1:
                    case ZCore.QType.QM3:
                    case ZCore.QType.QM3P:
                    case ZCore.QType.IH10:
                        this.commPort = 2;
                        break;
                }
            }
            else
            {
                this.hpcModel = QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlJpzfErgWhAO");
                this.commType = GpsCfg.CommType.Serial;
                this.commPort = 1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the receiver object from the receiver, communication and OEM types only. Callers
        /// then set the port, baud rate and handheld name on it.
        /// </summary>
        public QuadatiaGps GetGps()
        {
            return QuadatiaGpsFactory.CreateQuadatiaGps(this.receiverType, this.commType, this.oemType);
        }

        public void LoadConfig()
        {
            this.LoadConfig(this.configPath);
        }

        /// <summary>
        /// The file holds one line with seven separated fields, in the order SaveConfig writes
        /// them. A missing file gives the defaults but keeps the current baud rate.
        /// </summary>
        public void LoadConfig(string path)
        {
            if (!File.Exists(path))
            {
                this.isNativeReceiver = true;
                this.receiverType = GpsCfg.QUADATIA_Type.V8;
                this.oemType = GpsCfg.OEM_Type.NovAtel;
                this.DefaultHpcConfig();
            }
            else
            {
                try
                {
                    using (StreamReader reader = File.OpenText(path))
                    {
                        // Split treats each character of the separator string as a delimiter.
                        // Empty fields are kept, so positions shift only if the file itself has
                        // extra separators.
                        string[] strArray = reader.ReadLine().Split(QUADATIA.CommunicationLibrary.t.M("qZogqTU3oBwbs5xk8MJH1A==").ToCharArray());
                        this.hpcModel = strArray[0];
                        // The enum casts do not check the range, so any integer in the file is
                        // stored as it is.
                        this.oemType = (GpsCfg.OEM_Type) int.Parse(strArray[1]);
                        this.commType = (GpsCfg.CommType) int.Parse(strArray[2]);
                        this.baudrate = int.Parse(strArray[3]);
                        this.commPort = int.Parse(strArray[4]);
                        this.receiverType = (GpsCfg.QUADATIA_Type) int.Parse(strArray[5]);
                        // The flag is true only when the field equals the exact token SaveConfig
                        // writes for true. Anything else counts as an OEM receiver.
                        this.isNativeReceiver = strArray[6] == QUADATIA.CommunicationLibrary.t.M("QZBwqyPEjiFxYw==");
                    }
                }
                catch
                {
                    // Reached on any failure: an empty file makes ReadLine return null, fewer than
                    // seven fields overflow the index, or a field is not an integer. Every one of
                    // the seven fields is then reset, so partly read values never remain.
                    this.isNativeReceiver = true;
                    this.receiverType = GpsCfg.QUADATIA_Type.V8;
                    this.oemType = GpsCfg.OEM_Type.NovAtel;
                    this.baudrate = 0x4b00;
                    this.DefaultHpcConfig();
                }
            }
        }

        /// <summary>
        /// Designer-style setup. Texts, positions and the four baud entries come from the resource
        /// manager. The port and communication type lists start empty and are filled later by the
        /// selection handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ctlConnectSet));
            this.btnTip1 = new Button();
            this.btnTip2 = new Button();
            this.btnTip3 = new Button();
            this.cmbReceiver = new ComboBox();
            this.btnHpcHelp = new Button();
            this.cmbCommType = new ComboBox();
            this.cmbBaudrate = new ComboBox();
            this.cmbPort = new ComboBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.txtHpcInfo = new TextBox();
            this.picHpc = new PictureBox();
            this.label5 = new Label();
            this.cmbHpc = new ComboBox();
            base.SuspendLayout();
            resources.ApplyResources(this.btnTip1, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DrsQO70MBLD6Q=="));
            this.btnTip1.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DrisZttVf7igg==");
            this.btnTip1.Click += new EventHandler(this.OnTipButtonClick);
            resources.ApplyResources(this.btnTip2, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DpmkmLW5/Ud/A=="));
            this.btnTip2.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DriomhmLbT1dQ==");
            this.btnTip2.Click += new EventHandler(this.OnTipButtonClick);
            resources.ApplyResources(this.btnTip3, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Dov6L1+N3tZ2A=="));
            this.btnTip3.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DpsA/4DKS5kKA==");
            this.btnTip3.Click += new EventHandler(this.OnTipButtonClick);
            resources.ApplyResources(this.cmbReceiver, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Do4WWpqP5LYwg=="));
            this.cmbReceiver.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DoWJNQCT9+stSTQA5hn4fk8Wg==");
            resources.ApplyResources(this.btnHpcHelp, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DoKV+ewbnsqUg=="));
            this.btnHpcHelp.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DqsEIUrd7+oaZLoEBCiFfSt");
            this.btnHpcHelp.Click += new EventHandler(this.OnHpcHelpClick);
            resources.ApplyResources(this.cmbCommType, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Dqzj4y5I3VuJg=="));
            this.cmbCommType.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Doh8zxX28LQmA==");
            this.cmbBaudrate.Items.Add(resources.GetString(QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Do/FqX/UJ4kFQ==")));
            this.cmbBaudrate.Items.Add(resources.GetString(QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Dr8j8Y5S2Qo6/Uk03L73+MkSQ==")));
            this.cmbBaudrate.Items.Add(resources.GetString(QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Dpevfhr2l7PLrrlxKN+PnljwELEwNsA==")));
            this.cmbBaudrate.Items.Add(resources.GetString(QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Dr9kNMj5XJoVw==")));
            resources.ApplyResources(this.cmbBaudrate, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Dq6DrG+3sJpLQ=="));
            this.cmbBaudrate.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Dpp/6oKz+SHGvDigk/fmK1a");
            resources.ApplyResources(this.cmbPort, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DrpL03ETqdD9A=="));
            this.cmbPort.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DpjSKUzRd1oUg==");
            resources.ApplyResources(this.label1, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Dr5RJr+7L06/w=="));
            this.label1.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DqSYsnZTq8AtA==");
            resources.ApplyResources(this.label2, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DorzFsJWcxhPkHrd5HZDqViDyQ="));
            this.label2.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DqjXQhz7Z7Jhg==");
            resources.ApplyResources(this.label3, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Do/rv5pZeq2cdeoZ+REAEV+"));
            this.label3.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Dq4RblsWQNA7A==");
            resources.ApplyResources(this.label4, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DonoG/Domj6L8YHA9Te2BAWhQg=="));
            this.label4.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Dr4CewYr0HmPA==");
            resources.ApplyResources(this.txtHpcInfo, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Do1+vPjWs+QJsICoA=="));
            this.txtHpcInfo.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Dq8/BEsckj9WQ==");
            this.txtHpcInfo.ReadOnly = true;
            resources.ApplyResources(this.picHpc, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2Dpzk96ML6q6nEHTErH11+6V"));
            this.picHpc.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DrlSWFOQMIAJg==");
            resources.ApplyResources(this.label5, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DoURdafQZTQyw=="));
            this.label5.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DqjGXUh6FvO5Lfiv8BlqSUv");
            resources.ApplyResources(this.cmbHpc, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DpxhtoOpK9ihA=="));
            this.cmbHpc.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DocOQ4yDzoYVQ==");
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.Controls.Add(this.btnTip1);
            base.Controls.Add(this.btnTip2);
            base.Controls.Add(this.btnTip3);
            base.Controls.Add(this.cmbReceiver);
            base.Controls.Add(this.btnHpcHelp);
            base.Controls.Add(this.cmbCommType);
            base.Controls.Add(this.cmbBaudrate);
            base.Controls.Add(this.cmbPort);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.txtHpcInfo);
            base.Controls.Add(this.picHpc);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.cmbHpc);
            base.Name = QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DovZnayPenuhyS40WudaxZ3dXVDU3hu");
            resources.ApplyResources(this, QUADATIA.CommunicationLibrary.t.M("XG2m22GZ2DrwCAe01Q/ngw=="));
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Draws the current handheld image over picHpc's rectangle on the control's own
        /// background. The colour of the top-left pixel becomes transparent through the colour key,
        /// so the image's border colour does not show.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (this.hpcImage != null)
            {
                ImageAttributes imageAttr = new ImageAttributes();
                imageAttr.SetColorKey(this.hpcImage.GetPixel(0, 0), this.hpcImage.GetPixel(0, 0));
                e.Graphics.DrawImage(this.hpcImage, new Rectangle(this.picHpc.Left, this.picHpc.Top, this.picHpc.Width, this.picHpc.Height), 0, 0, this.hpcImage.Width, this.hpcImage.Height, GraphicsUnit.Pixel, imageAttr);
            }
        }

        private void OnApplyClick(object sender, EventArgs e)
        {
            // The index equal to Quadatia_Types.Length is the extra entry added between the native
            // and OEM types; choosing it applies nothing and keeps the previous settings.
            if (this.cmbReceiver.SelectedIndex != GpsCfg.Quadatia_Types.Length)
            {
                try
                {
                    this.baudrate = int.Parse(this.cmbBaudrate.Text);
                    this.commPort = int.Parse(this.cmbPort.Text);
                    if (this.cmbReceiver.SelectedIndex > GpsCfg.QUADATIA_Type_String.Length)
                    {
                        this.isNativeReceiver = false;
                        this.receiverType = GpsCfg.QUADATIA_Type.unknow;
                        // Inverts the index layout built in the constructor: subtract the native
                        // count and the extra entry; with 5 native types, index 8 gives OEM value
                        // 2. This assumes Quadatia_Types and QUADATIA_Type_String have the same
                        // length, since the constructor uses one and this uses the other.
                        this.oemType = (GpsCfg.OEM_Type) ((this.cmbReceiver.SelectedIndex - GpsCfg.Quadatia_Types.Length) - 1);
                    }
                    else
                    {
                        this.isNativeReceiver = true;
                        this.receiverType = GpsCfg.Quadatia_Types[this.cmbReceiver.SelectedIndex];
                        this.oemType = GpsCfg.ToOemType(this.receiverType);
                    }
                }
                catch
                {
                    this.isNativeReceiver = true;
                    this.receiverType = GpsCfg.QUADATIA_Type.V8;
                    this.oemType = GpsCfg.OEM_Type.NovAtel;
                    this.baudrate = 0x4b00;
                    this.DefaultHpcConfig();
                }
                this.SaveConfig();
                this.NewGps = this.GetGps();
                this.NewGps.CommPort = this.commPort;
                this.NewGps.CommunicationBy = this.commType;
                this.NewGps.Baudrate = this.baudrate;
                this.NewGps.HpcName = this.hpcModel;
                this.NewGps._commType = this.commType;
                QuadatiaGps.s_HpcName = this.hpcModel;
            }
        }

        /// <summary>
        /// Returns false and leaves ob unchanged when the extra receiver entry is selected. In
        /// every other case it saves and returns true, even after falling back to the defaults.
        /// </summary>
        public bool SaveData(ref object ob)
        {
            if (this.cmbReceiver.SelectedIndex == GpsCfg.Quadatia_Types.Length)
            {
                return false;
            }
            try
            {
                // A non-numeric baud or port text throws here, and the catch block then replaces
                // every setting with the defaults instead of keeping the other choices.
                this.baudrate = int.Parse(this.cmbBaudrate.Text);
                this.commPort = int.Parse(this.cmbPort.Text);
                // Indexes above the extra entry belong to the OEM part of the list. The
                // subtraction below gives the OEM value, for example index 8 gives OEM value 2
                // with 5 native types.
                if (this.cmbReceiver.SelectedIndex > GpsCfg.QUADATIA_Type_String.Length)
                {
                    this.isNativeReceiver = false;
                    this.receiverType = GpsCfg.QUADATIA_Type.unknow;
                    this.oemType = (GpsCfg.OEM_Type) ((this.cmbReceiver.SelectedIndex - GpsCfg.Quadatia_Types.Length) - 1);
                }
                else
                {
                    this.isNativeReceiver = true;
                    // With no receiver selected, SelectedIndex is -1. Indexing the array with it
                    // throws, which also leads to the default settings.
                    this.receiverType = GpsCfg.Quadatia_Types[this.cmbReceiver.SelectedIndex];
                    this.oemType = GpsCfg.ToOemType(this.receiverType);
                }
            }
            catch
            {
                this.isNativeReceiver = true;
                this.receiverType = GpsCfg.QUADATIA_Type.V8;
                this.oemType = GpsCfg.OEM_Type.NovAtel;
                this.baudrate = 0x4b00;
                this.DefaultHpcConfig();
            }
            // Persists first and then builds the GPS object, so the file and NewGps carry the same
            // values.
            this.SaveConfig();
            this.NewGps = this.GetGps();
            this.NewGps.CommPort = this.commPort;
            this.NewGps.CommunicationBy = this.commType;
            this.NewGps.Baudrate = this.baudrate;
            this.NewGps.HpcName = this.hpcModel;
            QuadatiaGps.s_HpcName = this.hpcModel;
            // The caller receives the new object through the ref parameter. It is also kept in
            // NewGps.
            ob = this.NewGps;
            return true;
        }

        public void SaveConfig()
        {
            this.SaveConfig(this.configPath);
        }

        /// <summary>
        /// File.CreateText replaces any existing file. The fields are written in the same order and
        /// with the same separator that LoadConfig splits on, with enums written as their integer
        /// values.
        /// </summary>
        public void SaveConfig(string path)
        {
            StreamWriter writer = File.CreateText(path);
            writer.WriteLine(this.hpcModel + QUADATIA.CommunicationLibrary.t.M("qZogqTU3oBwbs5xk8MJH1A==") + ((int) this.oemType) + QUADATIA.CommunicationLibrary.t.M("qZogqTU3oBwbs5xk8MJH1A==") + ((int) this.commType) + QUADATIA.CommunicationLibrary.t.M("qZogqTU3oBwbs5xk8MJH1A==") + this.baudrate.ToString() + QUADATIA.CommunicationLibrary.t.M("qZogqTU3oBwbs5xk8MJH1A==") + this.commPort.ToString() + QUADATIA.CommunicationLibrary.t.M("qZogqTU3oBwbs5xk8MJH1A==") + ((int) this.receiverType) + QUADATIA.CommunicationLibrary.t.M("qZogqTU3oBwbs5xk8MJH1A==") + (this.isNativeReceiver ? QUADATIA.CommunicationLibrary.t.M("QZBwqyPEjiFxYw==") : QUADATIA.CommunicationLibrary.t.M("QZBwqyPEjiFxZg==")));
            writer.Close();
        }

        /// <summary>
        /// One handler is shared by the three tip buttons, and the sender reference decides which
        /// resource text to show.
        /// </summary>
        private void OnTipButtonClick(object sender, EventArgs e)
        {
            if (sender == this.btnTip2)
            {
                MessageBox.Show(QUADATIA.CommunicationLibrary.Properties.Resources.qpUlL3SZGs());
            }
            else if (sender == this.btnTip1)
            {
                MessageBox.Show(QUADATIA.CommunicationLibrary.Properties.Resources.aSjRWiseuF());
            }
            else if (sender == this.btnTip3)
            {
                MessageBox.Show(QUADATIA.CommunicationLibrary.Properties.Resources.F0Ulcvr1wP());
            }
        }

        /// <summary>
        /// Help text exists only for handheld list positions 1, 3, 4 and 6. Any other position
        /// shows nothing.
        /// </summary>
        private void OnHpcHelpClick(object sender, EventArgs e)
        {
            switch (this.cmbHpc.SelectedIndex)
            {
                case 1:
                    MessageBox.Show(QUADATIA.CommunicationLibrary.Properties.Resources.M1BRxdK8bf());
                    break;

                case 3:
                    MessageBox.Show(QUADATIA.CommunicationLibrary.Properties.Resources.mwTRvbFQXM());
                    break;

                case 4:
                    MessageBox.Show(QUADATIA.CommunicationLibrary.Properties.Resources.Nk6R66ay5Z());
                    break;

                case 6:
                    MessageBox.Show(QUADATIA.CommunicationLibrary.Properties.Resources.GrlR0WPJ7a());
                    break;
            }
        }

        /// <summary>
        /// Reads the model from the combo box text, not from its index. It rebuilds the
        /// communication type list for that model and, through the selection it sets, runs
        /// OnCommTypeChanged. commTypeValue is a saved CommType number, or -1 when no type should
        /// be preferred.
        /// </summary>
        private void UpdateHpcSelection(int commTypeValue)
        {
            this.hpcModel = this.cmbHpc.Text;
            this.cmbCommType.Items.Clear();
            string hpcName = this.hpcModel;
            // For a name with no case, hpcImage and hpcDescription keep the previous model's
            // values and the communication list stays empty.
            if (hpcName != null)
            {
                switch (hpcName)
                {
                    case "HCE920Plus":
                        this.hpcImage = QUADATIA.CommunicationLibrary.Properties.Resources.ge();
                        this.hpcDescription = QUADATIA.CommunicationLibrary.Properties.Resources.rUTRmk64AQ();
                        // List position 0 holds CommType_String[2] and position 1 holds
                        // CommType_String[1]. OnCommTypeChanged maps these positions to
                        // BlueTooth_CF and Serial.
                        this.cmbCommType.Items.Add(GpsCfg.CommType_String[2]);
                        this.cmbCommType.Items.Add(GpsCfg.CommType_String[1]);
                        switch ((GpsCfg.CommType) commTypeValue)
                        {
                            case GpsCfg.CommType.Serial:
                                this.cmbCommType.SelectedIndex = 1;
                                break;

                            default:
                                this.cmbCommType.SelectedIndex = 0;
                                break;
                        }
                        break;

                    case "HCE800Plus":
                        this.hpcImage = QUADATIA.CommunicationLibrary.Properties.Resources.mAh9UBg4GY();
                        this.hpcDescription = QUADATIA.CommunicationLibrary.Properties.Resources.EmVRjgVgYo();
                        this.cmbCommType.Items.Add(GpsCfg.CommType_String[1]);
                        this.cmbCommType.SelectedIndex = 0;
                        break;

                    case "HCE700SW":
                        this.hpcImage = QUADATIA.CommunicationLibrary.Properties.Resources.e3I9qGrEVH();
                        this.hpcDescription = QUADATIA.CommunicationLibrary.Properties.Resources.OhQRSO7U9P();
                        this.cmbCommType.Items.Add(GpsCfg.CommType_String[1]);
                        this.cmbCommType.SelectedIndex = 0;
                        break;

                    case "HCE700CW":
                        this.hpcImage = QUADATIA.CommunicationLibrary.Properties.Resources.e3I9qGrEVH();
                        this.hpcDescription = QUADATIA.CommunicationLibrary.Properties.Resources.OIURnkNKpb();
                        this.cmbCommType.Items.Add(GpsCfg.CommType_String[1]);
                        this.cmbCommType.SelectedIndex = 0;
                        break;

                    case "HCE530G":
                        this.hpcImage = QUADATIA.CommunicationLibrary.Properties.Resources.n4v9nmHFku();
                        this.hpcDescription = QUADATIA.CommunicationLibrary.Properties.Resources.gn();
                        this.cmbCommType.Items.Add(GpsCfg.CommType_String[1]);
                        this.cmbCommType.SelectedIndex = 0;
                        break;

                    case "UC6300+UC20":
                        this.hpcImage = QUADATIA.CommunicationLibrary.Properties.Resources.n4v9nmHFku();
                        this.hpcDescription = QUADATIA.CommunicationLibrary.Properties.Resources.dxQl4aSwdM();
                        this.cmbCommType.Items.Add(GpsCfg.CommType_String[3]);
                        this.cmbCommType.SelectedIndex = 0;
                        break;

                    case "H32 Pro":
                        this.hpcImage = QUADATIA.CommunicationLibrary.Properties.Resources.GTa9muCdgr();
                        this.hpcDescription = QUADATIA.CommunicationLibrary.Properties.Resources.pslRqHqUvk();
                        // The entry at index 0 is always present. The next three are added only
                        // when the device reports each feature, so their positions shift with the
                        // hardware.
                        this.cmbCommType.Items.Add(GpsCfg.CommType_String[4]);
                        if (ZCore.Instance.GetIsHaveInnerGPS())
                        {
                            this.cmbCommType.Items.Add(GpsCfg.CommType_String[0]);
                        }
                        if (ZCore.Instance.GetIsHaveSerial())
                        {
                            this.cmbCommType.Items.Add(GpsCfg.CommType_String[1]);
                        }
                        if (ZCore.Instance.GetIsHaveNetMode())
                        {
                            this.cmbCommType.Items.Add(QUADATIA.CommunicationLibrary.Properties.Resources.go());
                        }
                        // Converts a saved type into a list position by counting the optional
                        // entries before it. Example: with inner GPS and serial both present, GPRS
                        // is at 1 + 2 = 3, and Serial is at 2.
                        switch ((GpsCfg.CommType) commTypeValue)
                        {
                            case GpsCfg.CommType.Serial:
                                if (ZCore.Instance.GetIsHaveInnerGPS())
                                {
                                    this.cmbCommType.SelectedIndex = 2;
                                }
                                else
                                {
                                    this.cmbCommType.SelectedIndex = 1;
                                }
                                break;

                            case GpsCfg.CommType.GPRS:
                                int offset = 0;
                                if (ZCore.Instance.GetIsHaveInnerGPS())
                                {
                                    offset++;
                                }
                                if (ZCore.Instance.GetIsHaveSerial())
                                {
                                    offset++;
                                }
                                this.cmbCommType.SelectedIndex = 1 + offset;
                                break;

                            case GpsCfg.CommType.Serial_Q_Inner:
                                this.cmbCommType.SelectedIndex = 1;
                                break;

                            default:
                                this.cmbCommType.SelectedIndex = 0;
                                break;
                        }
                        break;

                    case "H32 Plus":
                        this.hpcImage = QUADATIA.CommunicationLibrary.Properties.Resources.V6a9Siyf0l();
                        this.hpcDescription = QUADATIA.CommunicationLibrary.Properties.Resources.McxlGjGDuS();
                        this.cmbCommType.Items.Add(GpsCfg.CommType_String[1]);
                        if (Environment.OSVersion.Platform != PlatformID.WinCE)
                        {
                            this.cmbCommType.Items.Add(QUADATIA.CommunicationLibrary.Properties.Resources.go());
                        }
                        // Compares raw numbers rather than enum names. Any other value, including
                        // -1, leaves no entry selected, so OnCommTypeChanged does not run from
                        // here.
                        if (commTypeValue == 1)
                        {
                            this.cmbCommType.SelectedIndex = 0;
                        }
                        else if (commTypeValue == 6)
                        {
                            this.cmbCommType.SelectedIndex = 1;
                        }
                        break;
                }
            }
            // Pushes the chosen description and image to the controls, then invalidates so
            // OnPaintBackground draws the new image.
            this.txtHpcInfo.Text = this.hpcDescription;
            this.picHpc.Image = this.hpcImage;
            this.Invalidate();
        }

        /// <summary>
        /// Switches on the hpcModel field that UpdateHpcSelection set, then fills the port list for
        /// the selected position and sets commType. The positions must match the list order
        /// UpdateHpcSelection built for the same model.
        /// </summary>
        private void OnCommTypeChanged(object sender, EventArgs e)
        {
            this.cmbPort.Items.Clear();
            string hpcName = this.hpcModel;
            if (hpcName != null)
            {
                switch (hpcName)
                {
                    case "HCE920Plus":
                        switch (this.cmbCommType.SelectedIndex)
                        {
                            case 0:
                                this.commType = GpsCfg.CommType.BlueTooth_CF;
                                this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlC5+ZUHjDQ=="));
                                break;

                            case 1:
                                this.commType = GpsCfg.CommType.Serial;
                                this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLJ1c2Lq"));
                                break;
                        }
                        break;

                    case "HCE800Plus":
                        this.commType = GpsCfg.CommType.Serial;
                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlJt+dkbjGw=="));
                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLtwSELuCBo="));
                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLtwSELhFw=="));
                        break;

                    case "HCE700SW":
                        this.commType = GpsCfg.CommType.Serial;
                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlL91fUbs"));
                        break;

                    case "HCE700CW":
                        this.commType = GpsCfg.CommType.Serial;
                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlKNzaUDvAw=="));
                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLNwYUDvAw=="));
                        break;

                    case "HCE530G":
                        this.commType = GpsCfg.CommType.Serial;
                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlL9/bUD2Fw=="));
                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLN6eEbvFw=="));
                        break;

                    case "UC6300+UC20":
                        this.commType = GpsCfg.CommType.BlueTooth_IC;
                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlL9/ek32ANU="));
                        break;

                    case "H32 Pro":
                        switch (this.cmbCommType.SelectedIndex)
                        {
                            case 0:
                                // The A8 check comes before the Q series type, so A8 devices
                                // always use the Stollmann stack with this port.
                                if (ZCore.Instance.GetIsA8Type())
                                {
                                    this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlKZ0eV72BA=="));
                                    this.commType = GpsCfg.CommType.BlueTooth_Stollmann;
                                }
                                else
                                {
                                    // The port name and Bluetooth stack depend on the Q series
                                    // hardware type. A type not listed offers four ports to choose
                                    // from.
                                    switch (ZCore.Instance.QSeriesType)
                                    {
                                        case ZCore.QType.QSeries:
                                            this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlKZ0eV72BA=="));
                                            this.commType = GpsCfg.CommType.BlueTooth_Q5;
                                            break;

                                        case ZCore.QType.Q1A:
                                            this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLxzaEbsAw=="));
                                            this.commType = GpsCfg.CommType.BlueTooth_Q5;
                                            break;

                                        case ZCore.QType.Q5B:
                                            this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLN1a0b2B0o="));
                                            this.commType = GpsCfg.CommType.BlueTooth_Stollmann;
                                            break;

                                        case ZCore.QType.Q1B:
                                            this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLF0bEbk"));
                                            this.commType = GpsCfg.CommType.BlueTooth_Stollmann;
                                            break;

                                        case ZCore.QType.QM1:
                                        case ZCore.QType.QM3:
                                        case ZCore.QType.QM3P:
                                        case ZCore.QType.IH10:
                                            this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlL91e1G9Dg=="));
                                            this.commType = GpsCfg.CommType.BlueTooth_Stollmann;
                                            break;

                                        default:
                                            this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlKZ3d1+5ITQ="));
                                            this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlL90bVeENy8="));
                                            this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlK91a0n0EA=="));
                                            this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlL9/c0Ds"));
                                            this.commType = GpsCfg.CommType.BlueTooth_Stollmann;
                                            break;
                                    }
                                }
                                break;

                            case 1:
                                // Position 1 is the first optional entry UpdateHpcSelection added.
                                // The branches check the same features in the same order, so
                                // position and meaning agree.
                                if (ZCore.Instance.GetIsHaveInnerGPS())
                                {
                                    this.commType = GpsCfg.CommType.Serial_Q_Inner;
                                    if (ZCore.Instance.GetIsInnerGPSCOM3())
                                    {
                                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLd8dkH/Fw=="));
                                    }
                                    else
                                    {
                                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLd8dkH/Ew=="));
                                    }
                                }
                                else if (ZCore.Instance.GetIsHaveSerial())
                                {
                                    this.commType = GpsCfg.CommType.Serial;
                                    this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLtzaEbs"));
                                }
                                else if (ZCore.Instance.GetIsHaveNetMode())
                                {
                                    this.commType = GpsCfg.CommType.GPRS;
                                    if (ZCore.Instance.GetIsA8Type())
                                    {
                                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlK5xbkb1AFFY"));
                                    }
                                    else
                                    {
                                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlK55f0bxAVlf"));
                                    }
                                }
                                else
                                {
                                    this.commType = GpsCfg.CommType.Serial_Q_Inner;
                                    this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlKt2eX/s"));
                                }
                                break;

                            case 2:
                                // Position 2 is serial only when both inner GPS and serial were
                                // added ahead of it. Otherwise it is the net mode entry.
                                if (ZCore.Instance.GetIsHaveInnerGPS() && ZCore.Instance.GetIsHaveSerial())
                                {
                                    this.commType = GpsCfg.CommType.Serial;
                                    this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLt7eEbqWA=="));
                                }
                                else
                                {
                                    this.commType = GpsCfg.CommType.GPRS;
                                    if (ZCore.Instance.GetIsA8Type())
                                    {
                                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLBweX3NXBZY"));
                                    }
                                    else
                                    {
                                        this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLBweULzXBZY"));
                                    }
                                }
                                break;

                            case 3:
                                this.commType = GpsCfg.CommType.GPRS;
                                if (ZCore.Instance.GetIsA8Type())
                                {
                                    this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLt0Z0HuFw=="));
                                }
                                else
                                {
                                    this.cmbPort.Items.Add(QUADATIA.CommunicationLibrary.t.M("QZBwqyPLlLt0c0Dk"));
                                }
                                break;
                        }
                        break;

                    case "H32 Plus":
                        switch (this.cmbCommType.SelectedIndex)
                        {
                            case 0:
                                this.commType = GpsCfg.CommType.Serial;
                                break;

                            case 1:
                                this.commType = GpsCfg.CommType.GPRS;
                                break;
                        }
                        // 0x12 is 18, so the ports are the strings 0 to 17.
                        for (int i = 0; i < 0x12; i++)
                        {
                            this.cmbPort.Items.Add(i.ToString());
                        }
                        break;
                }
            }
            // Selects the first port whenever the list is not empty. For an unknown model the list
            // stays empty and nothing is selected.
            if (this.cmbPort.Items.Count > 0)
            {
                this.cmbPort.SelectedIndex = 0;
            }
        }
    }
}
