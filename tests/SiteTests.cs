/*
 * Starts the web site in its own process on a free loopback port, with sample images written into
 * the site's Global folder, and checks its services, gallery page and cleanup job over HTTP. Every
 * test in SiteTests shares one Site instance as a class fixture, so files and cached copies carry
 * over between tests. Disposing stops the server, removes the Tests folder and deletes only the
 * gallery photos the fixture created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class Site : IDisposable
{
	/// <summary>
	/// Climbs four folders from the build output to the site's App_Data/Global, so it depends on
	/// that output depth.
	/// </summary>
	public static readonly string Global = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../src/App_Data/Global/"));
	public readonly HttpClient Visitor;
	private Process _Server;
	private List<string> _Created = new List<string>();

	public Site()
	{
		Directory.CreateDirectory(Global + "Tests");
		Directory.CreateDirectory(Global + "Gallery");
		File.WriteAllText(Global + "Tests/note.txt", "text");
		// a.jpg is 400x200, with a red band over its left tenth (40 pixels) and blue elsewhere,
		// which the resize checks rely on.
		Image("Tests/a.jpg", 400, 200);
		Image("Tests/b.png", 50, 50);
		foreach (string photo in new string[] { "Gallery/photo1.jpg", "Gallery/photo2.jpg" })
		{
			// Existing gallery photos are kept. Only photos written here are recorded for
			// deletion.
			if (!File.Exists(Global + photo)) _Created.Add(Image(photo, 300, 300));
		}

		// Port 0 lets the system pick a free port, which is released at once for the server to
		// bind.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		// start.sh sits three folders above Global, at the repository root, and takes the port as
		// its argument.
		_Server = Process.Start(new ProcessStartInfo("bash", Global + "../../../start.sh " + port) { UseShellExecute = false });
		Visitor = Client("http://127.0.0.1:" + port);
		// Polls the sign-in handler every 500 ms, up to 120 times (about a minute). ContinueWith
		// turns a refused connection into false instead of an exception, and the loop goes on even
		// if the site never answers.
		for (int i = 0; i < 120 && !Visitor.GetAsync("/Login.axd").ContinueWith(t => t.Status == TaskStatus.RanToCompletion && t.Result.IsSuccessStatusCode).Result; i++)
			Thread.Sleep(500);
	}

	private static string Image(string name, int width, int height)
	{
		using (Bitmap bitmap = new Bitmap(width, height))
		using (Graphics graphics = Graphics.FromImage(bitmap))
		{
			graphics.Clear(Color.Blue);
			graphics.FillRectangle(Brushes.Red, 0, 0, width / 10, height);
			bitmap.Save(Global + name, name.EndsWith(".png") ? System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Jpeg);
		}
		return Global + name;
	}

	public static HttpClient Client(string url)
	{
		// Redirects are not followed, so callers can read the Location header that the resize
		// service and sign-in answer with.
		return new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(url) };
	}

	public void Dispose()
	{
		Process.Start("kill", _Server.Id.ToString()).WaitForExit();
		_Server.WaitForExit();
		Directory.Delete(Global + "Tests", true);
		_Created.ForEach(File.Delete);
	}
}

public class SiteTests : IClassFixture<Site>
{
	private HttpClient _Visitor;
	private HttpClient _Editor;

	public SiteTests(Site site)
	{
		_Visitor = site.Visitor;
		_Editor = Site.Client(site.Visitor.BaseAddress.ToString());
		// The handler's default cookie container keeps the sign-in cookie from this answer for
		// later editor requests.
		_Editor.PostAsync("/Login.axd", new FormUrlEncodedContent(new Dictionary<string, string> { { "user", "editor" }, { "password", "editor" } })).Wait();
	}

	private string Get(string path)
	{
		return _Visitor.GetStringAsync(path).Result;
	}

	private string Copy(string query)
	{
		// Returns the redirect target, which is the scaled copy's virtual path, without fetching
		// it.
		return _Editor.GetAsync("/EPiServer/EPiImage/Services/EPiImageResizeService.aspx?" + query).Result.Headers.Location.OriginalString;
	}

	private Bitmap Resize(string query)
	{
		// The copy itself is fetched without signing in.
		return new Bitmap(_Visitor.GetStreamAsync(Copy("url=/Global/Tests/a.jpg&" + query)).Result);
	}

	[Fact]
	public void CreateImageServiceAnswersOkOrTheLanguageFileText()
	{
		const string service = "/ElvoRa/EPiImage/Services/EPiImageCreateImageService.aspx?imgpath=";
		Assert.Equal("OK", Get(service + "/Global/Tests/a.jpg"));
		Assert.Equal("Error: The image was not found.", Get(service + "/Global/Tests/none.png"));
		Assert.Equal("Error: The file type is not supported.", Get(service + "/Global/Tests/note.txt"));
		Assert.Equal("Error: No image path was given.", Get(service));
	}

	[Fact]
	public void SlideServiceAnswersOneSlideForEachImage()
	{
		const string service = "/ElvoRa/EPiImage/Services/EPiImageGalleryCreateSlideService.aspx?imgpath=/Global/";
		const string slide = "OK:[0-9a-f-]{36}\\|/Global/Tests/";
		Assert.Matches("^" + slide + "a.jpg$", Get(service + "Tests/a.jpg"));
		Assert.Matches("^" + slide + "(a.jpg|b.png);" + slide + "(a.jpg|b.png)$", Get(service + "Tests/"));
		Assert.Equal("Error: The image was not found.", Get(service + "None/"));
	}

	[Fact]
	public void ResizeServiceGivesEditorsTheScaledCopy()
	{
		// Without signing in, the service answers with the text "error" instead of redirecting.
		Assert.Equal("error", Get("/EPiServer/EPiImage/Services/EPiImageResizeService.aspx?url=/Global/Tests/a.jpg"));
		// With no size given, the 400x200 source comes back at 100x50.
		Assert.Equal(new Size(100, 50), Resize("").Size);
		// ScaleToFit uses the smaller ratio, 0.3, so 120x80 becomes 120x60.
		Assert.Equal(new Size(120, 60), Resize("w=120&h=80").Size);
		Bitmap fill = Resize("w=120&h=80&t=scaletofill");
		Bitmap stretch = Resize("w=120&h=80&t=stretch");
		Assert.Equal(new Size(120, 80), fill.Size);
		Assert.Equal(new Size(120, 80), stretch.Size);
		// ScaleToFill cuts 50 source pixels from each side, more than the 40-pixel band, so x 2 is
		// blue. Stretch maps the band to x 0 to 12, so x 2 stays red.
		Assert.True(fill.GetPixel(2, 40).B > 200, "ScaleToFill crops the red band at the left");
		Assert.True(stretch.GetPixel(2, 40).R > 200, "Stretch keeps it");
	}

	[Fact]
	public void GalleryPageShowsTheStoredImagesAsLinkedThumbnails()
	{
		string page = Get("/GalleryExample.aspx");
		// Captures each thumbnail's src, and each must be a linked image whose link carries a
		// single-digit image index.
		MatchCollection thumbnails = Regex.Matches(page, "<a href=\"/GalleryExample.aspx\\?image=\\d\"><img src=\"([^\"]+)\"");
		Assert.Equal(2, thumbnails.Count);
		foreach (Match thumbnail in thumbnails)
			Assert.Equal(new Size(160, 120), new Bitmap(_Visitor.GetStreamAsync(thumbnail.Groups[1].Value).Result).Size);
		Assert.Contains("<div>A second photo</div>", page);
		Assert.Contains("<a href=\"/Global/Gallery/photo1.jpg\">Download</a>", page);
	}

	[Fact]
	public void CleanupJobDeletesOldCopiesAndClearsTheCache()
	{
		// The returned virtual path starts with /Global/, so adding it to Global's parent folder
		// gives the file on disk.
		string old = Site.Global + "../" + Copy("url=/Global/Tests/b.png&w=30&h=30");
		string recent = Site.Global + "../" + Copy("url=/Global/Tests/b.png&w=40&h=40");
		// Eight days puts this copy past the seven-day limit that the expected message counts
		// with.
		File.SetLastWriteTime(old, DateTime.Now.AddDays(-8));
		string[] copies = Directory.GetFiles(Site.Global + "Scaled", "*", SearchOption.AllDirectories);
		// Counts every old copy in the folder, including ones left by other tests, so the expected
		// text matches the folder's real state.
		int olderThanAWeek = Array.FindAll(copies, copy => File.GetLastWriteTime(copy) < DateTime.Now.AddDays(-7)).Length;

		Assert.Contains("Checked " + copies.Length + " cached files, cleaned up " + olderThanAWeek + " old files", Get("/ScheduledJobs.axd?run=ElvoRa.EPiImage.Jobs.EPiImageCacheCleanupJob"));
		Assert.False(File.Exists(old));
		Assert.True(File.Exists(recent));
		// The job also removes the cache entry, so the same request writes the file again instead
		// of returning the cached path.
		Copy("url=/Global/Tests/b.png&w=30&h=30");
		Assert.True(File.Exists(old), "the cache entry is gone, so the copy is written again");
	}
}
