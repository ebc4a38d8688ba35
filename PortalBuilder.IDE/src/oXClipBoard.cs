/*
 * Process-wide clipboard kept in a static dictionary, with one value per format string. SetObject
 * overwrites any earlier value for the format. GetObject returns Clone() for values that implement
 * ICloneable and the stored reference otherwise.
 */
using System;
using System.Collections.Generic;

namespace PortalBuilder.IDE
{
    public class oXClipBoard
    {

        /// <summary>
        /// Typed as object to object, but only string formats are ever stored or looked up.
        /// </summary>
        private static Dictionary<object, object> m_ClipBoard = new Dictionary<object, object>();

        public static void SetObject(string Format, object value)
        {
            // Same effect as an indexer assignment; a null Format throws ArgumentNullException.
            if (m_ClipBoard.ContainsKey(Format))
                m_ClipBoard[Format] = value;
            else
                m_ClipBoard.Add(Format, value);
        }

        /// <summary>
        /// Returns null both for an unknown format and for a stored null, so use ContainsData to
        /// tell them apart.
        /// </summary>
        public static object GetObject(string Format)
        {
            if (m_ClipBoard.ContainsKey(Format))
            {
                if (m_ClipBoard[Format] is ICloneable)
                    return (m_ClipBoard[Format] as ICloneable).Clone();
                else
                    return m_ClipBoard[Format];
            }
            return null;
        }

        public static void Clear()
        {
            m_ClipBoard.Clear();
        }

        public static bool ContainsData(string format)
        {
            return m_ClipBoard.ContainsKey(format);
        }
    }
}
