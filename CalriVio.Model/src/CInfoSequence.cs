/*
 * Sequence model listing elements with their durations and a loop flag that starts true. It is
 * persisted through the inherited CInfoBaseModel Save and Load.
 */
using System;
using System.Drawing;

namespace CalriVio.Model
{
    [Serializable]
    public class CInfoSequence : CInfoBaseModel, IInfoSequence
    {
        /// <summary>
        /// Created with the sequence, so Elements starts empty rather than null.
        /// </summary>
        private CInfoElementDurationCollection m_Elements =
            new CInfoElementDurationCollection();
        public CInfoElementDurationCollection Elements
        {
            get { return m_Elements; }
            set { m_Elements = value; }
        }

        private Size m_SequenceSize = new Size(130, 100);

        private bool m_Loop = true;
        public bool Loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }
    }
}
