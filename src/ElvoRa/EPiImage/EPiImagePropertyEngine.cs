using EPiServer;
using EPiServer.Web;
using EPiServer.Core;


namespace ElvoRa.EPiImage
{
	public class EPiImagePropertyEngine
	{
		public static int ImageEditorPreviewMaxWidth = 400;
		public static int ImageEditorPreviewMaxHeight = 300;
		public static int ImageEditorThumbMaxWidth = 100;
		public static int ImageEditorThumbMaxHeight = 100;
		
		public static string ToMappedLink(string URL)
		{
			string mapped;
			if (!string.IsNullOrEmpty(URL) && EPiServer.Web.PermanentLinkMapStore.TryToPermanent(URL, out mapped))
				return mapped;
			else
				return URL;
		}

		public static string FromMappedLink(string URL)
		{
			string permanent;
			string strMapped = URL;
			if (EPiServer.Web.PermanentLinkMapStore.TryToMapped(strMapped, out permanent))
				return permanent;

			return strMapped;
		}
	}
}
