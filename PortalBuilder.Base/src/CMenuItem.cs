/*
 * A ToolStripMenuItem that wraps an IMenuCommand and mirrors it on screen. The constructor copies
 * the command's text, icon, checked and enabled state and subscribes to its PropertyChanged event,
 * so later changes to those four properties update the item. The IMenuCommand and ICommand members
 * forward to the wrapped command; the Text, IsEnabled and IsChecked setters also update the
 * visible item directly. A click runs the command, and opening the drop-down calls OnPopup on the
 * command and then OnParentPopup on each child that is an IMenuCommand.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PortalBuilder.Base;

namespace PortalBuilder.Base
{
    public class CMenuItem : ToolStripMenuItem, IMenuCommand
    {
        private IMenuCommand iMenuCommand;

        public CMenuItem(IMenuCommand mc)
        {
            this.iMenuCommand = mc;
            this.Text = mc.Text;
            Image = mc.Icon;
            Checked = mc.IsChecked;
            Enabled = mc.IsEnabled;
            // The handler keeps a reference to this item from the command, so the item stays
            // reachable for as long as the command is.
            mc.PropertyChanged += new PropertyChangeDelegate(mc_PropertyChanged);

            
            Padding = new Padding(1);
        }

        /// <summary>
        /// Matches the four exact property names; any other name changes nothing.
        /// </summary>
        void mc_PropertyChanged(string propertyName)
        {
            if (propertyName == "Text")
            {
                Text = iMenuCommand.Text;
                return;
            }
            if (propertyName == "IsEnabled")
            {
                Enabled = iMenuCommand.IsEnabled;
                return;
            }
            if (propertyName == "IsChecked")
            {
                Checked = iMenuCommand.IsChecked;
                return;

            }
            if (propertyName == "Icon")
            {
                Image = iMenuCommand.Icon;
                return;

            }           


            
        }

       event PropertyChangeDelegate IMenuCommand.PropertyChanged
        {
            add { throw new Exception("The method or operation is not implemented."); }
            remove { throw new Exception("The method or operation is not implemented."); }
        }

       string IMenuCommand.Text
        {
            get
           {
              return  iMenuCommand.Text;
           }
            set 
           {
               iMenuCommand.Text = value;
               // Sets the visible text at once as well, without waiting for a PropertyChanged
               // callback from the command.
               Text = value;
           }
        }


       string IMenuCommand.Path
        {
            get
           {
              return  iMenuCommand.Path;
           }
            set 
           {
               iMenuCommand.Path = value;
           }
        }

       bool IMenuCommand.IsEnabled
        {
            get
           {
               return  iMenuCommand.IsEnabled;
           }
            set 
           {
               iMenuCommand.IsEnabled  = value;
               Enabled = value;
           }
        }

       bool IMenuCommand.IsChecked
        {
            get
           {
              return  iMenuCommand.IsChecked;
           }
            set 
           {
               iMenuCommand.IsChecked = value;
               Checked = value;
           }
        }

       int IMenuCommand.Index
        {
            get
           {
               return  iMenuCommand.Index;
           }
            set
           {
               iMenuCommand.Index = value;
           }
        }

       string IMenuCommand.ImageID
        {
            get
           {
              return  iMenuCommand.ImageID;
           }
            set 
           {
               iMenuCommand.ImageID = value;
           }
        }


        /// <summary>
        /// The setter only forwards; the displayed Image changes only if the command then raises
        /// "Icon".
        /// </summary>
        public Image Icon
        {
            get
           {
               return iMenuCommand.Icon;
           }
            set
           {
               iMenuCommand.Icon = value;
           }
        }

        public bool BeginSeparator
        {
            get
           {
              return  iMenuCommand.BeginSeparator;
           }
            set
           {
               iMenuCommand.BeginSeparator = value;
           }
        }

        public bool EndSeparator
        {
            get
           {
              return  iMenuCommand.EndSeparator;
           }
            set
           {
               iMenuCommand.EndSeparator = value;
           }
        }

        void IMenuCommand.OnPopup()
        {
            iMenuCommand.OnPopup();
        }

        void IMenuCommand.OnParentPopup()
        {
            iMenuCommand.OnParentPopup();
        }
       

        #region ICommand Members

        object ICommand.Owner
        {
            get
            {                
                return iMenuCommand.Owner;
            }
            set
            {
                iMenuCommand.Owner = value;
            }
        }

        string ICommand.CommandID
        {
            get
            {
                return iMenuCommand.CommandID;
            }
            set
            {
                iMenuCommand.CommandID = value;
            }
        }

        object ICommand.Run()
        {
            return iMenuCommand.Run();
        }

        #endregion
        /// <summary>
        /// Click handlers on the item run first, then the command; Run's return value is discarded.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            iMenuCommand.Run();
            
        }

        /// <summary>
        /// OnPopup runs on this command before the children's OnParentPopup, so the command can
        /// update state the children read.
        /// </summary>
        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            iMenuCommand.OnPopup();

            foreach (ToolStripItem mi in DropDownItems)
            {
                if (mi is IMenuCommand)
                {
                    (mi as IMenuCommand).OnParentPopup();
                }
            }
        }

        
    }
}
