/*
 * Writes a comma-separated results file at CGbParas.m_dtlFile: writeDtlHead appends a header row,
 * and each writeDtlLine or writeDtlLineString call appends one point row. Header and data rows
 * have the same eleven columns, in this order: name, time, latitude, longitude, height, three
 * coordinates, mark, solution type and HDOP. writeDtlLine formats latitude and longitude from
 * radians according to CGbParas.sdata._blhtype. It does this through the shared dms field, so
 * calls on one instance reuse the same converter.
 */
namespace QSurvey
{
  using System;
  using QUADATIA.WinceCommon;
  using CoordLib;
  using System.Globalization;

  class CDtlOprFuc
  {
    /// <summary>
    /// Reused converter: each format branch sets Radian before each ToString, so no value carries
    /// over between the latitude and longitude conversions.
    /// </summary>
    private CDms dms = new CDms();
    /// <summary>
    /// 写头文件
    /// </summary>
    public void writeDtlHead()
    {
      // Under en-US the header uses only resource labels plus "SolType" and "HDOP". Any other
      // culture gets a header whose coordinate columns are labelled by hemisphere.
      if (CultureInfo.CurrentCulture.CompareInfo.Name == "en-US")
      {
        WinceMethod.AppendStringToFile(CGbParas.m_dtlFile,
                                       QSurvey.Properties.Resources.DltFile_Name + "," +
                                       QSurvey.Properties.Resources.DltFile_Time + "," +
                                       QSurvey.Properties.Resources.DltFile_Lat + "," +
                                       QSurvey.Properties.Resources.DltFile_Longi + "," +
                                       QSurvey.Properties.Resources.DltFile_Height + "," +
                                       QSurvey.Properties.Resources.DltFile_x + "," +
                                       QSurvey.Properties.Resources.DltFile_y + "," +
                                       QSurvey.Properties.Resources.DltFile_h + "," +
                                       QSurvey.Properties.Resources.DltFile_Mark + "," +
                                       "SolType" + "," +
                                       "HDOP", true);
      }
      else
      {
        string BunifNorth = string.Empty;
        string BunifEath = string.Empty;

        // N is used when CGbParas.m_TempPar is null or m_DatumPar.PPs.North is true, otherwise S.
        // The E/W choice below follows the same pattern with PPs.Eath.
        if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.North)
        {
          BunifNorth = ",N";
        }
        else
        {
          BunifNorth = ",S";
        }

        if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.Eath)//是否东移
        {
          BunifEath = ",E";
        }
        else
        {
          BunifEath = ",W";
        }

        // The leading comma is trimmed off BunifNorth but kept on BunifEath, so the two labels
        // fill two columns. For example, North and East both true gives "N,E".
        WinceMethod.AppendStringToFile(CGbParas.m_dtlFile,
                                              QSurvey.Properties.Resources.DltFile_Name + "," +
                                              QSurvey.Properties.Resources.DltFile_Time + "," +
                                              QSurvey.Properties.Resources.DltFile_Lat + "," +
                                              QSurvey.Properties.Resources.DltFile_Longi + "," +
                                              QSurvey.Properties.Resources.DltFile_Height + "," +
                                              BunifNorth.TrimStart(',') + BunifEath + "," +
                                              QSurvey.Properties.Resources.DltFile_Mark + "," +
                                              "反算结果" + "," +
                                              "解类型" + "," +
                                              "HDOP", true);
      }
    }
    /// <summary>
    /// 写点成果数据
    /// </summary>
    /// <param name="name">点名</param>
    /// <param name="time">时间</param>
    /// <param name="B"></param>
    /// <param name="L"></param>
    /// <param name="strH">大地高</param>
    /// <param name="dtlx"></param>
    /// <param name="dtly"></param>
    /// <param name="dtlmark"></param>
    public void writeDtlLine(string name, string time, double B, double L, float strH, double dtlx, double dtly, float dtlz, string dtlmark, string soltype, float hdop)
    {
      string Lat = string.Empty;
      string Lon = string.Empty;

      // B and L arrive in radians. If _blhtype matches none of the three formats, Lat and Lon stay
      // empty and their columns are written blank.
      if (CGbParas.sdata._blhtype == BLHType.DDMMSS)
      {
        dms.Radian = B;
        Lat = dms.ToString(CDms.StringType.DD_MM_SS, true, true);
        dms.Radian = L;
        Lon = dms.ToString(CDms.StringType.DD_MM_SS, true, false);
      }
      else if (CGbParas.sdata._blhtype == BLHType.DDFF)
      {
        dms.Radian = B;
        Lat = dms.ToString(CDms.StringType.DDMM_MM, true, true);
        dms.Radian = L;
        Lon = dms.ToString(CDms.StringType.DDMM_MM, true, false);
      }
      else if (CGbParas.sdata._blhtype == BLHType.DD)
      {
        // Decimal-degree output to six places: B = 0.5 rad gives 0.5 * 180 / π = 28.6478897…,
        // written as "28.647890".
        double dms1 = (B * 180 / Math.PI);
        Lat = dms1.ToString("f6");

        double dms2 = (L * 180 / Math.PI);
        Lon = dms2.ToString("f6");
      }


      // The numeric fields are concatenated with their default ToString, so their text follows the
      // current culture.
      string _dltFileStr = name + "," + time.ToString() + "," + Lat + "," + Lon + "," + strH + ","
                          + dtlx + "," + dtly + "," + dtlz + "," + dtlmark + "," + soltype + "," + hdop;

      WinceMethod.AppendStringToFile(CGbParas.m_dtlFile, _dltFileStr, true);
    }

    /// <summary>
    /// 写点成果数据
    /// </summary>
    /// <param name="name">点名</param>
    /// <param name="time">时间</param>
    /// <param name="B"></param>
    /// <param name="L"></param>
    /// <param name="strH">大地高</param>
    /// <param name="dtlx"></param>
    /// <param name="dtly"></param>
    /// <param name="dtlmark"></param>
    public void writeDtlLineString(string name, string time, string B, string L, string strH, string dtlx, string dtly, string dtlz, string dtlmark, string soltype, string hdop)
    {
      // Same column order as writeDtlLine, but every field is written exactly as the caller
      // already formatted it.
      string _dltFileStr = name + "," + time.ToString() + "," + B + "," + L + "," + strH + ","
                          + dtlx + "," + dtly + "," + dtlz + "," + dtlmark + "," + soltype + "," + hdop;

      WinceMethod.AppendStringToFile(CGbParas.m_dtlFile, _dltFileStr, true);
    }
  }
}
