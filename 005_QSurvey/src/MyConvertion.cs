/*
 * Static helpers that pack DateTime values into digit-string integers and unpack them, format
 * degree values as degree-minute-second text, reverse the byte order of an int, and convert survey
 * entities between coordinate forms, plus code-to-text lookups for GPS record and solution codes.
 * Points, polylines and polygons are converted by walking entity, then parts or islands, then
 * rings, then single coordinates, with each bounding box handled by the EBConvert helpers.
 * Projected-to-geodetic work goes through Coord.xyhtoBLH and the reverse through Coord.BLHtoxyh,
 * with the datum and temp parameters passed along unchanged. CoorConvert2Radian edits the given
 * entity, while CoorConvert2Degree and CoorConvert2xyh build and return new entities.
 */
using System;
using System.Text;
using QUADATIA.CoordLib;
using CSharpAlgorithmLib;
using QSurvey.Properties;
namespace QSurvey
{
    /// <summary>
    /// Stateless class: every member is static and shares no fields, so methods can be called in
    /// any order.
    /// </summary>
    public class MyConvertion
    {
        #region 时间日期转换
        /// <summary>
        /// 从日期格式DateTime中获取年月日
        /// </summary>
        /// <param name="dt">要转化的日期</param>
        /// <returns></returns>
        public static int GetDateFormDateTime(DateTime dt)
        {
            // Builds a yyyyMMdd digit string and parses it as an int; the largest result,
            // 99991231, fits easily in Int32.
            return int.Parse(dt.Year.ToString("0000") + dt.Month.ToString("00") + dt.Day.ToString("00"));
        }

        /// <summary>
        /// 从日期格式DateTime中获取时分秒
        /// </summary>
        /// <param name="dt">要转化的时间</param>
        /// <returns></returns>
        public static int GetTimeFormDateTime(DateTime dt)
        {
            // Built the same way as HHmmss, but the int drops a leading zero, so 09:30:05 becomes
            // 93005; ConvertToDatetime pads it back to six digits.
            return int.Parse(dt.Hour.ToString("00") + dt.Minute.ToString("00") + dt.Second.ToString("00"));
        }

        /// <summary>
        /// 年月日形式的int型转换成日期型
        /// </summary>
        /// <param name="date"></param>
        /// <param name="time"></param>
        /// <param name="tDateTime"></param>
        public static void ConvertToDatetime(int date,int time,ref DateTime tDateTime)
        {
            // A zero date is read as "no value" and gives the default DateTime instead of a parse;
            // time is ignored in that case.
            if (date == 0)
            {
                tDateTime = new DateTime();
                return;
            }

            // The date is not padded, so it must have exactly eight digits (a four-digit year of
            // 1000 or later) or the Substring slices below shift or throw.
            string   sDate   =   date.ToString();  
            // Padding restores the leading zero GetTimeFormDateTime drops: 93005 becomes "093005",
            // giving hour 9, minute 30, second 5.
            string   sTime   =   time.ToString("000000");  
            // Fixed slices: chars 0-3 are the year, 4-5 the month, 6-7 the day; time chars 0-1,
            // 2-3 and 4-5 are hour, minute and second.
            int   iYear   =   Int16.Parse(sDate.Substring(0,4));  
            int   iMonth   =   Int16.Parse(sDate.Substring(4,2));  
            int   iDay   =   Int16.Parse(sDate.Substring(6,2));  
            int   iHour   =   Int16.Parse(sTime.Substring(0,2));  
            int   iMinute   =   Int16.Parse(sTime.Substring(2,2));  
            int   iSecond   =   Int16.Parse(sTime.Substring(4,2));  

            // Out-of-range parts, such as month 13 or hour 25, make the DateTime constructor
            // throw; the ref argument then keeps its old value.
            tDateTime = new DateTime(iYear,iMonth,iDay,iHour,iMinute,iSecond);  
        }
        /// <summary>
        /// 将日期格式转化为Long类型
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static long DateTimeToLong(DateTime dateTime)
        {
            // Produces yyyyMMddHHmmss as 14 digits; the largest such value is far below
            // long.MaxValue, and LongToDateTime reads it back.
            string time = dateTime.Year.ToString("0000") + dateTime.Month.ToString("00") + dateTime.Day.ToString("00") + dateTime.Hour.ToString("00") + dateTime.Minute.ToString("00") + dateTime.Second.ToString("00");
            return long.Parse(time);

        }
        /// <summary>
        /// 将Long类型转化为日期格式
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static DateTime LongToDateTime(long time)
        {
            // Needs the exact 14-digit layout from DateTimeToLong; a year below 1000 gives fewer
            // digits, so every slice below shifts.
            string sTime= time.ToString();
            DateTime dateTime = new DateTime(int.Parse(sTime.Substring(0,4)),
                int.Parse(sTime.Substring(4,2)),
                int.Parse(sTime.Substring(6,2)),
                int.Parse(sTime.Substring(8,2)),
                int.Parse(sTime.Substring(10,2)),
                int.Parse(sTime.Substring(12,2)));
            return dateTime;

        }
        #endregion

