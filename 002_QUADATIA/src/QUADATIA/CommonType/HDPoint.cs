/*
 * Models surveying points as text and binary records, and converts between survey and screen
 * coordinates. HDPoint holds a name in a fixed 50-character buffer plus planar X, Y and height.
 * StakePoint, StorePoint and ControlPoint extend it with staking, recording and geodetic fields.
 * Each of the four point types has a Clone, a comma-separated ToString and a static TryParse that
 * reads the same field order back, first testing a regex and then splitting on ','. StorePoint
 * also writes and reads a fixed-order binary record. Dms turns radians into degrees, minutes and
 * seconds and parses angle text into radians, and ScreenPointConvertor maps survey coordinates to
 * client pixels and back through shared center, scale and rotation.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace  QUADATIA.CommonType
{
	/// <summary>
	/// 平面坐标点
	/// </summary>
	public class HDPoint: System.ICloneable
	{
		/// <summary>
		/// Fixed 50-element buffer behind PointName; longer names are cut to 50 characters and
		/// unused slots stay '\0', which the getter trims off.
		/// </summary>
		char[] _pointName = new char[50];
		public string PointName
		{
			// Clears the whole buffer before copying, so a shorter new name leaves no tail of the
			// old one: setting "A1" after "STAKE01" reads back as "A1". A null value throws at
			// ToCharArray.
			set{
				char[] o = value.ToCharArray();
				int len = Math.Min(o.Length ,_pointName.Length);
				Array.Clear(_pointName,0,_pointName.Length);
				Array.Copy(o,_pointName,len);
			}
			get{
				// Trim removes '\0' padding at both ends.
				return new string(_pointName).Trim(new char[]{'\0'});
			}
		}
		public ProjectedPoint Xyh;
		
		#region ICloneable 成员
		/// <summary>
		/// The name goes through the setter, so the clone fills its own buffer; Xyh is assigned as
		/// is.
		/// </summary>
		public virtual  object Clone()
		{
			HDPoint newP = new HDPoint();
			newP.PointName = this.PointName;
			newP.Xyh = this.Xyh;
			return newP; 
		}
		#endregion

		/// <summary>
		/// Writes name,X,Y,H, the field order TryParse splits on, e.g. "P01,100.5,200.25,12.3";
		/// subclasses append their own fields after this text.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("{0},{1},{2},{3}",PointName ,Xyh.PlanarX ,Xyh.PlanarY ,Xyh.Height );
		}
		
		/// <summary>
		/// The pattern needs a name of at least two word characters starting with a letter or
		/// digit, then three comma-separated numbers. It is unanchored, so it only tests that such
		/// a run occurs somewhere in the line, while the values always come from the first four
		/// ','-separated fields. newHDPoint is assigned a fresh point even when false is returned.
		/// </summary>
		public  static bool TryParse(string line, out HDPoint newHDPoint)
		{
			newHDPoint = new HDPoint();
			if (Regex.Match(line ,@"[a-zA-Z0-9]\w+[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,]{0,1}").Success )
			{
				string[] ResultModelParas = new string[4];
                // Split replaces the preallocated array; "P01,100.5,200.25,12.3" gives name P01, X
                // 100.5, Y 200.25, H 12.3.
                ResultModelParas = line.Split(new char[] { ',' });
                newHDPoint.PointName = ResultModelParas[0];
                newHDPoint.Xyh.PlanarX = double.Parse(ResultModelParas[1]);
                newHDPoint.Xyh.PlanarY = double.Parse(ResultModelParas[2]);
                newHDPoint.Xyh.Height = double.Parse(ResultModelParas[3]);
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// 拨测点。
	/// </summary>
	public class StakePoint: HDPoint
	{
		/// <summary>
		/// Fifth text field, after the four base fields.
		/// </summary>
		public double Milestone;
		public bool ExactlyHeight;//是否核实点位
		public bool IsStakedout;
		
		#region ICloneable 成员
		/// <summary>
		/// Copies the base fields and all three stake fields.
		/// </summary>
		public override object Clone()
		{
			StakePoint newP = new StakePoint();
			newP.PointName = this.PointName;
			newP.Xyh = this.Xyh;
			newP.Milestone = Milestone;
			newP.ExactlyHeight= this.ExactlyHeight;
			newP.IsStakedout = this.IsStakedout;
			return newP; 
		}
		#endregion

		public override string ToString ()
		{
            // Appends milestone and the two flags as bool text, e.g. "P01,1,2,3,150.5,True,False".
            return string.Format("{0},{1},{2},{3}", base.ToString(), Milestone, ExactlyHeight, IsStakedout);
		}

		/// <summary>
		/// Expects name,X,Y,H,milestone,exact,staked. A boolean field counts as true when it starts
		/// with 't' or 'T'. The pattern's [tf] only admits one letter there, so a line
		/// written by ToString matches only through an earlier substring.
		/// </summary>
		public static new bool TryParse(string line, out StakePoint newHDPoint)
		{
			newHDPoint = new StakePoint();
			// Built on each call with IgnoreCase, so the flag letters match in either case; every
			// numeric field may carry a leading '-'.
			Regex r= new Regex((@"[a-zA-Z0-9]\w+[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,][tf]{0,1}[,][tf]{0,1}[,]{0,1}") ,RegexOptions.IgnoreCase );
			if (r.IsMatch (line ))
			{
				string[] ResultModelParas = new string[7];
                ResultModelParas = line.Split(new char[] { ',' });
                newHDPoint.PointName = ResultModelParas[0];
                newHDPoint.Xyh.PlanarX = double.Parse(ResultModelParas[1]);
                newHDPoint.Xyh.PlanarY = double.Parse(ResultModelParas[2]);
                newHDPoint.Xyh.Height = double.Parse(ResultModelParas[3]);
                newHDPoint.Milestone = double.Parse(ResultModelParas[4]);
                // Trim runs before the first-letter test, so " true" counts as true; an empty
                // field counts as false.
                newHDPoint.ExactlyHeight = ResultModelParas[5].Trim().StartsWith("t", StringComparison.OrdinalIgnoreCase);
                newHDPoint.IsStakedout = ResultModelParas[6].Trim().StartsWith("t", StringComparison.OrdinalIgnoreCase);
				return true;
			}
			else
			{
				return false;
			}
		}
	}


	/// <summary>
	/// 记录点
	/// </summary>
	public class StorePoint: HDPoint
	{
		/// <summary>
		/// Latitude and longitude in radians, as Dms.Radian takes and returns them, plus a height.
		/// </summary>
		public GeodeticPoint Blh84;
		/// <summary>
		/// Same 50-element buffer scheme as the name; ToBinary encodes this buffer directly.
		/// </summary>
		char[] _description = new char[50];
		public string Description
		{
			set{
				char[] o = value.ToCharArray();
				int len = Math.Min(o.Length ,_description.Length);
				Array.Clear(_description,0,_description.Length);
				Array.Copy(o,_description,len);
			}
			get{
				// Unlike PointName, returns all 50 characters including '\0' padding, so ToString
				// and Clone carry the padding along.
				return new string(_description);
			}
		}
		/// <summary>
		/// Two record times at index 0 and 1, written as a pair in both text and binary form;
		/// default DateTime values until set.
		/// </summary>
		public DateTime[] StoreTime = new DateTime[2];
		public double AntHeight;
		public double Prms;
		public double Hrms;
		public int Solution;
		public int AdjustGroup;

		#region ICloneable 成员
		/// <summary>
		/// StoreTime gets a new array from the field initializer, so the clone's times are
		/// independent of this point's array.
		/// </summary>
		public override object Clone()
		{
			StorePoint newP = new StorePoint();
			newP.PointName = this.PointName;
			newP.Xyh = this.Xyh;
			newP.Description= this.Description ;
			newP.Blh84 = this.Blh84 ;
			newP.StoreTime [0] = this.StoreTime[0];
			newP.StoreTime[1]= this.StoreTime[1];
			newP.AntHeight = this.AntHeight ;
			newP.Prms = this.Prms;
			newP.Hrms = this.Hrms;
			newP.Solution= this.Solution ;
			newP.AdjustGroup = this.AdjustGroup ;
			return newP; 
		}
		#endregion

		public override string ToString ()
		{
			// Latitude and longitude go out through Dms in the DD_MM_SS form that TryParse also
			// parses.
			Dms dmsB = new Dms ();
			dmsB.Radian = Blh84.Latitude ;
			Dms dmsL = new Dms ();
			dmsL.Radian = Blh84.Longitude ;

			// After splitting on ',': 0-3 base fields, 4 latitude, 5 longitude, 6 Blh84 height, 7
			// antenna height, 8 Prms, 9 Hrms, 10 Solution, 11 AdjustGroup, 12 both times, 13
			// description.
			return string.Format ("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9} {10}|{11} {12},{13}"
                , base.ToString(), dmsB.ToString(Dms.StringType.DD_MM_SS, false, false), dmsL.ToString(Dms.StringType.DD_MM_SS, false, false), Blh84.Height, AntHeight.ToString(),
             Prms, Hrms, Solution, AdjustGroup, StoreTime[0].ToShortDateString(),
			  StoreTime[0].ToLongTimeString(),StoreTime[1].ToShortDateString(),
			  StoreTime[1].ToLongTimeString() , this.Description);
		}

		/// <summary>
		/// Field 12 holds both times as "date time|date time". A description
		/// containing ',' is cut at that comma, because only field 13 is read.
		/// </summary>
		public static new bool TryParse(string line, out StorePoint newHDPoint)
		{
			newHDPoint = new StorePoint();
			// The pattern requires two times, each written as digits-digits-digits, spaces, then
			// h:m:s, joined by '|'. The match is not anchored.
			if (Regex.Match (line ,@"[a-zA-Z0-9]\w+[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*\-\d+\-\d+[ ]+\d+:\d+:\d+[|]\d+\-\d+-\d+[ ]+\d+:\d+:\d+[,]{0,1}.{0,50}").Success )
			{
				
                string[] ResultModelParas = new string[15];
                ResultModelParas = line.Split(new char[] { ',' });
                newHDPoint.PointName = ResultModelParas[0];
                newHDPoint.Xyh.PlanarX = double.Parse(ResultModelParas[1]);
                newHDPoint.Xyh.PlanarY = double.Parse(ResultModelParas[2]);
                newHDPoint.Xyh.Height = double.Parse(ResultModelParas[3]);
                Dms dms = new Dms();
                // isLat is passed, but the DD_MM_SS branch splits on ':' regardless of it; a
                // trailing S or W on the text makes the radian value negative.
                dms.FromString(ResultModelParas[4], Dms.StringType.DD_MM_SS, true);
				newHDPoint.Blh84.Latitude = dms.Radian;
                dms.FromString(ResultModelParas[5], Dms.StringType.DD_MM_SS, false);
				newHDPoint.Blh84.Longitude = dms.Radian;
                newHDPoint.Blh84.Height = double.Parse(ResultModelParas[6]);
                newHDPoint.AntHeight= double.Parse(ResultModelParas[7]);
                newHDPoint.Prms= double.Parse(ResultModelParas[8]);
				newHDPoint.Hrms = double.Parse(ResultModelParas[9]);
                newHDPoint.Solution=int.Parse(ResultModelParas[10]);
                newHDPoint.AdjustGroup = int.Parse(ResultModelParas[11]);
                string[] ds = new string[2] ;
                string[] ms = new string[3] ;
                string[] hs = new string[3] ;
                // "2015-3-7 8:05:09|2015-3-7 9:10:00" splits into two halves. Each half splits on
                // spaces into date and time, the date on '-' as year, month, day and the time on
                // ':', so StoreTime[0] becomes 2015-03-07 08:05:09.
                ds = ResultModelParas[12] .Split(new char[]{'|'}) ;
                // RemoveEmptyEntries lets several spaces sit between date and time, as the
                // pattern's [ ]+ allows.
                string[] dt = ds[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                ms = dt[0].Split(new char[]{'-'});
                hs = dt[1].Split(new char[] { ':' });
                // An out-of-range part such as month 13 makes the DateTime constructor throw
                // ArgumentOutOfRangeException instead of returning false.
                newHDPoint.StoreTime[0] = new DateTime(int.Parse(ms[0]), int.Parse(ms[1]), int.Parse(ms[2]), int.Parse(hs[0]), int.Parse(hs[1]), int.Parse(hs[2]));
                dt = ds[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                ms = dt[0].Split(new char[]{'-'});
                hs = dt[1].Split(new char[] { ':' });
                newHDPoint.StoreTime [1] = new DateTime (int.Parse (ms[0]),int.Parse (ms[1]),int.Parse (ms[2]),int.Parse(hs[0]),int.Parse (hs[1]),int.Parse(hs[2]));
                // The setter keeps at most 50 characters of the description.
                newHDPoint.Description = ResultModelParas[13];
				return true;
			}
			else
			{
				return false;
			}
		}

		#region 序列成 byte[]

		/// <summary>
		/// Layout is 50-char name, X/Y/H, 50-char description, B/L/H, six ints of date and time for
		/// each of the two times, antenna height, Prms, Hrms, Solution, AdjustGroup.
		/// </summary>
		public byte[] ToBinary()
		{
			#region 序列化成byte 数组
			System.Collections.Generic.List<byte> byteList = new System.Collections.Generic.List<byte>(); ;
			char[] charList = new char[50];
			
			Array.Clear(charList,0,50);
			
			// PadRight fills to 50 characters with '\0'; PointName never exceeds 50, so the text
			// is always 50 characters before encoding.
			charList = this.PointName .PadRight(50, '\0').ToCharArray();
			// The byte count is 50 only when Encoding.Default encodes each of these characters as
			// one byte.
			byte[] byBuff = Encoding.Default.GetBytes(charList );
			byteList.AddRange(byBuff);
			// BitConverter gives 8 bytes per double in the machine's byte order;
			// ReadBinary(byte[]) reads them back with BitConverter the same way.
			byteList.AddRange (BitConverter.GetBytes(Xyh.PlanarX));
			byteList.AddRange (BitConverter.GetBytes(Xyh.PlanarY));
			byteList.AddRange (BitConverter.GetBytes(Xyh.Height));
			
			// Encoded straight from the 50-element buffer, padding included.
			byteList.AddRange(Encoding.Default.GetBytes (_description));
			
			byteList.AddRange (BitConverter.GetBytes(Blh84.Latitude));
			byteList.AddRange (BitConverter.GetBytes (Blh84.Longitude));
			byteList.AddRange(BitConverter.GetBytes(Blh84.Height));

            string[] dates = new string[3];
            string[] times = new string[3];
			
			// Each time is written as six ints, taken from invariant text so the split does not
			// depend on the culture's date pattern.
			for (int i = 0; i < 2; i++)
			{
				// 2015-03-07 08:05:09 gives "2015-3-7" and "8:5:9", stored as the ints 2015, 3, 7,
				// 8, 5, 9.
				dates = StoreTime[i].ToString("yyyy-M-d", System.Globalization.CultureInfo.InvariantCulture).Split (new char[]{'-'});
				times= StoreTime[i].ToString("H:m:s", System.Globalization.CultureInfo.InvariantCulture).Split (new char[]{':'});

                byteList.AddRange(BitConverter.GetBytes(int.Parse(dates[0])));
                byteList.AddRange(BitConverter.GetBytes(int.Parse(dates[1])));
                byteList.AddRange(BitConverter.GetBytes(int.Parse(dates[2])));
                byteList.AddRange(BitConverter.GetBytes(int.Parse(times[0])));
                byteList.AddRange(BitConverter.GetBytes(int.Parse(times[1])));
                byteList.AddRange(BitConverter.GetBytes(int.Parse(times[2])));
			}

			// The tail is three doubles then two ints, in the order both ReadBinary overloads read
			// it.
			byteList.AddRange (BitConverter.GetBytes(AntHeight));
			byteList.AddRange (BitConverter.GetBytes(Prms));
			byteList.AddRange(BitConverter.GetBytes(Hrms));
			byteList.AddRange(BitConverter.GetBytes(Solution));
			byteList.AddRange(BitConverter.GetBytes(AdjustGroup));

            byte[] ret = new byte[STRUCTSIZE];
			// The length is the sum of the parts: 228 bytes when each text field encodes to 50
			// bytes.
			ret = byteList.ToArray ();
            return ret;
			#endregion
		}

        /// <summary>
        /// Byte count the BinaryReader overload requires to remain in the stream before it reads a
        /// record.
        /// </summary>
        private const int STRUCTSIZE = 192;

		/// <summary>
		/// 读取
		/// </summary>
		/// <param name="listBuffer"></param>
		/// <returns></returns>
		public static bool ReadBinary(byte[] listBuffer, out StorePoint newPoint)
		{
			// Reads ToBinary's layout from offset 0: name at 0, X/Y/H at 50, description at 74,
			// B/L/H at 124, the two times at 148 and 172, antenna height 196, Prms 204, Hrms 212,
			// Solution 220, AdjustGroup 224, 228 bytes in all. It always returns true; a shorter
			// buffer makes the Encoding or BitConverter calls throw.
			newPoint = new StorePoint();
			int index = 0;
			// Decodes 50 bytes as text; the getter later drops the '\0' padding.
			newPoint.PointName = Encoding.Default.GetString(listBuffer,index,50);
			index+= 50;
			
			newPoint.Xyh.PlanarX = BitConverter.ToDouble(listBuffer,index);
			index+=8;
			
			newPoint.Xyh.PlanarY = BitConverter.ToDouble(listBuffer,index);
			index+=8;
			
			newPoint.Xyh.Height = BitConverter.ToDouble(listBuffer,index);
			index+=8;
			
			// The decoded padding stays, since the Description getter returns it untrimmed.
			newPoint.Description =Encoding.Default.GetString(listBuffer,index,50);
			index+= 50;
			
			newPoint.Blh84.Latitude= BitConverter.ToDouble(listBuffer,index);
			index+= 8;
			
			newPoint.Blh84.Longitude= BitConverter.ToDouble(listBuffer,index);
			index +=8;
			
			newPoint.Blh84.Height= BitConverter.ToDouble(listBuffer,index);
			index +=8;
			
			int date0 = BitConverter.ToInt32(listBuffer,index);
			index +=4;
			
			int date1= BitConverter.ToInt32(listBuffer,index);
			index+=4;
			
			int date2= BitConverter.ToInt32(listBuffer,index);
			index+=4;
			
			int time0 = BitConverter.ToInt32(listBuffer,index);
			index+=4;
			
			int time1= BitConverter.ToInt32(listBuffer,index);
			index+=4;
			
			int time2 = BitConverter.ToInt32(listBuffer,index);
			index+= 4;

			// The stored year is used as is, matching the full year ToBinary writes; invalid parts
			// throw ArgumentOutOfRangeException.
			newPoint.StoreTime [0] = new DateTime (date0,date1,date2,time0,time1,time2);
			
			date0 = BitConverter.ToInt32(listBuffer,index);
			index +=4;
			
			date1= BitConverter.ToInt32(listBuffer,index);
			index+=4;
			
			date2= BitConverter.ToInt32(listBuffer,index);
			index+=4;
			
			time0 = BitConverter.ToInt32(listBuffer,index);
			index+=4;
			
			time1= BitConverter.ToInt32(listBuffer,index);
			index+=4;
			
			time2 = BitConverter.ToInt32(listBuffer,index);
			index+= 4;
			newPoint.StoreTime [1] = new DateTime (date0,date1,date2,time0,time1,time2);

			newPoint.AntHeight= BitConverter.ToDouble(listBuffer,index);
			index+= 8;
			
			newPoint.Prms = BitConverter.ToDouble(listBuffer,index);
			index+= 8;
			
			newPoint.Hrms = BitConverter.ToDouble(listBuffer,index);
			index+= 8;
			
			newPoint.Solution= BitConverter. ToInt32(listBuffer,index);
			index+= 4;
			
			newPoint.AdjustGroup = BitConverter. ToInt32(listBuffer,index);

			return true;
		}

		/// <summary>
		/// Reads one record from the reader's current position only if at least STRUCTSIZE bytes
		/// remain, else returns false without reading. Text fields are read as 50 characters in the
		/// reader's encoding, so the bytes consumed depend on that encoding.
		/// </summary>
		public static bool ReadBinary(System.IO.BinaryReader bReader ,out StorePoint newPoint)
		{
			newPoint = new StorePoint();
			if (bReader.BaseStream.Position + STRUCTSIZE <= bReader.BaseStream.Length)
			{
				// Goes through the setter, so trailing '\0' vanish in the getter.
				newPoint.PointName = new string(bReader.ReadChars(50));
				
				newPoint.Xyh.PlanarX = bReader.ReadDouble(); 
				
				newPoint.Xyh.PlanarY = bReader.ReadDouble(); 
				
				newPoint.Xyh.Height = bReader.ReadDouble();
				
				// Stores the read array itself instead of copying it through the setter.
				newPoint._description = bReader.ReadChars(50);
				
				newPoint.Blh84.Latitude= bReader.ReadDouble(); 
				
				newPoint.Blh84.Longitude= bReader.ReadDouble(); 
			
				newPoint.Blh84.Height= bReader.ReadDouble(); 
			
				int date0 = bReader.ReadInt32(); 
		
				int date1= bReader.ReadInt32(); 
			
				int date2= bReader.ReadInt32(); 
			
				int time0 = bReader.ReadInt32(); 
			
				int time1= bReader.ReadInt32(); 
			
				int time2 = bReader.ReadInt32(); 

				// The year is stored as an offset, so a stored 15 becomes 2015.
				newPoint.StoreTime [0] = new DateTime (date0 + 2000,date1,date2,time0,time1,time2);
			
				date0 = bReader.ReadInt32();
		
				date1= bReader.ReadInt32(); 
			
				date2= bReader.ReadInt32(); 
			
				time0 = bReader.ReadInt32(); 
			
				time1= bReader.ReadInt32(); 
				
				time2 = bReader.ReadInt32(); 
				newPoint.StoreTime [1] = new DateTime (date0 +2000,date1,date2,time0,time1,time2);

				newPoint.AntHeight= bReader.ReadDouble(); 
			
				newPoint.Prms = bReader.ReadDouble();			
			
				newPoint.Hrms = bReader.ReadDouble();			
			
				newPoint.Solution= bReader.ReadInt32() ; 
			
				newPoint.AdjustGroup = bReader.ReadInt32(); 
				return true;
			}
			return false ;
		}
	

		#endregion


	}

	

	/// <summary>
	/// 已知点。包含BLhPoint的特性
	/// </summary>
	public class ControlPoint: HDPoint
	{
		/// <summary>
		/// Latitude and longitude in radians, filled from and written through Dms.
		/// </summary>
		public GeodeticPoint  Blh;
		/// <summary>
		/// Eighth text field; the parse pattern requires it to begin with 0, 1 or 2.
		/// </summary>
		public int TrueType;
		#region ICloneable 成员
		public override object Clone()
		{
			ControlPoint newP = new ControlPoint ();
			newP.PointName= this.PointName;
			newP.Xyh= this.Xyh;
			newP.TrueType = TrueType;
			newP.Blh = this.Blh ;
			return newP; 
		}
		#endregion

		public override string ToString ()
		{
			Dms dmsB = new Dms ();
			dmsB.Radian = Blh.Latitude ;
			Dms dmsL = new Dms ();
			dmsL.Radian = Blh.Longitude ;
            // Layout name,X,Y,H,B,L,h,TrueType, the field order TryParse reads.
            return string.Format("{0},{1},{2},{3},{4}", base.ToString(), dmsB.ToString(Dms.StringType.DD_MM_SS, false, false), dmsL.ToString(Dms.StringType.DD_MM_SS, false, false), Blh.Height, this.TrueType);
		}

		 
		public static new bool TryParse(string line, out ControlPoint newHDPoint)
		{
			newHDPoint = new ControlPoint();
			// After the three planar numbers come two unsigned numbers, a signed one and a digit
			// 0-2; fields 4 and 5 are then parsed as DD_MM_SS text by Dms.
			if (Regex.Match(line ,@"[a-zA-Z0-9]\w+[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,]\d+[.]*\d*[,]\d+[.]*\d*[,]\-{0,1}\d+[.]*\d*[,][0-2]").Success )
			{
				string[] ResultModelParas = new string[8]  ;
                ResultModelParas = line.Split(new char[] { ',' });
                newHDPoint.PointName = ResultModelParas[0];
                newHDPoint.Xyh.PlanarX = double.Parse(ResultModelParas[1]);
                newHDPoint.Xyh.PlanarY = double.Parse(ResultModelParas[2]);
                newHDPoint.Xyh.Height = double.Parse(ResultModelParas[3]);
                Dms dms = new Dms();
                dms.FromString(ResultModelParas[4], Dms.StringType.DD_MM_SS, true);
				newHDPoint.Blh.Latitude = dms.Radian;
                dms.FromString(ResultModelParas[5], Dms.StringType.DD_MM_SS, false);
				newHDPoint.Blh.Longitude = dms.Radian;
				newHDPoint.Blh.Height= double.Parse(ResultModelParas[6]);
                newHDPoint.TrueType = int.Parse(ResultModelParas[7]);
				return true;
			}
			else
				return false;
		}

	}

	

    /// <summary>
    /// 屏幕坐标与世界坐标的转换
    /// </summary>
    public class ScreenPointConvertor : ICloneable
    {
        /// <summary>
        /// dx and dy are the survey coordinates shown at the client center, r is the rotation in
        /// radians, and width and height are the client size.
        /// </summary>
        double dx; double dy; double r; double width; double height;

        public ScreenPointConvertor(double w, double h)
        {
            width = w;
            height = h;
        }
        /// <summary>
        /// Leaves width and height at 0, which puts the view center at client point (0, 0) until
        /// ParentWidth and ParentHeight are set.
        /// </summary>
        public ScreenPointConvertor()
        {
        }

        /// <summary>
        /// Client units per survey unit; defaults to 1.
        /// </summary>
        double k = 1;

        public double Rotate { get { return r; } set { r = value; } }

        public double Scale { get { return k; } set { k = value; } }

        /// <summary>
        /// ScreenCenter指向的测量坐标
        /// </summary>
        public double CenterX { get { return dx; } set { dx = value; } }

        public double CenterY { get { return dy; } set { dy = value; } }

        /// <summary>
        /// 宽度
        /// </summary>
        public double ParentWidth { get { return width; } set { width = value; } }

        /// <summary>
        /// 高度
        /// </summary>
        public double ParentHeight { get { return height; } set { height = value; } }


        /// <summary>
        /// Survey Y grows to the right and survey X grows upward on screen, since outy uses dx - X.
        /// With center (1000, 2000), Scale 2 and a 240 by 320 client, survey (1010, 2005) lands at
        /// (130, 140).
        /// </summary>
        public void ToClientPoint(double X, double Y, ref double outx, ref double outy)
        {
            double yminusdy = (Y - dy) * k;
            double dmusx = (dx - X) * k;

            // The exact comparison skips the trigonometry when no rotation is set; both branches
            // agree at r = 0.
            if (r == 0)
            {
                outx = yminusdy + width / 2;
                outy = dmusx + height / 2;
            }
            else
            {
                // Rotates the scaled offset by -r before shifting it to the client center.
                double si = Math.Sin(-r);
                double co = Math.Cos(-r);
                outx = dmusx * si + yminusdy * co + width / 2;
                outy = dmusx * co - yminusdy * si + height / 2;
            }
        }

        /// <summary>
        /// Inverse of ToClientPoint: with the example above, client (130, 140) gives back survey
        /// (1010, 2005). A Scale of 0 yields infinities or NaN, since double division does not
        /// throw.
        /// </summary>
        public void ToSurveyPoint(int x0, int y0, ref double X, ref double Y)
        {
            double ydivk = (height / 2 - y0) / k;
            double xdivk = (x0 - width / 2) / k;
            if (r == 0)
            {
                X = ydivk + dx;
                Y = xdivk + dy;
            }
            else
            {
                // Here co holds the sine and si the cosine of -r; with these, the formulas undo
                // ToClientPoint's rotation exactly.
                double co = Math.Sin(-r);
                double si = Math.Cos(-r);
                X = ydivk * si - xdivk * co + dx;
                Y = ydivk * co + xdivk * si + dy;
            }
        }

        #region ICloneable 成员

        public object Clone()
        {
            ScreenPointConvertor newspc = new ScreenPointConvertor();
            newspc.dx = this.dx;
            newspc.dy = this.dy;
            newspc.k = this.k;
            newspc.r = this.r;
            newspc.width = this.width;
            newspc.height = this.height;
            return newspc;
        }

        #endregion
    }

   
	
	/// <summary>
	/// 度分秒。
	/// </summary>
	public partial struct Dms
	{
		/// <summary>
		/// Degrees, Minutes and Seconds sit alongside r; Radian's setter and FromString refresh
		/// them together.
		/// </summary>
		public double Degrees;
		public double Minutes;
		public double Seconds;
		public enum StringType
		{
			DDMM_MM,DD_MM_SS,Radian		
		}


		/// <summary>
		/// Backing value of Radian; FromString recomputes it from the three parts for every format
		/// except Radian.
		/// </summary>
		double r;
		public double Radian
		{
			// Splits by truncation toward zero: 0.5 rad is 28.6479°, giving 28°, 38' and about
			// 52.4". A negative angle makes all three parts negative, e.g. -28, -38, -52.4.
			set
			{
				r = value;
				double r0 = r * 180 /Math.PI;
				Degrees = (int)r0;
				Minutes = (int) ((r0 - Degrees)*60);
				Seconds = (r0 - Degrees-Minutes/60)*60*60;
			}
			get
			{
				return r;
			}
		}
		
		/// <summary>
		/// Returns false if parsing throws, yet the finally block still recomputes r from whatever
		/// parts were set and applies the hemisphere sign. isLat matters only for DDMM_MM.
		/// </summary>
		public bool FromString(string src , StringType strType,bool isLat)
		{
			bool result = true;
			src = src.Trim();
			try
			{
				switch(strType)
				{
					case StringType.DD_MM_SS: 
						// "30:15:36.5N" gives 30, 15 and 36.5; the letter suffix is trimmed only
						// from the seconds part.
						string[] strs =src.Split(new char[]{':'});
						Degrees= double.Parse(strs[0]);
						Minutes = double.Parse(strs[1]);
						Seconds= double.Parse(strs[2].TrimEnd(new char[]{'N','n','S','s','E','e','W','w'}));
						break;
					case StringType.DDMM_MM: 
						// Latitude takes two degree digits and longitude three: "3015.6" as
						// latitude gives 30° and 15.6', split below into 15' and 36".
						if (isLat)
						{
							Degrees = double.Parse(src.Substring(0,2));
							Minutes =double.Parse(src.Substring(2)) ;
						}
						else
						{
							Degrees = double.Parse(src.Substring(0,3));
							Minutes =double.Parse(src.Substring(3)) ;
						}
						Seconds= (Minutes - (int)Minutes)*60;
						Minutes = (int)Minutes ;
						break;
					case StringType.Radian: 
						// The parsed radians are kept as is, because the finally block skips
						// recomputing r for this format.
						r= double.Parse(src);
						//从Radian设置Dms的度分秒值
						double r0 = r * 180 /Math.PI;
						Degrees = (int)r0;
						Minutes = (int) ((r0 - Degrees)*60);
						Seconds = (r0 - Degrees-Minutes/60)*60*60;
						break;
				}
			}
			catch
			{
				result =false;
			}
			finally
			{
				if (strType != StringType.Radian )
					r = (this.Degrees+this.Minutes /60+this.Seconds /3600)*Math.PI/180;
				// A trailing S or W negates r for every format, so "30:15:36.5S" gives the
				// negative of the N value, while the three parts stay positive.
				if (src[src.Length -1 ] == 'S' || src[src.Length -1 ] == 's' || src[src.Length -1 ] == 'W' || src[src.Length -1 ] == 'w')
					r = -r;
			}
			return result ;
		}

	}

	
}
