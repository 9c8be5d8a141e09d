using System;
using System.IO;
using System.Reflection;
using GARDETOR.Proxy.Metabase;

namespace GARDETOR.Model.Financial
{
    /// <summary>
    /// Loads the indicator plug-in assembly (GARDETOR.Plugin.Indicator.dll in the plug-in folder)
    /// into an application domain of its own and creates its classes there. Stop unloads the
    /// domain, so the indicator builder can rebuild the file while the program runs; with shadow
    /// copying the domain runs a copy and the file itself is never locked.
    /// </summary>
    public sealed class PluginManager
    {
        private readonly string folder_;
        private readonly string file_;
        private readonly bool isshadowcopy_;
        private AppDomain domain_;

        public PluginManager()
            : this(new LocalConfig().folder.PluginFolder, true)
        {
        }

        public PluginManager(string PluginFolder, bool isShadowCopy)
        {
            folder_ = PluginFolder;
            file_ = Path.Combine(PluginFolder, Path.GetFileName(new LocalConfig().folder.PluginIndicator));
            isshadowcopy_ = isShadowCopy;
        }

        public bool isStarted { get { return domain_ != null; } }

        /// <summary>
        /// Creates the plug-in domain; the program's own folder stays its base, so the plug-in
        /// finds the program's assemblies. A second call while started does nothing.
        /// </summary>
        public void Start()
        {
            if (domain_ != null) return;
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            if (isshadowcopy_)
            {
                setup.ShadowCopyFiles = "true";
                setup.ShadowCopyDirectories = folder_;
            }
            domain_ = AppDomain.CreateDomain("GARDETOR.Plugin." + Guid.NewGuid().ToString("N"), null, setup);
        }

        /// <summary>
        /// Unloads the plug-in domain; objects created in it are gone afterwards.
        /// </summary>
        public void Stop()
        {
            if (domain_ == null) return;
            AppDomain domain = domain_;
            domain_ = null;
            AppDomain.Unload(domain);
        }

        /// <summary>
        /// Creates ClassName of the plug-in assembly in the plug-in domain and returns the proxy to
        /// it (plug-in classes are MarshalByRefObject).
        /// </summary>
        public object CreateInstance(string ClassName, BindingFlags Flags, object[] Args)
        {
            if (domain_ == null)
                throw new InvalidOperationException("Plugin manager not started");
            if (!File.Exists(file_))
                throw new FileNotFoundException("Plugin not found: " + file_);
            return domain_.CreateInstanceFromAndUnwrap(file_, ClassName, false, Flags, null, Args, null, null);
        }
    }
}
