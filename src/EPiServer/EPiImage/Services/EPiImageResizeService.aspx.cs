/*
 * Serves image resize requests from editors. It reads the source URL, size and transformation from
 * the query string, asks EPiImageEngine for a resized copy, and redirects the browser to the URL
 * the engine returns. Users without edit access get the plain text "error", and that failure is
 * logged. Requests with no url parameter also get "error".
 */
using System;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ElvoRa.EPiImage;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using EPiServer.Configuration;
using EPiServer.Security;
using ElvoRa.EPiImage.Code;
using log4net;
using System.Reflection;



namespace EPiServer.EPiImage.Services
{
	public partial class EPiImageResizeService : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			if (PrincipalInfo.HasEditAccess)
			{

				string url = Request.QueryString["url"];
				string transformation = Request.QueryString["t"];
				string width = Request.QueryString["w"];
				string height = Request.QueryString["h"];

				if (!string.IsNullOrEmpty(url))
				{
					int wd, hg;

					// If either dimension is missing or is not an integer, both fall back to 100,
					// so w=300 with no h gives a 100x100 request rather than 300x100.
					if (!int.TryParse(width, out wd) || !int.TryParse(height, out hg)) wd = hg = 100;

					// ScaleToFit is used when t is missing or unrecognized. The comparison goes
					// through ToLower, so t=Stretch matches as well as t=stretch.
					EPiImageEngine.Transformation trans = EPiImageEngine.Transformation.ScaleToFit;
					if (!string.IsNullOrEmpty(transformation))
					{
						if (transformation.ToLower() == "scaletofill") trans = EPiImageEngine.Transformation.ScaleToFill;
						else if (transformation.ToLower() == "stretch") trans = EPiImageEngine.Transformation.Stretch;
					}

					// Rotation is fixed to NoRotation; this service offers no way to request a
					// rotation.
					string URLnew = new EPiImageEngine().ResizeImage(wd, hg, trans, EPiImageEngine.Rotation.NoRotation, url);

					Response.Redirect(URLnew);
				}
				else
				{
					Response.Write("error");
				}
			}
			else
			{
				ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
				logger.Error("Error in EPiImageResizeService.aspx: User does not have EPiServer Edit Access.");
				Response.Write("error");
			}
		}
	}
}
