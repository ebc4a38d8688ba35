using System.Windows.Forms;

using CalriVio.Model;
using CalriVio.Services;
using PortalBuilder.Base.Factory;

namespace CalriVio.Elements.Factory
{
    /// <summary>
    /// Provides centralized methods for creation and management of elements.
    /// </summary>
    public sealed class ixraNorElementFactory : oXFactory<IInfoElement, CInfoElementBuilder>
    {
        /// <summary>
        /// Default constructors for ixraNorElementFactory.
        /// </summary>
        public ixraNorElementFactory()
            : base()
        {
        }
    }
}
