/*
 * Provides the host's status bar. InitilizeService builds a fixed-size strip with one
 * left-aligned, 250-pixel text label, and the Control property exposes the strip for the host to
 * place. Messages go to that label on the strip's UI thread, and other controls can be hosted in
 * the strip at either end. Control is null, and SetMessage has no strip to use, until
 * InitilizeService has run.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using PortalBuilder.Base;
using PortalBuilder.IDE;
namespace CalriVio.Services {
    public class StatusbarService : AbstractService, IStatusbarService {
        private StatusStrip m_StatusStrip;
        private ToolStripStatusLabel lbl;

        public StatusbarService() { }
        public override void InitilizeService(ConfigCollection config) {
            base.InitilizeService(config);
            //Create StatusStrip
            m_StatusStrip = new StatusStrip();
            m_StatusStrip.AllowItemReorder = false;
            m_StatusStrip.AutoSize = false;
            m_StatusStrip.Font = new Font("Verdana", 8F);
            m_StatusStrip.GripStyle = ToolStripGripStyle.Hidden;
            m_StatusStrip.SizingGrip = false;
            m_StatusStrip.Stretch = true;
            lbl = new ToolStripStatusLabel();
            lbl.Alignment = ToolStripItemAlignment.Left;
            lbl.AutoSize = false;
            lbl.BorderSides = ToolStripStatusLabelBorderSides.None;
            lbl.BorderStyle = Border3DStyle.Flat;
            lbl.DisplayStyle = ToolStripItemDisplayStyle.Text;
            lbl.Width = 250;
            lbl.TextAlign = ContentAlignment.MiddleLeft;
            m_StatusStrip.Items.Add(lbl);
            
            //End Status Strip
            m_IsInitalized = true;
        }
        #region IStatusbarService Members
        public Control Control {
            get {
                return m_StatusStrip;
            }
        }
        /// <summary>
        /// Can be called from a worker thread, because the update runs through Invoke; the caller
        /// waits until the UI thread has applied the text.
        /// </summary>
        public void SetMessage(string msg) {
            SetMessageInvoke(msg);            
        }


        /// <summary>
        /// Wraps the control in a host item with the given width and the strip's current height,
        /// and makes the control 4 pixels shorter. For example, a 22-pixel strip gives a 22-pixel
        /// host and an 18-pixel control.
        /// </summary>
        public void AddStatusControl(Control con, int width, bool left) {
            ToolStripControlHost tsch = new ToolStripControlHost(con);
            if (left) {
                tsch.Alignment = ToolStripItemAlignment.Left;
            }
            else {
                tsch.Alignment = ToolStripItemAlignment.Right;
            }
            tsch.AutoSize = false;
            tsch.Width = width;
            tsch.Height = this.m_StatusStrip.Height;
            con.Height = tsch.Height - 4;
            m_StatusStrip.Items.Add(tsch);
        }


      

        #endregion
        internal delegate void SetMessageDelegate(string msg);
        /// <summary>
        /// Reading Handle forces the strip's window handle to exist, which Invoke needs; the
        /// text and the refresh are then marshalled to the strip's UI thread.
        /// </summary>
        private void SetMessageInvoke(string msg) {
            Console.WriteLine(m_StatusStrip.Handle);
            m_StatusStrip.Invoke(new MethodInvoker(delegate { lbl.Text = msg; m_StatusStrip.Refresh(); }));
        }

    }
}
