using System;
using System.ComponentModel;
using System.Timers;
using PortalBuilder.Base;
using PortalBuilder.Base.License;

namespace PortalBuilder.Base
{
	/// <summary>
	/// Base abstract class for implementing services.
	/// </summary>
	[Serializable]
	public abstract class AbstractService : MarshalByRefObject, IService, IDisposable, IServiceHostProvider
	{

		protected string m_Name = string.Empty;
		/// <summary>
		/// The base class never sets this. Derived services set it in their InitilizeService
		/// override.
		/// </summary>
		protected bool m_IsInitalized = false;
		protected ConfigCollection m_Config;

		private IServiceHost m_IServiceHost;


		/// <summary>
		/// Creates new instance of AbstractService
		/// </summary>
		public AbstractService()
		{
			// The default name is the runtime type name, so a derived LanguageService gets
			// "LanguageService".
			m_Name = this.GetType().Name;
		}

		#region ServiceHostSupport
		/// <summary>
		/// Gets of sets the ServiceHost
		/// </summary>
		IServiceHost IServiceHostProvider.Services
		{
			// The host is reached only through the IServiceHostProvider cast. Derived services use
			// it to look up other services.
			get
			{
				return m_IServiceHost;
			}
			set
			{
				m_IServiceHost = value;
			}
		}



		#endregion


		#region IService Members

		#region Editor events

		/// <summary>
		/// After initialize event
		/// </summary>
		public event EventHandler Initialize;


		/// <summary>
		/// Fires before service is unloaded
		/// </summary>
		public event EventHandler Unload;

		/// <summary>
		/// Gets or sets Name of the service
		/// </summary>
		public string Name
		{
			get
			{
				return m_Name;
			}
			set  //set должен быть!!!!
			{
				m_Name = value;
			}
		}

		#endregion

		/// <summary>
		/// Implement IService.InitilizeService
		/// </summary>
		/// <param name="config">Service configuration object</param>
		public virtual void InitilizeService(ConfigCollection config)
		{
			// The config is stored before Initialize fires, so handlers can already read m_Config.
			m_Config = config;
			OnInitialize();
		}


		/// <summary>
		/// Implement IService.IsInitalized
		/// </summary>
		public bool IsInitalized
		{
			get
			{
				return m_IsInitalized;
			}
		}

		/// <summary>
		/// Implement IService.UnloadService
		/// </summary>
		public virtual void UnloadService()
		{
			OnUnload();
		}


		#endregion

		#region IDisposable Members

		public virtual void Dispose()
		{
			// Disposing raises Unload through UnloadService, the same as an explicit unload.
			UnloadService();
		}

		#endregion

		#region Virtual methods

		/// <summary>
		/// Fires IService.Initialize event.
		/// Called after successfull initilization of the service.
		/// </summary>
		protected virtual void OnInitialize()
		{
			if (Initialize != null)
				Initialize(this, EventArgs.Empty);
		}


		/// <summary>
		/// Fires IService.Unload event.
		/// Called upon completion of unloading the service.
		/// </summary>
		protected virtual void OnUnload()
		{
			if (Unload != null)
				Unload(this, EventArgs.Empty);
		}
		#endregion

	}
}
