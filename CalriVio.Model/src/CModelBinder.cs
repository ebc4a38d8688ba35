using System;
using System.Runtime.Serialization;

namespace CalriVio.Model
{
    /// <summary>
    /// Lets the binary formatter build only the types that pages, elements and library trees hold:
    /// the product's own, the drawing values of their properties and lists of their elements.
    /// Any other type named in a file stops the load.
    /// </summary>
    public class CModelBinder : SerializationBinder
    {
        private static readonly string[] m_ValueTypes = { "System.Guid", "System.Drawing.Color", "System.Drawing.Font",
            "System.Drawing.FontStyle", "System.Drawing.GraphicsUnit", "System.Drawing.Point", "System.Drawing.Rectangle", "System.Drawing.Size" };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // null keeps the formatter's own binding for the types allowed.
            if (assemblyName.StartsWith("CalriVio.") || Array.IndexOf(m_ValueTypes, typeName) >= 0
                || typeName.StartsWith("System.Collections.Generic.List`1[[CalriVio."))
                return null;
            throw new SerializationException("A model file may not hold " + typeName);
        }
    }
}
