/*
 * Creates a server-side object either in-process or through a remote COM wrapper, depending on the
 * server name, and releases that wrapper on Dispose. Derived proxies call Create from their
 * constructors, after the server and protocol fields have been set.
 */
using System;

using GARDETOR.Data.Metabase;
using GARDETOR.Data.Financial;
using GARDETOR.Server.Metabase;
using GARDETOR.Systems.COM;

namespace GARDETOR.Proxy.Metabase
{
    public class BaseProxy : IDisposable
    {
        private GARDETOR.Systems.COM.ComObject remote_;
        private string server_ = string.Empty;
        /// <summary>
        /// The default protocol comes from a new GeneralSettings for each proxy; the two-argument
        /// constructor replaces it.
        /// </summary>
        private string protocol_ = new GeneralSettings().DefaultProtocol;
        // Constructor
        public BaseProxy(string Server)
        {
            server_ = Server;
        }
        // Constructor
        public BaseProxy(string Server, string RemotingProtocol)
        {
            // Only this constructor lowercases the name, so "LOCALHOST" counts as local here but
            // not with the one-argument constructor.
            server_   = Server.ToLower();
            protocol_ = RemotingProtocol;
        }
        // Create local or remote object
        protected object Create(Type type)
        {
            if (string.IsNullOrEmpty(server_) || server_ == "localhost" || server_ == "127.0.0.1")
            { return type.Module.Assembly.CreateInstance(type.ToString()); }
            else
            {
                remote_ = new GARDETOR.Systems.COM.ComObject();
                remote_.CreateRemoteObject(protocol_, type.ToString(), type, server_);
                // remote_ keeps the wrapper so Dispose can release it; local objects leave it
                // null, so the base Dispose then does nothing.
                return remote_.Instance;
            }
        }
        // Dispose
        public virtual void Dispose()
        {
            if (remote_ != null)
            {
                remote_.Dispose();
                remote_=null;
            }
        }
    }
}
