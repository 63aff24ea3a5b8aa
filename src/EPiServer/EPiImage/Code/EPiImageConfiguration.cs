/*
 * Exposes three optional settings from a .NET configuration section: the virtual path where scaled
 * images are cached, the age limit used by cache cleanup, and the JPEG quality. Each property
 * reads and writes the section's attribute store and falls back to its declared default when the
 * attribute is absent.
 */
using System.Configuration;

namespace EPiServer.EPiImage.Code
{
	public class EPiImageConfiguration : ConfigurationSection
	{
		[ConfigurationProperty("scaledImageCacheVPPPath", DefaultValue = "/Global/Scaled/", IsRequired = false)]
		public string ScaledImageCacheVPPPath
		{
			get { return (string)base["scaledImageCacheVPPPath"]; }
			set { base["scaledImageCacheVPPPath"] = value; }
		}


		/// <summary>
		/// Number of days. The cleanup job deletes cached files whose change time is earlier than
		/// now minus this value.
		/// </summary>
		[ConfigurationProperty("cleanUpJobDeleteFilesOlderThan", DefaultValue = 7, IsRequired = false)]
		public int CleanUpJobDeleteFilesOlderThan
		{
			get { return (int)base["cleanUpJobDeleteFilesOlderThan"]; }
			set { base["cleanUpJobDeleteFilesOlderThan"] = value; }
		}

		[ConfigurationProperty("jpegQuality", DefaultValue = 80, IsRequired = false)]
		public int JpegQuality
		{
			get { return (int)base["jpegQuality"]; }
			set { base["jpegQuality"] = value; }
		}

	}

}
