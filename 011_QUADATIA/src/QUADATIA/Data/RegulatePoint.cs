/*
 * Holds two sets of three values, S (SB, SL, SH) and T (TB, TL, TH), together with the differences
 * between them, and converts the whole record to and from one comma-separated line. The
 * differences live in private fields but are read through properties that return 0 while IsUsing
 * is false, so turning the flag off hides them without losing them. UpdateByPosition derives the
 * differences from S and T, and UpdateByOffset rebuilds T from S and the differences.
 */
using System;

namespace QUADATIA.Data
{
    public class RegulatePoint : ICloneable
    {
        public double SB, SL, SH;
        public double TB, TL, TH;
        public string PtName;

        /// <summary>
        /// 仪器位置与目标位置之间的纬度差。
        /// </summary>
        double db;
        /// <summary>
        /// Returns 0 whenever IsUsing is false, but the setter always stores the value, so it
        /// reappears when IsUsing is set back to true; Dl and Dh follow the same rule.
        /// </summary>
        public double Db
        {
            get { return IsUsing ? db : 0; }
            set { db = value; }
        }

        /// <summary>
        /// 仪器位置与目标位置之间的经度差。
        /// </summary>
        double dl;
        public double Dl
        {
            get { return IsUsing ? dl : 0; }
            set { dl = value; }
        }

        /// <summary>
        /// 仪器位置与目标位置之间的高程差。
        /// </summary>
        double dh;
        public double Dh
        {
            get { return IsUsing ? dh : 0; }
            set { dh = value; }
        }

        /// <summary>
        /// Affects only what Db, Dl and Dh return; the S and T fields are never hidden.
        /// </summary>
        public bool IsUsing;

        #region ICloneable 成员

        /// <summary>
        /// Copies the backing fields rather than the properties, so offsets hidden by IsUsing being
        /// false are still carried into the copy.
        /// </summary>
        public virtual object Clone()
        {
            RegulatePoint newresult = new RegulatePoint();
            newresult.SB = SB;
            newresult.SL = SL;
            newresult.SH = SH;
            newresult.TB = TB;
            newresult.TL = TL;
            newresult.TH = TH;
            newresult.PtName = this.PtName;
            newresult.db = db;
            newresult.dl = dl;
            newresult.dh = dh;
            newresult.IsUsing = IsUsing;
            return newresult;
        }

        #endregion

        public override string ToString()
        {
            // Each placeholder index matches the position of the argument it names, starting with
            // the usage flag at {0}.
            // TryParse reads cells by position, so any change here must keep the two in step.
            string strFormat = "是否使用:{0}";
            strFormat += ",SB:{1}";
            strFormat += ",SL:{2}";
            strFormat += ",SH:{3}";
            strFormat += ",TB:{4}";
            strFormat += ",TL:{5}";
            strFormat += ",TH:{6}";
            strFormat += ",db:{7}";
            strFormat += ",dl:{8}";
            strFormat += ",dh:{9}";
            strFormat += ",name:{10}";
            // The raw offset fields are written, so offsets are saved even while IsUsing is false.
            // The B values pass true, true to Dms.ToString, the L values pass true, false, and the
            // offsets pass false, false; the single flag that TryParse gives Dms.FromString
            // matches the last flag used here.
            return string.Format(strFormat,
                IsUsing ? "使用" : "未使用",
                Dms.ToString(SB, Dms.StringType.DD_MM_SS, true, true),
                Dms.ToString(SL, Dms.StringType.DD_MM_SS, true, false),
                SH.ToString(),
                Dms.ToString(TB, Dms.StringType.DD_MM_SS, true, true),
                Dms.ToString(TL, Dms.StringType.DD_MM_SS, true, false),
                TH.ToString(),
                Dms.ToString(db, Dms.StringType.DD_MM_SS, false, false),
                Dms.ToString(dl, Dms.StringType.DD_MM_SS, false, false),
                dh.ToString(),
                PtName
                );

        }

        public static bool TryParse(string line, out RegulatePoint reguPoint)
        {
            bool r = true;
            reguPoint = new RegulatePoint();
            try
            {

                string[] InformationCell = line.Split(',');
                // The && chain stops at the first angle that Dms.FromString rejects, leaving the
                // later angle fields at 0. The heights below are still parsed, and r carries the
                // failure out.
                r = Dms.FromString(InformationCell[1], Dms.StringType.DD_MM_SS, true, out reguPoint.SB)
                    && Dms.FromString(InformationCell[2], Dms.StringType.DD_MM_SS, false, out reguPoint.SL)
                    && Dms.FromString(InformationCell[4], Dms.StringType.DD_MM_SS, true, out reguPoint.TB)
                    && Dms.FromString(InformationCell[5], Dms.StringType.DD_MM_SS, false, out reguPoint.TL)
                    && Dms.FromString(InformationCell[7], Dms.StringType.DD_MM_SS, false, out reguPoint.db)
                    && Dms.FromString(InformationCell[8], Dms.StringType.DD_MM_SS, false, out reguPoint.dl);
                // A missing cell or an unparsable number throws into the catch, which turns it
                // into a false result; reguPoint is still assigned, but only partly filled.
                reguPoint.SH = double.Parse(InformationCell[3]);
                reguPoint.TH = double.Parse(InformationCell[6]);
                reguPoint.dh = double.Parse(InformationCell[9]);

                reguPoint.IsUsing = InformationCell[0] == "使用";
                // The name cell is optional; when it is absent, PtName stays null.
                if (InformationCell.Length > 10) reguPoint.PtName = InformationCell[10];
            }
            catch
            {
                r = false;
            }
            return r;

        }

        /// <summary>
        /// Offsets are compared through the properties, so two points with IsUsing false are equal
        /// whatever offsets they store. Doubles are compared exactly, with no tolerance, and any
        /// other argument type falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            RegulatePoint r = obj as RegulatePoint;
            if (r == null) return base.Equals(obj);
            else
            {
                return r.IsUsing == IsUsing &&
                    string.Equals(r.PtName, PtName) &&
                    r.Db == Db && r.Dl == Dl && r.Dh == Dh &&
                    r.SB == SB && r.SL == SL && r.SH == SH &&
                    r.TB == TB && r.TL == TL && r.TH == TH;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// 通过仪器位置和目标点计算偏移值
        /// </summary>
        public void UpdateByPosition()
        {
            // Offsets are S minus T: SH 50 and TH 48 give dh 2. The fields are written directly,
            // whatever IsUsing is.
            db = SB - TB;
            dl = SL - TL;
            dh = SH - TH;
        }

        /// <summary>
        /// 通过仪器位置和偏移重新计算目标点
        /// </summary>
        public void UpdateByOffset()
        {
            // Inverse of UpdateByPosition: with SH 50 and dh 2, TH becomes 48.
            TB = SB - db;
            TL = SL - dl;
            TH = SH - dh;
        }

    }
}
