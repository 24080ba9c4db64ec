namespace QSurvey
{
    partial class FrmDicAtt
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDicAtt));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_AName = new System.Windows.Forms.TextBox();
            this.textBox_Data = new System.Windows.Forms.TextBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.textBox_DataStep = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.panel_Data = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.textBox_DataPre = new System.Windows.Forms.TextBox();
            this.textBox_dataLength = new System.Windows.Forms.TextBox();
            this.panel_Menu = new System.Windows.Forms.Panel();
            this.panel_menuInputT = new System.Windows.Forms.Panel();
            this.button_Menu_InputOK = new System.Windows.Forms.Button();
            this.textBox_menuInput = new System.Windows.Forms.TextBox();
            this.label_Menu = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.checkBox_menuDefault = new System.Windows.Forms.CheckBox();
            this.panel_MenuButton = new System.Windows.Forms.Panel();
            this.button_MenuCancel = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Delete = new System.Windows.Forms.Button();
            this.button_Alter = new System.Windows.Forms.Button();
            this.button_Add = new System.Windows.Forms.Button();
            this.panel_ButtonOkCancel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBox_Mark = new System.Windows.Forms.CheckBox();
            this.panel_Text = new System.Windows.Forms.Panel();
            this.textBox_text = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.textBox_TextLength = new System.Windows.Forms.TextBox();
            this.panel_Date = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.dateTimePicker_Date = new System.Windows.Forms.DateTimePicker();
            this.panel_Time = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.numericUpDown_secend = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_Min = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_Hour = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.panel_File = new System.Windows.Forms.Panel();
            this.label16 = new System.Windows.Forms.Label();
            this.textBox_FilePathLength = new System.Windows.Forms.TextBox();
            this.textBox_FilePath = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.panel_Data.SuspendLayout();
            this.panel_Menu.SuspendLayout();
            this.panel_menuInputT.SuspendLayout();
            this.panel_MenuButton.SuspendLayout();
            this.panel_ButtonOkCancel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel_Text.SuspendLayout();
            this.panel_Date.SuspendLayout();
            this.panel_Time.SuspendLayout();
            this.panel_File.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBox_AName
            // 
            resources.ApplyResources(this.textBox_AName, "textBox_AName");
            this.textBox_AName.Name = "textBox_AName";
            this.textBox_AName.GotFocus += new System.EventHandler(this.textBox_AName_GotFocus);
            this.textBox_AName.LostFocus += new System.EventHandler(this.textBox_AName_LostFocus);
            // 
            // textBox_Data
            // 
            resources.ApplyResources(this.textBox_Data, "textBox_Data");
            this.textBox_Data.Name = "textBox_Data";
            this.textBox_Data.TextChanged += new System.EventHandler(this.textBox_Data_TextChanged);
            this.textBox_Data.GotFocus += new System.EventHandler(this.textBox_Data_GotFocus);
            this.textBox_Data.LostFocus += new System.EventHandler(this.textBox_Data_LostFocus);
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.CheckStateChanged += new System.EventHandler(this.checkBox1_CheckStateChanged);
            // 
            // textBox_DataStep
            // 
            resources.ApplyResources(this.textBox_DataStep, "textBox_DataStep");
            this.textBox_DataStep.Name = "textBox_DataStep";
            this.textBox_DataStep.TextChanged += new System.EventHandler(this.textBox_DataStep_TextChanged);
            this.textBox_DataStep.GotFocus += new System.EventHandler(this.textBox_DataStep_GotFocus);
            this.textBox_DataStep.LostFocus += new System.EventHandler(this.textBox_DataStep_LostFocus);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cboType
            // 
            this.cboType.Items.Add(resources.GetString("cboType.Items"));
            this.cboType.Items.Add(resources.GetString("cboType.Items1"));
            this.cboType.Items.Add(resources.GetString("cboType.Items2"));
            this.cboType.Items.Add(resources.GetString("cboType.Items3"));
            this.cboType.Items.Add(resources.GetString("cboType.Items4"));
            this.cboType.Items.Add(resources.GetString("cboType.Items5"));
            this.cboType.Items.Add(resources.GetString("cboType.Items6"));
            this.cboType.Items.Add(resources.GetString("cboType.Items7"));
            resources.ApplyResources(this.cboType, "cboType");
            this.cboType.Name = "cboType";
            this.cboType.Tag = "";
            this.cboType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
            // 
            // panel_Data
            // 
            this.panel_Data.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panel_Data.Controls.Add(this.label14);
            this.panel_Data.Controls.Add(this.label12);
            this.panel_Data.Controls.Add(this.textBox_DataStep);
            this.panel_Data.Controls.Add(this.label11);
            this.panel_Data.Controls.Add(this.textBox_DataPre);
            this.panel_Data.Controls.Add(this.label3);
            this.panel_Data.Controls.Add(this.textBox_dataLength);
            this.panel_Data.Controls.Add(this.label4);
            this.panel_Data.Controls.Add(this.textBox_Data);
            this.panel_Data.Controls.Add(this.checkBox1);
            resources.ApplyResources(this.panel_Data, "panel_Data");
            this.panel_Data.Name = "panel_Data";
            this.panel_Data.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Data_Paint);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // textBox_DataPre
            // 
            resources.ApplyResources(this.textBox_DataPre, "textBox_DataPre");
            this.textBox_DataPre.Name = "textBox_DataPre";
            this.textBox_DataPre.TextChanged += new System.EventHandler(this.textBox_DataPre_TextChanged);
            this.textBox_DataPre.GotFocus += new System.EventHandler(this.textBox_DataPre_GotFocus);
            this.textBox_DataPre.LostFocus += new System.EventHandler(this.textBox_DataPre_LostFocus);
            // 
            // textBox_dataLength
            // 
            resources.ApplyResources(this.textBox_dataLength, "textBox_dataLength");
            this.textBox_dataLength.Name = "textBox_dataLength";
            this.textBox_dataLength.TextChanged += new System.EventHandler(this.textBox_dataLength_TextChanged);
            this.textBox_dataLength.GotFocus += new System.EventHandler(this.textBox_dataLength_GotFocus);
            this.textBox_dataLength.LostFocus += new System.EventHandler(this.textBox_dataLength_LostFocus);
            // 
            // panel_Menu
            // 
            this.panel_Menu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panel_Menu.Controls.Add(this.panel_menuInputT);
            this.panel_Menu.Controls.Add(this.listBox1);
            this.panel_Menu.Controls.Add(this.checkBox_menuDefault);
            this.panel_Menu.Controls.Add(this.panel_MenuButton);
            resources.ApplyResources(this.panel_Menu, "panel_Menu");
            this.panel_Menu.Name = "panel_Menu";
            this.panel_Menu.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Menu_Paint);
            // 
            // panel_menuInputT
            // 
            this.panel_menuInputT.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panel_menuInputT.Controls.Add(this.button_Menu_InputOK);
            this.panel_menuInputT.Controls.Add(this.textBox_menuInput);
            this.panel_menuInputT.Controls.Add(this.label_Menu);
            resources.ApplyResources(this.panel_menuInputT, "panel_menuInputT");
            this.panel_menuInputT.Name = "panel_menuInputT";
            this.panel_menuInputT.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_menuInputT_Paint);
            // 
            // button_Menu_InputOK
            // 
            this.button_Menu_InputOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            resources.ApplyResources(this.button_Menu_InputOK, "button_Menu_InputOK");
            this.button_Menu_InputOK.Name = "button_Menu_InputOK";
            this.button_Menu_InputOK.Click += new System.EventHandler(this.button_Menu_InputOK_Click);
            // 
            // textBox_menuInput
            // 
            resources.ApplyResources(this.textBox_menuInput, "textBox_menuInput");
            this.textBox_menuInput.Name = "textBox_menuInput";
            this.textBox_menuInput.GotFocus += new System.EventHandler(this.textBox_menuInput_GotFocus);
            this.textBox_menuInput.LostFocus += new System.EventHandler(this.textBox_menuInput_LostFocus);
            // 
            // label_Menu
            // 
            resources.ApplyResources(this.label_Menu, "label_Menu");
            this.label_Menu.Name = "label_Menu";
            // 
            // listBox1
            // 
            resources.ApplyResources(this.listBox1, "listBox1");
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged_1);
            // 
            // checkBox_menuDefault
            // 
            resources.ApplyResources(this.checkBox_menuDefault, "checkBox_menuDefault");
            this.checkBox_menuDefault.Name = "checkBox_menuDefault";
            // 
            // panel_MenuButton
            // 
            this.panel_MenuButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panel_MenuButton.Controls.Add(this.button_MenuCancel);
            this.panel_MenuButton.Controls.Add(this.button_OK);
            this.panel_MenuButton.Controls.Add(this.button_Delete);
            this.panel_MenuButton.Controls.Add(this.button_Alter);
            this.panel_MenuButton.Controls.Add(this.button_Add);
            resources.ApplyResources(this.panel_MenuButton, "panel_MenuButton");
            this.panel_MenuButton.Name = "panel_MenuButton";
            // 
            // button_MenuCancel
            // 
            this.button_MenuCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.button_MenuCancel.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources(this.button_MenuCancel, "button_MenuCancel");
            this.button_MenuCancel.Name = "button_MenuCancel";
            this.button_MenuCancel.Click += new System.EventHandler(this.button_MenuCancel_Click);
            // 
            // button_OK
            // 
            this.button_OK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.Yes;
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Delete
            // 
            this.button_Delete.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            resources.ApplyResources(this.button_Delete, "button_Delete");
            this.button_Delete.Name = "button_Delete";
            this.button_Delete.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_Alter
            // 
            this.button_Alter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.button_Alter, "button_Alter");
            this.button_Alter.Name = "button_Alter";
            this.button_Alter.Click += new System.EventHandler(this.button_Alter_Click);
            // 
            // button_Add
            // 
            this.button_Add.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.button_Add, "button_Add");
            this.button_Add.Name = "button_Add";
            this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
            // 
            // panel_ButtonOkCancel
            // 
            this.panel_ButtonOkCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panel_ButtonOkCancel.Controls.Add(this.btnOK);
            this.panel_ButtonOkCancel.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel_ButtonOkCancel, "panel_ButtonOkCancel");
            this.panel_ButtonOkCancel.Name = "panel_ButtonOkCancel";
            this.panel_ButtonOkCancel.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_ButtonOkCancel_Paint);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panel1.Controls.Add(this.checkBox_Mark);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.textBox_AName);
            this.panel1.Controls.Add(this.cboType);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // checkBox_Mark
            // 
            resources.ApplyResources(this.checkBox_Mark, "checkBox_Mark");
            this.checkBox_Mark.Name = "checkBox_Mark";
            // 
            // panel_Text
            // 
            this.panel_Text.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panel_Text.Controls.Add(this.textBox_text);
            this.panel_Text.Controls.Add(this.label5);
            this.panel_Text.Controls.Add(this.label13);
            this.panel_Text.Controls.Add(this.textBox_TextLength);
            resources.ApplyResources(this.panel_Text, "panel_Text");
            this.panel_Text.Name = "panel_Text";
            this.panel_Text.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Text_Paint);
            // 
            // textBox_text
            // 
            resources.ApplyResources(this.textBox_text, "textBox_text");
            this.textBox_text.Name = "textBox_text";
            this.textBox_text.TextChanged += new System.EventHandler(this.textBox_text_TextChanged);
            this.textBox_text.GotFocus += new System.EventHandler(this.textBox_text_GotFocus);
            this.textBox_text.LostFocus += new System.EventHandler(this.textBox_text_LostFocus);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // textBox_TextLength
            // 
            resources.ApplyResources(this.textBox_TextLength, "textBox_TextLength");
            this.textBox_TextLength.Name = "textBox_TextLength";
            this.textBox_TextLength.TextChanged += new System.EventHandler(this.textBox_TextLength_TextChanged);
            this.textBox_TextLength.GotFocus += new System.EventHandler(this.textBox_TextLength_GotFocus);
            this.textBox_TextLength.LostFocus += new System.EventHandler(this.textBox_TextLength_LostFocus);
            // 
            // panel_Date
            // 
            this.panel_Date.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panel_Date.Controls.Add(this.label7);
            this.panel_Date.Controls.Add(this.dateTimePicker_Date);
            resources.ApplyResources(this.panel_Date, "panel_Date");
            this.panel_Date.Name = "panel_Date";
            this.panel_Date.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Date_Paint);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // dateTimePicker_Date
            // 
            resources.ApplyResources(this.dateTimePicker_Date, "dateTimePicker_Date");
            this.dateTimePicker_Date.Name = "dateTimePicker_Date";
            this.dateTimePicker_Date.Value = new System.DateTime(2007, 9, 3, 0, 0, 0, 0);
            // 
            // panel_Time
            // 
            this.panel_Time.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panel_Time.Controls.Add(this.label10);
            this.panel_Time.Controls.Add(this.label9);
            this.panel_Time.Controls.Add(this.label8);
            this.panel_Time.Controls.Add(this.numericUpDown_secend);
            this.panel_Time.Controls.Add(this.numericUpDown_Min);
            this.panel_Time.Controls.Add(this.numericUpDown_Hour);
            this.panel_Time.Controls.Add(this.label6);
            resources.ApplyResources(this.panel_Time, "panel_Time");
            this.panel_Time.Name = "panel_Time";
            this.panel_Time.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Time_Paint);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // numericUpDown_secend
            // 
            resources.ApplyResources(this.numericUpDown_secend, "numericUpDown_secend");
            this.numericUpDown_secend.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numericUpDown_secend.Name = "numericUpDown_secend";
            this.numericUpDown_secend.ReadOnly = true;
            this.numericUpDown_secend.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // numericUpDown_Min
            // 
            this.numericUpDown_Min.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            resources.ApplyResources(this.numericUpDown_Min, "numericUpDown_Min");
            this.numericUpDown_Min.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numericUpDown_Min.Name = "numericUpDown_Min";
            this.numericUpDown_Min.ReadOnly = true;
            this.numericUpDown_Min.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // numericUpDown_Hour
            // 
            resources.ApplyResources(this.numericUpDown_Hour, "numericUpDown_Hour");
            this.numericUpDown_Hour.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numericUpDown_Hour.Name = "numericUpDown_Hour";
            this.numericUpDown_Hour.ReadOnly = true;
            this.numericUpDown_Hour.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // panel_File
            // 
            this.panel_File.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panel_File.Controls.Add(this.label16);
            this.panel_File.Controls.Add(this.textBox_FilePathLength);
            this.panel_File.Controls.Add(this.textBox_FilePath);
            this.panel_File.Controls.Add(this.label15);
            resources.ApplyResources(this.panel_File, "panel_File");
            this.panel_File.Name = "panel_File";
            this.panel_File.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_File_Paint);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // textBox_FilePathLength
            // 
            resources.ApplyResources(this.textBox_FilePathLength, "textBox_FilePathLength");
            this.textBox_FilePathLength.Name = "textBox_FilePathLength";
            this.textBox_FilePathLength.TextChanged += new System.EventHandler(this.textBox_FilePathLength_TextChanged);
            this.textBox_FilePathLength.GotFocus += new System.EventHandler(this.textBox_FilePathLength_GotFocus);
            this.textBox_FilePathLength.LostFocus += new System.EventHandler(this.textBox_FilePathLength_LostFocus);
            // 
            // textBox_FilePath
            // 
            resources.ApplyResources(this.textBox_FilePath, "textBox_FilePath");
            this.textBox_FilePath.Name = "textBox_FilePath";
            this.textBox_FilePath.GotFocus += new System.EventHandler(this.textBox_FilePath_GotFocus);
            this.textBox_FilePath.LostFocus += new System.EventHandler(this.textBox_FilePath_LostFocus);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // FrmDicAtt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel_ButtonOkCancel);
            this.Controls.Add(this.panel_Data);
            this.Controls.Add(this.panel_Time);
            this.Controls.Add(this.panel_Date);
            this.Controls.Add(this.panel_Menu);
            this.Controls.Add(this.panel_Text);
            this.Controls.Add(this.panel_File);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDicAtt";
            this.panel_Data.ResumeLayout(false);
            this.panel_Menu.ResumeLayout(false);
            this.panel_menuInputT.ResumeLayout(false);
            this.panel_MenuButton.ResumeLayout(false);
            this.panel_ButtonOkCancel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel_Text.ResumeLayout(false);
            this.panel_Date.ResumeLayout(false);
            this.panel_Time.ResumeLayout(false);
            this.panel_File.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox textBox_AName;
        public System.Windows.Forms.TextBox textBox_Data;
        public System.Windows.Forms.CheckBox checkBox1;
        public System.Windows.Forms.TextBox textBox_DataStep;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.ComboBox cboType;
        private System.Windows.Forms.Panel panel_Data;
        private System.Windows.Forms.Panel panel_Menu;
        private System.Windows.Forms.Panel panel_ButtonOkCancel;
        private System.Windows.Forms.Panel panel_MenuButton;
        private System.Windows.Forms.Button button_Delete;
        private System.Windows.Forms.Button button_Alter;
        private System.Windows.Forms.Button button_Add;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.CheckBox checkBox_menuDefault;
        public System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button_Menu_InputOK;
        public System.Windows.Forms.TextBox textBox_menuInput;
        private System.Windows.Forms.Label label_Menu;
        private System.Windows.Forms.Button button_MenuCancel;
        private System.Windows.Forms.Panel panel_Text;
        public System.Windows.Forms.TextBox textBox_text;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel_Date;
        public System.Windows.Forms.DateTimePicker dateTimePicker_Date;
        private System.Windows.Forms.Panel panel_Time;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panel_menuInputT;
        public System.Windows.Forms.CheckBox checkBox_Mark;
        public System.Windows.Forms.NumericUpDown numericUpDown_secend;
        public System.Windows.Forms.NumericUpDown numericUpDown_Min;
        public System.Windows.Forms.NumericUpDown numericUpDown_Hour;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        public System.Windows.Forms.TextBox textBox_DataPre;
        public System.Windows.Forms.TextBox textBox_dataLength;
        private System.Windows.Forms.Label label13;
        public System.Windows.Forms.TextBox textBox_TextLength;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel panel_File;
        public System.Windows.Forms.TextBox textBox_FilePath;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        public System.Windows.Forms.TextBox textBox_FilePathLength;
    }
}
