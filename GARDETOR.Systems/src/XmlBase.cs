using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace GARDETOR.Systems
{
	/// <summary>
	/// Base of the lists kept as XML. The document is
	/// &lt;list by="id" stamp="yyyyMMddHHmmss"&gt;&lt;TypeName index="i"&gt;&lt;Property&gt;value&lt;/Property&gt;...&lt;/TypeName&gt;...&lt;/list&gt;:
	/// one element per item, one child per public read/write property of a simple type.
	/// Subclasses read with ctor(xmldata) + EleCount + SetPropertiesValue, and write with
	/// Initialize + BuildXmlProperties per item + Finalize(id) in their Value.
	/// </summary>
	[Serializable]
	public abstract class XmlBase
	{
		public const string StampFormat = "yyyyMMddHHmmss";

		[NonSerialized]
		private XmlNodeList elements_;
		private string rawvalue_ = string.Empty;
		private string by_ = string.Empty;
		private DateTime metastamp_ = DateTime.MinValue;
		private StringBuilder sb_ = new StringBuilder();

		protected XmlBase()
		{
		}

		protected XmlBase(string xmldata)
		{
			rawvalue_ = xmldata;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xmldata);
			XmlElement root = doc.DocumentElement;
			by_ = root.GetAttribute("by");
			DateTime stamp;
			if (DateTime.TryParseExact(root.GetAttribute("stamp"), StampFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out stamp))
				metastamp_ = stamp;
			elements_ = root.SelectNodes("*");
		}

		/// <summary>The list as XML, built from the items the subclass holds.</summary>
		public abstract string Value { get; }

		/// <summary>The XML the list was read from.</summary>
		public string RawValue
		{
			get { return rawvalue_; }
		}

		/// <summary>Who wrote the list (the id given to Finalize).</summary>
		public string By
		{
			get { return by_; }
		}

		/// <summary>When the list was written.</summary>
		public DateTime MetaStamp
		{
			get { return metastamp_; }
		}

		/// <summary>Count of item elements read.</summary>
		public int EleCount
		{
			get { return elements_ == null ? 0 : elements_.Count; }
		}

		/// <summary>Fills item from the element at index.</summary>
		protected void SetPropertiesValue(int index, object item)
		{
			XmlNode node = elements_[index];
			Type type = item.GetType();
			foreach (XmlNode child in node.ChildNodes)
			{
				if (child.NodeType != XmlNodeType.Element) continue;
				PropertyInfo p = type.GetProperty(child.Name, BindingFlags.Public | BindingFlags.Instance);
				if (p == null || !p.CanWrite || p.GetIndexParameters().Length > 0) continue;
				p.SetValue(item, XmlValue.FromText(child.InnerText, p.PropertyType), null);
			}
		}

		/// <summary>Starts a new document.</summary>
		protected void Initialize()
		{
			sb_ = new StringBuilder();
		}

		/// <summary>Adds item as the element at index.</summary>
		protected void BuildXmlProperties(int index, object item, Type type)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			using (XmlWriter w = XmlWriter.Create(sb_, settings))
			{
				w.WriteStartElement(type.Name);
				w.WriteAttributeString("index", index.ToString(CultureInfo.InvariantCulture));
				foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
				{
					if (!p.CanRead || !p.CanWrite || p.GetIndexParameters().Length > 0 || !XmlValue.IsSimple(p.PropertyType)) continue;
					w.WriteElementString(p.Name, XmlValue.ToText(p.GetValue(item, null)));
				}
				w.WriteEndElement();
			}
		}

		/// <summary>Closes the document, signed by id and stamped now, and returns it.</summary>
		protected string Finalize(string id)
		{
			StringBuilder doc = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			using (StringWriter sw = new StringWriter(doc))
			using (XmlWriter w = XmlWriter.Create(sw, settings))
			{
				w.WriteStartElement("list");
				w.WriteAttributeString("by", id ?? string.Empty);
				w.WriteAttributeString("stamp", DateTime.Now.ToString(StampFormat, CultureInfo.InvariantCulture));
				w.WriteRaw(sb_.ToString());
				w.WriteEndElement();
			}
			return doc.ToString();
		}
	}
}
