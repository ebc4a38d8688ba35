/*
 * Event data carrying the kind of element move, set once in the constructor and read-only
 * afterwards.
 */
using System;

namespace CalriVio.Model
{
    public class ElementMoveEventArgs : EventArgs
    {
        private ElementMoveTypeEnum m_MoveType;

        public ElementMoveEventArgs(ElementMoveTypeEnum MoveType)
        {
            m_MoveType = MoveType;
        }

        /// <summary>
        /// MoveType
        /// </summary>
        public ElementMoveTypeEnum MoveType
        {
            get { return m_MoveType; }
        }
    }
}
