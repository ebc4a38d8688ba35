/*
 * Holds one process-wide service manager, built lazily on the first read of Services. Initilaize
 * queues six base services; the getter then creates the manager, adds every queued service,
 * initializes them and empties the queue. AddNewService queues while no initialized manager exists
 * and registers directly afterwards, so callers can register before or after first use.
 */
using System.Collections.Generic;
using PortalBuilder.Base.Baseservices;
using PortalBuilder.Base;


namespace CalriVio.Services
{
	public class ixraNorServices
	{
		protected ixraNorServices()
		{
		}


		/// <summary>
		/// Finalizing any instance disposes the shared static manager.
		/// </summary>
		~ixraNorServices()
		{
			this.Dispose();
		}

		static private ServiceManger m_Services=null;
		/// <summary>
		/// Services waiting for the manager; emptied once they are added and initialized.
		/// </summary>
		static private List<IService> m_NewServices=new List<IService>();
		static private object lockObject = new object();

		static private bool IsInitialized=false;

		static public ServiceManger Services
		{
			get
			{
				if (m_Services == null)
				{
					lock (lockObject) 
					{
						if(!IsInitialized)
							Initilaize();
						if (m_Services == null)
						{				
							m_Services = new ServiceManger();
						}
						//create all services befor using it
						if(!m_Services.IsInitialized)
						{
							foreach(IService item in m_NewServices)
							{
								m_Services.AddService(item);
							}

							m_Services.InitializeServices(null);
							m_NewServices.Clear();
						}
					}
				}
				return m_Services;
			}
		}
		static public void AddNewService(IService service)
		{
			if(m_Services==null ||!m_Services.IsInitialized)
				m_NewServices.Add(service);
			else
				Services.AddService(service);
		} 
		static public void Initilaize()
		{
			if(IsInitialized)
				return;
			//System Services
			AddNewService(new PortalBuilder.Base.Baseservices.MementoService());
			AddNewService(new PortalBuilder.Base.Baseservices.ResourceService());
			AddNewService(new PortalBuilder.Base.Baseservices.LogService());
			AddNewService(new PortalBuilder.Base.Baseservices.LanguageManager());
			AddNewService(new PortalBuilder.Base.Baseservices.LanguageService());
			AddNewService(new PortalBuilder.Base.Baseservices.MenuService());
			// Set after queuing, so later calls, even after Dispose, never queue the base services
			// again.
			IsInitialized=true;
		}

		public void Dispose()
		{
			if(m_Services==null)
				return;
			m_Services.Dispose();
			m_Services=null;
		}
	}
}
