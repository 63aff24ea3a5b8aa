// Stands in for the CMS's application class, which registers the file store at start, and its page and user control base classes.
using System;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using EPiServer.Core;
using EPiServer.Web.Hosting;

namespace EPiServer
{
	public class Global : HttpApplication
	{
		protected void Application_Start(object sender, EventArgs e)
		{
			HostingEnvironment.RegisterVirtualPathProvider(new VirtualPathUnifiedProvider());
		}
	}

	public class PageBase : Page
	{
		private PageData _CurrentPage = new PageData();

		public PageData CurrentPage
		{
			get { return _CurrentPage; }
		}
	}

	public class UserControlBase : UserControl
	{
		public PageData CurrentPage
		{
			get { return ((PageBase)Page).CurrentPage; }
		}
	}
}
