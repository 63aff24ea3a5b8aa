<%@ Page Language="C#" Inherits="EPiServer.PageBase" %>
<%@ Register TagPrefix="EPiImage" TagName="GalleryGrid" Src="~/ElvoRa/EPiImage/UserControls/EPiImageGalleryGrid.ascx" %>
<script runat="server">
	protected void Page_Load(object sender, EventArgs e)
	{
		ElvoRa.EPiImage.EPiImageGalleryProperty gallery = new ElvoRa.EPiImage.EPiImageGalleryProperty();
		gallery.Value = System.IO.File.ReadAllText(Server.MapPath("~/App_Data/Gallery.txt"));
		CurrentPage.Property["Gallery"] = gallery;
	}
</script>
<html>
<body>
	<EPiImage:GalleryGrid runat="server" PropertyName="Gallery" ThumbnailWidth="160" ThumbnailHeight="120" ShowDescription="true" ShowDownloadLink="true" DownloadLinkText="Download" />
</body>
</html>
