using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace GARDETOR.Systems
{
	/// <summary>
	/// Whole-file reads and writes. Write returns false instead of throwing; Read(file, type)
	/// returns null when the file cannot be read as that type.
	/// </summary>
	public static class FileEx
	{
		public static bool Write(string file, string content)
		{
			try
			{
				File.WriteAllText(file, content, Encoding.UTF8);
				return true;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				return false;
			}
		}

		public static bool Write(string file, byte[] data)
		{
			try
			{
				File.WriteAllBytes(file, data);
				return true;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				return false;
			}
		}

		/// <summary>Writes obj as XML of the given type.</summary>
		public static bool Write(string file, Type type, object obj)
		{
			try
			{
				using (StreamWriter w = new StreamWriter(file, false, Encoding.UTF8))
				{
					new XmlSerializer(type).Serialize(w, obj);
				}
				return true;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				return false;
			}
		}

		public static string Read(string file)
		{
			return File.ReadAllText(file);
		}

		/// <summary>Reads an object written by Write(file, type, obj).</summary>
		public static object Read(string file, Type type)
		{
			try
			{
				using (StreamReader r = new StreamReader(file))
				{
					return new XmlSerializer(type).Deserialize(r);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				return null;
			}
		}

		public static List<string> ReadList(string file)
		{
			return new List<string>(File.ReadAllLines(file));
		}

		/// <summary>True when the file can be opened with no sharing, i.e. nobody else holds it open.</summary>
		public static bool isExclusive(string file)
		{
			try
			{
				using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				{
				}
				return true;
			}
			catch (IOException)
			{
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
		}
	}
}
