/*
 * Drives a GPS receiver over a serial port through one shared instance. InitGps picks the port
 * name and line settings for a receiver model, and Open opens the port and hooks the data handler.
 * The Send methods write that model's ASCII command sequence to start or stop raw static logging.
 * Bytes arriving on the port are read in whatever chunks are available and passed unparsed to
 * ReceiveStaticData subscribers. Close waits briefly for a running handler before closing the
 * port, and Dispose releases it. InitGps must run before Open, since the other members return
 * early or false while the port is null.
 */
#region Using directives

using System;
using System.IO.Ports;
using System.Runtime.CompilerServices;

#endregion
namespace GpsCommon
{
    public class GpsStaticOperate
    {
        #region Field region
        /// <summary>
        /// Receives the raw bytes read in one DataReceived call; chunks follow serial arrival, so
        /// one message from the receiver may be split across calls or share a call with the next.
        /// </summary>
        public delegate void ReceiveStaticDataEventHandler(byte[] commData);
        private static GpsStaticOperate _gpsStaticOperate;

        private SerialPort _gpsPort = null;
        /// <summary>
        /// Model chosen in InitGps; it selects both the port name and which command set the Send
        /// methods write.
        /// </summary>
        private QType _qType;

        /// <summary>
        /// Set while the data handler runs, which happens on a thread other than the caller's;
        /// Close polls it before closing the port.
        /// </summary>
        private bool _isReceiving = false;
        #endregion

        #region Property region
        public SerialPort GpsPort
        {
            get { return _gpsPort; }
        }

        /// <summary>
        /// Created on first access; later reads return that same object, so all callers share its
        /// port and event.
        /// </summary>
        public static GpsStaticOperate Instance
        {
            get
            {
                if (_gpsStaticOperate == null)
                {
                    _gpsStaticOperate = new GpsStaticOperate();
                }
                return _gpsStaticOperate;
            }
        }