        /// <summary>
        /// 将度数换为度分秒形式
        /// </summary>
        /// <param name="degree">度数</param>
        /// <returns>度分秒字符串</returns>
        public static string DuFenMiao(double degree)
        {
            // Any exception in the formatting path is caught and an empty string is returned
            // instead.
            try
            {
                // The sign is dropped, so -30.5 and 30.5 give the same text.
                degree = Math.Abs(degree);
                int f = 0;
                // Seconds are the fractional minutes times 60. Example for 30.5125: fraction
                // 0.5125 × 60 = 30.75 minutes, so m = 0.75 × 60 = 45.
                double m = Math.Abs(((degree - (int)degree) * 60 - (int)(((degree - (int)degree) * 60)))) * 60;
                // Whole minutes come from truncating the fractional degrees times 60, giving 30 in
                // the 30.5125 example.
                f = Math.Abs((int)((degree - (int)degree) * 60));
                // The 30.5125 example yields 30°30′45.00″; minutes are padded to two digits and
                // seconds keep two decimals.
                return (int)degree + "°" + f.ToString("00") + "′" + m.ToString("00.00") + "″";
            }
            catch
            {
                return "";
            }
            

        }
        
        /// <summary>
        /// 将int转化为大端返回
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public static byte[] ChangeOnBig(int num)
        {
            // BitConverter returns the bytes in host order; on a little-endian host 0x01020304
            // gives {04,03,02,01}.
            byte[] bytes = BitConverter.GetBytes(num);
            byte tByte = 0x00;
            // Swaps byte i with its mirror across the first half only (two swaps for four bytes);
            // looping over the full array would swap each pair back.
            for (int i = 0; i < bytes.Length / 2; i++)
            {
                tByte = bytes[i];
                bytes[i] = bytes[bytes.Length - i - 1];
                bytes[bytes.Length - i - 1] = tByte;
            }
            return bytes;
        }
        #region 坐标转换
        //将坐标转化为弧度，公共方法IsBLH==true被调用的参数fendaiStyle无用
        public static void CoorConvert2Radian(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, ref object entityCoord, ZenroLor.ShapeType st, bool IsBLH, FenDaiStyle fendaiStyle)
        {
            //如果是平面直角坐标则转化否则直接返回
            if (!IsBLH)
            {
                // Outputs from xyhtoBLH; they are reused for every coordinate and overwritten on
                // each call.
                double x = 0, y = 0, h = 0;
                // Shape types other than Point, PolyLine and Polygon fall through with the entity
                // left unchanged.
                if (st == ZenroLor.ShapeType.Point)
                {
                    // Unless the style is BuFenDai, the millions part of Y is stripped before
                    // conversion: 38500000.5 becomes 500000.5. This edits the caller's entity even
                    // before conversion.
                    if (fendaiStyle != FenDaiStyle.BuFenDai)
                    {
                        ((ZenroLor.XPoint)entityCoord).Coord.Y -= (int)((ZenroLor.XPoint)entityCoord).Coord.Y / 1000000 * 1000000;
                    }
                    // The outputs are stored without scaling to degrees, so this path leaves
                    // radians; CoorConvert2Degree applies 180/π to the same outputs.
                    Coord.xyhtoBLH(datumPar, tempPar,
                            ((ZenroLor.XPoint)entityCoord).Coord.X,
                            ((ZenroLor.XPoint)entityCoord).Coord.Y,
                            (double)(((ZenroLor.XPoint)entityCoord).Coord.H),
                            ref x, ref y, ref h);
                    ((ZenroLor.XPoint)entityCoord).Coord.X =  x;
                    ((ZenroLor.XPoint)entityCoord).Coord.Y =  y;
                    ((ZenroLor.XPoint)entityCoord).Coord.H =  (float)h;
                }
                else if (st == ZenroLor.ShapeType.PolyLine)
                {
                    // The cast requires the object to really be an XLine when st is PolyLine, or
                    // an InvalidCastException is thrown; the same applies to XPoint and XArea.
                    ZenroLor.XLine line = (ZenroLor.XLine)entityCoord;
                    // The line's own bounding box is converted first, then each part's box, then
                    // the part's points, all with the same zone rule.
                    EBConvert2Radian(datumPar, tempPar, ref line.MBR, IsBLH,fendaiStyle);
                    for (int i = 0; i < line.Parts.Count; i++)
                    {
                        ZenroLor.XPart xpart = line.Parts[i];
                        //转化XLine的外包矩形
                        EBConvert2Radian(datumPar, tempPar, ref xpart.MBR, IsBLH, fendaiStyle);
                        for (int j = 0; j < xpart.Points.Count; j++)
                        {
                            ZenroLor.XCoord xcoord = xpart.Points[j];
                            if (fendaiStyle != FenDaiStyle.BuFenDai)
                            {
                                // Same zone strip as for points, applied to each vertex before the
                                // call to xyhtoBLH.
                                xcoord.Y -= (int)(xcoord.Y / 1000000) * 1000000;
                            }
                            Coord.xyhtoBLH(datumPar, tempPar,
                            xcoord.X,
                            xcoord.Y,
                            (double)xcoord.H, ref x, ref y, ref h);
                            xcoord.X = x;
                            xcoord.Y = y;
                            xcoord.H = (float)h;
                        }
                    }
                }
                else if (st == ZenroLor.ShapeType.Polygon)
                {
                    // A polygon is a set of islands, each with one outer ring of coordinates and a
                    // list of inner rings shaped like XPart.
                    ZenroLor.XArea area = (ZenroLor.XArea)entityCoord;
                    //转化XArea的外包矩形
                    EBConvert2Radian(datumPar, tempPar, ref area.MBR, IsBLH, fendaiStyle);
                    for (int i = 0; i < area.Islands.Count; i++)
                    {
                        ZenroLor.XIsland island = area.Islands[i];
                        //转化XIsland的外包矩形
                        EBConvert2Radian(datumPar, tempPar, ref island.MBR, IsBLH, fendaiStyle);
                        // Outer-ring vertices are converted one at a time, each with its own
                        // height carried through.
                        for (int j = 0; j < island.OutRing.Count; j++)
                        {
                            ZenroLor.XCoord xcoord = island.OutRing[j];
                            if (fendaiStyle != FenDaiStyle.BuFenDai)
                            {
                                xcoord.Y -= (int)(xcoord.Y / 1000000) * 1000000;
                            }
                            Coord.xyhtoBLH(datumPar, tempPar,
                            xcoord.X,
                            xcoord.Y,
                            (double)xcoord.H, ref x, ref y, ref h);
                            xcoord.X = x;
                            xcoord.Y = y;
                            xcoord.H = (float)h;
                        }
                        // Inner rings have their own bounding boxes, converted before their
                        // points.
                        for (int j = 0; j < island.InRings.Count; j++)
                        {
                            ZenroLor.XPart xpart = island.InRings[j];
                            EBConvert2Radian(datumPar, tempPar, ref xpart.MBR, IsBLH,fendaiStyle);
                            for (int k = 0; k < xpart.Points.Count; k++)
                            {
                                ZenroLor.XCoord xcoord = xpart.Points[k];
                                if (fendaiStyle != FenDaiStyle.BuFenDai)
                                {
                                    xcoord.Y -= (int)(xcoord.Y / 1000000) * 1000000;
                                }
                                Coord.xyhtoBLH(datumPar, tempPar,
                                xcoord.X,
                                xcoord.Y,
                                (double)xcoord.H, ref x, ref y, ref h);
                                xcoord.X = x;
                                xcoord.Y = y;
                                xcoord.H = (float)h;
                            }
                        }
                    }
                }
            }
            else
            {
                // Geodetic input: only X and Y are scaled from degrees to radians (90 becomes π/2
                // ≈ 1.5708); H keeps its value and no library call is made.
                if (st == ZenroLor.ShapeType.Point)
                {
                    ZenroLor.XPoint xpoint = (ZenroLor.XPoint)entityCoord;
                    xpoint.Coord.X = xpoint.Coord.X / 180.0 * Math.PI;
                    xpoint.Coord.Y = xpoint.Coord.Y / 180.0 * Math.PI;
                }
                else if (st == ZenroLor.ShapeType.PolyLine)
                {
                    ZenroLor.XLine line = (ZenroLor.XLine)entityCoord;
                    //转化XLine的外包矩形
                    line.MBR.Xmin = line.MBR.Xmin / 180.0 * Math.PI;
                    line.MBR.Ymin = line.MBR.Ymin / 180.0 * Math.PI;
                    line.MBR.Xmax = line.MBR.Xmax / 180.0 * Math.PI;
                    line.MBR.Ymax = line.MBR.Ymax / 180.0 * Math.PI;
                    // Each part's box and points get the same plain degree-to-radian scaling.
                    for (int j = 0; j < line.Parts.Count; j++)
                    {
                        ZenroLor.XPart xpart = line.Parts[j];
                        //转化XPart的外包矩形
                        xpart.MBR.Xmin = xpart.MBR.Xmin / 180.0 * Math.PI;
                        xpart.MBR.Ymin = xpart.MBR.Ymin / 180.0 * Math.PI;
                        xpart.MBR.Xmax = xpart.MBR.Xmax / 180.0 * Math.PI;
                        xpart.MBR.Ymax = xpart.MBR.Ymax / 180.0 * Math.PI;
                        for (int k = 0; k < xpart.Points.Count; k++)
                        {
                            ZenroLor.XCoord xcoord = xpart.Points[k];
                            //转化XCoord
                            xcoord.X = xcoord.X / 180.0 * Math.PI;
                            xcoord.Y = xcoord.Y / 180.0 * Math.PI;
                        }
                    }
                }
                else if (st == ZenroLor.ShapeType.Polygon)
                {
                    ZenroLor.XArea area = (ZenroLor.XArea)entityCoord;
                    //转化XArea的外包矩形
                    area.MBR.Xmin = area.MBR.Xmin / 180.0 * Math.PI;
                    area.MBR.Ymin = area.MBR.Ymin / 180.0 * Math.PI;
                    area.MBR.Xmax = area.MBR.Xmax / 180.0 * Math.PI;
                    area.MBR.Ymax = area.MBR.Ymax / 180.0 * Math.PI;
                    // Islands are walked the same way as in the projected branch, but with plain
                    // scaling in place of library calls.
                    for (int i = 0; i < area.Islands.Count; i++)
                    {
                        ZenroLor.XIsland island = area.Islands[i];
                        //转化XIsland的外包矩形
                        island.MBR.Xmin = island.MBR.Xmin / 180.0 * Math.PI;
                        island.MBR.Ymin = island.MBR.Ymin / 180.0 * Math.PI;
                        island.MBR.Xmax = island.MBR.Xmax / 180.0 * Math.PI;
                        island.MBR.Ymax =island.MBR.Ymax / 180.0 * Math.PI;
                        for (int j = 0; j < island.OutRing.Count; j++)
                        {
                            ZenroLor.XCoord xcoord = island.OutRing[j];
                            //转化XCoord
                            xcoord.X = xcoord.X / 180.0 * Math.PI;
                            xcoord.Y = xcoord.Y / 180.0 * Math.PI;
                        }
                        for (int j = 0; j < island.InRings.Count; j++)
                        {
                            ZenroLor.XPart xpart = island.InRings[j];
                            // This call passes IsBLH true, so it takes EBConvert2Radian's plain
                            // scaling branch, matching the inline scaling used for the other
                            // boxes.
                            EBConvert2Radian(datumPar, tempPar, ref xpart.MBR, IsBLH, fendaiStyle);
                            for (int k = 0; k < xpart.Points.Count; k++)
                            {
                                ZenroLor.XCoord xcoord = xpart.Points[k];
                                //转化XCoord
                                xcoord.X = xcoord.X / 180.0 * Math.PI;
                                xcoord.Y = xcoord.Y / 180.0 * Math.PI;
                            }
                        }
                    }
                }
            }
        }
        //返回弧度，公共方法IsBLH==true被调用的参数fendaiStyle无用
        public static ZenroLor.XCoord CoorConvert2Radian(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double x, double y,double h, bool IsBLH, FenDaiStyle fendaiStyle)
        {
            // All three outputs start at zero and are filled by one of the two branches below.
            double Xradian = 0, Yradian = 0, Hradian = 0;
            //判断是否是大地制
            if (!IsBLH)
            {
                //转化为经纬度
                Coord.xyhtoBLH(datumPar, tempPar,
                               x,
                               y,
                               (double)h,
                               ref Xradian, ref Yradian, ref Hradian);
            }
            else
            {
                //经纬度转换成弧度——单点
                Xradian = x / 180.0 * Math.PI;
                Yradian = y / 180.0 * Math.PI;
                Hradian = h;
            }
            // Height is narrowed to float to fit the XCoord constructor, so precision beyond float
            // is lost.
            return new ZenroLor.XCoord(Xradian, Yradian, (float)(Hradian));
        }
        //返回实体转化为度后的实体
        public static object CoorConvert2Degree(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, object entityCoord, ZenroLor.ShapeType st,bool IsBLH,FenDaiStyle fendaiStyle)
        {
            //判断是否是大地制
            if (!IsBLH)
            {
                // Outputs reused for every converted coordinate in this branch.
                double x = 0, y = 0, h = 0;
                if (st == ZenroLor.ShapeType.Point)
                {
                    // Unlike CoorConvert2Radian, a new entity is returned; only EntityID and the
                    // converted coordinates are carried over.
                    ZenroLor.XPoint xpoint = new ZenroLor.XPoint();
                    xpoint.EntityID = ((ZenroLor.XPoint)entityCoord).EntityID;
                    //转化为经纬度
                    if (fendaiStyle != FenDaiStyle.BuFenDai)
                    {
                        ((ZenroLor.XPoint)entityCoord).Coord.Y -= (int)((ZenroLor.XPoint)entityCoord).Coord.Y / 1000000 * 1000000;
                    }
                    // The zone strip just above changes the input point's Y, so the caller's
                    // object is changed even though a new point is returned.
                    Coord.xyhtoBLH(datumPar, tempPar,
                                   ((ZenroLor.XPoint)entityCoord).Coord.X,
                                   ((ZenroLor.XPoint)entityCoord).Coord.Y,
                                   ((ZenroLor.XPoint)entityCoord).Coord.H,
                                   ref x, ref y, ref h);
                    // The library output is taken as radians and turned into degrees: π/2 gives
                    // 90.
                    xpoint.Coord.X = (x / Math.PI * 180);
                    xpoint.Coord.Y = (y / Math.PI * 180);
                    xpoint.Coord.H = (float)(h);
                    return xpoint;
                }
                else if (st == ZenroLor.ShapeType.PolyLine)
                {
                    ZenroLor.XLine line = (ZenroLor.XLine)entityCoord;
                    // The new line gets the source's EntityID and box; the box is then converted
                    // through EBConvert2Degree.
                    ZenroLor.XLine xline = new ZenroLor.XLine();
                    xline.EntityID = line.EntityID;
                    xline.MBR = line.MBR;

                    // Passing false picks the projected branch of EBConvert2Degree, with its own
                    // zone strip on the box Y bounds.
                    EBConvert2Degree(datumPar, tempPar, ref xline.MBR, false, fendaiStyle);
                    for (int i = 0; i < line.Parts.Count; i++)
                    {
                        ZenroLor.XPart xpart = new ZenroLor.XPart();
                        ZenroLor.XPart xpartold = line.Parts[i];
                        xpart.MBR = xpartold.MBR;
                        //转化XLine的外包矩形
                        EBConvert2Degree(datumPar, tempPar, ref xpart.MBR, false, fendaiStyle);
                        for (int j = 0; j < xpartold.Points.Count; j++)
                        {
                            ZenroLor.XCoord coord2 = xpartold.Points[j];
                            if (fendaiStyle != FenDaiStyle.BuFenDai)
                            {
                                coord2.Y -= (int)(coord2.Y / 1000000) * 1000000;
                            }
                            Coord.xyhtoBLH(datumPar, tempPar,
                            coord2.X,
                            coord2.Y,
                            coord2.H, ref x, ref y, ref h);
                            // Each converted vertex is added to the new part in source order, so
                            // point order and count match the input.
                            xpart.Points.Add(new ZenroLor.XCoord(x / Math.PI * 180, y / Math.PI * 180, (float)(h)));
                        }
                        xline.Parts.Add(xpart);

                    }
                    return xline;
                }
                else if (st == ZenroLor.ShapeType.Polygon)
                {
                    ZenroLor.XArea area = (ZenroLor.XArea)entityCoord;
                    // Built like the polyline: new area, copied id and box, then islands rebuilt
                    // ring by ring.
                    ZenroLor.XArea xarea = new ZenroLor.XArea();
                    xarea.EntityID = area.EntityID;
                    xarea.MBR = area.MBR;
                    //转化XArea的外包矩形
                    EBConvert2Degree(datumPar, tempPar, ref xarea.MBR, false, fendaiStyle);
                    for (int i = 0; i < area.Islands.Count; i++)
                    {
                        ZenroLor.XIsland islandold = area.Islands[i];
                        ZenroLor.XIsland island = new ZenroLor.XIsland();
                        island.MBR = islandold.MBR;
                        //转化XIsland的外包矩形
                        EBConvert2Degree(datumPar, tempPar, ref island.MBR, false, fendaiStyle);
                        for (int j = 0; j < islandold.OutRing.Count; j++)
                        {
                            // A fresh XCoord for each vertex holds the degree result; the source
                            // vertex only supplies input values.
                            ZenroLor.XCoord xcoord = new ZenroLor.XCoord();
                            ZenroLor.XCoord xcoordold = islandold.OutRing[j];
                            if (fendaiStyle != FenDaiStyle.BuFenDai)
                            {
                                xcoordold.Y -= (int)(xcoordold.Y / 1000000) * 1000000;
                            }
                            Coord.xyhtoBLH(datumPar, tempPar,
                            xcoordold.X,
                            xcoordold.Y,
                            xcoordold.H, ref x, ref y, ref h);
                            // Radians to degrees for both axes; height is narrowed to float.
                            xcoord.X = x / Math.PI * 180;
                            xcoord.Y = y / Math.PI * 180;
                            xcoord.H = (float)h;
                            island.OutRing.Add(xcoord);
                        }
                        // Inner rings are rebuilt as new parts with converted boxes and points,
                        // then added to the new island.
                        for (int j = 0; j < islandold.InRings.Count; j++)
                        {
                            ZenroLor.XPart xpart = new ZenroLor.XPart();
                            ZenroLor.XPart xpartold = islandold.InRings[j];
                            xpart.MBR = xpartold.MBR;
                            EBConvert2Degree(datumPar, tempPar, ref xpart.MBR, false, fendaiStyle);
                            for (int k = 0; k < xpartold.Points.Count; k++)
                            {
                                ZenroLor.XCoord xcoord = new ZenroLor.XCoord();
                                ZenroLor.XCoord xcoordold = xpartold.Points[k];
                                if (fendaiStyle != FenDaiStyle.BuFenDai)
                                {
                                    xcoordold.Y -= (int)(xcoordold.Y / 1000000) * 1000000;
                                }
                                Coord.xyhtoBLH(datumPar, tempPar,
                                xcoordold.X,
                                xcoordold.Y,
                                xcoordold.H, ref x, ref y, ref h);
                                xcoord.X = (x / Math.PI * 180);
                                xcoord.Y = (y / Math.PI * 180);
                                xcoord.H = (float)(h);
                                xpart.Points.Add(xcoord);
                            }
                            island.InRings.Add(xpart);
                        }
                        xarea.Islands.Add(island);
                    }
                    return xarea;
                }
            }
            else
            {
                if (st == ZenroLor.ShapeType.Point)
                {
                    // Geodetic input is taken as radians here and turned into degrees with no
                    // library call.
                    ZenroLor.XPoint xpoint = new ZenroLor.XPoint();
                    xpoint.EntityID = ((ZenroLor.XPoint)entityCoord).EntityID;
                    ZenroLor.XPoint xpoold = (ZenroLor.XPoint)entityCoord;
                    xpoint.Coord.X = xpoold.Coord.X / Math.PI * 180;
                    xpoint.Coord.Y = xpoold.Coord.Y / Math.PI * 180;
                    // Height is copied as it is.
                    xpoint.Coord.H = xpoold.Coord.H;
                    return xpoint;
                }
                else if (st == ZenroLor.ShapeType.PolyLine)
                {
                    ZenroLor.XLine xlineold = (ZenroLor.XLine)entityCoord;
                    ZenroLor.XLine xline = new ZenroLor.XLine();
                    xline.EntityID = xlineold.EntityID;
                    // The source box is copied in, then scaled to degrees by EBConvert2Degree with
                    // IsBLH true.
                    xline.MBR = xlineold.MBR;
                    //转化外包矩形
                    EBConvert2Degree(datumPar, tempPar, ref xline.MBR, true, fendaiStyle);
                    for (int i = 0; i < xlineold.Parts.Count; i++)
                    {
                        ZenroLor.XPart xpartold = xlineold.Parts[i];
                        ZenroLor.XPart xpart = new ZenroLor.XPart();
                        xpart.MBR = xpartold.MBR;
                        //转化外包矩形
                        EBConvert2Degree(datumPar, tempPar, ref xpart.MBR, true, fendaiStyle);
                        for (int j = 0; j < xpartold.Points.Count; j++)
                        {
                            ZenroLor.XCoord xcoordold = xpartold.Points[j];
                            ZenroLor.XCoord xcoord = new ZenroLor.XCoord();
                            xcoord.X = xcoordold.X / Math.PI * 180;
                            xcoord.Y = xcoordold.Y / Math.PI * 180;
                            xcoord.H = xcoordold.H;
                            xpart.Points.Add(xcoord);
                        }
                        xline.Parts.Add(xpart);
                    }
                    return xline;
                }
                else if (st == ZenroLor.ShapeType.Polygon)
                {
                    ZenroLor.XArea xareaold = (ZenroLor.XArea)entityCoord;
                    ZenroLor.XArea xarea = new ZenroLor.XArea();
                    xarea.EntityID = xareaold.EntityID;
                    xarea.MBR = xareaold.MBR;
                    //转化外包矩形
                    EBConvert2Degree(datumPar, tempPar, ref xarea.MBR, true, fendaiStyle);
                    for (int i = 0; i < xareaold.Islands.Count; i++)
                    {
                        ZenroLor.XIsland islandold = xareaold.Islands[i];
                        ZenroLor.XIsland island = new ZenroLor.XIsland();
                        island.MBR = islandold.MBR;
                        //转化外包矩形
                        EBConvert2Degree(datumPar, tempPar, ref island.MBR, true, fendaiStyle);
                        for (int j = 0; j < islandold.OutRing.Count; j++)
                        {
                            ZenroLor.XCoord xcoordold = islandold.OutRing[j];
                            ZenroLor.XCoord xcoord = new ZenroLor.XCoord();
                            xcoord.X = xcoordold.X / Math.PI * 180;
                            xcoord.Y = xcoordold.Y / Math.PI * 180;
                            xcoord.H = xcoordold.H;
                            island.OutRing.Add(xcoord);
                        }
                        for (int j = 0; j < islandold.InRings.Count; j++)
                        {
                            ZenroLor.XPart xpartold = islandold.InRings[j];
                            ZenroLor.XPart xpart = new ZenroLor.XPart();
                            xpart.MBR = xpartold.MBR;
                            //转化外包矩形
                            EBConvert2Degree(datumPar, tempPar, ref xpart.MBR, true, fendaiStyle);
                            for (int k = 0; k < xpartold.Points.Count; k++)
                            {
                                ZenroLor.XCoord xcoordold = xpartold.Points[k];
                                ZenroLor.XCoord xcoord = new ZenroLor.XCoord();
                                xcoord.X = xcoordold.X / Math.PI * 180;
                                xcoord.Y = xcoordold.Y / Math.PI * 180;
                                xcoord.H = xcoordold.H;
                                xpart.Points.Add(xcoord);
                            }
                            island.InRings.Add(xpart);
                        }
                        xarea.Islands.Add(island);
                    }
                    return xarea;
                }
            }
            // A shape type with no branch returns a plain object rather than null, so callers must
            // check the result's type.
            return new object();
        }
        //将外包矩形转化为弧度
        public static void EBConvert2Radian(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, ref ZenroLor.EdgeBox eb, bool IsBLH,FenDaiStyle fendaiStyle)
        {
            // Only the min and max corners are converted; the heights are passed as 0 and their
            // outputs are discarded.
            double xmin = 0, ymin = 0, hmin = 0, xmax = 0, ymax = 0, hmax = 0;
            if (!IsBLH)
            {
                if (fendaiStyle != FenDaiStyle.BuFenDai)
                {
                    // Strips the millions part of each Y bound, as for vertices: 38612345 becomes
                    // 612345, unless the style is BuFenDai.
                    eb.Ymin = eb.Ymin - (int)(eb.Ymin / 1000000) * 1000000;
                    eb.Ymax = eb.Ymax - (int)(eb.Ymax / 1000000)  * 1000000;
                }
                // Each corner is converted separately, and the results are kept as radians.
                Coord.xyhtoBLH(datumPar, tempPar, eb.Xmin, eb.Ymin, 0, ref xmin, ref ymin, ref hmin);
                eb.Xmin = xmin;
                eb.Ymin = ymin;
                Coord.xyhtoBLH(datumPar, tempPar, eb.Xmax, eb.Ymax, 0, ref xmax, ref ymax, ref hmax);
                eb.Xmax = xmax;
                eb.Ymax = ymax;
            }
            else
            {
                // Plain degree-to-radian scaling of all four bounds.
                eb.Xmin = eb.Xmin / 180.0 * Math.PI;
                eb.Ymin = eb.Ymin / 180.0 * Math.PI;
                eb.Xmax = eb.Xmax / 180.0 * Math.PI;
                eb.Ymax = eb.Ymax / 180.0 * Math.PI;
            }
        }
        //将外包矩形转化为度
        public static void EBConvert2Degree(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, ref ZenroLor.EdgeBox eb, bool IsBLH, FenDaiStyle fendaiStyle)
        {
            // Same layout as EBConvert2Radian, but the library outputs are then scaled to degrees.
            double xmin = 0, ymin = 0, hmin = 0, xmax = 0, ymax = 0, hmax = 0;
            if (!IsBLH)
            {
                if (fendaiStyle != FenDaiStyle.BuFenDai)
                {
                    eb.Ymin = eb.Ymin - (int)(eb.Ymin / 1000000) * 1000000;
                    eb.Ymax = eb.Ymax - (int)(eb.Ymax / 1000000)* 1000000;
                }
                Coord.xyhtoBLH(datumPar, tempPar, eb.Xmin, eb.Ymin, 0, ref xmin, ref ymin, ref hmin);
                // Radians to degrees: an output of π/4 becomes 45.
                eb.Xmin = xmin / Math.PI * 180;
                eb.Ymin = ymin / Math.PI * 180;
                Coord.xyhtoBLH(datumPar, tempPar, eb.Xmax, eb.Ymax, 0, ref xmax, ref ymax, ref hmax);
                eb.Xmax = xmax / Math.PI * 180;
                eb.Ymax = ymax / Math.PI * 180;
            }
            else
            {
                // Box bounds already in radians are scaled to degrees.
                eb.Xmin = eb.Xmin / Math.PI * 180;
                eb.Ymin = eb.Ymin / Math.PI * 180;
                eb.Xmax = eb.Xmax / Math.PI * 180;
                eb.Ymax = eb.Ymax / Math.PI * 180;
            }
        }
        //将实体由经纬度转化为平面坐标
        public static object CoorConvert2xyh(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, object entityCoord, ZenroLor.ShapeType st)
        {
            // Every result is a new entity; for points only EntityID is carried over, while lines
            // and polygons get no EntityID here.
            double x = 0, y = 0, h = 0;
            if (st == ZenroLor.ShapeType.Point)
            {
                ZenroLor.XPoint xpoint = new ZenroLor.XPoint();
                xpoint.EntityID = ((ZenroLor.XPoint)entityCoord).EntityID;
                Coord.BLHtoxyh(datumPar, tempPar,
                               ((ZenroLor.XPoint)entityCoord).Coord.X,
                               ((ZenroLor.XPoint)entityCoord).Coord.Y,
                               (double)((ZenroLor.XPoint)entityCoord).Coord.H,
                               ref x, ref y, ref h);
                xpoint.Coord.X = x;
                xpoint.Coord.Y = y;
                xpoint.Coord.H = (float)h;
                return xpoint;
            }
            else if (st == ZenroLor.ShapeType.PolyLine)
            {
                ZenroLor.XLine xlineold = (ZenroLor.XLine)entityCoord;
                ZenroLor.XLine xline = new ZenroLor.XLine();
                // The source box is copied, then its two corners are sent through BLHtoxyh with
                // height 0.
                xline.MBR = xlineold.MBR;
                //转化外包矩形
                EBConvert2xyh(datumPar, tempPar, ref xline.MBR);
                for (int i = 0; i < xlineold.Parts.Count; i++)
                {
                    ZenroLor.XPart xpartold = xlineold.Parts[i];
                    ZenroLor.XPart xpart = new ZenroLor.XPart();
                    xpart.MBR = xpartold.MBR;
                    EBConvert2xyh(datumPar, tempPar, ref xpart.MBR);
                    for (int j = 0; j < xpartold.Points.Count; j++)
                    {
                        ZenroLor.XCoord xcoordold = xpartold.Points[j];
                        ZenroLor.XCoord xcoord = new ZenroLor.XCoord();
                        Coord.BLHtoxyh(datumPar, tempPar,
                        xcoordold.X,
                        xcoordold.Y,
                        (double)xcoordold.H, ref x, ref y, ref h);
                        xcoord.X = x;
                        xcoord.Y = y;
                        xcoord.H = (float)h;
                        xpart.Points.Add(xcoord);
                    }
                    xline.Parts.Add(xpart);
                }
                return xline;
            }
            else if (st == ZenroLor.ShapeType.Polygon)
            {
                ZenroLor.XArea xareaold = (ZenroLor.XArea)entityCoord;
                ZenroLor.XArea xarea = new ZenroLor.XArea();
                xarea.MBR = xareaold.MBR;
                //转化外包矩形
                EBConvert2xyh(datumPar, tempPar, ref xarea.MBR);
                for (int i = 0; i < xareaold.Islands.Count; i++)
                {
                    ZenroLor.XIsland islandold = xareaold.Islands[i];
                    ZenroLor.XIsland island = new ZenroLor.XIsland();
                    island.MBR = islandold.MBR;
                    EBConvert2xyh(datumPar, tempPar, ref island.MBR);
                    for (int j = 0; j < islandold.OutRing.Count; j++)
                    {
                        ZenroLor.XCoord xcoordold = islandold.OutRing[j];
                        ZenroLor.XCoord xcoord = new ZenroLor.XCoord();
                        Coord.BLHtoxyh(datumPar, tempPar,
                        xcoordold.X,
                        xcoordold.Y,
                        (double)xcoordold.H, ref x, ref y, ref h);
                        xcoord.X = x;
                        xcoord.Y = y;
                        xcoord.H = (float)h;
                        island.OutRing.Add(xcoord);
                    }
                    for (int j = 0; j < islandold.InRings.Count; j++)
                    {
                        ZenroLor.XPart xpartold = islandold.InRings[j];
                        ZenroLor.XPart xpart = new ZenroLor.XPart();
                        xpart.MBR = xpartold.MBR;
                        EBConvert2xyh(datumPar, tempPar, ref xpart.MBR);
                        for (int k = 0; k < xpartold.Points.Count; k++)
                        {
                            ZenroLor.XCoord xcoordold = xpartold.Points[k];
                            ZenroLor.XCoord xcoord = new ZenroLor.XCoord();
                            Coord.BLHtoxyh(datumPar, tempPar,
                            xcoordold.X,
                            xcoordold.Y,
                            (double)xcoordold.H, ref x, ref y, ref h);
                            xcoord.X = x;
                            xcoord.Y = y;
                            xcoord.H = (float)h;
                            xpart.Points.Add(xcoord);
                        }
                        island.InRings.Add(xpart);
                    }
                    xarea.Islands.Add(island);
                }
                return xarea;
            }
            // Unmatched shape types return null here, unlike CoorConvert2Degree, which returns a
            // plain object.
            return null;
        }
        //将单点经纬度转化为平面坐标
        public static ZenroLor.XCoord CoorConvert2xyh(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double b, double l, double H)
        {
            double x = 0, y = 0, h = 0;
            // b, l and H go straight to BLHtoxyh in whatever units the caller supplies; no scaling
            // is done here.
            Coord.BLHtoxyh(datumPar, tempPar, b, l, H, ref x, ref y, ref h);
            return new ZenroLor.XCoord(x, y, (float)h);
        }
        //将外包矩形由经纬度转化为平面坐标
        public static void EBConvert2xyh(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, ref ZenroLor.EdgeBox eb)
        {
            double x = 0, y = 0, h = 0;
            // The x, y and h outputs are reused for the max corner after the min corner's values
            // are stored.
            Coord.BLHtoxyh(datumPar, tempPar, eb.Xmin, eb.Ymin, 0, ref x, ref y, ref h);
            eb.Xmin = x;
            eb.Ymin = y;
            Coord.BLHtoxyh(datumPar, tempPar, eb.Xmax, eb.Ymax, 0, ref x, ref y, ref h);
            eb.Xmax = x;
            eb.Ymax = y;
        }
        #endregion
        #region 获取记录类型和定位状态字符串

