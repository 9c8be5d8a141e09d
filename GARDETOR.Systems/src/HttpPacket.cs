/*
 * Builds and parses the single XML element that carries a request or reply to the web server. The
 * five-argument constructor fills the outgoing fields, and Value writes all eight fields as
 * attributes. The string constructor reads those attributes back, so new HttpPacket(p.Value)
 * restores p's fields. Status and Message are the only fields that can change after construction.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace GARDETOR.Systems
{
	/// <summary>
	/// A request or reply exchanged with the web server, as one line of XML:
	/// &lt;packet uid="" pwd="" by="" func="" status="" message="" content="" content2=""/&gt;.
	/// </summary>
	[Serializable]
	public class HttpPacket
	{
		/// <summary>
		/// Fields start empty, so a packet from the five-argument constructor writes status,
		/// message and content2 as empty attributes.
		/// </summary>
		private string uid_ = string.Empty;
		private string pwd_ = string.Empty;
		private string by_ = string.Empty;
		private string func_ = string.Empty;
		private string status_ = string.Empty;
		private string message_ = string.Empty;
		private string content_ = string.Empty;
		private string content2_ = string.Empty;

		public HttpPacket(string UserId, string Password, string By, string Function, string Content)
		{
			uid_ = UserId;
			pwd_ = Password;
			by_ = By;
			func_ = Function;
			content_ = Content;
		}

		/// <summary>Reads a packet from its Value; an empty text gives an empty packet.</summary>
		public HttpPacket(string value)
		{
			// Null or empty text leaves every field empty, while malformed text makes LoadXml
			// throw XmlException.
			if (string.IsNullOrEmpty(value)) return;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(value);
			XmlElement e = doc.DocumentElement;
			// GetAttribute gives an empty string for a missing attribute, so an older or partial
			// packet still reads with no null fields.
			uid_ = e.GetAttribute("uid");
			pwd_ = e.GetAttribute("pwd");
			by_ = e.GetAttribute("by");
			func_ = e.GetAttribute("func");
			status_ = e.GetAttribute("status");
			message_ = e.GetAttribute("message");
			content_ = e.GetAttribute("content");
			content2_ = e.GetAttribute("content2");
		}

		public string By
		{
			get { return by_; }
		}

		public string Func
		{
			get { return func_; }
		}

		public string Content
		{
			get { return content_; }
		}

		public string Content2
		{
			get { return content2_; }
		}

		public string Status
		{
			get { return status_; }
			set { status_ = value; }
		}

		public string Message
		{
			get { return message_; }
			set { message_ = value; }
		}

		/// <summary>The packet as one line of XML (line breaks in values are escaped).</summary>
		public string Value
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.OmitXmlDeclaration = true;
				// Line breaks inside attribute values are normalised to spaces when read back, so
				// writing them as character references keeps multi-line content intact.
				settings.NewLineHandling = NewLineHandling.Entitize;
				using (StringWriter sw = new StringWriter(sb))
				using (XmlWriter w = XmlWriter.Create(sw, settings))
				{
					w.WriteStartElement("packet");
					// Null fields are written as empty attributes, so after a round trip they read
					// back as empty strings.
					w.WriteAttributeString("uid", uid_ ?? string.Empty);
					w.WriteAttributeString("pwd", pwd_ ?? string.Empty);
					w.WriteAttributeString("by", by_ ?? string.Empty);
					w.WriteAttributeString("func", func_ ?? string.Empty);
					w.WriteAttributeString("status", status_ ?? string.Empty);
					w.WriteAttributeString("message", message_ ?? string.Empty);
					w.WriteAttributeString("content", content_ ?? string.Empty);
					w.WriteAttributeString("content2", content2_ ?? string.Empty);
					w.WriteEndElement();
				}
				// The builder is read after the using block has disposed and flushed the writer
				// into it.
				return sb.ToString();
			}
		}
	}
}
