// Stands in for the CMS's permanent link map: gives each URL a link with an id of its own, and turns such a link back.
using System;
using System.Collections.Generic;

namespace EPiServer.Web
{
	public class PermanentLinkMapStore
	{
		private static Dictionary<string, string> _Permanent = new Dictionary<string, string>();
		private static Dictionary<string, string> _Mapped = new Dictionary<string, string>();

		public static bool TryToPermanent(string url, out string permanent)
		{
			lock (_Permanent)
			{
				if (!_Permanent.TryGetValue(url, out permanent))
				{
					permanent = "~/link/" + Guid.NewGuid().ToString("N") + ".aspx";
					_Permanent[url] = permanent;
					_Mapped[permanent] = url;
				}
			}
			return true;
		}

		public static bool TryToMapped(string permanent, out string url)
		{
			lock (_Permanent)
				return _Mapped.TryGetValue(permanent, out url);
		}
	}
}
