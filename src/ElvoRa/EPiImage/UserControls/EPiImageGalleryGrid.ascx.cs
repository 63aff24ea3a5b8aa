/*
 * User control that shows the gallery stored in a page property as a repeater of thumbnails. Its
 * settings live in ViewState and fall back to defaults when unset. On the first load it looks up
 * the named property on the current page and binds the repeater to its
 * EPiImageGalleryImageCollection, or writes an HTML comment into litMessage saying why nothing was
 * bound. GetImage, GetHeight and GetLink take each bound item as an object, so they suit
 * data-binding expressions that cast the item, size its cell and choose its link.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EPiServer;
using ElvoRa.EPiImage.Code;
using ElvoRa.EPiImage;

namespace ElvoRa.EPiImage.UserControls
{
	public partial class EPiImageGalleryGrid : UserControlBase
	{
		public enum LinkOptions { OriginalImage, ImageLink };

		/// <summary>
		/// Name of the page property that holds the gallery. When unset it is empty, which makes
		/// OnLoad write the "is null" comment.
		/// </summary>
		public string PropertyName
		{
			set { ViewState["PropertyName"] = value; }
			get { return ViewState["PropertyName"] == null ? string.Empty : ViewState["PropertyName"].ToString(); }
		}

		/// <summary>
		/// Defaults are 200x200 thumbnails, 100 for the description area and 20 for the download
		/// link. The getters cast stored values directly, so ViewState must hold an int.
		/// </summary>
		public int ThumbnailWidth
		{
			set { ViewState["ThumbnailWidth"] = value; }
			get { return ViewState["ThumbnailWidth"] == null ? 200 : (int)ViewState["ThumbnailWidth"]; }
		}

		public int ThumbnailHeight
		{
			set { ViewState["ThumbnailHeight"] = value; }
			get { return ViewState["ThumbnailHeight"] == null ? 200 : (int)ViewState["ThumbnailHeight"]; }
		}

		public int DescriptionHeight
		{
			set { ViewState["DescriptionHeight"] = value; }
			get { return ViewState["DescriptionHeight"] == null ? 100 : (int)ViewState["DescriptionHeight"]; }
		}

		public int DownloadLinkHeight
		{
			set { ViewState["DownloadLinkHeight"] = value; }
			get { return ViewState["DownloadLinkHeight"] == null ? 20 : (int)ViewState["DownloadLinkHeight"]; }
		}

		public bool ShowDescription
		{
			set { ViewState["ShowDescription"] = value; }
			get { return ViewState["ShowDescription"] == null ? false : (bool)ViewState["ShowDescription"]; }
		}

		public bool ShowDownloadLink
		{
			set { ViewState["ShowDownloadLink"] = value; }
			get { return ViewState["ShowDownloadLink"] == null ? false : (bool)ViewState["ShowDownloadLink"]; }
		}

		public string DownloadLinkText
		{
			set { ViewState["DownloadLinkText"] = value; }
			get { return ViewState["DownloadLinkText"] == null ? "Download image" : ViewState["DownloadLinkText"].ToString(); }
		}

		/// <summary>
		/// Thumbnails link to the slide's LinkURL unless this is set to OriginalImage.
		/// </summary>
		public LinkOptions LinkThumbnailsTo
		{
			set { ViewState["LinkThumbnailsTo"] = value; }
			get { return ViewState["LinkThumbnailsTo"] == null ? LinkOptions.ImageLink : (LinkOptions)ViewState["LinkThumbnailsTo"]; }
		}
		/// <summary>
		/// Defaults to ScaleToFill, unlike the resize service, whose default is ScaleToFit.
		/// </summary>
		public EPiImageEngine.Transformation Transformation
		{
			set { ViewState["Transformation"] = value; }
			get { return ViewState["Transformation"] == null ? EPiImageEngine.Transformation.ScaleToFill : (EPiImageEngine.Transformation)ViewState["Transformation"]; }
		}

		protected override void OnLoad(EventArgs e)
		{
			// Binding happens only on the first request. On postbacks nothing is rebound, so the
			// repeater shows whatever it restores from its own view state.
			if (!this.Page.IsPostBack)
			{
				// An empty PropertyName and a property lookup that yields null both fall through
				// to the "is null" comment.
				if (!string.IsNullOrEmpty(PropertyName) && CurrentPage.Property[PropertyName] != null)
				{
					EPiImageGalleryProperty EPiImageGalleryProperty = (CurrentPage.Property[PropertyName] as EPiImageGalleryProperty);

					if (EPiImageGalleryProperty != null)
					{
						ElvoRa.EPiImage.EPiImageGalleryImageCollection EPiImageGalleryImageCollection = EPiImageGalleryProperty.Value as EPiImageGalleryImageCollection;
						
						if (EPiImageGalleryImageCollection != null)
						{
							repImages.DataSource = EPiImageGalleryImageCollection;
							repImages.DataBind();
						}
						else
						{
							// Diagnostics go out as HTML comments, so they are visible only in the
							// page source.
							litMessage.Text += "<!-- EPiImageGalleryGrid: Property '" + PropertyName + "' value not of type EPiImageGalleryImageCollection -->";
						}

					}
					else
					{
						litMessage.Text += "<!-- EPiImageGalleryGrid: Property '" + PropertyName + "' not of type EPiImageGalleryProperty -->";
					}
					
				}
				else
				{
					litMessage.Text += "<!-- EPiImageGalleryGrid: Property '" + PropertyName + "' is null -->";
				}
			}
		}

		public EPiImageGalleryImage GetImage(object o)
		{
			return o as EPiImageGalleryImage;
		}

		/// <summary>
		/// Cell height is the thumbnail height plus the optional extras; with the defaults and both
		/// options on, 200 + 100 + 20 = 320.
		/// </summary>
		public int GetHeight()
		{
			int height = ThumbnailHeight;
			if (ShowDescription) height += DescriptionHeight;
			if (ShowDownloadLink) height += DownloadLinkHeight;
			return height;
		}

		/// <summary>
		/// Returns empty for items that are not gallery images. The result may be null when a slide
		/// was parsed from a string with fewer than four fields.
		/// </summary>
		public string GetLink(object o)
		{
			EPiImageGalleryImage img = o as EPiImageGalleryImage;
			if (img != null)
			{
				if (LinkThumbnailsTo == LinkOptions.OriginalImage) return img.ImageURL;
				else if (LinkThumbnailsTo == LinkOptions.ImageLink) return img.LinkURL;
			}
			return string.Empty;
		}

	}
}
