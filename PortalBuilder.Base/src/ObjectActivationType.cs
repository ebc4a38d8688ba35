#region Using Directives

using System;

#endregion Using

namespace PortalBuilder.Base
{
    /// <summary>
    /// Enum that determines activation types.
    /// </summary>
    /// <remarks>
    /// Represent activations types for a remote calls.
    /// </remarks>
    public enum ObjectActivationType 
    {
        /// <summary>
        /// The object is activated by the webbserver.
        /// </summary>
        ServerActivate,
        /// <summary>
        /// The object is activated by the webclient.
        /// </summary>
        ClientActivate
    }
}
