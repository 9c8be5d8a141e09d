/*
 * Runs the end-of-day process through reflection. The constructor loads a process assembly from
 * the application assembly folder, creates the named class and keeps the object and its Type in
 * fields inherited from ServerBgBase. EodUpdate then calls the loaded object's method of the same
 * name, passing its arguments in order, and casts the result to bool.
 */
using System;
using System.Data.SqlClient;
using GARDETOR.Data;
using GARDETOR.Data.Financial;
using GARDETOR.Systems.System32;

using System.IO;
using System.Reflection;
using System.Diagnostics;
using GARDETOR.Systems;

namespace GARDETOR.Server.Financial
{
    /// <summary>
    /// END-OF-DAY Process
    /// </summary>
    public sealed class EodProcessBg: ServerBgBase, IDisposable
    {
    	/// <summary>
    	/// Joined in init_ to AppInfo.AppAssemblyBase with the platform directory separator.
    	/// </summary>
    	private string file_ = "GARDETOR.Process.Financial.dll";
		private string classname_ = "GARDETOR.Process.Financial.EodProcess";

        public EodProcessBg()
        {
            init_();
        }


        private void init_()
        {
            // Loads only while no instance has been created yet.
            if (instance_ == null)
            {
                try
                {
                    // CreateInstance returns null when the class name is not found, so the GetType
                    // call that follows throws and ends in the catch, just as a missing file does.
                    instance_ = Assembly.LoadFrom(AppInfo.AppAssemblyBase + Path.DirectorySeparatorChar + file_).CreateInstance(classname_);
                    type_ = instance_.GetType();
                }
                catch (Exception e)
                {
                    // Failures are only logged, so instance_ and type_ stay null and a later
                    // EodUpdate throws when invoke_ reflects on the null type.
                    EventSystem.Log(AppInfo.LogEventName, 
                                    GetType(), 
                                    EventType.Error,
                                    "Message: " + e.Message);
                }
            }
        }

        #region [ IDisposable ]


        public bool EodUpdate(string date, bool isSilent)
        {
            string method = "EodUpdate";
            object[] args = new Object[] { date, isSilent };

            // Reflection wraps any exception thrown by the target in a TargetInvocationException.
            // The cast needs a bool return value, and a null result throws on unboxing.
            bool ret = (bool)invoke_(method, args);

            return ret;
        }

        /// <summary>
        /// Hides the base method; because the class lists IDisposable again, a call through the
        /// interface also lands here and clears the reflected object through the base.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
        }
        #endregion
    }
}
