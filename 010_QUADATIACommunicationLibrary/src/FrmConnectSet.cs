/*
 * Lets the user pick the device side, the receiver or OEM board type, the link type, the baud rate
 * and the port for a GPS connection. It keeps that choice as one comma-separated line in a config
 * file and builds a QuadatiaGps from it. The constructor finds the config path, loads it with
 * LoadConfig (or falls back to DefaultHpcConfig), fills the lists and selects the loaded values.
 * Picking a device in comboBox1 runs changestate, which refills the link list comboBox2; each link
 * pick runs comboBox2_SelectedIndexChanged, which sets _CommType and refills the port list
 * comboBox6. OK reads the lists back into the fields, saves them and sets NewGps, and the
 * constructor runs OK itself when a saved config loaded cleanly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Text.RegularExpressions;
using System.ComponentModel;
using QUADATIA.CommunicationLibrary.Properties;

namespace QUADATIA.CommunicationLibrary
{
  /// <summary>
  /// Dialog that stands in for its parent while open: it takes the parent's place and size, hides
  /// the parent on first activation and shows it again on closing.
  /// </summary>
  public class FrmConnectSet : System.Windows.Forms.Form
  {
    /// <summary>
    /// 最后父程序
    /// </summary>
    public System.Windows.Forms.Form parentForm;

    /// <summary>
    /// Set on the first OnActivated, so the parent is hidden once and not each time focus returns.
    /// </summary>
    private bool firstActived;

    /// <summary>
    /// 请使用GetGPS();来获取结果
    /// </summary>
    public QuadatiaGps NewGps;
    /// <summary>
    /// Passed to the factory together with m_QuadatiaName; it is taken from the OEM section of
    /// comboBox3 when m_ShowState is false, and derived from the receiver type otherwise.
    /// </summary>
    private GpsCfg.OEM_Type m_OemName;
    private GpsCfg.QUADATIA_Type m_QuadatiaName;
    /// <summary>
    /// Picture for the chosen device, set by changestate, shown in pictureBox1 and also drawn with
    /// a colour key by OnPaintBackground.
    /// </summary>
    private Bitmap ConnectImage;

    private IContainer components;
    private ComboBox comboBox1;
    private Label label1;
    private PictureBox pictureBox1;
    private TextBox labMessage;
    private Label label2;
    private Label label3;
    private Label label4;
    private Button opbtnOk;
    private Button opbtnCancel;
    private ComboBox comboBox6;
    private ComboBox comboBox4;
    private ComboBox comboBox2;
    private Button btnHelp;
    private Button btntest;
    private Button btnblue2;
    private Label label5;
    private ComboBox comboBox3;
    private Button btnnetset;
    private Label label6;
    private Label label7;

    private readonly string[] waitinterval = { "0", "2", "4", "5", "8", "15", "20", "30" };
    /// <summary>
    /// 手簿型号，顺序同changestate的型号序号
    /// </summary>
    private readonly string[] hpcNames = { "手持机端", "PC端", "A10/A8新头", "A10/A8新头(GPS主机Q1B)", "A10/A8新头(GPS主机Q5B)", "IH10/猎鹰3S", "GPS主机", "A10/A8新头(GPS主机A8Plus)" };
    private string hpcName="A10/A8新头";
    /// <summary>
    /// LoadConfig reads _CommType, _BtRate and _BtPort, the lists update them and SaveConfig writes
    /// them; these initial values hold until LoadConfig or DefaultHpcConfig replaces them.
    /// </summary>
    private GpsCfg.CommType _CommType = GpsCfg.CommType.BlueTooth_Q5;
    private int _BtRate = 19200;
    private int _BtPort = 1;
    /// <summary>
    /// True when a receiver model from the first section of comboBox3 is chosen, false when an OEM
    /// board after the extra entry is chosen; it is saved as the seventh config field.
    /// </summary>
    private bool m_ShowState = true;
    /// <summary>
    /// Full path of ConnectConfig.cfg, computed in the constructor; the parameterless LoadConfig
    /// and SaveConfig both use it.
    /// </summary>
    private string LoadPath = string.Empty;
    private string messageText = string.Empty;
    private string assemblyDirectory = string.Empty;


    /// <summary>
    /// Becomes false once a saved config loads without error or OK has run; the constructor then
    /// applies the settings by calling opbtnOk_Click itself, so callers can skip showing the
    /// dialog.
    /// </summary>
    public bool isShowDialog = true;
    public FrmConnectSet(Form pForm)
    {
      InitializeComponent();
      parentForm = pForm;
      string cd = Assembly.GetExecutingAssembly().GetName().CodeBase;
      // CodeBase is a file URL; the regex strips the scheme and slashes become backslashes, which
      // gives a file path to the assembly.
      LoadPath = assemblyDirectory = Regex.Match(cd, @"file:///(.*)").Groups[1].Value.Replace('/', '\\');
      // Climbs until the parent folder is the drive root, so the config sits in the top-level
      // folder that holds the assembly: C:\a\b\lib.dll becomes C:\a\b, then C:\a, whose parent C:\
      // equals the root and ends the loop.
      while (Path.GetPathRoot(LoadPath) != Path.GetDirectoryName(LoadPath))
      {
        LoadPath = Path.GetDirectoryName(LoadPath);
      }
      LoadPath = LoadPath + "\\ConnectConfig.cfg";
      FileInfo fileInfo = new FileInfo(assemblyDirectory);
      assemblyDirectory = fileInfo.Directory.FullName;

      // The fields must be loaded before the lists are filled and selected below, because the
      // selections are taken from them.
      LoadConfig();

      for (int i = 0; i < this.hpcNames.Length; i++)
      {
        comboBox1.Items.Add(hpcNames[i]);
      }
      foreach (string s in GpsCfg.QUADATIA_Type_String)
      {
        comboBox3.Items.Add(s);
      }
      // One extra entry sits between the receiver names and the OEM names; OK treats picking it as
      // no choice, and OEM positions are shifted by one for it.
      comboBox3.Items.Add("开普IH10/开普猎鹰3S");
      foreach (string s in GpsCfg.OEM_String)
      {
        comboBox3.Items.Add(s);
      }
      // The handlers are attached only after the lists are filled, so the selections below are the
      // first to fire them.
      comboBox1.SelectedIndexChanged += delegate { comboBox1_SelectedIndexChanged(this, new EventArgs()); };
      comboBox2.SelectedIndexChanged += delegate { comboBox2_SelectedIndexChanged(this, new EventArgs()); };

      #region 根据系统的不同初始化界面
      // Setting the list selections below runs comboBox2_SelectedIndexChanged, which overwrites
      // _CommType, so the loaded values are copied first; cm then tells changestate which link
      // entry to select.
      GpsCfg.CommType cm = _CommType;
      int btPort = _BtPort;

      // On anything but Windows CE the device is always the PC side, whatever the file said.
      if (Environment.OSVersion.Platform != PlatformID.WinCE)
      {
        hpcName = "PC端";
      }

      // Fires changestate(-1) through the handler; a name that is not in hpcNames gives -1 and
      // leaves nothing selected.
      comboBox1.SelectedIndex = Array.IndexOf(hpcNames, hpcName);

      _CommType = cm;
      // Second pass with the saved link type, so changestate can select the matching comboBox2
      // entry, which in turn refills comboBox6.
      changestate(((int)cm));

      if (m_ShowState)
      {
        // Receiver entries come first in comboBox3, so their list position is the index into
        // Quadatia_Types.
        comboBox3.SelectedIndex = Array.IndexOf(GpsCfg.Quadatia_Types, m_QuadatiaName);
      }
      else
      {
        // OEM entries follow the receiver names and the one extra entry, hence the +1; with 10
        // receiver names, OEM value 2 is list position 13.
        comboBox3.SelectedIndex = (int)m_OemName + GpsCfg.QUADATIA_Type_String.Length + 1;
      }
      // IndexOf needs the exact text, so a rate or port that is not in the list gives -1 and
      // clears the selection. Only lists of bare numbers, such as the A8Plus ports 0 to 17, can
      // match the saved port.
      comboBox4.SelectedIndex = comboBox4.Items.IndexOf(_BtRate.ToString());
      comboBox6.SelectedIndex = comboBox6.Items.IndexOf(btPort.ToString());

      if (!isShowDialog)
      {
        // Applies and saves the loaded settings at once and fills NewGps, with a throwaway sender.
        opbtnOk_Click(new object(), new EventArgs());
      }
      #endregion
    }


    protected override void OnLoad(EventArgs e)
    {
      // Styling and placement happen only when a parent was given; the form then takes the
      // parent's exact place and size.
      if (parentForm != null)
      {
        if (Environment.OSVersion.Platform == PlatformID.WinCE)
        {
          this.FormBorderStyle = FormBorderStyle.None;
          this.ControlBox = false;
        }
        else
        {
          // The form is hidden while its border and boxes change and then given back its earlier
          // visibility; the designer's borderless style is kept only on Windows CE.
          bool b = Visible;
          Visible = false;
          this.FormBorderStyle = FormBorderStyle.FixedSingle;
          this.ControlBox = true;
          this.MaximizeBox = false;//禁止最大化
          this.MinimizeBox = true;
          Visible = b;

        }
        this.Location = parentForm.Location;
        this.Size = parentForm.Size;
      }

      base.OnLoad(e);
    }
    protected override void OnActivated(EventArgs e)
    {
      if (!firstActived)  //如果是第一次激活
      {
        firstActived = true;   //表示执行过了
        if (parentForm != null)
        {
          // Because hiding waits for activation rather than load, the parent leaves the screen
          // only once this form is active.
          parentForm.Hide();
        }
      }
      base.OnActivated(e);
    }
    protected override void OnClosing(CancelEventArgs e)
    {
      if (parentForm != null)
      {
        // The parent takes this form's final location, so moving the dialog also moves the parent.
        parentForm.Location = this.Location;
        parentForm.Show();
      }
      base.OnClosing(e);
    }


    /// <summary>
    /// Reads LoadPath; the constructor calls it before any list is filled.
    /// </summary>
    public void LoadConfig()
    {
      LoadConfig(LoadPath);
    }
    /// <summary>
    /// 读取配置
    /// </summary>
    /// <param name="path"></param>
    public void LoadConfig(string path)
    {
      // With no file, defaults are set and isShowDialog is forced true, so the constructor does
      // not run OK on its own.
      if (!File.Exists(path))
      {
        m_ShowState = true;
        m_QuadatiaName = GpsCfg.QUADATIA_Type.V8;
        m_OemName = GpsCfg.OEM_Type.NovAtel;
        DefaultHpcConfig();
        isShowDialog = true;
        return;
      }
      try
      {
        StreamReader s = File.OpenText(path);
        // An empty file makes ReadLine return null. A file with fewer than seven fields, or a
        // non-numeric field, also throws. Each of these falls through to the defaults below; the
        // file is closed first, so that OK can save over it.
        string line = s.ReadLine();
        s.Close();
        // The fields follow the order SaveConfig writes: device name, OEM type, link type, baud
        // rate, port, receiver type, show flag.
        string[] configs = line.Split(',');
        hpcName = configs[0];
        m_OemName = (GpsCfg.OEM_Type)int.Parse(configs[1]);  //oem类型
        _CommType = (GpsCfg.CommType)int.Parse(configs[2]);   //通讯方式
        _BtRate = int.Parse(configs[3]);                      //蓝牙波特率
        _BtPort = int.Parse(configs[4]);                      //蓝牙端口
        m_QuadatiaName = (GpsCfg.QUADATIA_Type)int.Parse(configs[5]);//ZHD类型
        // bool.ToString writes True or False, so this reads back what SaveConfig wrote; any other
        // text reads as false.
        m_ShowState = (configs[6] == "True");
        // Only a complete parse gets here, so only a readable file lets the constructor run OK
        // without showing the form.
        isShowDialog = false;
      }
      catch
      {
        // isShowDialog is not touched here and keeps its earlier value. Fields parsed before the
        // failure may remain, but DefaultHpcConfig replaces the device name and link type.
        m_ShowState = true;
        m_QuadatiaName = GpsCfg.QUADATIA_Type.V8;
        m_OemName = GpsCfg.OEM_Type.NovAtel;
        _BtRate = 19200;
        DefaultHpcConfig();
      }
    }


    /// <summary>
    /// Picks the device side, link type and port from the platform and from which of two folders
    /// exist; the baud rate is left alone.
    /// </summary>
    public void DefaultHpcConfig()
    {
      if (Environment.OSVersion.Platform == PlatformID.WinCE)
      {//手持机端
        if (Directory.Exists("\\Temp\\配置手簿参数的临时文件"))
        {
          hpcName = "IH10/猎鹰3S";
          _CommType = GpsCfg.CommType.BlueTooth_IC;
          _BtPort = 1;
        }
        else if (Directory.Exists("\\Storage Card\\blue.lst"))
        {
          hpcName = "A10/A8新头";
          _CommType = GpsCfg.CommType.BlueTooth_Q5;
          // The port follows the series reported by ZCore: QSeries and Q5B use 5, Q1A and Q1B use
          // 3, and QM1, QM3, QM3P and IH10 use 2; any other type keeps the current port.
          switch (ZCore.Instance.QSeriesType)
          {
            case ZCore.QType.QSeries:
            case ZCore.QType.Q5B:
              _BtPort = 5;
              break;
            case ZCore.QType.Q1A:
            case ZCore.QType.Q1B:
              _BtPort = 3;
              break;
            case ZCore.QType.QM1:
            case ZCore.QType.QM3:
            case ZCore.QType.QM3P:
            case ZCore.QType.IH10:
              _BtPort = 2;
              break;
            default: break;
          }
        }
        else
        {
          hpcName = "GPS主机";
          _CommType = GpsCfg.CommType.Serial;
          _BtPort = 1;
        }

      }
      else
      { //PC端
        hpcName = "PC端";
        _CommType = GpsCfg.CommType.Serial;
        _BtPort = 1;
      }
    }
    /// <summary>
    /// 保存通讯配置
    /// </summary>
    public void SaveConfig()
    {
      SaveConfig(LoadPath);
    }
    /// <summary>
    /// 保存通讯配置
    /// </summary>
    /// <param name="path"></param>
    public void SaveConfig(string path)
    {
      // CreateText replaces any earlier file. The single line is what LoadConfig splits on commas,
      // in the same field order.
      StreamWriter ss = File.CreateText(path);
      ss.WriteLine(hpcName + "," + ((int)m_OemName) + "," + ((int)_CommType) + "," + _BtRate + "," + _BtPort + "," + ((int)m_QuadatiaName) + "," + m_ShowState);
      ss.Close();
    }
    #region 绘制背景

    protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
    {
      base.OnPaintBackground(e);
      // Until changestate has run there is no image, and only the normal background is drawn.
      if (ConnectImage == null)
      {
        return;
      }
      System.Drawing.Imaging.ImageAttributes imageAttributes =
          new System.Drawing.Imaging.ImageAttributes();

      // Set the color key attribut-e.
      imageAttributes.SetColorKey(
              ConnectImage.GetPixel(0, 0),   // Color key low value.
              ConnectImage.GetPixel(0, 0));  // Color key high value.
      // The whole image is scaled into pictureBox1's bounds.
      e.Graphics.DrawImage(ConnectImage,
          new Rectangle(pictureBox1.Left, pictureBox1.Top,
          pictureBox1.Width, pictureBox1.Height),
          0, 0, ConnectImage.Width, ConnectImage.Height,    // Source rectangle 
          GraphicsUnit.Pixel, imageAttributes);
    }
    #endregion
    private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Passes -1 instead of a saved link type, so each device takes its default branch: the first
      // link entry for most devices, and no selection for A8Plus.
      changestate(-1);
    }

    /// <summary>
    /// Built on first use. It maps each hpcNames entry to its position, and both changestate and
    /// comboBox2_SelectedIndexChanged look up the current device in it.
    /// </summary>
    Dictionary<string, int> hashtable;
    /// <summary>
    /// 修改传入的值来修改界面
    /// </summary>
    /// <param name="index"></param>
    private void changestate(int index)
    {
      // The device is read from comboBox1's text, so changing comboBox1 is what moves hpcName.
      hpcName = comboBox1.Text;

      /* index0：手持机端
       * 
       * index1：PC端
       * 
       * index2：A10/A8新头
       * 
       * index3：A10/A8新头(GPS主机Q1B)
       * 
       * index4：A10/A8新头(GPS主机Q5B)
       * 
       * index5：IH10/猎鹰3S
       */
      comboBox2.Items.Clear();
      if (hashtable == null)
      {
        hashtable = new Dictionary<string, int>(8)
{
{"手持机端", 0},
{"PC端", 1},
{"A10/A8新头", 2},
{"A10/A8新头(GPS主机Q1B)", 3},
{"A10/A8新头(GPS主机Q5B)", 4},
{"IH10/猎鹰3S", 5},
{"GPS主机", 6},
{"A10/A8新头(GPS主机A8Plus)",7}
};
      }
      int selecrindex;
      // A name that is not in the table skips the switch: comboBox2 stays empty, and the previous
      // image and message remain.
      if (hpcName != null && hashtable.TryGetValue(hpcName, out selecrindex))
      {
        switch (selecrindex)
        {
          case 0:
            ConnectImage = Resources.HPC;
            messageText = Resources.HPCPrompt;
            // Handheld side: Serial selects position 1 and anything else selects position 0;
            // comboBox2_SelectedIndexChanged maps 0 to BlueTooth_CF and 1 to Serial.
            comboBox2.Items.Add(GpsCfg.CommType_String[2]);//已设置，使用已有信息 
            comboBox2.Items.Add(GpsCfg.CommType_String[1]);//已设置，使用已有信息 
            switch ((GpsCfg.CommType)index)
            {
              case GpsCfg.CommType.Serial:
                comboBox2.SelectedIndex = 1;
                break;
              default:
                comboBox2.SelectedIndex = 0;
                break;
            }
            break;
          case 1:
            ConnectImage = Resources.PC;
            messageText = Resources.PCconnectPrompt;
            comboBox2.Items.Add(GpsCfg.CommType_String[1]);
            comboBox2.SelectedIndex = 0;
            break;
          case 2:
            ConnectImage = Resources.A9;
            messageText = Resources.A10By3GorQ5Prompt;
            comboBox2.Items.Add(GpsCfg.CommType_String[1]);
            comboBox2.SelectedIndex = 0;
            break;
          case 3:
            ConnectImage = Resources.A9;
            messageText = Resources.A8Q1BPrompt;
            comboBox2.Items.Add(GpsCfg.CommType_String[1]);
            comboBox2.SelectedIndex = 0;
            break;
          case 4:
            ConnectImage = Resources.GD;
            messageText = Resources.A8Q5BPrompt;
            comboBox2.Items.Add(GpsCfg.CommType_String[1]);
            comboBox2.SelectedIndex = 0;
            break;
          case 5:
            ConnectImage = Resources.GD;
            messageText = Resources.IH10Prompt;
            comboBox2.Items.Add(GpsCfg.CommType_String[3]);
            comboBox2.SelectedIndex = 0;
            break;
          case 6:
            ConnectImage = Resources.ZHDV30;
            messageText = Resources.GPSMainPrompt;
            // GPS host: position 0 is always present, while the inner GPS, serial and mobile net
            // entries are added only when ZCore reports them, so later positions shift.
            comboBox2.Items.Add(GpsCfg.CommType_String[4]);
            #region
            if (ZCore.Instance.GetIsHaveInnerGPS())
            {
              comboBox2.Items.Add(GpsCfg.CommType_String[0]);
            }
            if (ZCore.Instance.GetIsHaveSerial())
            {
              comboBox2.Items.Add(GpsCfg.CommType_String[1]);
            }
            if (ZCore.Instance.GetIsHaveNetMode())
            {
              comboBox2.Items.Add(Resources.MobileNet);
            }
            #endregion
            // The saved link picks its position by counting the optional entries in front of it:
            // with inner GPS and serial both present the list is base, inner, serial, mobile net,
            // so GPRS lands on 1 + 2 = 3, and Serial lands on 2 with inner GPS or 1 without.
            switch ((GpsCfg.CommType)index)
            {
              case GpsCfg.CommType.Serial_Q_Inner:
                comboBox2.SelectedIndex = 1;
                break;
              case GpsCfg.CommType.Serial:
                if (ZCore.Instance.GetIsHaveInnerGPS())
                {
                  comboBox2.SelectedIndex = 2;
                }
                else
                {
                  comboBox2.SelectedIndex = 1;
                }
                break;
              case GpsCfg.CommType.GPRS:
                int index0 = 0;
                if (ZCore.Instance.GetIsHaveInnerGPS())
                {
                  index0++;
                }
                if (ZCore.Instance.GetIsHaveSerial())
                {
                  index0++;
                }
                comboBox2.SelectedIndex = 1 + index0;
                break;
              default:
                comboBox2.SelectedIndex = 0;
                break;
            }
            break;
          case 7:
            ConnectImage = Resources.ConnectA9Tunning;
            messageText = Resources.A8PlusPrompt;
            // A8Plus: serial, plus mobile net only off Windows CE. Saved value 1 selects serial
            // and 6 selects the second entry; any other value, including -1 from comboBox1, leaves
            // nothing selected.
            comboBox2.Items.Add(GpsCfg.CommType_String[1]);
            if (Environment.OSVersion.Platform != PlatformID.WinCE)
            {
              comboBox2.Items.Add(Resources.MobileNet);
            }
            if (index == 1)//串口
            {
              comboBox2.SelectedIndex = 0;
            }
            else if (index == 6)
            {
              comboBox2.SelectedIndex = 1;
            }
            break;
        }


      }

      // Runs on every call, so the message, the picture and the repainted background follow the
      // last device that matched.
      labMessage.Text = messageText;
      pictureBox1.Image = ConnectImage;
      this.Invalidate();
    }
      /// <summary>
      /// Sets _CommType from the device and the chosen link, and refills comboBox6 with the port
      /// choices that opbtnOk_Click parses; it reads hpcName as changestate left it.
      /// </summary>
      private void comboBox2_SelectedIndexChanged(object sender, EventArgs e)
    {

      this.comboBox6.Items.Clear();
      int typeIndex;
      // Before changestate has built the table, or for an unknown device, typeIndex is -1, no case
      // matches, and comboBox6 stays empty.
      if (hashtable == null || hpcName == null || !hashtable.TryGetValue(hpcName, out typeIndex))
      {
        typeIndex = -1;
      }
      switch (typeIndex)
      {
        case 0://手持机端
          switch (this.comboBox2.SelectedIndex)
          {
            case 0://内置
              _CommType = GpsCfg.CommType.BlueTooth_CF;
              comboBox6.Items.Add("嵌入式蓝牙");
              break;
            case 1://外置
              _CommType = GpsCfg.CommType.Serial;
              comboBox6.Items.Add("串口");
              break;
          }
          break;
        // PC side: the link is always Serial; the COM entries carry port 1 or 2 in their text,
        // while USB has no digit and keeps the current port.
        case 1://PC
          _CommType = GpsCfg.CommType.Serial;
          comboBox6.Items.Add("USB");
          comboBox6.Items.Add("串口1[COM1]");
          comboBox6.Items.Add("串口2[COM2]");

          break;
        case 2://A10
          _CommType = GpsCfg.CommType.Serial;
          comboBox6.Items.Add("蓝牙");
          break;
        case 3://A8
          _CommType = GpsCfg.CommType.Serial;
          comboBox6.Items.Add("手机蓝牙串口");
          comboBox6.Items.Add("包转发手机蓝牙串口");
          break;
        case 4://Q5B
          _CommType = GpsCfg.CommType.Serial;
          comboBox6.Items.Add("手机内置蓝牙串口");
          comboBox6.Items.Add("包转发手机内置蓝牙串口");
          break;
        case 5://IH10
          _CommType = GpsCfg.CommType.BlueTooth_IC;
          comboBox6.Items.Add("嵌入式蓝牙");
          break;
        case 6://GPS主机
          // Positions are read against the optional entries that changestate added: 1 means inner
          // GPS if ZCore reports it, else serial, else mobile net, else the host fallback; 2 means
          // serial if reported, otherwise mobile net; 3 means mobile net.
          switch (this.comboBox2.SelectedIndex)
          {
            case 0:
              // Position 0 is a Bluetooth link, and the A8 check is tested before the series type.
              if (ZCore.Instance.GetIsA8Type())
              {
                comboBox6.Items.Add("蓝牙直连");
                _CommType = GpsCfg.CommType.BlueTooth_Stollmann;
              }
              else
              {
                switch (ZCore.Instance.QSeriesType)
                {
                  case ZCore.QType.QSeries:
                    comboBox6.Items.Add("内置蓝牙直连");
                    _CommType = GpsCfg.CommType.BlueTooth_Q5;
                    break;
                  case ZCore.QType.Q1A:
                    comboBox6.Items.Add("内置蓝牙直连");
                    _CommType = GpsCfg.CommType.BlueTooth_Q5;
                    break;
                  case ZCore.QType.Q5B:
                    comboBox6.Items.Add("手机内置蓝牙串口");
                    _CommType = GpsCfg.CommType.BlueTooth_Stollmann;
                    break;
                  case ZCore.QType.Q1B:
                    comboBox6.Items.Add("手机内置蓝牙串口");
                    _CommType = GpsCfg.CommType.BlueTooth_Stollmann;
                    break;
                  case ZCore.QType.QM1:
                  case ZCore.QType.QM3:
                  case ZCore.QType.QM3P:
                  case ZCore.QType.IH10:
                    comboBox6.Items.Add("手机内置蓝牙串口");
                    _CommType = GpsCfg.CommType.BlueTooth_Stollmann;
                    break;
                  default:
                    comboBox6.Items.Add("蓝牙直连");
                    comboBox6.Items.Add("手机内置");
                    comboBox6.Items.Add("手机外置");
                    comboBox6.Items.Add("其他类型");
                    _CommType = GpsCfg.CommType.BlueTooth_Stollmann;
                    break;
                }
              }

              break;
            case 1:
              if (ZCore.Instance.GetIsHaveInnerGPS())//有内部串口
              {
                _CommType = GpsCfg.CommType.Serial_Q_Inner;
                #region
                // Only the label differs between the two branches; both use Serial_Q_Inner.
                if (ZCore.Instance.GetIsInnerGPSCOM3())//内置GPS用COM3
                {
                  comboBox6.Items.Add("GPS主机[双频]");
                }
                else
                {
                  comboBox6.Items.Add("GPS主机[单频]");
                } 
                #endregion
              }
              else
              {
                if (ZCore.Instance.GetIsHaveSerial())
                {
                  _CommType = GpsCfg.CommType.Serial;
                  comboBox6.Items.Add("串口直连");
                }
                else if (ZCore.Instance.GetIsHaveNetMode())
                {
                  _CommType = GpsCfg.CommType.GPRS;
                  if (ZCore.Instance.GetIsA8Type())
                  {
                    comboBox6.Items.Add("包转发网络");
                  }
                  else
                  {
                    comboBox6.Items.Add("GPRS/CDMA");
                  }
                }
                else
                {
                  _CommType = GpsCfg.CommType.Serial_Q_Inner;
                  comboBox6.Items.Add("GPS主机");
                }
              }
              break;
            case 2:
              if (ZCore.Instance.GetIsHaveSerial())
              {
                _CommType = GpsCfg.CommType.Serial;
                comboBox6.Items.Add("串口直连");
              }
              else
              {
                _CommType = GpsCfg.CommType.GPRS;
                if (ZCore.Instance.GetIsA8Type())
                {
                  comboBox6.Items.Add("包转发网络");
                }
                else
                {
                  comboBox6.Items.Add("GPRS/CDMA");
                }
              }
              break;
            case 3://GPRS
              {
                _CommType = GpsCfg.CommType.GPRS;
                if (ZCore.Instance.GetIsA8Type())
                {
                  comboBox6.Items.Add("包转发网络");
                }
                else
                {
                  comboBox6.Items.Add("GPRS/CDMA");
                }
                break;
              }
          }
          break;
        case 7://A8Plus
          switch (this.comboBox2.SelectedIndex)
          {
            case 0:
              _CommType = GpsCfg.CommType.Serial;
              break;
            case 1:
              _CommType = GpsCfg.CommType.GPRS;
              break;
          }
          // A8Plus offers ports 0 to 17 as bare numbers, which opbtnOk_Click reads straight back
          // and the constructor can match to a saved port.
          for (int i = 0; i < 18; i++)
          {
            this.comboBox6.Items.Add(i.ToString());
          }

          break;
      }
      // The first port is selected whenever the list has any entries; an empty list leaves no
      // selection, and OK then keeps the previous port.
      if (this.comboBox6.Items.Count > 0)
      {
        comboBox6.SelectedIndex = 0;
      }

    }
    /// <summary>
    /// Reads the lists back into the fields, saves them, builds NewGps and closes the dialog with
    /// OK; the constructor also calls it directly when a saved config loaded cleanly.
    /// </summary>
    private void opbtnOk_Click(object sender, EventArgs e)
    {
      // That position is the extra entry between receivers and OEM boards; picking it leaves the
      // dialog open with nothing saved.
      if (comboBox3.SelectedIndex == GpsCfg.Quadatia_Types.Length)
      {//选中的是内置GPS（手持机端蓝牙模式）
        return;
      }

      try
      {
        // A rate that is not a number throws here, and the catch below swaps in all the defaults.
        _BtRate = int.Parse(comboBox4.Text);
        // The port is the first number in the entry, as in "3" or "串口2[COM2]". Entries named
        // without one, such as "USB", keep the port already set.
        Match port = Regex.Match(comboBox6.Text, @"\d+");
        if (port.Success)
        {
          _BtPort = int.Parse(port.Value);
        }


        // Positions past the extra entry are OEM boards: with 10 receiver names, position 12 gives
        // OEM value 1 and marks the receiver as unknown.
        if (comboBox3.SelectedIndex > GpsCfg.QUADATIA_Type_String.Length)
        {
          m_ShowState = false;
          m_QuadatiaName = GpsCfg.QUADATIA_Type.unknow;
          m_OemName = (GpsCfg.OEM_Type)(comboBox3.SelectedIndex - GpsCfg.Quadatia_Types.Length - 1);//设为选中的OEM类型名
        }
        else
        {
          m_ShowState = true;
          // For a receiver, the OEM type is derived from it and not chosen separately.
          m_QuadatiaName = GpsCfg.Quadatia_Types[comboBox3.SelectedIndex];//设为选中的ZHD类型名
          m_OemName = GpsCfg.ToOemType(m_QuadatiaName);
        }
        isShowDialog = false;
      }
      catch
      {
        // On failure the defaults replace the fields, and the save below still runs, so the
        // defaults overwrite the file; isShowDialog is left as it was.
        m_ShowState = true;
        m_QuadatiaName = GpsCfg.QUADATIA_Type.V8;
        m_OemName = GpsCfg.OEM_Type.NovAtel;
        _BtRate = 19200;
        DefaultHpcConfig();
      }
      // Runs on both paths; if saving throws, NewGps is not set and the dialog does not close.
      SaveConfig();
      // The factory works from the receiver, link and OEM fields; port, link, rate and device name
      // are then copied onto the result, and the device name also goes into the static
      // QuadatiaGps.s_HpcName.
      this.NewGps = GetGps();
      this.NewGps.CommPort = _BtPort; ;
      this.NewGps.CommunicationBy = _CommType;
      this.NewGps.Baudrate = _BtRate;
      this.NewGps.HpcName = this.hpcName;

      QuadatiaGps.s_HpcName = this.hpcName;
      NewGps._commType = _CommType;

      // On a modal dialog this closes it and ShowDialog returns OK; opbtnCancel_Click returns
      // Cancel and leaves the fields and NewGps as they were.
      DialogResult = DialogResult.OK;
    }

    private void opbtnCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }
    /// <summary>
    /// Asks the factory using only the receiver, link and OEM fields; unlike opbtnOk_Click, it sets
    /// no port, rate or device name on the result.
    /// </summary>
    public QuadatiaGps GetGps()
    {
      return QuadatiaGpsFactory.CreateQuadatiaGps(m_QuadatiaName, _CommType, m_OemName);
    }

    /// <summary>
    /// Shared by btnblue2, btnnetset and btntest; the sender decides which tip is shown, and any
    /// other sender shows nothing.
    /// </summary>
    private void btnTips_Click(object sender, EventArgs e)
    {
      if (sender == btnblue2)
      {
        MessageBox.Show("开启主机上的蓝牙设备并使蓝牙设备处于可被发现或可搜索状态。\n打开手簿蓝牙设备，搜索主机蓝牙设备。\n点击配对，不要输入密码。\n配对成功后，手簿蓝牙状态变为“已连接但未验证”。点击手簿蓝牙设备列表中主机蓝牙设备并弹出菜单，点击“进行验证”。\n手簿蓝牙状态变为“已验证”。");
      }
      else if (sender == btnnetset)
      {
        MessageBox.Show("连接前手簿需开启移动网络，安装主机天线。\n主机与手簿之间的SMA连接线不得小于1米，且不能产生过大的接触阻力。\n测试时将手簿与主机保持在2米内。");
      }
      else if (sender == btntest)
      {
        MessageBox.Show("手簿通过移动网络和包转发技术将数据发送\n到主机，拔下SMA线，手簿能正常采集差分\n数据，测试成功。否则需重新安装SMA线。\n差分数据只能包转发到主机，无法通过\nGPRS直接从差分台获得差分数据。");
        return;
      }
    }


    /// <summary>
    /// Wired to btnHelp; the tip depends on the device position in comboBox1 (1 for PC, 3 and 4 for
    /// the A10/A8 heads with Q1B and Q5B hosts, 6 for the GPS host), and other positions show
    /// nothing.
    /// </summary>
    private void toolStripButton2_Click(object sender, EventArgs e)
    {
      switch (comboBox1.SelectedIndex)
      {

        case 1:
          MessageBox.Show("COM设备与主机差分输出设备的串口(端口)号相同则必须硬件断开一个COM设备连接线。【设备管理器】的【端口】中存在叹号。");
          break;
        case 3:
          MessageBox.Show("蓝牙设备与主机差分输出设备的串口(端口)号相同则必须硬件断开\n主机差分输出设备后再执行“配对”。无法完成配对则选择“手工输入”然后“配对”。\n仍无法完成配对则关闭手簿蓝牙设备，插拔蓝牙设备，重新打开蓝牙设备。");
          break;
        case 4:
          MessageBox.Show("COM2默认为GPRS/CDMA通信端口，出现无法打开COM2异常\n则OpenGPS的通讯端口选GPS主机即可。");
          break;
        case 6:
          MessageBox.Show("请不要随意重启设备或强制关闭计算机，这样会造成硬件故障。");
          break;
      }

    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Texts and positions come from the form's resources, and comboBox4 gets four baud-rate
    /// entries from there; the form starts borderless with no control box, which OnLoad changes off
    /// Windows CE when a parent is given.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmConnectSet));
      this.comboBox1 = new ComboBox();
      this.label1 = new Label();
      this.pictureBox1 = new PictureBox();
      this.labMessage = new TextBox();
      this.label2 = new Label();
      this.label3 = new Label();
      this.label4 = new Label();
      this.opbtnOk = new Button();
      this.opbtnCancel = new Button();
      this.comboBox6 = new ComboBox();
      this.comboBox4 = new ComboBox();
      this.comboBox2 = new ComboBox();
      this.btnHelp = new Button();
      this.btntest = new Button();
      this.btnblue2 = new Button();
      this.label5 = new Label();
      this.comboBox3 = new ComboBox();
      this.btnnetset = new Button();
      this.label6 = new Label();
      this.label7 = new Label();
      this.SuspendLayout();
      // 
      // comboBox1
      // 
      resources.ApplyResources(this.comboBox1, "comboBox1");
      this.comboBox1.Name = "comboBox1";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // pictureBox1
      // 
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Name = "pictureBox1";
      // 
      // labMessage
      // 
      resources.ApplyResources(this.labMessage, "labMessage");
      this.labMessage.Name = "labMessage";
      this.labMessage.ReadOnly = true;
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
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // opbtnOk
      // 
      resources.ApplyResources(this.opbtnOk, "opbtnOk");
      this.opbtnOk.Name = "opbtnOk";
      this.opbtnOk.Click += new EventHandler(this.opbtnOk_Click);
      // 
      // opbtnCancel
      // 
      resources.ApplyResources(this.opbtnCancel, "opbtnCancel");
      this.opbtnCancel.Name = "opbtnCancel";
      this.opbtnCancel.Click += new EventHandler(this.opbtnCancel_Click);
      // 
      // comboBox6
      // 
      resources.ApplyResources(this.comboBox6, "comboBox6");
      this.comboBox6.Name = "comboBox6";
      // 
      // comboBox4
      // 
      this.comboBox4.Items.Add(resources.GetString("comboBox4.Items"));
      this.comboBox4.Items.Add(resources.GetString("comboBox4.Items1"));
      this.comboBox4.Items.Add(resources.GetString("comboBox4.Items2"));
      this.comboBox4.Items.Add(resources.GetString("comboBox4.Items3"));
      resources.ApplyResources(this.comboBox4, "comboBox4");
      this.comboBox4.Name = "comboBox4";
      // 
      // comboBox2
      // 
      resources.ApplyResources(this.comboBox2, "comboBox2");
      this.comboBox2.Name = "comboBox2";
      // 
      // btnHelp
      // 
      resources.ApplyResources(this.btnHelp, "btnHelp");
      this.btnHelp.Name = "btnHelp";
      this.btnHelp.Click += new EventHandler(this.toolStripButton2_Click);
      // 
      // btntest
      // 
      resources.ApplyResources(this.btntest, "btntest");
      this.btntest.Name = "btntest";
      this.btntest.Click += new EventHandler(this.btnTips_Click);
      // 
      // btnblue2
      // 
      resources.ApplyResources(this.btnblue2, "btnblue2");
      this.btnblue2.Name = "btnblue2";
      this.btnblue2.Click += new EventHandler(this.btnTips_Click);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // comboBox3
      // 
      resources.ApplyResources(this.comboBox3, "comboBox3");
      this.comboBox3.Name = "comboBox3";
      // 
      // btnnetset
      // 
      resources.ApplyResources(this.btnnetset, "btnnetset");
      this.btnnetset.Name = "btnnetset";
      this.btnnetset.Click += new EventHandler(this.btnTips_Click);
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.ForeColor = Color.Black;
      this.label6.Name = "label6";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // FrmConnectSet
      // 
      this.AutoScaleDimensions = new SizeF(96F, 96F);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      this.ControlBox = false;
      this.Controls.Add(this.label6);
      this.Controls.Add(this.btnnetset);
      this.Controls.Add(this.btnblue2);
      this.Controls.Add(this.btntest);
      this.Controls.Add(this.comboBox3);
      this.Controls.Add(this.btnHelp);
      this.Controls.Add(this.comboBox2);
      this.Controls.Add(this.comboBox4);
      this.Controls.Add(this.comboBox6);
      this.Controls.Add(this.opbtnCancel);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.opbtnOk);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.labMessage);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.comboBox1);
      this.Controls.Add(this.label7);
      this.FormBorderStyle = FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FrmConnectSet";
      this.ResumeLayout(false);
    }

  }
}
