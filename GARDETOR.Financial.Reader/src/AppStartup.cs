/*
 * Starts the application as a single instance per session. A named mutex built from the assembly
 * name detects a copy that is already running. Only when this process created the mutex does
 * start-up create default settings, enable visual styles and run the main form with a new user
 * session and user configuration. Any start-up exception shows both the full exception text and a
 * short message, then exits.
 */
using System;
using System.Threading;
using GARDETOR.Systems;
using System.Reflection;
using System.Windows.Forms;
using GARDETOR.UI.Component;
using GARDETOR.Data.Metabase;
using GARDETOR.Proxy.Metabase;
using GARDETOR.Proxy.Financial;
using GARDETOR.Data.Financial;


namespace GARDETOR.Financial.Reader
{
    class AppStartup
    {
        /// <summary>
        /// The Local\ prefix scopes the mutex to the current Windows session, so copies running in
        /// other sessions don't block each other.
        /// </summary>
        static string mutexName = @"Local\" + Assembly.GetExecutingAssembly().GetName().Name;
        /// <summary>
        /// Held in a static field so the named mutex stays referenced for the life of the process.
        /// </summary>
        static Mutex mutex = null;

        static bool checkAppMutex_()
        {
            bool isCreatedNew = false;
            try
            {
                // The mutex is not owned initially. isCreatedNew is false when another process
                // already has this name, and it also stays false if the constructor throws, so in
                // either case the method returns false.
                mutex = new Mutex(false, mutexName, out isCreatedNew);
                if ( !isCreatedNew )
                    throw new Exception(@"N Financial Reader is activated. Please check your desktop tray (right click to restore).");
            }
            catch (Exception ex1)
            {
                MessageBox.Show(StringEx.Add(ex1.Message, "\nClick OK to exit."), "Exception thrown");
            }

            return isCreatedNew;
        }

        static void startApp_()
        {
            bool mutexChecked = checkAppMutex_();
            if ( mutexChecked )
            {
                try
                {
                    new DefaultSettings().Create();
                    Application.EnableVisualStyles();
                    Application.DoEvents();

                    UserSession usersession = new UserSession();
                    RfUserConfInfo userconf = new RfUserConfInfo();
                    if ( mutexChecked )
                        Application.Run( new MainForm(usersession, userconf) );
                    else
                        Application.Exit();
                }
                catch (Exception ex)
                {
                    MessageBox.Show( ex.ToString() );
                    MessageBox.Show(string.Format("Program start-up issue. (Please check for latest version.)" + 
                        "\nState: {0}", ex.Message ), 
                        LocalConfig.ProductName, 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Exclamation);
                    Application.Exit();
                }
            }
            else
                Application.Exit();
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the thread that runs the message
        /// loop.
        /// </summary>
        [STAThread]
        static void Main()
        {
            startApp_();
        }
    }
}
