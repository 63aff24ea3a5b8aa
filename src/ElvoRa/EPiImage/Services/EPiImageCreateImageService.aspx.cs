/*
 * Validates an image path sent by the editor. The imgpath value is URL-decoded and trimmed, must
 * end in .jpg, .jpeg, .gif or .png in any case, and must exist in the virtual path provider. The
 * response body is "OK", or "Error: " followed by a localized message for an empty parameter, an
 * unsupported type or a missing file.
 */
using System;
using System.Data;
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
	public partial class EPiImageCreateImageService : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			// Every branch below overwrites this value, so the default text is never written out.
			string res = "Error: Unspecified";
			string imgPath = Request["imgpath"];

			ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
			logger.Debug("Calling EPiImageCreateImageService.aspx - imgpath = " + imgPath);

			if (!string.IsNullOrEmpty(imgPath))
			{
				// Decoding happens before the extension and existence checks, so an encoded path
				// is tested in its decoded form.
				imgPath = HttpUtility.UrlDecode(imgPath);
				imgPath = imgPath.Trim();

				if (imgPath.ToLower().EndsWith(".jpg") || imgPath.ToLower().EndsWith(".jpeg") || imgPath.ToLower().EndsWith(".gif") || imgPath.ToLower().EndsWith(".png"))
				{
					if (HostingEnvironment.VirtualPathProvider.FileExists(imgPath))
					{
						res = "OK";
					}
					else
					{
						res = "Error: " + LocalizationService.Current.GetString("/epiimage/errorimagenotfound/");
					}
				}
				else
				{
					res = "Error: " + LocalizationService.Current.GetString("/epiimage/errorfiltypenotsupported/");
				}
			}
			else
			{
				res = "Error: " + LocalizationService.Current.GetString("/epiimage/erroremptyparameter/");
			}


			Response.Write(res);
			logger.Debug("EPiImageCreateImageService.aspx result: " + res);
		}
	}
}
