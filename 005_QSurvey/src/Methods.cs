/*
 * Turns two points into a direction angle in radians, from 0 up to 2π, and packs DateTime values
 * into decimal integers shaped yyyyMMdd, HHmmss or yyyyMMddHHmmss, then parses them back. Both
 * GetAzimuth overloads measure from the positive X direction toward positive Y. The int overload
 * works from the arctangent of dY/dX, and the double overload works from asin or acos against the
 * distance. GetDateFormDateTime and GetTimeFormDateTime produce the pair that ConvertToDatetime
 * reads, and DateTimeToLong produces the value that LongToDateTime reads.
 */
using System;

namespace QSurvey
{
    class Methods
    {
        public static float GetAzimuth(int X1,int Y1,int X2,int Y2)
        {
            int dX=X2-X1;
            int dY=Y2-Y1;

            // This runs before the axis checks. The division is done in double, so a dX of 0 gives
            // infinity or NaN rather than an exception, and the checks below return before that
            // value is used.
            float f_atan = (float)Math.Atan(Math.Abs(dY*1.0/dX ));

             // Coincident points, where dX and dY are both 0, land here and return π/2.
             if(dX==0)
            {
                return (float)(dY>=0?Math.PI/2:Math.PI*3/2);
            }
            if (dY == 0)
            {
                return (float)(dX >= 0 ? 0 : Math.PI);
            }

            // Example: dX=1, dY=1 gives atan PI/4, so the result is PI/4, about 0.79.
            if (dX > 0 && dY > 0)
            {
                return f_atan;
            }
            if (dX < 0 && dY > 0)
            {
               
                return (float)(Math.PI -f_atan);
            }
            if (dX < 0 && dY < 0)
            {
                return (float)(Math.PI + f_atan);
            }

            // dX>0 with dY<0 falls through to 2PI minus the arctangent, in (3PI/2, 2PI).
            return (float)(Math.PI * 2 - f_atan);
        }


        public static float GetAzimuth(double X1, double Y1, double X2, double Y2)
        {
            double dX = X2 - X1;
            double dY = Y2 - Y1;

            double dR=Math.Pow(dX*dX+dY*dY,0.5);
            double dAz=0;
            //X down,Y left
            if (dX>0 && dY > 0)
            {
                // The branch conditions overlap on the axes, and a later match overwrites dAz. For
                // dX<0 and dY=0 the second and third branches both run, and each gives π. For dX>0
                // and dY=0 no branch matches, so dAz stays 0.
                dAz=Math.Asin(dY/dR);
            }
            //X down,Y up
            if (dX <= 0 && dY >= 0)
            {
                // Example: dX=-1 and dY=1 give dR≈1.414 and acos(0.707)=π/4, so dAz=3π/4, the same
                // result as the int overload.
                dAz=Math.PI/2+Math.Acos(dY/dR);
            }
            //X up,Y up
            if (dX <= 0 && dY <= 0)
            {
                dAz=Math.PI*3/2-Math.Acos(Math.Abs(dY)/dR);
            }
            //X up,Y down
            if (dX > 0 && dY < 0)
            {           
                dAz=Math.PI*3/2+Math.Asin(dX/dR);
            }

            return (float)dAz;
        }


        public static int GetDateFormDateTime(DateTime dt)
        {
            // The year is padded to four digits and month and day to two, so a four-digit year
            // gives an 8-digit value that fits in Int32.
            return Int32.Parse(dt.Year.ToString("0000") +dt.Month.ToString("00")+  dt.Day.ToString("00"));
        }

        public static int GetTimeFormDateTime(DateTime dt)
        {
            // Leading zeros are lost in the int, so 09:05:07 becomes 90507. ConvertToDatetime pads
            // it back to six digits.
            return Int32.Parse(dt.Hour.ToString("00")  + dt.Minute.ToString("00") +dt.Second.ToString("00") );
        }

        public static void ConvertToDatetime(int date,int time,ref DateTime tDateTime)
        {
            // A date of 0 means no value and yields the default DateTime, without parsing time.
            if (date == 0)
            {
                tDateTime = new DateTime();
                return;
            }

            // Unlike the time, the date is not padded, so it must already have eight digits for
            // the fixed Substring positions below.
            string sDate = date.ToString();
            string sTime = time.ToString("000000");

            Int16 nYear   = Int16.Parse( sDate.Substring(0, 4) );
            Int16 nMonth  = Int16.Parse( sDate.Substring(4, 2) );
            Int16 nDay    = Int16.Parse( sDate.Substring(6, 2) );

            Int16 nHour   = Int16.Parse( sTime.Substring(0, 2) );
            Int16 nMinite = Int16.Parse( sTime.Substring(2, 2) );
            Int16 nSecond = Int16.Parse( sTime.Substring(4, 2) );

            tDateTime = new DateTime(nYear, nMonth, nDay, nHour, nMinite, nSecond);
        }

        public static long DateTimeToLong(DateTime dateTime)
        {
            string sDate = dateTime.Year.ToString("0000") + 
            dateTime. Month.ToString("00")+  
            dateTime.Day.ToString("00")+ 
            dateTime.Hour.ToString("00")+ 
            dateTime.Minute.ToString("00") +
            dateTime.Second.ToString("00");
            // Fourteen digits exceed the range of Int32, so the value is parsed as Int64.
            return Int64 .Parse(sDate);
        } 

        public static DateTime LongToDateTime(long time)
        {
            // This reads fixed positions just as ConvertToDatetime does, so the number must have
            // exactly 14 digits.
            string sDate = time.ToString();
            DateTime dt = new DateTime(Int32.Parse(sDate.Substring(0, 4)), Int32.Parse(sDate.Substring(4, 2)), 
                Int32.Parse(sDate.Substring(6, 2)), Int32.Parse(sDate.Substring(8, 2)), 
                Int32.Parse(sDate.Substring(10, 2)), Int32.Parse(sDate.Substring(12, 2)));
            return dt;
        }
    }
}
