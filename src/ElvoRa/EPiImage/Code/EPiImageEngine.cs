/*
 * Scales an image from the virtual file store into a copy of a requested size, writes it under the
 * configured cache path in a folder named by size and transformation, and returns the copy's
 * virtual path. The ASP.NET runtime cache maps size, transformation, rotation and source URL to
 * that path. A repeat call therefore returns without opening the source, and only a miss decodes,
 * scales and writes the file. Settings come from the epiImage section, or from defaults when that
 * section is absent.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Web.Hosting;
using EPiServer.EPiImage.Code;
using EPiServer.Web.Hosting;

namespace ElvoRa.EPiImage.Code
{
	public class EPiImageEngine
	{
		public enum Transformation { ScaleToFit, ScaleToFill, Stretch };
		public enum Rotation { NoRotation };

		private static string cachePrefix = "EPiImageCache#";

		public EPiImageConfiguration GetConfig()
		{
			return (ConfigurationManager.GetSection("epiImage") as EPiImageConfiguration) ?? new EPiImageConfiguration();
		}

		public string ResizeImage(int width, int height, Transformation transformation, Rotation rotation, string url)
		{
			string key = cachePrefix + width + "x" + height + transformation + rotation + "#" + url;
			string cached = HttpRuntime.Cache[key] as string;
			if (cached != null) return cached;

			EPiImageConfiguration config = GetConfig();
			string folder = config.ScaledImageCacheVPPPath + width + "x" + height + transformation + "/";
			// The MD5 hex of the URL plus its extension fixes the name for each source URL, so a
			// repeat request for the same size overwrites the same file.
			string name = BitConverter.ToString(MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(url))).Replace("-", "") + Path.GetExtension(url);

			using (Stream input = HostingEnvironment.VirtualPathProvider.GetFile(url).Open())
			using (Image original = Image.FromStream(input))
			{
				Rectangle source = new Rectangle(0, 0, original.Width, original.Height);
				double widthRatio = (double)width / original.Width, heightRatio = (double)height / original.Height;
				// Example, 400x200 into 120x80 gives ratios 0.3 and 0.4. ScaleToFill takes 0.4 and
				// crops the source to 300x200 at X 50. ScaleToFit takes 0.3 and shrinks the target
				// to 120x60. Stretch draws the whole source into 120x80.
				double ratio = transformation == Transformation.ScaleToFill ? Math.Max(widthRatio, heightRatio) : Math.Min(widthRatio, heightRatio);
				if (transformation == Transformation.ScaleToFill)
				{
					source.Width = (int)Math.Round(width / ratio);
					source.Height = (int)Math.Round(height / ratio);
					source.X = (original.Width - source.Width) / 2;
					source.Y = (original.Height - source.Height) / 2;
				}
				else if (transformation == Transformation.ScaleToFit)
				{
					// Max keeps a very thin source from rounding to a zero side, which Bitmap
					// rejects.
					width = Math.Max(1, (int)Math.Round(original.Width * ratio));
					height = Math.Max(1, (int)Math.Round(original.Height * ratio));
				}

				using (Bitmap scaled = new Bitmap(width, height))
				{
					using (Graphics graphics = Graphics.FromImage(scaled))
					{
						graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
						graphics.DrawImage(original, new Rectangle(0, 0, width, height), source, GraphicsUnit.Pixel);
					}

					UnifiedDirectory dir = (UnifiedDirectory)HostingEnvironment.VirtualPathProvider.GetDirectory(folder);
					using (Stream output = dir.CreateFile(name))
					{
						if (original.RawFormat.Equals(ImageFormat.Jpeg))
						{
							EncoderParameters parameters = new EncoderParameters(1);
							parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)config.JpegQuality);
							scaled.Save(output, Array.Find(ImageCodecInfo.GetImageEncoders(), codec => codec.FormatID == ImageFormat.Jpeg.Guid), parameters);
						}
						else
						{
							scaled.Save(output, original.RawFormat);
						}
					}
				}
			}

			// The path is cached only after the copy is written, so a failure leaves no cache
			// entry.
			HttpRuntime.Cache.Insert(key, folder + name);
			return folder + name;
		}
	}
}
