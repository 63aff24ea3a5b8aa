/*
 * Turns an imgpath value into slide entries for the gallery editor. A path ending in '/' is
 * treated as a folder and expanded to its files; any other path names a single file. Each .jpg,
 * .jpeg, .gif or .png path that exists yields "OK:<new GUID>|<path>", a missing one yields a
 * localized error, and other extensions are silently dropped. The entries are joined with ';' to
 * form the response.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EPiServer.Core;
using ElvoRa.EPiImage.Code;
using log4net;
using EPiServer.Framework.Localization;
using System.Web.Hosting;
using EPiServer.Web.Hosting;
using System.Reflection;


namespace ElvoRa.EPiImage.Services
{
	public partial class EPiImageGalleryCreateSlideService : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			// Holds one result string per entry, in processing order.
			ArrayList processedFiles = new ArrayList();
			string imgPaths = Request["imgpath"];

			ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
			logger.Error("Calling EPiImageGalleryCreateSlideService.aspx - imgpath = " + imgPaths);

			if (!string.IsNullOrEmpty(imgPaths))
			{
				imgPaths = imgPaths.Trim();

				ArrayList selectedFilesOrDir = new ArrayList();

				if (imgPaths.EndsWith("/"))
				{
					var dir = HostingEnvironment.VirtualPathProvider.GetDirectory(imgPaths);
					// The foreach casts each file to UnifiedFile, so the folder must come from
					// EPiServer's unified file system.
					foreach (UnifiedFile fileFromDir in dir.Files)
					{
						selectedFilesOrDir.Add(fileFromDir.VirtualPath);
					}
				}
				else
				{
					selectedFilesOrDir.Add(imgPaths);
				}
				foreach (string imgPath in selectedFilesOrDir)
				{
					if (imgPath.ToLower().EndsWith(".jpg") || imgPath.ToLower().EndsWith(".jpeg") || imgPath.ToLower().EndsWith(".gif") || imgPath.ToLower().EndsWith(".png"))
					{
						// Only the existence check uses the decoded path; the raw path is what
						// goes into the OK entry.
						if (HostingEnvironment.VirtualPathProvider.FileExists(HttpUtility.UrlDecode(imgPath)))
						{
							// The new GUID becomes the slide ID, so it stays distinct even when
							// the same file is added twice.
							processedFiles.Add("OK:" + Guid.NewGuid().ToString() + "|" + imgPath);
						}
						else
						{
							processedFiles.Add("Error: " + LocalizationService.Current.GetString("/epiimage/errorimagenotfound/"));
						}
					}
				}

			}

			// An empty imgpath, an empty folder, or a folder with no supported images all end up
			// here, so the caller always receives at least one entry.
			if (processedFiles.Count == 0)
				processedFiles.Add("Error: " + LocalizationService.Current.GetString("/epiimage/errorimagenotfound/"));

			// Two images give "OK:g1|/a.jpg;OK:g2|/b.png", where g1 and g2 are the generated
			// GUIDs.
			string res = String.Join(";", (string[])processedFiles.ToArray(typeof(string)));
			Response.Write(res);
			logger.Debug("EPiImageCreateImageService.aspx result: " + res);
		}
	}
}
