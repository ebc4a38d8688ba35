/*
 * Event data carrying one window content. The public setter lets a handler replace it, and any
 * code holding the same args sees the replacement.
 */
using System;

namespace PortalBuilder.IDE
{
    public class WindowContentEventArgs : EventArgs
    {
        #region Public Properties
        public IWindowContent Content
        {
            get { return content; }
            set { content = value; }
        }
        #endregion

        #region Private Fields
        private IWindowContent content;
        #endregion

        #region Constructors
        public WindowContentEventArgs(IWindowContent content)
        {
            this.content = content;
        }
        #endregion
    }
}
