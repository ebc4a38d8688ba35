/*
 * Contract for an object that carries a settable IServiceHost, through which it can get services
 * by Type.
 */
#region Using Directives



#endregion

namespace PortalBuilder.Base 
{
	#region public interface IServiceHostProvider

    /// <summary>
    /// The IServiceHostProvider interface
    /// </summary>
	public interface IServiceHostProvider 
    {
        #region public IServiceHost Services{get; set;}

        IServiceHost Services { get; set; }

        #endregion
    }
	
	#endregion
}
