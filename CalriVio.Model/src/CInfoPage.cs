/*
 * Page model holding a collection of elements, a page size, a schedule window, zoom and two
 * background colours with a gradient mode. The page is saved and loaded as a whole through the
 * inherited CInfoBaseModel binary Save and Load.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace CalriVio.Model
{
    [Serializable]
    public class CInfoPage : CInfoBaseModel, IInfoPage
    {
        /// <summary>
        /// Created together with the page, so Elements is non-null unless a caller assigns null
        /// through the setter.
        /// </summary>
        private CInfoElementCollection m_Elements = new CInfoElementCollection();
        
        private Size m_Size = new Size(1024, 768);
        
        private bool m_Scheduled = false;
        /// <summary>
        /// Both times read the clock at construction, so a new page's window is effectively empty
        /// until set, and Scheduled starts false.
        /// </summary>
        private DateTime m_StartTime = DateTime.Now;
        private DateTime m_EndTime = DateTime.Now;

        private double m_Zoom = 100;

        /// <summary>
        /// A new page is black on black, unlike the white default of CInfoElement backgrounds.
        /// </summary>
        private Color m_BackgroundColor1 = Color.Black;
        private Color m_BackgroundColor2 = Color.Black;
        private GradientModeEnum m_Gradient;

        public CInfoElementCollection Elements
        {
            get { return m_Elements; }
            set { m_Elements = value; }
        }

        public Size PageSize
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public bool Scheduled
        {
            get { return m_Scheduled; }
            set { m_Scheduled = value; }
        }

        public DateTime StartTime
        {
            get { return m_StartTime; }
            set { m_StartTime = value; }
        }

        public DateTime EndTime
        {
            get { return m_EndTime; }
            set { m_EndTime = value; }
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public bool Play
        {
            get { return false; }
            set
            {
                // Setting Play to true calls Start and setting it to false calls Stop. The getter
                // does not record which was last set.
                if (value)
                    Start();
                else
                    Stop();
            }
        }

        public event SchedulePresentationHandler ScheduleStart;
        public event SchedulePresentationHandler ScheduleEnd;

        public double Zoom
        {
            get { return m_Zoom; }
            set { m_Zoom = value; }
        }

        public Color BackgroundColor1
        {
            get { return m_BackgroundColor1; }
            set { m_BackgroundColor1 = value; }
        }

        public Color BackgroundColor2
        {
            get { return m_BackgroundColor2; }
            set { m_BackgroundColor2 = value; }
        }

        public GradientModeEnum BackGradient
        {
            get { return m_Gradient; }
            set { m_Gradient = value; }
        }

        public void Close()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
