// Stand-in for OpenNETCF.Drawing.Imaging, the Windows CE imaging library (IImagingFactory) that
// 005's FrmCamera decodes its photos with, with the members it calls. The decoding is done by
// System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace OpenNETCF.Drawing.Imaging
{
	public enum InterpolationHint
	{
		InterpolationHintDefault,
		InterpolationHintNearestNeighbor,
		InterpolationHintBilinear,
		InterpolationHintAveraging,
		InterpolationHintBicubic
	}

	public struct ImageInfo
	{
		public uint Width;
		public uint Height;
	}

	/// <summary>A stream handed to the factory (the COM IStream over a file stream).</summary>
	public class StreamOnFile
	{
		internal Stream m_Stream;

		public StreamOnFile(Stream stream)
		{
			m_Stream = stream;
		}
	}

	public interface IImage
	{
		uint GetImageInfo(out ImageInfo info);
	}

	public interface IBitmapImage
	{
	}

	internal class GdiImage : IImage, IBitmapImage
	{
		internal Bitmap m_Bitmap;

		public uint GetImageInfo(out ImageInfo info)
		{
			info.Width = (uint)m_Bitmap.Width;
			info.Height = (uint)m_Bitmap.Height;
			return 0;
		}
	}

	public class ImagingFactory
	{
		public uint CreateImageFromStream(StreamOnFile stream, out IImage image)
		{
			// A copy is kept, so the caller may close its stream once decoding is done.
			using (Image img = Image.FromStream(stream.m_Stream))
			{
				image = new GdiImage { m_Bitmap = new Bitmap(img) };
			}
			return 0;
		}

		public uint CreateBitmapFromImage(IImage image, uint width, uint height, System.Drawing.Imaging.PixelFormat format, InterpolationHint hint, out IBitmapImage bitmap)
		{
			Bitmap src = ((GdiImage)image).m_Bitmap;
			Bitmap dst = new Bitmap((int)width, (int)height, format);
			using (Graphics g = Graphics.FromImage(dst))
			{
				if (hint == InterpolationHint.InterpolationHintNearestNeighbor)
					g.InterpolationMode = InterpolationMode.NearestNeighbor;
				g.DrawImage(src, new Rectangle(0, 0, dst.Width, dst.Height));
			}
			bitmap = new GdiImage { m_Bitmap = dst };
			return 0;
		}
	}

	public static class ImageUtils
	{
		public static Bitmap IBitmapImageToBitmap(IBitmapImage image)
		{
			return ((GdiImage)image).m_Bitmap;
		}
	}
}
