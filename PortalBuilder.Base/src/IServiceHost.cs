/*
 * Contract for a host that returns an IService matching a given Type.
 */
#region Using Directives

using System;
using PortalBuilder.Base;
using PortalBuilder.Base.Factory;


#endregion

namespace PortalBuilder.Base 
{
	#region public interface IServiceHost

    /// <summary>
    /// The IServiceHost interface
    /// </summary>
	public interface IServiceHost 
    {
        IService GetService (Type serviceType);
    }
	
	#endregion
}
