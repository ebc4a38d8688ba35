/*
 * Menu command that asks the "ElementsPad" pad to create a new element from the command's Parent
 * and Type properties, which should be set before Run. Unlike the context-menu commands, it has no
 * menu attribute or constructor.
 */
using System;
using PortalBuilder.Base;
using CalriVio.Model;

using PortalBuilder.IDE;

namespace CalriVio.ElementsPad {
    public class ElementMenu : AbstractMenuCommand {

        public override object  Run() 
        {
            IElementsPad elementsPad = null;

            elementsPad = oXWorkSpace.WorkSpace.Pads["ElementsPad"] as IElementsPad;
            if (elementsPad != null) {
                elementsPad.CreateNewElement(Parent, Type);
            }
            return null;
        }

        /// <summary>
        /// Starts as an empty string, so an unset Type reaches CreateNewElement as "" rather than
        /// null.
        /// </summary>
        private string m_Type = string.Empty;

        public string Type {
            get {
                return m_Type;
            }
            set {
                m_Type = value;
            }
        }

        /// <summary>
        /// Stays null until assigned, and is passed to CreateNewElement unchanged and as a plain
        /// object.
        /// </summary>
        private object m_Parent; 

        public object Parent {
            get {
                return m_Parent;
            }
            set {
                m_Parent = value;
            }
        }
    }
}
