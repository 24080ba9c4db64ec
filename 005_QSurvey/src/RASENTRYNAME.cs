/*
 * Lays out a RAS phonebook entry name as a sequential Unicode struct for marshaling to
 * RasEnumEntries.
 */
using System;
using System.Runtime.InteropServices;

namespace QSurvey
{
    /// <summary>
    /// RAS电话簿条目名(RasEnumEntries的结果)。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct RASENTRYNAME
    {
        private const int RAS_MaxEntryName = 20;

        public int dwSize;

        /// <summary>
        /// SizeConst 21 reserves room for 20 characters plus a terminating null inside the struct,
        /// so Marshal.SizeOf counts this field.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = RAS_MaxEntryName + 1)]
        public string szEntryName;

        /// <summary>
        /// 置好dwSize的空条目，RasEnumEntries以它识别结构版本。
        /// </summary>
        public static RASENTRYNAME CreateStruct()
        {
            RASENTRYNAME entry = new RASENTRYNAME();
            // Computing dwSize from the marshaled layout keeps it correct if the fields change.
            entry.dwSize = Marshal.SizeOf(typeof(RASENTRYNAME));
            return entry;
        }
    }
}
