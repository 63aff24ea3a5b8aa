// Stands in for the CMS's file store: the virtual folder /Global/ on the folder on disk named in Settings.GlobalFolder.
using System;
using System.Collections;
using System.IO;
using System.Web.Hosting;
using EPiServer.Configuration;

namespace EPiServer.Web.Hosting
{
	public class VirtualPathUnifiedProvider : VirtualPathProvider
	{
		private const string Root = "/Global/";

		private static string MapPath(string virtualPath)
		{
			return virtualPath.StartsWith(Root, StringComparison.OrdinalIgnoreCase) ? Path.Combine(Settings.GlobalFolder, virtualPath.Substring(Root.Length)) : null;
		}

		public override bool FileExists(string virtualPath)
		{
			string path = MapPath(virtualPath);
			return path == null ? Previous.FileExists(virtualPath) : File.Exists(path);
		}

		public override VirtualFile GetFile(string virtualPath)
		{
			string path = MapPath(virtualPath);
			return path == null ? Previous.GetFile(virtualPath) : new UnifiedFile(virtualPath, path);
		}

		public override VirtualDirectory GetDirectory(string virtualDir)
		{
			string path = MapPath(virtualDir);
			return path == null ? Previous.GetDirectory(virtualDir) : new UnifiedDirectory(virtualDir, path);
		}
	}

	public class UnifiedDirectory : VirtualDirectory
	{
		private string _Path;
		private bool _BypassAccessCheck;

		public UnifiedDirectory(string virtualPath, string path) : base(virtualPath)
		{
			_Path = path;
		}

		/// <summary>
		/// This stub only stores the value and never checks access. The CMS's UnifiedDirectory
		/// skips its access checks on file operations when this is true.
		/// </summary>
		public bool BypassAccessCheck
		{
			get { return _BypassAccessCheck; }
			set { _BypassAccessCheck = value; }
		}

		public override IEnumerable Children
		{
			get
			{
				ArrayList children = new ArrayList();
				if (Directory.Exists(_Path))
				{
					foreach (string path in Directory.GetDirectories(_Path))
						children.Add(new UnifiedDirectory(VirtualPath + Path.GetFileName(path) + "/", path));
					foreach (string path in Directory.GetFiles(_Path))
						children.Add(new UnifiedFile(VirtualPath + Path.GetFileName(path), path));
				}
				return children;
			}
		}

		public override IEnumerable Directories
		{
			get { return Select(true); }
		}

		public override IEnumerable Files
		{
			get { return Select(false); }
		}

		private ArrayList Select(bool directories)
		{
			ArrayList selected = new ArrayList();
			foreach (VirtualFileBase child in Children)
			{
				if (child.IsDirectory == directories) selected.Add(child);
			}
			return selected;
		}

		public Stream CreateFile(string name)
		{
			Directory.CreateDirectory(_Path);
			return File.Create(Path.Combine(_Path, name));
		}
	}

	public class UnifiedFile : VirtualFile
	{
		private string _Path;

		public UnifiedFile(string virtualPath, string path) : base(virtualPath)
		{
			_Path = path;
		}

		public DateTime Changed
		{
			get { return File.GetLastWriteTime(_Path); }
		}

		public void Delete()
		{
			File.Delete(_Path);
		}

		public override Stream Open()
		{
			return File.OpenRead(_Path);
		}
	}
}
