/*
 * Plays a list of child elements one after another, each for its own duration, inside one user
 * control. Start prepares every child to fill the control, shows the first one and starts a
 * one-second timer. On each tick the elapsed time is compared with the current child's duration,
 * and when it is reached that child is stopped and removed and the next one is added and started.
 * After the last child, playback either wraps to the first or stops, depending on Loop. Elements
 * and Loop are persisted through serialization and copied by Clone, and resource and directory
 * calls are forwarded to every child.
 */
namespace CalriVio.Elements
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.Serialization;
    using System.Windows.Forms;
    using CalriVio.Model;
    using CalriVio.Services;
    using Timer = System.Timers.Timer;


    [Serializable]
    [TypeDescriptionProvider(typeof(SequenceElementTypeDescriptorProvider))]
    public class ucInfoSequence : ucElementBase, IInfoSequence
    {
        /// <summary>
        /// Owns the timer, so disposing it in Dispose also disposes the timer.
        /// </summary>
        private IContainer components = null;
        private System.Windows.Forms.Timer timer;
        /// <summary>
        /// Matches CleanUp(IInfoElement) so the call can be sent to a child control's own thread
        /// through BeginInvoke.
        /// </summary>
        protected delegate void OnCleanUp(IInfoElement Element);

        public ucInfoSequence() { MyInitComponent(); m_DisplayName = Services.cydeNex.Language.GetString("STR_ELEMENT_SEQUENCE"); }

        /// <summary>
        /// Deserialization constructor. Each IInfoSequence property is read by name; an entry
        /// missing from the stream throws SerializationException, which is caught, so that property
        /// keeps its field default (Loop true, empty Elements).
        /// </summary>
        public ucInfoSequence(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            MyInitComponent();

            m_DisplayName = Services.cydeNex.Language.GetString("STR_ELEMENT_SEQUENCE");

            // Get the public properties of IInfoSequence
            System.Reflection.PropertyInfo[] pi_IInfoSequence = typeof(IInfoSequence).GetProperties();
            foreach (System.Reflection.PropertyInfo pInfo in pi_IInfoSequence)
            {
                try
                {
                    // A null value or a read-only property is skipped rather than overwriting the
                    // default.
                    object value = info.GetValue(pInfo.Name, pInfo.PropertyType);
                    if (value != null && pInfo.CanWrite)
                        pInfo.SetValue(this, value, null);
                }
                catch (System.Runtime.Serialization.SerializationException)
                {
                }
            }
        }

        private void MyInitComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.timer = new System.Windows.Forms.Timer(this.components);

            this.SuspendLayout();
            // Ticks once per second; timer_Tick counts elapsed time in steps of this interval.
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "ucInfoSequence";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The finalizer also disposes child layout controls, going through CleanUp.
        /// </summary>
        ~ucInfoSequence() { this.CleanUp(); }

        void CleanUp()
        {
            foreach (CInfoElementDuration iterator in m_Elements)
            {
                CleanUp(iterator.Element);
            }
        }

        /// <summary>
        /// A child whose layout control needs invoking is disposed later on its own UI thread;
        /// otherwise it is disposed right away. A child with no layout control is left alone.
        /// </summary>
        void CleanUp(IInfoElement Element)
        {
            if (Element.LayoutControl != null)
            {
                if (Element.LayoutControl.InvokeRequired)
                    Element.LayoutControl.BeginInvoke(new OnCleanUp(CleanUp), Element);
                else
                    Element.LayoutControl.Dispose();
            }
        }

        #region IInfoSequence Members

        [Category("Behavior")]
        [Editor(typeof(ElementSequencePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DisplayName("Elements")]
        [Description("Elements contained within this sequence.")]
        public CInfoElementDurationCollection Elements
        {
            get { return m_Elements; }
            set { m_Elements = value; }
        }

        [DisplayName("Loop")]
        [Category("Behavior")]
        [Description("Loop the sequence indefinitely.")]
        public bool Loop
        {
            get { return m_Loop; }
            // The change is reported with the old and new values before the field is updated.
            set
            {
                FirePropertyChanged("Loop", m_Loop, value);
                m_Loop = value;
            }
        }

        #endregion

        private CInfoElementDurationCollection m_Elements = new CInfoElementDurationCollection();
        private bool m_Loop = true;

        public override void Start()
        {
            base.Start();

            // Resets all children before the first one is shown, so a restart does not leave an
            // earlier child visible.
            SetElements();

            // With no children nothing is shown and the timer stays off.
            if (m_Elements.Count > 0)
            {
                m_CurrentElement = 0;
                m_ElapsedTime = 0;
                Controls.Add(m_Elements[m_CurrentElement].Element.LayoutControl);
                m_Elements[m_CurrentElement].Element.Init();
                m_Elements[m_CurrentElement].Element.Start();
                timer.Start();
            }
        }

        public override void Stop()
        {
            base.Stop();

            // The timer is stopped before the children so no tick runs against controls being
            // removed.
            timer.Stop();
            ClearElements();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Outside a presentation the control draws its model and display names, centered in
            // gray, as a placeholder.
            if (!m_InPresentation)
            {
                using (StringFormat sf = new StringFormat())
                using (Font font = new Font("Verdana", 10))
                {
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;

                    e.Graphics.DrawString(string.Format("{0} ({1})", ModelName, DisplayName), font, Brushes.Gray, ClientRectangle, sf);
                }
            }
        }

        public override void CopyResourceFiles(string DestDir)
        {
            base.CopyResourceFiles(DestDir);

            foreach (CInfoElementDuration Element in m_Elements)
            {
                if (Element.Element != null)
                {
                    Element.Element.CopyResourceFiles(DestDir);
                }
            }
        }

        public override void DeleteResourceFiles()
        {
            base.DeleteResourceFiles();

            foreach (CInfoElementDuration Element in m_Elements)
            {
                if (Element.Element != null)
                {
                    Element.Element.DeleteResourceFiles();
                }
            }
        }

        /// <summary>
        /// Deep copy: each child is copied through its own Clone. The cast to ICloneable means
        /// every child element must implement it.
        /// </summary>
        public override object Clone()
        {
            ucInfoSequence seq = new ucInfoSequence();
            CloneBase(seq);
            
            seq.Loop = Loop;

            foreach (CInfoElementDuration element in this.Elements)
            {
                CInfoElementDuration elementClone = new CInfoElementDuration();
                elementClone.Duration = element.Duration;
                elementClone.Element = (IInfoElement)((ICloneable)element.Element).Clone();

                seq.Elements.Add(elementClone);
            }

            return seq;
        }

        public override string ModelDirectory
        {
            get { return base.ModelDirectory; }
            // The new directory is pushed to every child, so their resource paths follow the
            // sequence. Every entry must have an Element.
            set
            {
                base.ModelDirectory = value;

                foreach (CInfoElementDuration element in m_Elements)
                {
                    element.Element.ModelDirectory = value;
                }
            }
        }

        /// <summary>
        /// Writes every IInfoSequence property under its own name, using the matching public
        /// property of the runtime type; the deserialization constructor reads the same names back.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            System.Reflection.PropertyInfo[] prop = typeof(IInfoSequence).GetProperties();
            System.Type type = this.GetType();
            foreach (System.Reflection.PropertyInfo pInfo in prop)
            {
                System.Reflection.PropertyInfo pi_ucUserControl = type.GetProperty(pInfo.Name);
                object value = pi_ucUserControl.GetValue(this, null);
                info.AddValue(pInfo.Name, value);
            }
        }

        /// <summary>
        /// Makes each child fill the sequence: position (0, 0), the sequence's size, docked to
        /// fill, with its RoundedCorners and Curvature values.
        /// </summary>
        protected void SetElements()
        {
            ClearElements();

            foreach (CInfoElementDuration Element in this.Elements)
            {
                Element.Element.ModelPosition = new System.Drawing.Point(0, 0);
                Element.Element.ModelSize = this.Size;
                Element.Element.LayoutControl.Dock = DockStyle.Fill;
                Element.Element.RoundedCorners = RoundedCorners;
                Element.Element.Curvature = Curvature;
            }
        }

        /// <summary>
        /// Removes every child's layout control that is currently hosted and stops every child,
        /// whether or not it is shown.
        /// </summary>
        private void ClearElements()
        {
            foreach (CInfoElementDuration element in m_Elements)
            {
                if (Controls.Contains(element.Element.LayoutControl))
                {
                    Controls.Remove(element.Element.LayoutControl);
                }

                element.Element.Stop();
            }
        }

        private void timer_Tick(object sender, System.Timers.ElapsedEventArgs e) { }

        private int m_CurrentElement = 0;
        private int m_ElapsedTime = 0;

        /// <summary>
        /// Example with Duration 3: the check sees 0, 1, 2 and 3 seconds on the first four ticks,
        /// and switches on the fourth. Because the counter is reset and then raised by 1000 in the
        /// same tick, later children switch after Duration ticks counted from the switch. Integer
        /// division ignores partial seconds.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e)
        {
            if (m_ElapsedTime / 1000 >= this.Elements[m_CurrentElement].Duration)
            {
                int currentElement = m_CurrentElement;
                // currentElement keeps the index of the child being left; m_CurrentElement moves
                // to the next one.
                if (++m_CurrentElement >= this.Elements.Count)
                {
                    if (this.Loop)
                        m_CurrentElement = 0;
                    else
                    {
                        timer.Stop();

                        // With Loop off, all other children are stopped and removed, but the last
                        // child stays shown and running, and m_CurrentElement stays equal to
                        // Count.
                        foreach (CInfoElementDuration element in m_Elements)
                        {
                            if (element.Element.LayoutControl != this.Elements[currentElement].Element.LayoutControl)
                            {
                                element.Element.Stop();
                                if (this.Controls.Contains(element.Element.LayoutControl))
                                    Controls.Remove(element.Element.LayoutControl);
                            }
                        }

                        return;
                    }
                }

                // The outgoing child is stopped and removed before the incoming one is added, so
                // only one child is hosted at a time.
                m_Elements[currentElement].Element.Stop();
                if (Controls.Contains(m_Elements[currentElement].Element.LayoutControl))
                    Controls.Remove(m_Elements[currentElement].Element.LayoutControl);

                Controls.Add(m_Elements[m_CurrentElement].Element.LayoutControl);
                m_Elements[m_CurrentElement].Element.Start();
                // The reset comes before the add below, so the new child's first tick already
                // counts one interval.
                m_ElapsedTime = 0;
            }

            m_ElapsedTime += timer.Interval;
        }

        #region Component Designer generated code
        /// <summary>
        /// components is disposed first, which disposes the timer, and then each child's layout
        /// control through CleanUp, since a child is not always among Controls when the sequence is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            // The elements are this sequence's own and are not always among its Controls.
            if (disposing) CleanUp();
            base.Dispose(disposing);
        }
        private void InitializeComponent() { }
        #endregion
    }
}
