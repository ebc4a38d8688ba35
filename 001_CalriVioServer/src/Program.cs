using System;
using System.Windows.Forms;
using System.Diagnostics;
using PortalBuilder.LicenseManager;
using PortalBuilder.Base;

namespace CalriVio.Server
{
    static class Program
    {
        public static bool Finnish = false;
        static CCalriVioEngine Engine;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Always true, so a failed license check always stops startup.
                bool NeedsLicense = true;
                string IdNumber = string.Empty;
                if (NeedsLicense && !LicenseCheker.isLicense(out IdNumber))
                {
                    throw new PortalBuilder.Base.License.LicenseException();
                }

                Engine = new CCalriVioEngine();
                // Blocks until the full-screen form closes. Everything after this line is
                // shutdown.
                Application.Run(Engine.FullScreenForm);

                if (Engine.FullScreenForm != null)
                    Engine.FullScreenForm.Dispose();
                Engine.Dispose();
                GC.Collect();
                Engine = null;

                // Ends the process outright, so any foreground threads left running cannot keep it
                // alive.
                Process P = Process.GetCurrentProcess();
                if (P != null)
                {
                    P.Kill();
                    P.Dispose();
                }
            }
            catch (Exception E)
            {
                EventLog.WriteEntry("CalriVio Server", E.ToString(), EventLogEntryType.Error);
            }
            finally
            {
                LicenseCheker.Dispose();
            }
        }
    }
}
