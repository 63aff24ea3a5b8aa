// Stands in for the CMS's scheduled jobs: the ScheduledPlugIn attribute, and a page that lists the jobs and runs one.
using System;
using System.Reflection;
using System.Web;
using System.Web.Compilation;

namespace EPiServer.PlugIn
{
	public class ScheduledPlugInAttribute : Attribute
	{
		private string _DisplayName;
		private string _Description;

		public string DisplayName
		{
			get { return _DisplayName; }
			set { _DisplayName = value; }
		}

		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}
	}

	public class ScheduledJobsHandler : IHttpHandler
	{
		public bool IsReusable
		{
			get { return true; }
		}

		/// <summary>
		/// Runs the job named by the run query value inside this request by calling its static
		/// Execute method, unlike the CMS, whose scheduler runs the jobs.
		/// </summary>
		public void ProcessRequest(HttpContext context)
		{
			foreach (Assembly assembly in BuildManager.GetReferencedAssemblies())
			{
				if (assembly.GlobalAssemblyCache) continue;
				foreach (Type type in assembly.GetTypes())
				{
					ScheduledPlugInAttribute job = (ScheduledPlugInAttribute)Attribute.GetCustomAttribute(type, typeof(ScheduledPlugInAttribute));
					if (job == null) continue;
					context.Response.Write("<p><a href=\"?run=" + HttpUtility.UrlEncode(type.FullName) + "\">" + job.DisplayName + "</a> " + job.Description + "</p>");
					if (type.FullName == context.Request["run"])
						context.Response.Write("<p>" + type.GetMethod("Execute").Invoke(null, null) + "</p>");
				}
			}
		}
	}
}
