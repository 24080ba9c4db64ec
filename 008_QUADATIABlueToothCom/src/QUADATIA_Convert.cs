/*
 * Parses text from the Bluetooth serial link into reading structures for three instruments: a
 * '#'-terminated i5000 record, TruPulse $PLTIT sentences, and Leica GSI words. Each parser starts
 * from a new, zeroed result and fills only the parts it finds. A later match in the same text
 * overwrites an earlier one. ToValue is the shared number-and-unit step for the TruPulse fields.
 */
using System;
using System.Globalization;
using QUADATIA.BlueToothCom;

namespace QUADATIA.STAnalysis
{
    /// <summary>
    /// 测距仪数据转换：把蓝牙串口收到的文本转换成各仪器的读数。
    /// Text that holds no reading of the instrument gives zero values and Unknown units; a field
    /// that does not read as a number stays zero.
    /// </summary>
    public class QUADATIA_Convert
    {
        /// <summary>
        /// i5000盲井粗测仪：一条记录是五个整数，逗号分隔，以'#'结束，
        /// 频率,电流,深度,场强,相位#  e.g. "1024,350,1250,87,45#". The last whole record is read.
        /// </summary>
        public static i5000Data Toi5000Data(string strData)
        {
            i5000Data data = new i5000Data();
            int nEnd = strData.LastIndexOf('#');
            if (nEnd < 0)
            {
                return data;
            }
            // Finds the '#' before the last one, so only the last whole record is taken; if there
            // is none, the record starts at 0. For "9,9#1024,350,1250,87,45#", nEnd is 23 and
            // nStart is 4, so the slice is "1024,350,1250,87,45". Text after the last '#' is an
            // incomplete record and is ignored.
            int nStart = nEnd > 0 ? strData.LastIndexOf('#', nEnd - 1) + 1 : 0;
            string[] fields = strData.Substring(nStart, nEnd - nStart).Split(',');
            // Fewer than five fields returns all zeros; the empty slice between "##" is one such
            // case. Fields after the fifth are ignored.
            if (fields.Length < 5)
            {
                return data;
            }
            int.TryParse(fields[0].Trim(), out data.frequency);
            int.TryParse(fields[1].Trim(), out data.current);
            int.TryParse(fields[2].Trim(), out data.depth);
            int.TryParse(fields[3].Trim(), out data.fieldstrength);
            int.TryParse(fields[4].Trim(), out data.phase);
            return data;
        }

        /// <summary>
        /// TruPulse 360B：每行一条$PLTIT语句，
        /// $PLTIT,HV,水平距离,单位,方位角,单位,倾斜角,单位,斜距,单位*校验
        /// $PLTIT,HT,高度,单位*校验
        /// $PLTIT,ML,(同HV)*校验
        /// Units: M, F, Y, D (degrees). Each sentence in the text fills its own part.
        /// </summary>
        public static TruPulse360BData ToTruPulse360BData(string strData)
        {
            TruPulse360BData data = new TruPulse360BData();
            // The empty pieces left between "\r\n" pairs contain no "$PLTIT," and are skipped.
            foreach (string strLine in strData.Split('\r', '\n'))
            {
                int nStart = strLine.IndexOf("$PLTIT,");
                if (nStart < 0)
                {
                    continue;
                }
                // The checksum after '*' is dropped. Because the text starts with "$PLTIT,", the
                // split always has at least two parts, so f[1] exists. For example,
                // "$PLTIT,HV,12.5,M,45.0,D,3.2,D,12.52,M*64" gives ten fields, with value and unit
                // pairs at 2, 4, 6 and 8.
                string[] f = strLine.Substring(nStart).Split('*')[0].Split(',');
                // The length checks make sure ToValue's f[i + 1] exists for the last pair read.
                if (f[1] == "HV" && f.Length >= 10)
                {
                    ToValue(f, 2, out data.HVData.HDValue, out data.HVData.HDUnits);
                    ToValue(f, 4, out data.HVData.AZValue, out data.HVData.AZUnits);
                    ToValue(f, 6, out data.HVData.INCValue, out data.HVData.INCUnits);
                    ToValue(f, 8, out data.HVData.SDValue, out data.HVData.SDUnits);
                }
                else if (f[1] == "ML" && f.Length >= 10)
                {
                    ToValue(f, 2, out data.MLData.HDValue, out data.MLData.HDUnits);
                    ToValue(f, 4, out data.MLData.AZValue, out data.MLData.AZUnits);
                    ToValue(f, 6, out data.MLData.INCValue, out data.MLData.INCUnits);
                    ToValue(f, 8, out data.MLData.SDValue, out data.MLData.SDUnits);
                }
                else if (f[1] == "HT" && f.Length >= 4)
                {
                    ToValue(f, 2, out data.HTData.HTValue, out data.HTData.HTUnits);
                }
            }
            return data;
        }

