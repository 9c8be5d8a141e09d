using System.IO;
using System.Xml;

namespace GARDETOR.Systems.Profile
{
	/// <summary>
	/// Settings file reader/writer. Under the configuration root each section is an element holding
	/// &lt;add key="..." value="..."/&gt; entries; entries named without a section are in appSettings.
	/// Section names that are no XML names (stockscan$daily) are stored encoded. Every write saves
	/// the file, creating it when missing.
	/// </summary>
	public class Xml
	{
		private const string ROOT = "configuration";
		private const string APPSETTINGS = "appSettings";
		private string file_;

		public Xml(string file)
		{
			file_ = file;
		}

		/// <summary>
		/// Null when the entry is missing.
		/// </summary>
		public object Get(string entry)
		{
			return Get(APPSETTINGS, entry);
		}

		public object Get(string section, string entry)
		{
			XmlElement e = entry_(load_(), section, entry);
			if (e == null) return null;
			return e.GetAttribute("value");
		}

		public bool isNull(string section, string entry)
		{
			return Get(section, entry) == null;
		}

		public void SetValue(string entry, string value)
		{
			Set(APPSETTINGS, entry, value);
		}

		public void Set(string section, string entry, string value)
		{
			XmlDocument doc = load_();
			XmlElement e = entry_(doc, section, entry);
			if (e == null)
			{
				XmlElement s = section_(doc, section);
				if (s == null) s = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement(XmlConvert.EncodeLocalName(section)));
				e = (XmlElement)s.AppendChild(doc.CreateElement("add"));
				e.SetAttribute("key", entry);
			}
			e.SetAttribute("value", value);
			doc.Save(file_);
		}

		public void RemoveEntry(string entry)
		{
			XmlDocument doc = load_();
			XmlElement e = entry_(doc, APPSETTINGS, entry);
			if (e == null) return;
			e.ParentNode.RemoveChild(e);
			doc.Save(file_);
		}

		private XmlDocument load_()
		{
			XmlDocument doc = new XmlDocument();
			if (File.Exists(file_)) doc.Load(file_);
			else doc.AppendChild(doc.CreateElement(ROOT));
			return doc;
		}

		private XmlElement section_(XmlDocument doc, string section)
		{
			return doc.DocumentElement[XmlConvert.EncodeLocalName(section)];
		}

		private XmlElement entry_(XmlDocument doc, string section, string entry)
		{
			XmlElement s = section_(doc, section);
			if (s == null) return null;
			foreach (XmlNode n in s.ChildNodes)
			{
				XmlElement e = n as XmlElement;
				if (e != null && e.Name == "add" && e.GetAttribute("key") == entry) return e;
			}
			return null;
		}
	}
}
