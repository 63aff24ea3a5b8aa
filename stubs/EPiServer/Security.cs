// Stands in for the CMS's access checks and sign-in page: edit access is the site's authorization rule for ~/EPiServer/Edit/.
using System.Web;
using System.Web.Security;

namespace EPiServer.Security
{
	public class PrincipalInfo
	{
		public static bool HasEditAccess
		{
			get { return UrlAuthorizationModule.CheckUrlAccessForPrincipal("~/EPiServer/Edit/", HttpContext.Current.User, "GET"); }
		}
	}

	public class LoginHandler : IHttpHandler
	{
		public bool IsReusable
		{
			get { return true; }
		}

		public void ProcessRequest(HttpContext context)
		{
			string user = context.Request.Form["user"];
			if (FormsAuthentication.Authenticate(user, context.Request.Form["password"]))
				FormsAuthentication.RedirectFromLoginPage(user, false);
			else
				context.Response.Write("<form method=\"post\">User <input name=\"user\" /> Password <input name=\"password\" type=\"password\" /> <input type=\"submit\" /></form>");
		}
	}
}
