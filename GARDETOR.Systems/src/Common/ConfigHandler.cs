using System;
using System.Xml;

namespace GARDETOR.Systems.Common
{
	public static class ConfigHandler
	{
		/// <summary>True when content is a well-formed XML document.</summary>
		public static bool isValid(string content)
		{
			if (string.IsNullOrEmpty(content)) return false;
			try
			{
				new XmlDocument().LoadXml(content);
				return true;
			}
			catch (XmlException)
			{
				return false;
			}
		}
	}
}
