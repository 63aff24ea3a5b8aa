/*
 * Holds static size limits for image editor previews and thumbnails. It also converts URLs between
 * their ordinary and permanent-link forms through EPiServer's PermanentLinkMapStore.
 */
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
		
		/// <summary>
		/// Null or empty URLs, and URLs with no permanent mapping, are returned unchanged.
		/// </summary>
		public static string ToMappedLink(string URL)
		{
			string permanent;
			if (!string.IsNullOrEmpty(URL) && EPiServer.Web.PermanentLinkMapStore.TryToPermanent(URL, out permanent))
				return permanent;
			else
				return URL;
		}

		/// <summary>
		/// Unlike ToMappedLink, this method passes the URL to the store without an empty check.
		/// URLs that cannot be mapped come back unchanged.
		/// </summary>
		public static string FromMappedLink(string URL)
		{
			string mapped;
			if (EPiServer.Web.PermanentLinkMapStore.TryToMapped(URL, out mapped))
				return mapped;

			return URL;
		}
	}
}
