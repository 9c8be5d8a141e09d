using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace GARDETOR.Systems.Common
{
	/// <summary>
	/// One entry of an XmlInfoBase document: the full name of its type and its property values.
	/// </summary>
	[Serializable]
	public class XmlLoadInfo
	{
		private string type_;
		[NonSerialized]
		internal XmlNode Node;

		internal XmlLoadInfo(string type, XmlNode node)
		{
			type_ = type;
			Node = node;
		}

		public string Type
		{
			get { return type_; }
		}
	}

	/// <summary>
	/// Base of documents that hold objects of several types:
	/// &lt;info by="id"&gt;&lt;item type="Full.Type.Name"&gt;&lt;Property&gt;value&lt;/Property&gt;...&lt;/item&gt;...&lt;/info&gt;.
	/// Read with ctor(content) + ToLoadInfoList + SetPropertiesValue; write with ToXmlValue per
	/// object, then Finalize, then Value.
	/// </summary>
	[Serializable]
	public class XmlInfoBase
	{
		[NonSerialized]
		private XmlDocument doc_;
		private StringBuilder sb_ = new StringBuilder();
		private string value_ = string.Empty;

		public XmlInfoBase()
		{
		}

		public XmlInfoBase(string content)
		{
			doc_ = new XmlDocument();
			doc_.LoadXml(content);
		}

		/// <summary>The document made by Finalize.</summary>
		public string Value
		{
			get { return value_; }
		}

		public List<XmlLoadInfo> ToLoadInfoList()
		{
			List<XmlLoadInfo> list = new List<XmlLoadInfo>();
			if (doc_ == null) return list;
			foreach (XmlNode node in doc_.DocumentElement.SelectNodes("item"))
			{
				list.Add(new XmlLoadInfo(((XmlElement)node).GetAttribute("type"), node));
			}
			return list;
		}

		public void SetPropertiesValue(XmlLoadInfo info, object instance)
		{
			Type type = instance.GetType();
			foreach (XmlNode child in info.Node.ChildNodes)
			{
				if (child.NodeType != XmlNodeType.Element) continue;
				PropertyInfo p = type.GetProperty(child.Name, BindingFlags.Public | BindingFlags.Instance);
				if (p == null || !p.CanWrite || p.GetIndexParameters().Length > 0) continue;
				p.SetValue(instance, XmlValue.FromText(child.InnerText, p.PropertyType), null);
			}
		}

		/// <summary>Adds item as an entry of the given type, with the simple properties of that type.</summary>
		public void ToXmlValue(object item, Type type)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			using (XmlWriter w = XmlWriter.Create(sb_, settings))
			{
				w.WriteStartElement("item");
				w.WriteAttributeString("type", type.ToString());
				foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
				{
					if (!p.CanRead || !p.CanWrite || p.GetIndexParameters().Length > 0 || !XmlValue.IsSimple(p.PropertyType)) continue;
					w.WriteElementString(p.Name, XmlValue.ToText(p.GetValue(item, null)));
				}
				w.WriteEndElement();
			}
		}

		/// <summary>Closes the document, signed by id, into Value, and starts a new one.</summary>
		public void Finalize(string id)
		{
			StringBuilder doc = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			using (StringWriter sw = new StringWriter(doc))
			using (XmlWriter w = XmlWriter.Create(sw, settings))
			{
				w.WriteStartElement("info");
				w.WriteAttributeString("by", id ?? string.Empty);
				w.WriteRaw(sb_.ToString());
				w.WriteEndElement();
			}
			value_ = doc.ToString();
			sb_ = new StringBuilder();
		}
	}
}
