/*
 * Produces a binary static-observation file at CGbParas.m_postStaticPath. NewStaticFile stores the
 * date, position and antenna height, then builds the header in several passes, each of which opens
 * and closes the file itself. The last pass leaves an append stream open in m_WhriteBinFile.
 * GetSingleDataAndSave then appends each raw chunk it is given, and OverFile closes the stream.
 * The header's text line and fixed-position fields depend on CGbParas.m_QType, so callers must
 * call NewStaticFile, then any number of GetSingleDataAndSave, then OverFile.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace QSurvey
{
  public class CPostDiffStatic
  {
    private int m_BinDataMax;
    private byte[] m_BinData = new byte[1024];
    private int m_BinMark;
    private int[] m_BinDataLenth = new int[4];

    /// <summary>
    /// Null until WritHeadByte finishes and again after OverFile; GetSingleDataAndSave in either
    /// state throws NullReferenceException.
    /// </summary>
    private FileStream m_WhriteBinFile;
    private int m_Day = 1;
    private int m_Month = 1;
    private int m_Year = 2000;

    private double m_B;
    private double m_L;
    private float m_H;
    private float m_AntennaHeight;

    private List<byte> m_LastData = new List<byte>(10);
    private List<byte> m_BufferData = new List<byte>();

    public CPostDiffStatic()
    {
    }

    /// <summary>
    /// If a previous file on the same path is still open in m_WhriteBinFile, the header writer
    /// cannot open the path (the stream was opened with FileShare.Read), so OverFile should come
    /// first.
    /// </summary>
    public void NewStaticFile(int day,int month,int year,double B,double L,float H,float AH)
    {
      m_Day=day;
      m_Month=month;
      m_Year=year;

      m_B=B;
      m_L=L;
      m_H=H;
      m_AntennaHeight=AH;

      WriteBinDataHead();
    }

    public void GetSingleDataAndSave(byte[] comData)
    {
      WriteBinData(comData, comData.Length);
    }

    //写BIN文件
    void WriteBinData(byte[] data, int length)
    {
      // Flushing after every chunk puts each received chunk into the file right away instead of
      // leaving it in the stream buffer.
      m_WhriteBinFile.Write(data, 0, length);
      m_WhriteBinFile.Flush();
    }
    
    //计算是当年的第几天
    public  int YearDay(int year, int month, int day)
    {
      // Adds the lengths of all months before the given one, then the day. For example, 2024,
      // month 3, day 5 is a leap year, giving 0 + 31 + 29 + 5 = 65; for 2023 it gives 64. The day
      // and month are not range-checked, and a month above 12 throws IndexOutOfRangeException.
      int intDay = 0;

      int[] b = { 0, 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
      int[] c = { 0, 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
      if ((System.Math.IEEERemainder((double)year, 4) == 0 && System.Math.IEEERemainder((double)year, 100) != 0) || (System.Math.IEEERemainder((double)year, 400) == 0))
      {
        for (int i = 0; i < month; i++)
          intDay += b[i];
        intDay += day;
      }
      else
      {
        for (int i = 0; i < month; i++)
          intDay += c[i];
        intDay += day;
      }
      return intDay;
    }

    //写文件头
    void WriteBinDataHead()
    {
      // Opening with append false truncates or creates the file, so this is the only step that
      // discards old content. Types not listed below get just the first text line.
      StreamWriter myWriteTextFile = new StreamWriter(CGbParas.m_postStaticPath, false);
      myWriteTextFile.WriteLine("93024004140010000001QUADATIA");

      if (CGbParas.m_QType == GpsCommon.QType.V20H ||
        CGbParas.m_QType == GpsCommon.QType.V20H_X ||
        CGbParas.m_QType == GpsCommon.QType.V20S_V5)
      {
        myWriteTextFile.WriteLine("K2017B2014A1411EST      8V32      ");
      }
      else if (CGbParas.m_QType == GpsCommon.QType.V10H ||
                CGbParas.m_QType == GpsCommon.QType.V10S)
      {
        myWriteTextFile.WriteLine("K2016A2014V11110500180102      ");
      }
      else if (CGbParas.m_QType == GpsCommon.QType.V9S ||
               CGbParas.m_QType == GpsCommon.QType.V10X)
      {
        myWriteTextFile.WriteLine("K2009A2014V080500180202        ");
      }

      myWriteTextFile.Flush();
      myWriteTextFile.Close();

      WriteNullByte();
      WriteDate();
      WritHeadByte();
    }

    //空字节
    void WriteNullByte()
    {
      FileStream fs;
      fs=new FileStream(CGbParas.m_postStaticPath,System.IO.FileMode.Append,System.IO.FileAccess.Write);

      // The loop runs from 35 to 48 and so appends 14 zero bytes.
      for(int i=35;i<49;i++)
      {
        fs.WriteByte(0);
      }
      fs.Flush();
      fs.Close();
    }

    //写时间
    private void WriteDate()
    {
      StreamWriter myWriteTextFile = new StreamWriter(CGbParas.m_postStaticPath, true);

      myWriteTextFile.Write("Klok        ");
      // The date is unpadded text, for example 2024/3/5, so the text's length and thus the padding
      // needed to reach offset 70 vary with the date.
      myWriteTextFile.Write(m_Year.ToString()+"/"+m_Month.ToString()+"/"+m_Day.ToString());

      myWriteTextFile.Flush();
      myWriteTextFile.Close();

    }

    private void WritHeadByte()
    {
      FileStream fs = new FileStream(CGbParas.m_postStaticPath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
      fs.Seek(0, SeekOrigin.End);
      int i = 0;
      if (CGbParas.m_QType == GpsCommon.QType.V20H ||
          CGbParas.m_QType == GpsCommon.QType.V20H_X ||
          CGbParas.m_QType == GpsCommon.QType.V20S_V5)
      {
        // If the text already written runs past 70 bytes, no padding is added and the fixed
        // fields are written from offset 70 over its end, as in the other branch.
        int intLeng = Convert.ToInt32(fs.Position);
        for (i = intLeng; i < 70; i++)
        {
          fs.WriteByte(0);
        }

        fs.Seek(70, SeekOrigin.Begin);
        fs.WriteByte(Convert.ToByte(m_Day));
        fs.WriteByte(Convert.ToByte(m_Month));
        // Only the first two of BitConverter's four bytes are written; on a little-endian machine
        // these are the year's low 16 bits.
        fs.Write(BitConverter.GetBytes(m_Year), 0, 2);

        for (i = 74; i < 90; i++)
        {
          fs.WriteByte(0);
        }

        // With the zeros at 74 to 89, latitude starts at offset 90, longitude at 98 and the
        // four-byte height at 106, ending at 110.
        fs.Write(BitConverter.GetBytes(m_B), 0, 8);
        fs.Write(BitConverter.GetBytes(m_L), 0, 8);
        fs.Write(BitConverter.GetBytes(m_H), 0, 4);

        for (i = 110; i < 130; i++)
        {
          fs.WriteByte(0);
        }
        // The height times 1000 goes out as a 16-bit value, so 1.5 becomes 1500. Convert.ToInt16
        // throws OverflowException if the product exceeds the Int16 range, as 40 gives 40000.
        fs.Write(BitConverter.GetBytes(Convert.ToInt16(Convert.ToSingle(m_AntennaHeight) * 1000)), 0, 2);

        for (i = 132; i < 160; i++)
        {
          fs.WriteByte(0);
        }
      }
      else 
      {
        int intLeng = Convert.ToInt32(fs.Position);
        for (i = intLeng; i < 70; i++)
        {
          fs.WriteByte(0);
        }

        fs.Seek(70, SeekOrigin.Begin);
        fs.WriteByte(Convert.ToByte(m_Day));
        fs.WriteByte(Convert.ToByte(m_Month));
        fs.Write(BitConverter.GetBytes(m_Year), 0, 2);

        // This branch writes no position. Its 56 zeros, from 75 to 130, still put the antenna
        // height at offset 130, and the 28 zeros after it end at 160, as in the first branch.
        for (i = 75; i < 131; i++)
        {
          fs.WriteByte(0);
        }


        fs.Write(BitConverter.GetBytes(Convert.ToInt16(m_AntennaHeight*1000)), 0, 2);

        for (i = 133; i < 161; i++)
        {
          fs.WriteByte(0);
        }

      }

      fs.WriteByte(Convert.ToByte(0x5b));//"["
      fs.WriteByte(Convert.ToByte(0x48));//"H"
      fs.WriteByte(Convert.ToByte(0x44));//"D"

      if (CGbParas.m_QType == GpsCommon.QType.V20H ||
          CGbParas.m_QType == GpsCommon.QType.V20H_X ||
          CGbParas.m_QType == GpsCommon.QType.V20S_V5)
      {
        fs.WriteByte(Convert.ToByte(0x38));//"8"
        fs.WriteByte(Convert.ToByte(0x33));//"3"
        fs.WriteByte(Convert.ToByte(0x30));//"0"
        fs.WriteByte(Convert.ToByte(0x30));//"0"
      }
      else if (CGbParas.m_QType == GpsCommon.QType.V9S || 
               CGbParas.m_QType == GpsCommon.QType.V10X)
      {
        fs.WriteByte(Convert.ToByte(0x56));//"V"
        fs.WriteByte(Convert.ToByte(0x38));//"8"
        fs.WriteByte(Convert.ToByte(0x53));//"S"
        fs.WriteByte(Convert.ToByte(0x53));//"S"
      }
      else 
      {
        fs.WriteByte(Convert.ToByte(0x56));//"V"
        fs.WriteByte(Convert.ToByte(0x39));//"9"
        fs.WriteByte(Convert.ToByte(0x53));//"S"
        fs.WriteByte(Convert.ToByte(0x53));//"S"
      }

      fs.WriteByte(Convert.ToByte(0x5d));//"]"

      // The bracketed tag fills offsets 160 to 167, these 11 zeros reach 179, "TRM" fills 179 to
      // 181 and the number fills 182 to 188.
      for (i = 168; i < 179; i++)
      {
        fs.WriteByte(Convert.ToByte(0));
      }

      fs.Write(System.Text.Encoding.ASCII.GetBytes("TRM"), 0, 3);

      byte[] bytData2 = new byte[7];
      // The byte[7] allocated above is replaced here. Write then needs at least 7 bytes: a shorter
      // m_Number throws ArgumentException, and a longer one is cut to its first 7 bytes.
      bytData2 = System.Text.Encoding.ASCII.GetBytes(CGbParas.m_Number);
      fs.Write(bytData2, 0, 7);
            
      for (i = 189; i < 261; i++)
      {
        fs.WriteByte(Convert.ToByte(0));
      }

      // Starting at 261, the 411 bytes of 0xFF bring the header to 672 bytes.
      for (i = 0; i < 411; i++)
      {
        fs.WriteByte(Convert.ToByte(0xFF));
      }



      fs.Flush();
      fs.Close();
      // This stream stays open for GetSingleDataAndSave until OverFile closes it.
      m_WhriteBinFile = new FileStream(CGbParas.m_postStaticPath, System.IO.FileMode.Append, System.IO.FileAccess.Write);
    }

    //关闭文件
    public void OverFile()
    {
      // A second call finds the field null and only sets it to null again.
      if (m_WhriteBinFile != null)
      {
        m_WhriteBinFile.Flush();
        m_WhriteBinFile.Close();
      }

      m_WhriteBinFile = null;
    }

  }
}
