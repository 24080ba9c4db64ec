/*
 * Reports device capabilities: the machine variant named in the registry, whether a compass
 * reading is available, and whether the Bluetooth scan-enable mask can be read through native
 * calls. BthGetMode maps the raw mask onto RadioMode, and IsGetBlueTooth uses only its return
 * code.
 */
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;
using Microsoft.Win32;
namespace QSurvey
{
    class BlueToothApi
    {
        [DllImport("Btdrt.dll")]
        public static extern int BthReadScanEnableMask(ref int mask);
        [DllImport("Btdrt.dll")]
        public static extern int BthWriteScanEnableMask(int mask);
        public enum MachineType : byte { XXF, SXZ,ZDX };
        /// <summary>
        /// The TYPE value is compared as a string; a missing key, a missing value or unrecognized
        /// text all fall through to XXF.
        /// </summary>
        public static MachineType GetMachineType()
        {
            RegistryKey HKLM = null;
            try
            {

                if ((HKLM = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Northwind\\Hi-Q", false)) != null)
                {
                    object objValue = HKLM.GetValue("TYPE");
                    if (objValue != null)
                    {
                        if (objValue.ToString() == "XXF")
                        {
                            return MachineType.XXF;

                        }
                        else if (objValue.ToString() == "SXZ")
                        {
                            return MachineType.SXZ;
                        }
                        else if (objValue.ToString() == "ZDX")
                        {
                            return MachineType.ZDX;
                        }

                    }
                }
                return MachineType.XXF;
            }
            finally
            {
                // Runs on every return path, including the early returns, so an opened key is
                // always closed.
                if (HKLM != null)
                {
                    HKLM.Close();
                }

            }
        }
        public static bool IsGetCompass()
        {
            Compass.CShc9003 xgz = new Compass.CShc9003();
            int direction = xgz.GetCompassDirection();
            // A direction of 511 is taken as no compass; any other value counts as available.
            if (direction == 511)
            {
                return false;
            }
            return true;
        }
        public static bool IsGetBlueTooth()
        {
            RadioMode radioMode = RadioMode.PowerOff;
            // Success depends only on the native call returning 0; the mode read is not inspected.
            int r = BthGetMode(ref radioMode);
            if (r == 0)
            {
                return true;
            }
            return false;
        }
        public enum RadioMode
        {
            /// <summary>
            /// The values equal the raw masks 0, 2 and 3, which BthGetMode maps one to one.
            /// </summary>
            PowerOff = 0x01 * 0,
            PowerOn = 0x01 * 2,  //Turn on power
            Discoverable = 0x01 * 2 | 0x01, //Turn on power, allow discovery
        }
        public static int BthGetMode(ref RadioMode mode)
        {
            int dwCurMode = 0;
            // 读得bth的mode的值
            int retVal = BthReadScanEnableMask(ref dwCurMode);
            // Any other mask leaves mode as the caller passed it, and retVal is still returned.
            switch (dwCurMode)
            {
                case 0:
                    mode = RadioMode.PowerOff;
                    break;
                case 2:
                    mode = RadioMode.PowerOn;
                    break;
                case 3:
                    mode = RadioMode.Discoverable;
                    break;
            }
            return retVal;
        }

    }
}
