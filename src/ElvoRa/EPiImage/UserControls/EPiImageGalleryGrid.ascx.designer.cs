namespace ElvoRa.EPiImage.UserControls
{
	public partial class EPiImageGalleryGrid
	{
		protected global::System.Web.UI.WebControls.Repeater repImages;

		protected global::System.Web.UI.WebControls.Literal litMessage;
	}
}
