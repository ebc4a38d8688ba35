/*
 * Contract for a disposable manager that holds IService instances. Services are added through
 * AddService and looked up either by Type or by name. InitializeServices and UnloadServices cover
 * the lifecycle, and InitializeServices takes a ConfigCollection.
 */
namespace PortalBuilder.Base
{
    using System;
 
    #region public interface IServiceManger : IDisposable

    public interface IServiceManger : IDisposable
    {
        #region public void InitializeServices(ConfigCollection config);

        void InitializeServices(ConfigCollection config);
        
        #endregion

        #region public bool IsInitialized{get;set;}

        /// <summary>
        /// Has a setter here, unlike IService.IsInitalized, which only has a getter.
        /// </summary>
        bool IsInitialized
        {
            get;
            set;
        }
        #endregion

        #region public void UnloadServices();

        void UnloadServices();
        
        #endregion

        #region  public void AddService(IService iService)

        void AddService(IService iService);
        
        #endregion

        #region public IService GetService(Type serviceType);

        IService GetService(Type serviceType);
        
        #endregion

        #region public IService GetService(string serviceName);

        IService GetService(string serviceName);
        
        #endregion
    }
	
	#endregion

}