        /// <summary>
        /// False before InitGps and after Dispose, when the port is null.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                if (_gpsPort == null)
                    return false;
                return _gpsPort.IsOpen;
            }
        }
        #endregion Property region

        #region Event region
        public event ReceiveStaticDataEventHandler ReceiveStaticData;

        #endregion
        /// <summary>
        /// 接收处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _gpsPort_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            _isReceiving = true;
            // With no subscriber nothing is read, so incoming bytes stay in the port's input
            // buffer.
            if (ReceiveStaticData != null)
            {
                // The buffer is sized from the count available at this moment; bytes arriving
                // during the read wait for a later event.
                int n = _gpsPort.BytesToRead;
                if (n > 0)
                {
                    Byte[] buf = new Byte[n];
                    _gpsPort.Read(buf, 0, n);
                    ReceiveStaticData(buf);
                }
            }
            _isReceiving = false;
        }

        /// <summary>
        /// 发送开始静态采集的命令，如果命令使用的是Ascii码，那么以\n结束
        /// </summary>
        /// <param name="cutoffAng"></param>
        public void SendStartGpsStaticCommand(string pickDictance, string cutoffAng)
        {
            if (_gpsPort == null)
                return;
            if (!_gpsPort.IsOpen)
                return ;
            // Each group of models gets its own command set; a model outside all three groups,
            // such as Q9H, is sent nothing.
            if (_qType == QType.Q5B || _qType == QType.QSeries || _qType == QType.Q5H)
            {
                // WriteLine appends the NewLine set in InitGps, so each command ends in \r\n.
                _gpsPort.WriteLine("$JBAUD,19200,PORTB");
                // A null or empty angle skips the mask command entirely.
                if (!string.IsNullOrEmpty(cutoffAng))
                {
                    _gpsPort.WriteLine("$JMASK," + cutoffAng);
                }
                // pickDictance is inserted as given, without checks; a null value concatenates as
                // an empty field.
                _gpsPort.WriteLine("$JBIN,94," + pickDictance + ",PORTB");
                _gpsPort.WriteLine("$JBIN,95," + pickDictance + ",PORTB");
                _gpsPort.WriteLine("$JBIN,96," + pickDictance + ",PORTB");
            }
            else if (_qType == QType.Q8 || _qType == QType.Q8H)
            {
                // These commands carry a leading \r\n as well as the trailing one from WriteLine.
                _gpsPort.WriteLine("\r\nCOM COM2 19200");
                if (!string.IsNullOrEmpty(cutoffAng))
                {
                    _gpsPort.WriteLine("\r\necutoff " + cutoffAng);
                }
                _gpsPort.WriteLine("\r\ninterfacemode com2 novatel novatel off");
                _gpsPort.WriteLine("\r\nlog com2 ionutcb onchanged");
                _gpsPort.WriteLine("\r\nlog com2 rawalmb onchanged");
                _gpsPort.WriteLine("\r\nlog com2 rawephemb onchanged");
                _gpsPort.WriteLine("\r\nlog com2 rangecmpb ontime " + pickDictance);

            }
            else if (_qType == QType.Q6 || _qType == QType.Q6H)
            {
                _gpsPort.WriteLine("$PASHS,SPD,A,6");
                if (!string.IsNullOrEmpty(cutoffAng))
                {
                    _gpsPort.WriteLine("$PASHS,PEM," + cutoffAng);
                    _gpsPort.WriteLine("$PASHS,ELM," + cutoffAng);
                }
                _gpsPort.WriteLine("$PASHS,NME,GST,A,OFF");
                _gpsPort.WriteLine("$PASHS,RAW,SNV,A,ON");
                _gpsPort.WriteLine("$PASHS,RAW,ION,A,ON");
                _gpsPort.WriteLine("$PASHS,RAW,SNG,A,ON");
                _gpsPort.WriteLine("$PASHS,RAW,PBN,A,ON," + pickDictance);
                _gpsPort.WriteLine("$PASHS,RAW,MPC,A,ON," + pickDictance);
            }
        }

        /// <summary>
        /// 发送停止静态采集的命令，如果命令使用的是Ascii码，那么以\n结束
        /// </summary>
        public void SendEndGpsStaticCommand()
        {
            if (_gpsPort == null)
                return;
            if (!_gpsPort.IsOpen)
                return;
            if (_qType == QType.Q5B || _qType == QType.QSeries || _qType == QType.Q5H)
            {
                // Same three message numbers as the start command, with 0 where pickDictance was.
                _gpsPort.WriteLine("$JBIN,94,0,PORTB");
                _gpsPort.WriteLine("$JBIN,95,0,PORTB");
                _gpsPort.WriteLine("$JBIN,96,0,PORTB");
            }
            else if (_qType == QType.Q8 || _qType == QType.Q8H)
            {
                _gpsPort.WriteLine("\r\nUNLOG COM2,RAWALMB");
                _gpsPort.WriteLine("\r\nUNLOG COM2,RANGECMPB");
                _gpsPort.WriteLine("\r\nUNLOG COM2,IONUTCB");
                _gpsPort.WriteLine("\r\nUNLOG COM2,RAWEPHEMB");
            }
            else if (_qType == QType.Q6 || _qType == QType.Q6H)
            {
                // Pending input is dropped first, then the stop command goes out twice with 200 ms
                // pauses, so this call blocks the caller for at least 400 ms.
                _gpsPort.DiscardInBuffer();
                _gpsPort.WriteLine("$PASHS,RAW,ALL,A,OFF");
                System.Threading.Thread.Sleep(200);
                _gpsPort.WriteLine("$PASHS,RAW,ALL,A,OFF");
                System.Threading.Thread.Sleep(200);
                _gpsPort.WriteLine("$PASHS,NME,GST,A,ON,1");
            }
        }

        public void Write(byte[] commData)
        {
            if (_gpsPort == null)
                return;
            if (!_gpsPort.IsOpen)
                return;
            // A null commData throws at Length before anything is sent.
            _gpsPort.Write(commData, 0, commData.Length);
        }

        public void InitGps(QType qType)
        {
            _qType = qType;
            // A second call replaces the port object without closing or disposing the previous
            // one.
            // A model in neither list keeps the default port name, COM1 as on the device (Mono's
            // own default is the machine's first serial port). Settings take effect on the next
            // Open.
            _gpsPort = new SerialPort("COM1");
            if (_qType == QType.Q5B || _qType == QType.QSeries || _qType == QType.Q6 || _qType == QType.Q8)
            {
                _gpsPort.PortName = "COM3";
            }
            else if (_qType == QType.Q5H || _qType == QType.Q6H || _qType == QType.Q8H || _qType == QType.Q9H)
            {
                _gpsPort.PortName = "COM4";
            }
            _gpsPort.BaudRate = 19200;
            // Applies to every WriteLine in the Send methods.
            _gpsPort.NewLine = "\r\n";
            _gpsPort.RtsEnable = true;
        }
        /// <summary>
        /// 打开串口
        /// </summary>
        /// <returns></returns>
        public bool Open()
        {
            if (_gpsPort == null)
                return false;
            if (!_gpsPort.IsOpen)
            {
                // Open throws if the port name does not exist or is in use, and the exception
                // reaches the caller.
                _gpsPort.Open();
            }
            _gpsPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(_gpsPort_DataReceived);
            SerialDataPump.Start(_gpsPort);
            return _gpsPort.IsOpen;
        }
        /// <summary>
        /// 关闭串口
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            if (_gpsPort == null)
                return false;
            if (_gpsPort.IsOpen)
            {
                // A new delegate for the same instance method compares equal, so this removes the
                // one added in Open.
                _gpsPort.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(_gpsPort_DataReceived);

                int i = System.Environment.TickCount;
                // Waits at most 1500 ms for a running handler to finish while DoEvents keeps the
                // calling thread's message loop pumping; if the handler is still running after
                // 1500 ms, the port is closed anyway.
                while (_isReceiving && (System.Environment.TickCount - i) < 1500)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                _gpsPort.Close();
            }
            // Also true when the port was already closed on entry.
            return !_gpsPort.IsOpen;
        }

        public void Dispose()
        {
            if (_gpsPort != null && _gpsPort.IsOpen)
            {
                Close();
            }
            if (_gpsPort != null)
            {
                // With the field null, later calls return early or false until InitGps creates a
                // new port; the shared instance itself stays.
                _gpsPort.Dispose();
                _gpsPort = null;
            }
        }
    }
}
