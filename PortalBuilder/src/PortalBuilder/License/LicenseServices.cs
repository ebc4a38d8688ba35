namespace PortalBuilder.License
{
	using PortalBuilder.Base;
	using PortalBuilder.License.DigitalSignature;
	using PortalBuilder.License.Encryption;
	using PortalBuilder.License.WMI;
	using PortalBuilder.License.SoftwareLicense;

	/// <summary>
	/// The licence services' own service manager: they are internal and reach each other through
	/// it. The first read of Services registers and initializes them all.
	/// </summary>
	internal class LicenseServices
	{
		static private ServiceManger m_Services = null;
		static private object lockObject = new object();

		static public ServiceManger Services
		{
			get
			{
				if (m_Services == null)
				{
					lock (lockObject)
					{
						if (m_Services == null)
						{
							// The manager is published before the services initialize, so that
							// they can already look each other up.
							ServiceManger services = new ServiceManger();
							m_Services = services;
							services.AddService(new EncryptService());
							services.AddService(new WMIService());
							services.AddService(new DSService());
							services.AddService(new LicenseFilesService());
							services.AddService(new SoftwareLicenseService());
							services.AddService(new HASPHLService.HASPHLService());
							services.AddService(new DemoLicenseService.DemoLicenseService());
							services.AddService(new LicenseGUIService.LicenseGUIService());
							services.InitializeServices(null);
						}
					}
				}
				return m_Services;
			}
		}

		/// <summary>
		/// Unloads the services (the HASP watchdog thread ends with its service).
		/// </summary>
		static public void Dispose()
		{
			lock (lockObject)
			{
				if (m_Services == null)
					return;
				m_Services.Dispose();
				m_Services = null;
			}
		}
	}
}
