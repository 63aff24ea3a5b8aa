/*
 * Scheduled job that deletes cached scaled images older than the configured number of days, then
 * evicts EPiImage entries from the ASP.NET runtime cache. It takes the cache folder from
 * configuration and walks only that folder's immediate subfolders, so files lying directly in the
 * root folder are not examined. It returns a summary string as the job result.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Hosting;
using EPiServer.PlugIn;
using EPiServer;
using EPiServer.Web.Hosting;
using ElvoRa.EPiImage.Code;
using System.Web.Caching;
using System.Collections;
using EPiServer.Web;

namespace ElvoRa.EPiImage.Jobs
{
	[ScheduledPlugIn(DisplayName = "EPiImage Cleanup", Description = "This job cleans up old files from the resize cache")]
	public class EPiImageCacheCleanupJob
	{
		private static string cachePrefix = "EPiImageCache#";
		public static string Execute()
		{
			int iterated = 0;
			int deleted = 0;
			int deleteFilesOlderThan = new EPiImageEngine().GetConfig().CleanUpJobDeleteFilesOlderThan;
			string vpp = new EPiImageEngine().GetConfig().ScaledImageCacheVPPPath;

			UnifiedDirectory dir = HostingEnvironment.VirtualPathProvider.GetDirectory(vpp) as UnifiedDirectory;
			// If the path does not resolve to a UnifiedDirectory, file deletion is skipped, but
			// the cache is still cleared.
			if (dir != null)
			{
				// Bypassing access checks on the root folder and on each subfolder lets the job
				// list and delete files regardless of the current principal's rights.
				dir.BypassAccessCheck = true;

				foreach (UnifiedDirectory subDir in dir.Directories)
				{
					subDir.BypassAccessCheck = true;
					foreach (UnifiedFile file in subDir.Files)
					{
						iterated++;
						// With the default of 7 days, a file last changed 8 days ago is deleted
						// and one changed 6 days ago is kept.
						if (file.Changed < DateTime.Now.AddDays(-deleteFilesOlderThan))
						{
							file.Delete();
							deleted++;
						}
					}
				}
			}

			// Clear cache
			IDictionaryEnumerator enumerator = HttpRuntime.Cache.GetEnumerator();
			while (enumerator.MoveNext())
			{
				// Every runtime cache key starting with "EPiImageCache#" is removed, whatever the
				// age of the file behind it.
				if (enumerator.Key.ToString().StartsWith(cachePrefix))
				{
					HttpRuntime.Cache.Remove(enumerator.Key.ToString());
				}
			}

			return "Checked " + iterated + " cached files, cleaned up " + deleted + " old files";
		}
	}
}
