/*
 * Holds one Bluetooth address and alias pair and turns it into, or reads it from, one comma-joined
 * line, so ToString output parses back with version 1.0.
 */
using System;



namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 定义蓝牙连接的信息
    /// </summary>
    public class BluetoothItem
    {
        public string Address;
        public string Alias;
        public override string ToString()
        {
            return string.Format("{0},{1}", Address, Alias);
        }
        /// <summary>
        /// Only version 1.0 is understood; a null setting, another version or a line without
        /// exactly one comma leaves item null and returns false.
        /// </summary>
        public static bool TryParse(string Setting, double version, out BluetoothItem item)
        {
            item = null;
            if (Setting == null)
                return false;

            if (version == 1.0)
            {
                string[] strs = Setting.Split(',');
                if (strs.Length != 2)
                    return false;
                item = new BluetoothItem();
                item.Address = strs[0];
                item.Alias = strs[1].TrimEnd('\r', '\n');
                return true;
            }
            return false;
        }
    }
}
