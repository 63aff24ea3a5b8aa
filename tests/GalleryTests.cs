/*
 * Checks that the gallery property turns its stored string into an image collection and back
 * unchanged. Also checks that permanent links give each URL a stable link that maps back to it.
 */
using ElvoRa.EPiImage;
using Xunit;

public class GalleryTests
{
	[Fact]
	public void GalleryPropertyReadsAndWritesTheStoredForm()
	{
		// Each image is URL, description, ID and link joined by bars and ended by the ¤ sign, as
		// the asserts on images[1] show.
		const string stored = "/Global/a.jpg|First|1|/first/\u00a4/Global/b.jpg|Second|2|/second/\u00a4";
		EPiImageGalleryProperty property = new EPiImageGalleryProperty();
		property.Value = stored;
		EPiImageGalleryImageCollection images = (EPiImageGalleryImageCollection)property.Value;

		Assert.Equal(2, images.Count);
		Assert.Equal("/Global/b.jpg", images[1].ImageURL);
		Assert.Equal("Second", images[1].Description);
		Assert.Equal("2", images[1].ImageID);
		Assert.Equal("/second/", images[1].LinkURL);
		Assert.Equal(stored, images.ToString());
		property.Value = images;
		Assert.Equal(stored, property.Value.ToString());

		// A bar inside the description survives the round trip as written, while a bar in the link
		// comes back encoded as %7C.
		EPiImageGalleryImage image = new EPiImageGalleryImage(new EPiImageGalleryImage("3", "/Global/c.jpg", "Sun | sea", "/c/?a=1|2").ToString());
		Assert.Equal("Sun | sea", image.Description);
		Assert.Equal("3", image.ImageID);
		Assert.Equal("/c/?a=1%7C2", image.LinkURL);
	}

	[Fact]
	public void PermanentLinksLeadBackToTheirUrl()
	{
		string link = EPiImagePropertyEngine.ToMappedLink("/Global/a.jpg");

		Assert.NotEqual("/Global/a.jpg", link);
		// A second call for the same URL returns the same link, not a new one.
		Assert.Equal(link, EPiImagePropertyEngine.ToMappedLink("/Global/a.jpg"));
		Assert.Equal("/Global/a.jpg", EPiImagePropertyEngine.FromMappedLink(link));
		// A link with no mapping is returned unchanged.
		Assert.Equal("/unknown/link", EPiImagePropertyEngine.FromMappedLink("/unknown/link"));
	}
}
