/*
 * Application entry point. It enables visual styles and throws a licence exception when no licence
 * is found. It then creates the engine and runs its full-screen form as the main window until the
 * form closes. Afterwards the form and engine are disposed, a collection is forced and the process
 * kills itself. Any exception is written to the event log under "CalriVio Server".
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using PortalBuilder.LicenseManager;
using PortalBuilder.Base;
using PortalBuilder.Base.License;

// The player's licence request: its demo and last-start ids are the playout server's
// (CRegistered.DEMO_PLAYOUTSERVER and CLST.LST_PLAYOUTSERVER), its HASP feature is 1.
[assembly: LicenseRequstAtribute(true, "CalriVio Server", "1.0.0", "82ADA6C0-58A3-4f6a-8206-D2FC9A26CB8F", "0675EA4C-A8B0-4065-AE18-101B959514AF", 1)]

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

                bool NeedsLicense = true;
                string IdNumber = string.Empty;
                if (NeedsLicense && !LicenseCheker.isLicense(out IdNumber))
                {
                    throw new PortalBuilder.Base.License.LicenseException();
                }

                Engine = new CCalriVioEngine();
                Application.Run(Engine.FullScreenForm);

                if (Engine.FullScreenForm != null)
                    Engine.FullScreenForm.Dispose();
                Engine.Dispose();
                GC.Collect();
                Engine = null;

                Process P = Process.GetCurrentProcess();
                if (P != null)
                {
                    // Kill ends the process at once, so code after this call, the finally block
                    // included, does not run on this path.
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
