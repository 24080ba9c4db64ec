// Stand-in for ExifLibrary, the EXIF reader and writer 005's FrmCamera stamps its photos with,
// with the members it calls. The tags are read and written as System.Drawing property items
// (the GPS and date tags of the EXIF standard); the full camera and EXIF job is issue 18's.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization;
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

		public static ImageFile FromFile(string filename)
		{
			ImageFile file = new ImageFile();
			file.m_Data = File.ReadAllBytes(filename);
			using (Image img = Image.FromStream(new MemoryStream(file.m_Data)))
			{
				foreach (PropertyItem item in img.PropertyItems)
				{
					ExifProperty p = Read(item);
					if (p != null)
						file.Properties.Add(p);
				}
			}
			return file;
		}

		private static ExifProperty Read(PropertyItem item)
		{
			switch ((ExifTag)item.Id)
			{
				case ExifTag.GPSLatitudeRef:
					return new ExifEnumProperty<GPSLatitudeRef>(ExifTag.GPSLatitudeRef, (GPSLatitudeRef)item.Value[0]);
				case ExifTag.GPSLongitudeRef:
					return new ExifEnumProperty<GPSLongitudeRef>(ExifTag.GPSLongitudeRef, (GPSLongitudeRef)item.Value[0]);
				case ExifTag.GPSLatitude:
				case ExifTag.GPSLongitude:
					MathEx.UFraction32[] v = new MathEx.UFraction32[3];
					for (int i = 0; i < 3; i++)
						v[i] = new MathEx.UFraction32(BitConverter.ToUInt32(item.Value, i * 8), BitConverter.ToUInt32(item.Value, i * 8 + 4));
					return new GPSLatitudeLongitude((ExifTag)item.Id, v);
				case ExifTag.EXIFDateTimeOriginal:
					return new ExifAscii(ExifTag.EXIFDateTimeOriginal, Encoding.ASCII.GetString(item.Value).TrimEnd('\0'));
			}
			return null;
		}

		public void Save(string filename)
		{
			using (Image img = Image.FromStream(new MemoryStream(m_Data)))
			{
				foreach (ExifProperty p in Properties.Items)
				{
					PropertyItem item = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));
					item.Id = (int)p.Tag;
					item.Type = p.Type;
					item.Value = p.Bytes;
					item.Len = item.Value.Length;
					img.SetPropertyItem(item);
				}
				img.Save(filename, ImageFormat.Jpeg);
			}
		}
	}
}
