/*
 * Wraps the user-account service behind BaseProxy, so callers use the same methods whether the
 * service object was created in-process or remotely. Each constructor lets BaseProxy choose local
 * or remote creation and keeps the result as IUserAccount; the public methods pass their arguments
 * and results through unchanged.
 */
using System;

using GARDETOR.Data.Metabase;
using GARDETOR.Server.Metabase;

namespace GARDETOR.Proxy.Metabase
{
    public class UserAccountPxy : BaseProxy
    {
        GARDETOR.Server.Metabase.IUserAccount proxy;

        // Constructor
        public UserAccountPxy(string Server)
            : base(Server) {
                // Runs after the base constructor has stored the server name, which Create needs
                // to choose between local and remote creation.
                proxy = (IUserAccount)Create(typeof(UserAccountSvr));
        }
        // Constructor
        public UserAccountPxy(string Server, string RemotingProtocol)
            : base(Server, RemotingProtocol) {
                proxy = (IUserAccount)Create(typeof(UserAccountSvr));
        }

        // Dispose
        public override void Dispose()
        {
            // Disposes the service object first and then lets the base release the remote wrapper.
            // The cast throws InvalidCastException if the object does not implement IDisposable.
            dispose_(true);
            base.Dispose();
        }
        private void dispose_(bool disposing)
        {
            if(disposing && proxy != null){
                ((IDisposable)proxy).Dispose();
            }
        }

        #region Methods

        public void ThrowLog(Exception ex, string MethodName)
        {
        }
        public int GetId(string UserAlias)
        {
            try
            {
                int returnvalue = proxy.GetId(UserAlias);
                return returnvalue;
            }
            finally { }            
        }
        public bool IsAuthenticate(string UserAlias, string UserPassword, int OfficeId, byte[] Package, out UserSession us)
        {
            try
            {
                // us is assigned by the service call and handed straight back to the caller.
                bool returnvalue = proxy.IsAuthenticate(UserAlias, UserPassword, OfficeId, Package, out us);
                return returnvalue;
            }
            finally { }
        }
        public bool IsAuthenticate(string UserAlias, string UserPassword, int OfficeId)
        {
            try
            {
                bool returnvalue = proxy.IsAuthenticate(UserAlias, UserPassword, OfficeId);
                return returnvalue;
            }
            finally { }            
        }

        #endregion

    }
}
