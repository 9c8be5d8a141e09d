using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;

namespace GARDETOR.Systems.COM
{
	/// <summary>
	/// .NET Remoting helper of the client: one client channel to the server for the configured
	/// protocol (TCP; SOAP, that is HTTP with the SOAP formatter; else HTTP with the binary formatter)
	/// and the server objects reached through it, published under their full type names.
	/// </summary>
	public class ComObject : IDisposable
	{
		private const string CHANNEL = "GARDETOR.Client";
		private object instance_ = null;

		public object Instance
		{
			get { return instance_; }
		}

		/// <summary>
		/// Registering again replaces the channel, so a changed protocol takes effect.
		/// </summary>
		public void RegisterClientChannel(string Protocol)
		{
			DeregisterServerChannel();

			IDictionary props = new Hashtable();
			props["name"] = CHANNEL;
			IChannel channel;
			switch (Protocol.ToUpper())
			{
				case "TCP":  channel = new TcpClientChannel(props, new BinaryClientFormatterSinkProvider()); break;
				case "SOAP": channel = new HttpClientChannel(props, new SoapClientFormatterSinkProvider()); break;
				default:     channel = new HttpClientChannel(props, new BinaryClientFormatterSinkProvider()); break;
			}
			ChannelServices.RegisterChannel(channel, false);
		}

		/// <summary>
		/// Removes the channel to the server, if one is registered.
		/// </summary>
		public void DeregisterServerChannel()
		{
			IChannel channel = ChannelServices.GetChannel(CHANNEL);
			if (channel != null) Unregister(channel);
		}

		public void Unregister(IChannel channel)
		{
			ChannelServices.UnregisterChannel(channel);
		}

		/// <summary>
		/// Server is host[:port][/path]; the object is found at its type name below it, e.g.
		/// tcp://host:8088/gateway/GARDETOR.Server.Financial.SystemsSvr.
		/// </summary>
		public void CreateRemoteObject(string Protocol, string TypeName, Type type, string Server)
		{
			if (ChannelServices.GetChannel(CHANNEL) == null) RegisterClientChannel(Protocol);

			string scheme = Protocol.ToUpper() == "TCP" ? "tcp://" : "http://";
			instance_ = Activator.GetObject(type, scheme + Server.TrimEnd('/') + "/" + TypeName);
		}

		public void Dispose()
		{
			instance_ = null;
		}
	}
}
