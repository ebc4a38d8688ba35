/*
 * Contract for a named, disposable service with an initialize and unload lifecycle.
 * InitilizeService takes a ConfigCollection, and IsInitalized reports the state. The Initialize
 * and Unload events are exposed for listeners.
 */
namespace PortalBuilder.Base
{
    using System;
    using PortalBuilder.Base.Factory;

    public interface IService : IDisposable
    {
        #region public event EventHandler Initialize;

        event EventHandler Initialize;
        
        #endregion

        #region public event EventHandler Unload

        event EventHandler Unload;
        
        #endregion

        #region public string Name

        string Name
        {
            get;
            set;
        }
        
        #endregion

        #region public InitilizeService(ConfigCollection config)

        void InitilizeService(ConfigCollection config);
        
        #endregion

        #region  public UnloadService()

        /// <summary>
        /// Has only a getter here, so callers can read the state but not set it.
        /// </summary>
        bool IsInitalized
        {
            get;
        }

        void UnloadService();

        #endregion
    }
}
