// Stand-in for ExifLibrary, the EXIF reader and writer 005's FrmCamera stamps its photos with,
// with the members it calls. The GPS and date tags of the EXIF standard are read from and written
// to the JPEG's own EXIF segment (APP1), as System.Drawing on Mono keeps no tags it is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExifLibrary
{
	public enum ExifTag
	{
		GPSLatitudeRef = 0x0001,
		GPSLatitude = 0x0002,
		GPSLongitudeRef = 0x0003,
		GPSLongitude = 0x0004,
		EXIFDateTimeOriginal = 0x9003
	}

	public enum GPSLatitudeRef
	{
		North = 'N',
		South = 'S'
	}

	public enum GPSLongitudeRef
	{
		East = 'E',
		West = 'W'
	}

	public static class MathEx
	{
		public struct UFraction32
		{
			public uint Numerator;
			public uint Denominator;

			public UFraction32(uint numerator, uint denominator)
			{
				Numerator = numerator;
				Denominator = denominator;
			}

			public double ToDouble()
			{
				return Denominator == 0 ? 0 : (double)Numerator / Denominator;
			}
		}
	}

	public abstract class ExifProperty
	{
		public ExifTag Tag;

		protected ExifProperty(ExifTag tag)
		{
			Tag = tag;
		}

		public abstract object Value { get; }

		internal abstract short Type { get; }

		internal abstract byte[] Bytes { get; }

		public override string ToString()
		{
			return Value.ToString();
		}
	}

	public class ExifAscii : ExifProperty
	{
		private string m_Value;

		public ExifAscii(ExifTag tag, string value) : base(tag)
		{
			m_Value = value;
		}

		public override object Value { get { return m_Value; } }

		internal override short Type { get { return 2; } }

		internal override byte[] Bytes { get { return Encoding.ASCII.GetBytes(m_Value + "\0"); } }
	}

	public class ExifEnumProperty<T> : ExifProperty
	{
		private T m_Value;

		public ExifEnumProperty(ExifTag tag, T value) : base(tag)
		{
			m_Value = value;
		}

		public override object Value { get { return m_Value; } }

		internal override short Type { get { return 2; } }

		internal override byte[] Bytes { get { return new byte[] { Convert.ToByte(m_Value), 0 }; } }
	}

	/// <summary>Degrees, minutes and seconds, each an unsigned fraction.</summary>
	public class GPSLatitudeLongitude : ExifProperty
	{
		private MathEx.UFraction32[] m_Value;

		public GPSLatitudeLongitude(ExifTag tag, MathEx.UFraction32[] value) : base(tag)
		{
			m_Value = value;
		}

		public override object Value { get { return m_Value; } }

		internal override short Type { get { return 5; } }

		internal override byte[] Bytes
		{
			get
			{
				byte[] b = new byte[24];
				for (int i = 0; i < 3; i++)
				{
					BitConverter.GetBytes(m_Value[i].Numerator).CopyTo(b, i * 8);
					BitConverter.GetBytes(m_Value[i].Denominator).CopyTo(b, i * 8 + 4);
				}
				return b;
			}
		}

		public override string ToString()
		{
			return string.Format("{0:F2}°{1:F2}'{2:F2}\"", m_Value[0].ToDouble(), m_Value[1].ToDouble(), m_Value[2].ToDouble());
		}
	}

	public class ExifPropertyCollection
	{
		private Dictionary<ExifTag, ExifProperty> m_Items = new Dictionary<ExifTag, ExifProperty>();

		public void Add(ExifProperty item)
		{
			m_Items[item.Tag] = item;
		}

		public ExifProperty this[ExifTag tag]
		{
			get { return m_Items[tag]; }
		}

		internal IEnumerable<ExifProperty> Items { get { return m_Items.Values; } }
	}

	public class ImageFile
	{
		private byte[] m_Data;

		public ExifPropertyCollection Properties = new ExifPropertyCollection();

		/// <summary>
		/// Only the five tags in ExifTag are kept; every other tag in the file is read past and
		/// dropped. The real ExifLibrary reads all the tags it finds.
		/// </summary>
		public static ImageFile FromFile(string filename)
		{
			ImageFile file = new ImageFile();
			file.m_Data = File.ReadAllBytes(filename);
			int start, length;
			if (FindExif(file.m_Data, out start, out length))
			{
				// TIFF header after "Exif\0\0": byte order, 42, offset of IFD0.
				int tiff = start + 10;
				bool little = file.m_Data[tiff] == (byte)'I';
				Func<int, int> u16 = o => little ? file.m_Data[o] | file.m_Data[o + 1] << 8 : file.m_Data[o] << 8 | file.m_Data[o + 1];
				Func<int, int> u32 = o => little ? u16(o) | u16(o + 2) << 16 : u16(o) << 16 | u16(o + 2);
				Queue<int> ifds = new Queue<int>();
				ifds.Enqueue(u32(tiff + 4));
				while (ifds.Count > 0)
				{
					int ifd = tiff + ifds.Dequeue();
					for (int n = u16(ifd), e = ifd + 2; n > 0; n--, e += 12)
					{
						int tag = u16(e), type = u16(e + 2), count = u32(e + 4);
						if (tag == 0x8769 || tag == 0x8825)
						{
							ifds.Enqueue(u32(e + 8));
							continue;
						}
						int size = count * (type == 5 ? 8 : 1);
						byte[] value = new byte[size];
						Array.Copy(file.m_Data, size > 4 ? tiff + u32(e + 8) : e + 8, value, 0, size);
						if (type == 5 && !little)
							for (int i = 0; i < size; i += 4)
								Array.Reverse(value, i, 4);
						ExifProperty p = Read(tag, value);
						if (p != null)
							file.Properties.Add(p);
					}
				}
			}
			return file;
		}

		/// <summary>The APP1 segment holding "Exif\0\0": its marker's offset and its whole length.</summary>
		private static bool FindExif(byte[] jpeg, out int start, out int length)
		{
			for (start = 2; start + 4 <= jpeg.Length && jpeg[start] == 0xFF && jpeg[start + 1] != 0xDA; start += length)
			{
				length = 2 + (jpeg[start + 2] << 8 | jpeg[start + 3]);
				if (jpeg[start + 1] == 0xE1 && Encoding.ASCII.GetString(jpeg, start + 4, 4) == "Exif")
					return true;
			}
			length = 0;
			return false;
		}

		private static ExifProperty Read(int tag, byte[] value)
		{
			switch ((ExifTag)tag)
			{
				case ExifTag.GPSLatitudeRef:
					return new ExifEnumProperty<GPSLatitudeRef>(ExifTag.GPSLatitudeRef, (GPSLatitudeRef)value[0]);
				case ExifTag.GPSLongitudeRef:
					return new ExifEnumProperty<GPSLongitudeRef>(ExifTag.GPSLongitudeRef, (GPSLongitudeRef)value[0]);
				case ExifTag.GPSLatitude:
				case ExifTag.GPSLongitude:
					MathEx.UFraction32[] v = new MathEx.UFraction32[3];
					for (int i = 0; i < 3; i++)
						v[i] = new MathEx.UFraction32(BitConverter.ToUInt32(value, i * 8), BitConverter.ToUInt32(value, i * 8 + 4));
					return new GPSLatitudeLongitude((ExifTag)tag, v);
				case ExifTag.EXIFDateTimeOriginal:
					return new ExifAscii(ExifTag.EXIFDateTimeOriginal, Encoding.ASCII.GetString(value).TrimEnd('\0'));
			}
			return null;
		}

		/// <summary>
		/// Writes the picture unchanged with its tags in an EXIF segment (APP1) after the start
		/// marker, in place of the one it had: IFD0 points to the EXIF IFD (the date) and the GPS IFD.
		/// </summary>
		public void Save(string filename)
		{
			// Only what is in Properties is written, into a new EXIF segment that replaces the
			// file's old one. Tags that FromFile skipped are therefore lost, whereas the real
			// library writes back the tags it read.
			List<ExifProperty> gps = new List<ExifProperty>(), exif = new List<ExifProperty>();
			foreach (ExifProperty p in Properties.Items)
				((int)p.Tag < 0x100 ? gps : exif).Add(p);
			gps.Sort((x, y) => x.Tag.CompareTo(y.Tag));
			MemoryStream tiff = new MemoryStream();
			BinaryWriter w = new BinaryWriter(tiff);
			w.Write(new byte[] { (byte)'I', (byte)'I', 42, 0 });
			w.Write(8);
			// IFD0: two pointers; then the EXIF IFD, the GPS IFD, and the values longer than 4 bytes.
			int exifIfd = 8 + 2 + 2 * 12 + 4, gpsIfd = exifIfd + 2 + exif.Count * 12 + 4;
			int data = gpsIfd + 2 + gps.Count * 12 + 4;
			List<byte> values = new List<byte>();
			w.Write((short)2);
			Entry(w, 0x8769, 4, 1, exifIfd);
			Entry(w, 0x8825, 4, 1, gpsIfd);
			w.Write(0);
			foreach (List<ExifProperty> ifd in new[] { exif, gps })
			{
				w.Write((short)ifd.Count);
				foreach (ExifProperty p in ifd)
				{
					byte[] b = p.Bytes;
					int count = p.Type == 5 ? b.Length / 8 : b.Length;
					if (b.Length <= 4)
					{
						w.Write((short)p.Tag);
						w.Write(p.Type);
						w.Write(count);
						w.Write(b);
						w.Write(new byte[4 - b.Length]);
					}
					else
					{
						Entry(w, (int)p.Tag, p.Type, count, data + values.Count);
						values.AddRange(b);
					}
				}
				w.Write(0);
			}
			w.Write(values.ToArray());
			byte[] body = tiff.ToArray();

			int start, length;
			if (!FindExif(m_Data, out start, out length))
			{
				start = 2;
				length = 0;
			}
			int size = 2 + 6 + body.Length;
			using (FileStream fs = new FileStream(filename, FileMode.Create))
			{
				fs.Write(m_Data, 0, start);
				fs.Write(new byte[] { 0xFF, 0xE1, (byte)(size >> 8), (byte)size, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0 }, 0, 10);
				fs.Write(body, 0, body.Length);
				fs.Write(m_Data, start + length, m_Data.Length - start - length);
			}
		}

		private static void Entry(BinaryWriter w, int tag, short type, int count, int offset)
		{
			w.Write((short)tag);
			w.Write(type);
			w.Write(count);
			w.Write(offset);
		}
	}
}
