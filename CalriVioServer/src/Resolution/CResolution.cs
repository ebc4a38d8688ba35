/*
 * Sets the desktop resolution during construction: the current display mode is read, only width
 * and height are replaced, the mode is tested, then applied, and problems are written to the event
 * log.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Resolution
{
    /// <summary>
    /// Class use to increase/decrease the desktop screen resolution
    /// </summary>
    internal class CResolution
    {
        private const int ENUM_CURRENT_SETTINGS = -1;
        private const int CDS_UPDATEREGISTRY = 1;
        private const int CDS_TEST = 2;
        private const int DISP_CHANGE_SUCCESSFUL = 0;
        private const int DISP_CHANGE_RESTART = 1;
        private const int DISP_CHANGE_FAILED = -1;

        /// <summary>
        /// The Constructor of the class
        /// Sets the desired resolution  
        /// </summary>
        /// <param name="iWidth">Desired width</param>
        /// <param name="iHeight">Desired Height</param>
        public CResolution(int iWidth, int iHeight)
        {
            DEVMODE dm = new DEVMODE();
            dm.dmDeviceName = new String(new char[32]);
            dm.dmFormName = new String(new char[32]);
            // The native call needs dmSize set to the marshalled structure size.
            dm.dmSize = (short)Marshal.SizeOf(dm);

            // A zero return means the current mode was not read, so nothing changes.
            if (User_32.EnumDisplaySettings(null, ENUM_CURRENT_SETTINGS, ref dm) == 0)
                return;

            dm.dmPelsWidth = iWidth;
            dm.dmPelsHeight = iHeight;

            //change the resolution
            int result = User_32.ChangeDisplaySettings(ref dm, CDS_TEST);
            // The test call applies nothing; it lets an unsupported size be logged first.
            if (result == DISP_CHANGE_FAILED)
            {
                EventLog.WriteEntry("CalriVio Server", string.Format("Unable to change the resolution to {0}x{1}.", iWidth, iHeight));
                return;
            }

            // Applies the mode and stores it in the registry.
            result = User_32.ChangeDisplaySettings(ref dm, CDS_UPDATEREGISTRY);
            // A restart result means the new size waits for a reboot.
            if (result == DISP_CHANGE_RESTART)
            {
                EventLog.WriteEntry("CalriVio Server", "You need to reboot in order the resolution to be changed.");
            }
        }
    }
}
