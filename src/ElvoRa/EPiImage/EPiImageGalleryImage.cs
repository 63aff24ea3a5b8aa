/*
 * Models a gallery slide (image URL, description, ID and link URL) and a list of slides, each with
 * a delimited text form so that a whole gallery can be stored as one string. A slide serializes as
 * its fields joined by '|', and the collection writes each slide followed by '¤'. The string
 * constructors reverse both steps.
 */
using System;

namespace ElvoRa.EPiImage
{
	public class EPiImageGalleryImage
	{
		private string _ImageURL;
		private string _Description;
		private string _ImageId;
		private string _LinkURL;

		public string ImageURL
		{
			get { return _ImageURL; }
			set { _ImageURL = value; }
		}

		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}

		public string ImageID
		{
			get { return _ImageId; }
			set { _ImageId = value; }
		}

		public string LinkURL
		{
			get { return _LinkURL; }
			set { _LinkURL = value; }
		}

		public EPiImageGalleryImage(string SlideID, string ImageUrl, string Description, string LinkUrl)
		{
			_ImageURL = ImageUrl;
			_Description = Description;
			_ImageId = SlideID;
			_LinkURL = LinkUrl;
		}

		/// <summary>
		/// Parses the ToString form. Because the description may itself contain '|', the first
		/// field is taken as the URL, the last two as the ID and the link, and everything in
		/// between is rejoined as the description: "a.jpg|x|y|7|l.htm" gives description "x|y".
		/// With fewer than four fields, every property stays null.
		/// </summary>
		public EPiImageGalleryImage(string SerializedValue)
		{
			string[] imgArr = SerializedValue.Split('|');
			if (imgArr.Length >= 4)
			{
				this._ImageURL = imgArr[0];
				this._Description = String.Join("|", imgArr, 1, imgArr.Length - 3);
				this._ImageId = imgArr[imgArr.Length - 2];
				this._LinkURL = imgArr[imgArr.Length - 1];
			}

		}

		public override string ToString()
		{
			// Only the link has '|' escaped to %7C, because the parser always treats the last
			// field as the link. A null link is written as empty.
			return String.Format("{0}|{1}|{2}|{3}", ImageURL, Description, ImageID, (LinkURL ?? "").Replace("|", "%7C"));
		}
	}

	public class EPiImageGalleryImageCollection : System.Collections.IEnumerable
	{
		private System.Collections.Generic.List<EPiImageGalleryImage> _Collection;

		public EPiImageGalleryImageCollection()
		{
			_Collection = new System.Collections.Generic.List<EPiImageGalleryImage>();
		}

		public EPiImageGalleryImageCollection(string SerializedValue)
		{
			_Collection = new System.Collections.Generic.List<EPiImageGalleryImage>();

			// Empty pieces are skipped, such as the one after the trailing '¤' that ToString
			// writes. Pieces with no '|' are skipped too.
			string[] slideArr = SerializedValue.Split('¤');
			foreach (string slide in slideArr)
			{
				if (!string.IsNullOrEmpty(slide) && slide.IndexOf('|') >= 0)
					Add(new EPiImageGalleryImage(slide));
			}
		}
		public void Add(EPiImageGalleryImage item)
		{
			_Collection.Add(item);
		}

		public int Count
		{
			get { return _Collection.Count; }
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return _Collection.GetEnumerator();
		}

		public EPiImageGalleryImage this[int index]
		{
			get { return _Collection[index]; }
			// Assigning null throws ArgumentException. Add performs no such check.
			set
			{
				if (value == null)
					throw (new ArgumentException("Must be of type EPiImageGalleryImage"));
				_Collection[index] = value;
			}
		}

		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (EPiImageGalleryImage EPiImageGalleryImage in _Collection)
			{
				sb.Append(EPiImageGalleryImage.ToString());
				sb.Append('¤');
			}

			return sb.ToString();
		}
	}
}
