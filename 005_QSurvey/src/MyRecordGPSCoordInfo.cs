/*
 * Holds GPS coordinate data: a message struct for received fixed-station and rover coordinates
 * that can tell the startup (0,0) value from a real fix, a record that pairs an ID with a
 * coordinate, and a chain of index tables (year to months, month to days, day to hours) built on
 * one base class that stores a time value plus memory offsets and lengths for saved coordinates.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Collections.Generic;
using ZenroLor;
using CSharpAlgorithmLib;
using CoordLib;

namespace QSurvey
{
    //实时接收的固定站和流动站坐标消息参数结构体
    public struct MyReceivedGPSCoordArg
    {
        public int RoverID;
        public string UserName;
        public string PrjName;
        public XGPSCoord gpsCoord;
        //当接收的GPS坐标为(0.0,0.0)时, 则表示程序初始化时的坐标
        public bool IsInitial
        {
            get
            {
                // Both X and Y must be within 0.000001 of zero, so (0.0000005, 0) counts as
                // initial but (0.00001, 0) does not.
                if ((Math.Abs(gpsCoord.X - 0) < 0.000001) && (Math.Abs(gpsCoord.Y - 0) < 0.000001))
                    return true;
                return false;
            }
        }
    }

    //记录GPS坐标信息类
    class MyRecordGPSCoordInfo
    {
        public int ID;
        //更新GPS坐标信息
        public XGPSCoord GpsCoord;
        //构造函数
        public MyRecordGPSCoordInfo()
        {
        }
        //构造函数
        public MyRecordGPSCoordInfo(int id, XGPSCoord gpsCoord)
        {
            ID = id;
            GpsCoord = new XGPSCoord(gpsCoord);
        }
    }

    //GPS坐标保存和读取时,内存,时间的索引信息,索引表的基础信息类(用于时间索引信息)
    class GPSTimeIndex
    {
        public Int16 Time;                  //GPS坐标的保存时间[每年,每月,每天,每小时)
        public int IndexSaveAddress;        //若是当为每年,每月,每天时索引表时,指向下一个索引表的保存位置(在内存中的位置)
        public int CoordSaveAddress;        //GPS坐标的保存位置(在内存中的位置)
        public int CoordSaveLength;         //GPS坐标保存的长度(在内存中占据长度)

        public GPSTimeIndex()
        {
        }
        //构造函数
        public GPSTimeIndex(int address, int len)
        {
            // Only the coordinate location is set here, so Time and IndexSaveAddress stay 0.
            CoordSaveAddress = address;
            CoordSaveLength = len;
        }

    }

    //每天的GPS坐标保存和读取时,以小时为单位索引的信息,索引表,继承GPSTimeIndex类
    class GPSDayIndex : GPSTimeIndex
    {
        /// <summary>
        /// The 24 is only a starting capacity: the list begins empty and can grow past 24 entries.
        /// </summary>
        public List<GPSTimeIndex> liHours = new List<GPSTimeIndex>(24);

        public GPSDayIndex()
        {
        }
    }

    //每月的GPS坐标保存和读取时,以天为单位索引的信息,索引表,继承GPSTimeIndex类
    class GPSMonthIndex : GPSTimeIndex
    {
        public List<GPSDayIndex> liDays = new List<GPSDayIndex>(31);

        public GPSMonthIndex()
        {
        }
    }

    //每年的GPS坐标保存和读取时,以月为单位索引的信息,索引表,继承GPSTimeIndex类
    class GPSYearIndex : GPSTimeIndex
    {
        public List<GPSMonthIndex> liMonths = new List<GPSMonthIndex>(12);

        public GPSYearIndex()
        {
        }
    }
}
