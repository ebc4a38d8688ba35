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
        /// workspace that they set, with the Properties pad.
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
                // The Properties pad has no add-in: it is shown here, before PrepareToShow builds
                // the View menu from the pads.
                workSpace.ShowPad(new obleRix.PropertyGridPad.ucPropertyGridPad());
                workSpace.PrepareToShow();
                Application.Run(workSpace.MainForm);
                workSpace.Dispose();
            }
            ixraNorServices.Services.Dispose();
        }
    }
}
