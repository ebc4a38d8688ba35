using System;
using System.Windows.Forms;
using PortalBuilder.Base;
using PortalBuilder.IDE;
using CalriVio.Services;

namespace PortalBuilder
{
    static class Program
    {
        /// <summary>
        /// The designer: reads and builds the add-ins found beside the program, then runs the
        /// workspace that they set.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            PortalAddingManager.Manager.ReadAddins();
            PortalAddingManager.Manager.BuildAddins();

            IWorkspace workSpace = oXWorkSpace.WorkSpace;
            if (workSpace != null)
            {
                workSpace.PrepareToShow();
                Application.Run(workSpace.MainForm);
                workSpace.Dispose();
            }
            ixraNorServices.Services.Dispose();
        }
    }
}
