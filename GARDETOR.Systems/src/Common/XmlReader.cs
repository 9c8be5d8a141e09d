using System;
using System.Xml;

namespace GARDETOR.Systems.Common
{
	/// <summary>
	/// Reads a settings file; the indexer gives the text of the first element of that tag name,
	/// or null when the file has no such tag.
	/// </summary>
	public class XmlReader : IDisposable
	{
		private XmlDocument doc_;

		public XmlReader(string file)
		{
			doc_ = new XmlDocument();
			doc_.Load(file);
		}

		public object this[string tag]
		{
			get
			{
				XmlNodeList nodes = doc_.GetElementsByTagName(tag);
				if (nodes.Count == 0) return null;
				return nodes[0].InnerText;
			}
		}

		public void Dispose()
		{
			doc_ = null;
		}
	}
}
