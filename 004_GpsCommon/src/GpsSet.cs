/*
 * Holds one receiver connection setting and saves it to a file or loads it back. Each of the six
 * values becomes text and is encrypted by Des with the class key into Base64. The six results are
 * joined by commas into one length-prefixed string that BinaryWriter writes. Reading splits that
 * string, decrypts each part and parses the enum parts back. A caller keeps the field initializers
 * whenever ReadGpsSet returns false.
 */
using System.Text;
using System.IO;
using static QUADATIA.CommunicationLibrary.GpsCfg;

namespace GpsCommon
{
    class GpsSet
    {
        /// <summary>
        /// Has no initializer, so it starts as QType.Unknown (0).
        /// </summary>
        public QType QType;
        // Without a settings file: the built-in Q3/Q5 receiver on the handheld's own COM3 at
        // 19200 (the port and baud rate below), its board told by the receiver type.
        public QUADATIA_Type QUADATIA_Type = QUADATIA_Type.Q3Q5;
        public CommType CommType = CommType.Serial_Q_Inner;
        public OEM_Type OEM_Type = OEM_Type.unknow;
        public string Port = "COM3";
        public string BaudRate = "19200";

        #region 加解密
        /// <summary>
        /// Used in both directions. Des reads only its first eight characters, so changing those
        /// makes every existing settings file undecryptable.
        /// </summary>
        private string key = "YOUR_DES_KEY_HERE";
        /// <summary>
        /// 加密
        /// </summary>
        private string MingToAn(string MingWen)
        {
            return Des.Encrypt(key, MingWen);
        }
        /// <summary>
        /// 解密
        /// </summary>
        private string AnToMing(string AnWen)
        {
            return Des.Decrypt(key, AnWen);
        }
        #endregion
        /// <summary>
        /// 写入Gps配置文件
        /// </summary>
        public void WriteGpsSet(string qTypeSetPath)
        {
            if (File.Exists(qTypeSetPath))
            {
                File.Delete(qTypeSetPath);
            }
            using (FileStream fileWriter = new FileStream(qTypeSetPath, FileMode.Create))
            {
                using (BinaryWriter writer = new BinaryWriter(fileWriter, Encoding.Default))
                {
                    // A failed encryption yields an empty string, and that string still takes its
                    // slot between the commas.
                    string qtypeString = MingToAn(QType.ToString());
                    string QuadatiaTypeString = MingToAn(QUADATIA_Type.ToString());
                    string CommTypeString = MingToAn(CommType.ToString());
                    string OEMTypeString = MingToAn(OEM_Type.ToString());
                    string portString = MingToAn(Port);
                    string baudRateString = MingToAn(BaudRate);
                    // Base64 output never contains a comma, so field contents cannot clash with
                    // the separator, and the reader gets back six parts.
                    string str = qtypeString + "," + QuadatiaTypeString + "," + CommTypeString
                        + "," + OEMTypeString + "," + portString + "," + baudRateString;
                    // Writes a length prefix and then the string's bytes in Encoding.Default.
                    // ReadString in ReadGpsSet depends on that prefix.
                    writer.Write(str);
                }
            }
        }
        /// <summary>
        /// 读Gps配置文件
        /// </summary>
        public bool ReadGpsSet(string qTypeSetPath)
        {
            if (!File.Exists(qTypeSetPath))
            {
                return false;
            }
            using (var fileReader = new FileStream(qTypeSetPath, FileMode.Open))
            {
                using (var reader = new BinaryReader(fileReader, Encoding.Default))
                {
                    // An empty or truncated file makes ReadString throw EndOfStreamException
                    // rather than return false.
                    string content = reader.ReadString();
                    if (content != null && content != string.Empty)
                    {
                        string[] strs = content.Split(',');
                        // Any other count returns false and leaves every field untouched.
                        if (strs.Length == 6)
                        {
                            //解密，并进行类型转换和赋值
                            string qtypeString = AnToMing(strs[0]);
                            // Fields are assigned one at a time, so if a later decryption or
                            // Enum.Parse throws, the earlier fields already hold new values. An
                            // unknown name makes Enum.Parse throw ArgumentException.
                            QType = (QType)System.Enum.Parse(typeof(QType), qtypeString, true);
                            string QuadatiaTypeString = AnToMing(strs[1]);
                            QUADATIA_Type = (QUADATIA_Type)System.Enum.Parse(typeof(QUADATIA_Type), QuadatiaTypeString, true);
                            string CommTypeString = AnToMing(strs[2]);
                            CommType = (CommType)System.Enum.Parse(typeof(CommType), CommTypeString, true);
                            string OEMTypeString = AnToMing(strs[3]);
                            OEM_Type = (OEM_Type)System.Enum.Parse(typeof(OEM_Type), OEMTypeString, true);
                            Port = AnToMing(strs[4]);
                            BaudRate = AnToMing(strs[5]);
                            return true;
                        }
                    }
                    return false;
                }
            }
        }
    }
}