        /// <summary>
        /// 把记录类型的代码（byte）转换为字符串型
        /// </summary>
        /// <param name="rt">记录类型代码</param>
        /// <returns></returns>
        public static String RecordType2String(byte rt)
        {
            // Each known GPSRecordType value maps to its resource string.
            if (rt == (byte)GPSRecordType.GPS)
                return Resources.Str_ByGPS;
            if (rt == (byte)GPSRecordType.Hand)
                return Resources.Str_ByHand;
            if (rt == (byte)GPSRecordType.OffsetSetting)
                return Resources.Str_ByOfferSet;
            // Any code not matched above yields the generic unknown text.
            return Resources.Str_UnKnow;
        }
        /// <summary>
        /// 把定位状态的代码（byte）转换为字符串型
        /// </summary>
        /// <param name="st">定位状态的代码</param>
        /// <returns></returns>
        public static String SolType2String(byte st)
        {
            // Solution codes 0 to 6 each have a fixed result, checked in order.
            if (st == 0)
                return Resources.Str_Initial;
            if (st == 1)
                return Resources.Str_Single;
            // Code 2 yields an empty string rather than a resource text.
            if (st == 2)
                return "";
            if (st == 3)
                return Resources.Str_RTKFix;
            if (st == 4)
                return Resources.Str_RTKFloat;
            if (st == 5)
                return Resources.Str_Fix;
            if (st == 6)
                return Resources.Str_UseAngle;
            // Codes 7 and above yield the unknown text.
            return Resources.Str_UnKnow;
        }
        #endregion
    }
}
