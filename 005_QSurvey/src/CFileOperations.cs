/*
 * Appends timestamped, framed log entries to a text file, either CGbParas.rootPath\LogFile.txt or
 * a caller-given path, in UTF-16 (Encoding.Unicode). Both SaveLogFile overloads bound the file
 * size the same way. Once a file passes 40 KB, it is rewritten to keep only its last 20 KB,
 * followed by a separator line and the new entry. Error and Warning messages get the prefix
 * "Error:", every other LogTypes value gets "Info:". A null message writes nothing, and any
 * exception is swallowed, so logging never reaches the caller.
 */
namespace QSurvey
{
  using System;
  using System.IO;
  using System.Text;

  /// <summary>
  /// 日志操作
  /// </summary>
  class CFileOperations
  {
    #region 常量
    /// <summary>
    /// Only Error and Warning change the output prefix; Info, Trace and Off are all logged as
    /// "Info:".
    /// </summary>
    public enum LogTypes
    {
      Info,
      Warning,
      Error,
      Trace,
      Off
    }
    #endregion

    /// <summary>
    /// 保存日志文件
    /// </summary>
    /// <param name="logType">日志类型</param>
    /// <param name="strMsg">消息</param>
    public void SaveLogFile(LogTypes logType, string strMsg)
    {
      try
      {
        string strPath = CGbParas.rootPath + "\\LogFile.txt";
        if (strMsg != null)
        {
          string time = DateTimeTrans();
          if (logType == LogTypes.Error || logType == LogTypes.Warning)
          {
            strMsg = "Error:\t" + strMsg;
          }
          else
          {
            strMsg = "Info:\t" + strMsg;
          }
          // OpenOrCreate opens the file only to read its current length. It is closed before any
          // StreamWriter reopens the same path.
          FileStream fs = new FileStream(strPath, System.IO.FileMode.OpenOrCreate);
          string strOldlog = null;
          // Trim example: a 50,000-byte file exceeds 40,960, so reading starts at 50,000 − 20,480
          // = 29,520. That keeps the last 20,480 bytes, and the file is then overwritten (append
          // false) with that tail, the separator and the new entry.
          if (fs.Length > 1024 * 40)
          {
            fs.Position = fs.Length - 1024 * 20;
            StreamReader sr = new StreamReader(fs, Encoding.Unicode);
            strOldlog = sr.ReadToEnd();
            sr.Close();
            fs.Close();
            StreamWriter sw = new StreamWriter(strPath, false, Encoding.Unicode);
            if (strOldlog != null)
            {
              sw.Write(strOldlog + "\r\n////////////////截取分割//////////////////\r\n");
            }
            sw.WriteLine("//-----------------------------------------------//");
            sw.WriteLine(time);
            sw.WriteLine(strMsg);
            sw.WriteLine("//-----------------------------------------------//");
            sw.Close();
          }
          else
          {
            fs.Close();
            StreamWriter sw = new StreamWriter(strPath, true, Encoding.Unicode);
            sw.WriteLine("//-----------------------------------------------//");
            sw.WriteLine(time);
            sw.WriteLine(strMsg);
            sw.WriteLine("//-----------------------------------------------//");
            sw.Close();
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// 保存日志文件
    /// </summary>
    /// <param name="logType">日志类型</param>
    /// <param name="strMsg">消息</param>
    /// <param name="strFilePath">文件路径</param>
    public void SaveLogFile(LogTypes logType, string strMsg, string strFilePath)
    {
      // Identical to the overload above, except that the file path comes from strFilePath.
      try
      {
        if (strMsg != null)
        {
          string time = DateTimeTrans();
          if (logType == LogTypes.Error || logType == LogTypes.Warning)
          {
            strMsg = "Error:\t" + strMsg;
          }
          else
          {
            strMsg = "Info:\t" + strMsg;
          }
          FileStream fs = new FileStream(strFilePath, System.IO.FileMode.OpenOrCreate);
          string strOldlog = null;
          // Same 40 KB limit and 20 KB retained tail as the default-path overload.
          if (fs.Length > 1024 * 40)
          {
            fs.Position = fs.Length - 1024 * 20;
            StreamReader sr = new StreamReader(fs, Encoding.Unicode);
            strOldlog = sr.ReadToEnd();
            sr.Close();
            fs.Close();
            StreamWriter sw = new StreamWriter(strFilePath, false, Encoding.Unicode);
            if (strOldlog != null)
            {
              sw.Write(strOldlog + "\r\n////////////////截取分割//////////////////\r\n");
            }
            sw.WriteLine("//-----------------------------------------------//");
            sw.WriteLine(time);
            sw.WriteLine(strMsg);
            sw.WriteLine("//-----------------------------------------------//");
            sw.Close();
          }
          else
          {
            fs.Close();
            StreamWriter sw = new StreamWriter(strFilePath, true, Encoding.Unicode);
            sw.WriteLine("//-----------------------------------------------//");
            sw.WriteLine(time);
            sw.WriteLine(strMsg);
            sw.WriteLine("//-----------------------------------------------//");
            sw.Close();
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// 日期转换
    /// </summary>
    /// <returns></returns>
    private String DateTimeTrans()
    {
      string time;
      string date;
      string day;
      string timeDate;
      // Date, weekday and time are taken from three separate DateTime.Now reads, formatted with
      // the current culture and joined by two spaces. The trailing CRLF means WriteLine(time)
      // leaves a blank line before the message.
      date = System.DateTime.Now.ToLongDateString();
      day = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(System.DateTime.Now.DayOfWeek);
      time = System.DateTime.Now.ToLongTimeString();
      timeDate = date + "  " + day + "  " + time + "\r\n";
      return timeDate;
    }
  }
}
