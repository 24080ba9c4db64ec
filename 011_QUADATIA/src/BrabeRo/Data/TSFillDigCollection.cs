/*
 * Stores points that pair a design coordinate with a surveyed one, and keeps them in a versioned
 * text file. TSFillDigData writes itself as one comma-separated line, and TryParse rebuilds a
 * point from such a line, so the two must stay in step. TSFillDigCollection writes a header line
 * that carries the format version, then one line per point. LoadFile reads that version back and
 * passes it to TryParse for every following line, and AppendFile adds a single point line to an
 * existing file.
 */
using System.IO;
using System.Text.RegularExpressions;
using QUADATIA.Properties;
using System;

namespace BrabeRo.Data
{
    public class TSFillDigData : TSHDPoint
    {
        /// <summary>
        /// Design position; the inherited Xyh holds the surveyed position.
        /// </summary>
        public QUADATIA.Data.XYH XyhDesign;

        public TSFillDigData()
        {

        }

        public TSFillDigData(QUADATIA.Data.XYH design, QUADATIA.Data.XYH survey)
        {
            XyhDesign = design;
            Xyh = survey;
        }

        /// <summary>
        /// Computed on every read as design minus survey on each axis. For design x 100.500 and
        /// survey x 100.250, the delta x is 0.250.
        /// </summary>
        public QUADATIA.Data.XYH XyhDelta
        {
            get
            {
                return new QUADATIA.Data.XYH()
                {
                    x = XyhDesign.x - Xyh.x,
                    y = XyhDesign.y - Xyh.y,
                    h = XyhDesign.h - Xyh.h
                };
            }
        }

        /// <summary>
        /// Writes the design values and the delta, not the survey values, each rounded to three
        /// decimals. TryParse recovers the survey as design minus delta, so any digits past the
        /// third decimal are lost on a save and reload.
        /// </summary>
        public override string ToString()
        {
            return this.PointName +
                ",DesignX:" + XyhDesign.x.ToString("#0.000") + 
                ",DesignY:" + XyhDesign.y.ToString("#0.000") + 
                ",DesignH:" + XyhDesign.h.ToString("#0.000") +
                ",DeltaX:" + XyhDelta.x.ToString("#0.000") +
                ",DeltaY:" + XyhDelta.y.ToString("#0.000") +
                ",DeltaH:" + XyhDelta.h.ToString("#0.000") +
                ",Code:" + this.Code + ",Order:" + this.Order;
        }

        /// <summary>
        /// Returns false when a numeric cell fails to parse or fewer than seven cells are present;
        /// Code and Order are optional trailing cells.
        /// </summary>
        public static bool TryParse(int version, string line, out TSFillDigData fdp)
        {
            fdp = new TSFillDigData();
            string[] InformationCell = line.Split(',');
            // ToString labels each cell after the name ("DesignX:100.500"); the value follows the
            // first ':'.
            for (int i = 1; i < InformationCell.Length; i++)
                InformationCell[i] = InformationCell[i].Substring(InformationCell[i].IndexOf(':') + 1);
            try
            {
                // Every version falls into the default layout, so the version number does not
                // change how a line is read.
                switch (version)
                {
                    default:
                        fdp.PointName = InformationCell[0];
                        fdp.XyhDesign.x = double.Parse(InformationCell[1]);
                        fdp.XyhDesign.y = double.Parse(InformationCell[2]);
                        fdp.XyhDesign.h = double.Parse(InformationCell[3]);
                        // Undoes the delta written by ToString: design 100.500 with delta 0.250
                        // gives survey 100.250.
                        fdp.Xyh.x = fdp.XyhDesign.x - double.Parse(InformationCell[4]);
                        fdp.Xyh.y = fdp.XyhDesign.y - double.Parse(InformationCell[5]);
                        fdp.Xyh.h = fdp.XyhDesign.h - double.Parse(InformationCell[6]);
                        if (InformationCell.Length > 7) fdp.Code = InformationCell[7];
                        if (InformationCell.Length > 8) fdp.Order = InformationCell[8];
                        break;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    public class TSFillDigCollection : QUADATIA.Data.HDPointCollection<TSFillDigData>
    {
        public TSFillDigCollection() :
            base("设站填挖点数据文件", 1)
        { }

        public override string ExtName
        {
            get { return ".fdg"; }
        }

        public override string DefaultFileName
        {
            get { return "设站填挖点文件" + this.ExtName; }
        }

        public override bool SaveFile()
        {
            // Overwrites the whole file: the header line first, then every point in collection
            // order.
            StreamWriter sw = File.CreateText(FileFullPath);

            // The version digits must be followed directly by '*', because that is what the
            // regular expression in LoadFile looks for.
            sw.WriteLine(fileIDString + " 版本号:" + version.ToString() + "******************************************");
            foreach (TSFillDigData sd in this)
            {
                sw.WriteLine(sd.ToString());
            }
            sw.Close();
            return true;
        }

        public override bool LoadFile()
        {
            // A missing file is created holding only the header, and false reports that nothing
            // was loaded.
            if (!File.Exists(FileFullPath))
            {
                this.SaveFile();
                return false;
            }

            StreamReader sr = File.OpenText(FileFullPath);
            // An empty file returns false and leaves the current points in place.
            if (sr.Peek() == -1)
            {
                sr.Close();
                return false;
            }
            string strLine = sr.ReadLine();
            // Picks out the digits between the header prefix and the first '*'; if the header does
            // not match, the version stays 0. The first line is consumed either way, so it is
            // never parsed as a point.
            Match regMatchVer = Regex.Match(strLine, @"(?<=" + this.fileIDString + @" 版本号:)\d+(?=\*)");
            int fileVer = 0;
            if (regMatchVer.Success)
            {
                fileVer = int.Parse(regMatchVer.Value);
            }
            // The collection is cleared only after the early returns above, so a missing or empty
            // file keeps the existing points.
            this.Clear();
            while (sr.Peek() != -1)
            {
                strLine = sr.ReadLine();
                TSFillDigData point;
                // A line that fails to parse is skipped, and the load continues.
                if (TSFillDigData.TryParse(fileVer, strLine, out point))
                {
                    this.Add(point);
                }
            }
            sr.Close();
            return true;
        }

        public override bool AppendFile(TSFillDigData p)
        {
            // Adds the point's line at the end of the file without rewriting the header or the
            // earlier lines.
            StreamWriter sw = File.AppendText(FileFullPath);
            sw.WriteLine(p.ToString());
            sw.Close();
            return true;
        }

        public override bool ExportCsvFile(string filePath)
        {
            // Writes to the given path rather than FileFullPath, and puts a column header line
            // from the resources before the point lines.
            StreamWriter sw = File.CreateText(filePath);

            sw.WriteLine(fileIDString + "版本号,%d", version);
            sw.WriteLine(Resources.FillDigCsvHeader());
            foreach (TSFillDigData sd in this)
            {
                sw.WriteLine(sd.ToString());
            }
            sw.Close();
            return true;
        }
    }
}
