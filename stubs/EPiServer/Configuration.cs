// Stands in for the CMS's settings: the folder on disk behind /Global/, from the appSetting globalFolder.
using System.Configuration;
using System.IO;
using System.Web.Hosting;

namespace EPiServer.Configuration
{
	public class Settings
	{
		public static string GlobalFolder
		{
			get { return Path.Combine(HostingEnvironment.ApplicationPhysicalPath, ConfigurationManager.AppSettings["globalFolder"]); }
		}
	}
}
