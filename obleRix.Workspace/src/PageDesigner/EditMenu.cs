/*
 * Adds the Edit entry to the main menu. Run does nothing, and each popup stores the element
 * selected in the active model designer in m_Owner.
 */
using System;
using System.Text;
using PortalBuilder.Base;
using System.Data;
using PortalBuilder.IDE;
using obleRix.Workspace;

namespace PageDesigner
{
    [oXMenuItem("PortalBuider\\MainMenu\\Edit\\", 1)]
    public class EditMenu:AbstractMenuCommand 
    {
        public EditMenu()
        {
            Text = CalriVio.Services.cydeNex.Language.GetString("STR_EDIT");
            // Index 1 matches the order given in the attribute.
            Index = 1;
        }

        public override object Run()
        {
            return null;
        }

        /// <summary>
        /// Enabled only while the active window is a model designer with a selected element, as
        /// found on each popup.
        /// </summary>
        public override void OnParentPopup()
        {
            base.OnParentPopup();
            // Cleared first so a popup over another kind of window leaves no selection from an
            // earlier popup in m_Owner.
            m_Owner = null;
            IModelDesigner modelDesigner = null;
            if (oXWorkSpace.WorkSpace.ActivWindow != null && oXWorkSpace.WorkSpace.ActivWindow.WindowContent is IModelDesigner)
            {
                modelDesigner = oXWorkSpace.WorkSpace.ActivWindow.WindowContent as IModelDesigner;

                // A designer with nothing selected yields null here and disables the entry.
                m_Owner = modelDesigner.SelectedElement;
                if (m_Owner == null)
                {
                    IsEnabled = false;
                    return;
                }
                IsEnabled = true;
            }
            else
            {
                IsEnabled = false;
            }
        }
    }
}
