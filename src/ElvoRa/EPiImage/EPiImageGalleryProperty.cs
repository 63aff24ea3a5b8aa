/*
 * Reads parse the stored string, or an empty one when unset, into a gallery image collection.
 */
using EPiServer.Core;

namespace ElvoRa.EPiImage
{
	public class EPiImageGalleryProperty : PropertyLongString
	{
		public override object Value
		{
			get { return new EPiImageGalleryImageCollection((string)base.Value ?? string.Empty); }
			set { base.Value = value; }
		}
	}
}
