// Stands in for the CMS's page data and page properties.
using System.Collections.Generic;

namespace EPiServer.Core
{
	public class PageData
	{
		private PropertyDataCollection _Property = new PropertyDataCollection();

		public PropertyDataCollection Property
		{
			get { return _Property; }
		}
	}

	public class PropertyDataCollection : Dictionary<string, PropertyData>
	{
		public new PropertyData this[string name]
		{
			get
			{
				PropertyData property;
				TryGetValue(name, out property);
				return property;
			}
			set { base[name] = value; }
		}
	}

	public abstract class PropertyData
	{
		public abstract object Value { get; set; }
	}

	public class PropertyLongString : PropertyData
	{
		private string _LongString;

		public override object Value
		{
			get { return _LongString; }
			set { _LongString = value == null ? null : value.ToString(); }
		}
	}
}
