/*
 * Base window that owns a LocalConfig and saves and restores its position and size there as an
 * "x;y;width;height" string. It also checks the server for a newer release by turning the running
 * assembly version and the server's release string into fixed-width digit strings and comparing
 * them. Upgrade-check failures go to OnCheckUpgradeFail instead of being thrown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GARDETOR.Systems;
using GARDETOR.Systems.COM;
using GARDETOR.Systems.Common;
using GARDETOR.Data.Financial;
using GARDETOR.Model.Financial;
using GARDETOR.Proxy.Financial;
using GARDETOR.Systems.System32;

namespace GARDETOR.UI.Financial
{
    public class BaseUIForm : Form
    {
        #region Constructor, Private Field, Properties

        GARDETOR.Proxy.Metabase.LocalConfig config_ = new GARDETOR.Proxy.Metabase.LocalConfig();

        public BaseUIForm()
        {
        }

        public GARDETOR.Proxy.Metabase.LocalConfig Config { get { return config_; } }

        protected void GetLocation(Form form)
        {
            string[] str = config_.prop.AppPosition.Split(';');
            // Exactly four parts are required; anything else falls back to (1,1) and 400 by 400.
            // Convert.ToInt16 throws on non-numeric parts.
            form.Location = str.Length == 4 ? new Point(Convert.ToInt16(str[0]), Convert.ToInt16(str[1])) : new Point(1, 1);
            form.Width = str.Length == 4 ? Convert.ToInt16(str[2]) : 400;
            form.Height = str.Length == 4 ? Convert.ToInt16(str[3]) : 400;
        }

        protected void SetLocation(Form form)
        {
            // Written in the same x;y;width;height order that GetLocation splits.
            config_.prop.AppPosition = StringEx.Add(form.Location.X, ";", form.Location.Y, ";", form.Width, ";", form.Height);
        }

        protected string CurrentVersion { get { return System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString().Trim(); } }

        private string getSegment_(string version)
        {
            string[] vs = version.Split('.');

            if (vs.Length == 3)
            {
                Array.Resize<string>(ref vs, 4);
                vs[3] = "0";
            }

            string result = string.Empty;
            foreach (string s in vs)
            {
                result += s.PadLeft(4, '0');
            }
             
            return result;
        }

        protected event OnCheckUpgradeFailDelegate OnCheckUpgradeFail;
        protected delegate void OnCheckUpgradeFailDelegate(string message);

        /// <summary>
        /// Returns true when the running version equals or is newer than the server release for the
        /// mode, and false when the server is newer or any step throws. On a throw, status stays
        /// empty.
        /// </summary>
        protected Boolean isUpgradeAvailable(AppMode mode, Boolean isConnected, out string status)
        {
            string serverversion = string.Empty;
            status = string.Empty;
            Boolean b = false;
            try
            {
                // Without an existing connection, a client channel is registered for this call
                // only, and the finally block deregisters it even if the proxy call throws.
                if (!isConnected) new ComObject().RegisterClientChannel(Config.general.DefaultProtocol);

                try
                {
                    using (SystemsPxy prox = new SystemsPxy(Config.general.ServerUrl))
                    {
                        serverversion = mode == AppMode.NFR ? prox.AppReaderRelease : prox.AppActiveSyncRelease;
                    }
                }
                finally
                {
                    if (!isConnected) new ComObject().DeregisterServerChannel();
                }

                string tempsegment = getSegment_(CurrentVersion);
                if (getSegment_(serverversion) == tempsegment)
                {
                    status = "This is latest version. No upgrade available.";
                    b = true;
                }
                else if (getSegment_(serverversion).CompareTo(tempsegment) < 0)
                {
                    status = StringEx.Append("This is a beta version. Official version is ", serverversion, ".");
                    b = true;
                }
                else
                {
                    status = StringEx.Append("New version available: ", serverversion);
                    b = false;
                }
            }
            catch (Exception ex)
            {
                if (OnCheckUpgradeFail != null) OnCheckUpgradeFail(ex.Message);
            }
            return b;
        }

        #endregion
    }
}
