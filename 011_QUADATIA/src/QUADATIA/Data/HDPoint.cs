using System;
using System.Collections.Generic;

namespace QUADATIA.Data
{
    /// <summary>
    /// 平面坐标点
    /// </summary>
    public class HDPoint : ICloneable, ICustomOutPut, ICustomImport
    {
        /// <summary>
        /// Shared by every point: true names the plane columns X and Y, false names them E and N.
        /// </summary>
        public static bool Isxyh = true;

        /// <summary>
        /// Output and import column lists of the plain point, shared as the derived classes share
        /// theirs.
        /// </summary>
        static List<int> hdIndex = new List<int>();
        static List<int> hdImportIndex = new List<int>();

        string _pointName = string.Empty;
        public string PointName
        {
            get { return _pointName; }
            set { _pointName = value; }
        }
        public XYH Xyh;

        #region ICloneable 成员
        public virtual object Clone()
        {
            HDPoint newP = new HDPoint();
            newP.PointName = this.PointName;
            newP.Xyh = this.Xyh;
            return newP;
        }
        #endregion

        public override string ToString()
        {
            return string.Format("{0},{1},{2},{3}", PointName, Xyh.x, Xyh.y, Xyh.h);
        }

        #region ICustomOutPut 成员
        /// <summary>
        /// Column 0 is blank, then name, X, Y and H, in the order the derived points keep.
        /// </summary>
        public virtual string GetString(int index, string precision, AngleType agType, bool isCSV)
        {
            switch (index)
            {
                case 1:
                    return this.PointName;
                case 2:
                    return this.Xyh.x.ToString(precision);
                case 3:
                    return this.Xyh.y.ToString(precision);
                case 4:
                    return this.Xyh.h.ToString(precision);
                default:
                    return string.Empty;
            }
        }

        public virtual List<string> InitialInPutList()
        {
            return new List<string>(new string[] {
                QUADATIA.Properties.Resources.pointName,
                QUADATIA.Properties.Resources.Property_X_m,
                QUADATIA.Properties.Resources.Property_Y_m,
                QUADATIA.Properties.Resources.altitude_m });
        }

        public virtual List<int> IndexList
        {
            get { return hdIndex; }
            set { hdIndex = value; }
        }

        public virtual string TagString
        {
            get { return string.Empty; }
        }
        #endregion

        #region ICustomImport 成员
        public virtual List<string> StringList
        {
            get
            {
                if (Isxyh)
                    return new List<string>(new string[] { "点名", "X", "Y", "H" });
                return new List<string>(new string[] { "点名", "E", "N", "H" });
            }
        }

        public virtual List<int> ImportList
        {
            get { return hdImportIndex; }
            set { hdImportIndex = value; }
        }

        /// <summary>
        /// Reads the name and plane coordinates from the columns OutPutList names. A bad number
        /// returns false.
        /// </summary>
        public virtual bool Initial(string[] items, List<string> OutPutList, AngleType agType)
        {
            List<string> names = StringList;
            try
            {
                int index = OutPutList.IndexOf(names[0]);
                if (index > -1)
                    PointName = items[index];
                index = OutPutList.IndexOf(names[1]);
                if (index > -1)
                    Xyh.x = double.Parse(items[index]);
                index = OutPutList.IndexOf(names[2]);
                if (index > -1)
                    Xyh.y = double.Parse(items[index]);
                index = OutPutList.IndexOf(names[3]);
                if (index > -1)
                    Xyh.h = double.Parse(items[index]);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
