using System;
using System.IO;
using System.Net;
using System.Text;

namespace GARDETOR.Systems
{
	public static class NetEx
	{
		/// <summary>
		/// POSTs data (as UTF-8 text) to url and returns the reply text. isError/ErrMessage tell
		/// of a failure, when the reply is empty. useProxy takes the system proxy; timeout is in
		/// seconds.
		/// </summary>
		public static string PostUrl(string url, bool useProxy, object data, out bool isError, out string ErrMessage, int timeout)
		{
			isError = false;
			ErrMessage = string.Empty;
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				request.Method = "POST";
				request.Timeout = timeout * 1000;
				request.ContentType = "text/xml; charset=utf-8";
				request.Proxy = useProxy ? WebRequest.DefaultWebProxy : null;
				byte[] body = Encoding.UTF8.GetBytes(data == null ? string.Empty : data.ToString());
				request.ContentLength = body.Length;
				using (Stream s = request.GetRequestStream())
				{
					s.Write(body, 0, body.Length);
				}
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				using (StreamReader r = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
				{
					return r.ReadToEnd();
				}
			}
			catch (Exception e)
			{
				isError = true;
				ErrMessage = e.Message;
				return string.Empty;
			}
		}
	}
}
