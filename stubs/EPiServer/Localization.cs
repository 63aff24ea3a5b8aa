// Stands in for the CMS's language service: the texts in the XML files under lang/.
using System.IO;
using System.Web.Hosting;
using System.Xml;

namespace EPiServer.Framework.Localization
{
	public class LocalizationService
	{
		private static LocalizationService _Current = new LocalizationService();

		public static LocalizationService Current
		{
			get { return _Current; }
		}

		public string GetString(string resourceKey)
		{
			foreach (string file in Directory.GetFiles(HostingEnvironment.MapPath("~/lang"), "*.xml"))
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(file);
				XmlNode node = doc.SelectSingleNode("/languages/language" + resourceKey.TrimEnd('/'));
				if (node != null) return node.InnerText;
			}
			return resourceKey;
		}
	}
}