        /// <summary>
        /// 徕卡DISTO：GSI数据字，空格分隔，每个字是字号(2位)+信息(4位，末位是单位)+符号+数字，
        /// 31斜距，22垂直角，32水平距离，e.g. "31..00+00012345 22..03+04512000 32..00+00008720".
        /// Unit digit: 0 m (last digit mm), 6 m (0.1 mm), 8 m (0.01 mm), 1 ft (0.001 ft),
        /// 7 ft (0.0001 ft), 3 degrees (0.00001°). GSI-16 words (with a leading '*') read the same.
        /// </summary>
        public static LeicaDISTOData ToLeicaDISTOData(string strData)
        {
            LeicaDISTOData data = new LeicaDISTOData();
            // Splitting on '*' as well removes the GSI-16 marker. Both word forms then have the
            // word index at positions 0-1 and the unit digit at position 5.
            foreach (string strWord in strData.Split(new char[] { ' ', '*', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                long lValue;
                // Everything from position 6 on, sign included, is the integer; "31..00+00012345"
                // gives 12345.
                if (strWord.Length < 8 || !long.TryParse(strWord.Substring(6), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out lValue))
                {
                    continue;
                }
                double dDivisor;
                QUADATIA_Units units;
                switch (strWord[5])
                {
                    case '0': dDivisor = 1000; units = QUADATIA_Units.M; break;
                    case '6': dDivisor = 10000; units = QUADATIA_Units.M; break;
                    case '8': dDivisor = 100000; units = QUADATIA_Units.M; break;
                    case '1': dDivisor = 1000; units = QUADATIA_Units.F; break;
                    case '7': dDivisor = 10000; units = QUADATIA_Units.F; break;
                    case '3': dDivisor = 100000; units = QUADATIA_Units.D; break;
                    // An unknown unit digit skips the word, and that reading stays at zero.
                    default: continue;
                }
                // With unit 0, 12345 / 1000 gives 12.345 m. "22..03+04512000" gives 4512000 /
                // 100000 = 45.12 degrees.
                float fValue = (float)(lValue / dDivisor);
                // Words with any other index are parsed but not stored.
                switch (strWord.Substring(0, 2))
                {
                    case "31": data.SlopeDis = fValue; data.SlopeDisUnit = units; break;
                    case "22": data.Angle = fValue; data.AngleUnit = units; break;
                    case "32": data.HoriDis = fValue; data.HoriDisUnit = units; break;
                }
            }
            return data;
        }

        private static void ToValue(string[] f, int i, out float fValue, out QUADATIA_Units units)
        {
            // A failed parse leaves 0. NumberStyles.Float accepts surrounding spaces, a sign and
            // an exponent, and the invariant culture expects '.' as the decimal point.
            float.TryParse(f[i], NumberStyles.Float, CultureInfo.InvariantCulture, out fValue);
            // Units match regardless of case and surrounding spaces, so " m" reads as M. Any other
            // code gives Unknown.
            switch (f[i + 1].Trim().ToUpper())
            {
                case "D": units = QUADATIA_Units.D; break;
                case "F": units = QUADATIA_Units.F; break;
                case "M": units = QUADATIA_Units.M; break;
                case "Y": units = QUADATIA_Units.Y; break;
                case "I": units = QUADATIA_Units.I; break;
                case "MM": units = QUADATIA_Units.MM; break;
                default: units = QUADATIA_Units.Unknown; break;
            }
        }
    }
}
