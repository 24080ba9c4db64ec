using System;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace QUADATIA.ImageReadCE
{
	/// <summary>
	/// 背景栅格（*.ZMP）读取：按当前视图范围取出屏幕大小的背景图像。
	/// A .ZMP here is a picture that System.Drawing reads (PNG, JPEG, BMP), placed on the map by a
	/// world file beside it with the extension .zmw: six lines, the pixel size eastward, two
	/// rotation terms (0), the pixel size northward (negative), and the east and north of the
	/// upper-left pixel's centre. As on the map, X is north and Y is east, in the units of the
	/// map box the work screen hands in (latitude and longitude in radians).
	/// </summary>
	public class ZMPRead : IDisposable
	{
		private string m_path;
		private Bitmap m_image;
		private bool m_hasMark;
		private double m_xmin, m_ymin, m_xmax, m_ymax;

		public ZMPRead(string path, int level)
		{
			m_path = path;
		}

		/// <summary>
		/// Whether the picture can be read.
		/// </summary>
		public bool JudgeFile()
		{
			try
			{
				if (m_image == null)
				{
					using (FileStream fs = File.OpenRead(m_path))
					{
						m_image = new Bitmap(Image.FromStream(fs));
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Whether the picture is placed on the map (its world file is there and readable).
		/// </summary>
		public bool GetMark()
		{
			try
			{
				string[] w = File.ReadAllLines(Path.ChangeExtension(m_path, ".zmw"));
				double pe = double.Parse(w[0], CultureInfo.InvariantCulture);
				double pn = double.Parse(w[3], CultureInfo.InvariantCulture);
				double east = double.Parse(w[4], CultureInfo.InvariantCulture);
				double north = double.Parse(w[5], CultureInfo.InvariantCulture);
				m_ymin = east - pe / 2;
				m_xmax = north - pn / 2;
				m_ymax = m_ymin + pe * m_image.Width;
				m_xmin = m_xmax + pn * m_image.Height;
				m_hasMark = true;
			}
			catch (Exception)
			{
				m_hasMark = false;
			}
			return m_hasMark;
		}

		public void GetImageXYSize(ref double ymin, ref double xmax, ref double ymax, ref double xmin)
		{
			ymin = m_ymin;
			xmax = m_xmax;
			ymax = m_ymax;
			xmin = m_xmin;
		}

		/// <summary>
		/// The whole picture at width × height.
		/// </summary>
		public Image GetFullImage(int width, int height)
		{
			return GetImage(width, height, m_xmin, m_ymin, m_xmax, m_ymax, true);
		}

		/// <summary>
		/// A width × height image of the map box, with the part of the picture that lies in it;
		/// null when the picture is not placed or lies outside the box. The box fills the image
		/// whatever its proportions, as the screen does.
		/// </summary>
		public Image GetImage(int width, int height, double xmin, double ymin, double xmax, double ymax, bool screenSize)
		{
			if (!m_hasMark || xmax <= xmin || ymax <= ymin || m_xmin >= xmax || m_xmax <= xmin || m_ymin >= ymax || m_ymax <= ymin)
			{
				return null;
			}
			double sx = width / (ymax - ymin);
			double sy = height / (xmax - xmin);
			Bitmap bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				g.DrawImage(m_image, new RectangleF((float)((m_ymin - ymin) * sx), (float)((xmax - m_xmax) * sy),
					(float)((m_ymax - m_ymin) * sx), (float)((m_xmax - m_xmin) * sy)));
			}
			return bmp;
		}

		public void Dispose()
		{
			if (m_image != null)
			{
				m_image.Dispose();
				m_image = null;
			}
		}
	}
}
