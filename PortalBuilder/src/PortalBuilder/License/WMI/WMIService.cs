namespace PortalBuilder.License.WMI
{
	using System;
	using PortalBuilder.Base;
	using PortalBuilder.Base.License;

	/// <summary>
	/// Identifies this computer for the licence requests, from WMI (which Mono does not have:
	/// there ComputerID throws).
	/// </summary>
	internal class WMIService : AbstractService
	{
		public WMIService()
		{
		}

		public override void InitilizeService(ConfigCollection config)
		{
			base.InitilizeService(config);
			m_IsInitalized = true;
		}

		public ComputerID ComputerID
		{
			get
			{
				ComputerID id = new ComputerID();
				id.ComputerName = Environment.MachineName;
				id.ProcessorID = WMI.GetProcessorID();
				id.MACAddress = WMI.GetMACAddress();
				id.DiskSN = WMI.GetVolumeSerialNumber();
				id.OperatingSystemSN = WMI.GetOperatingSystemSN();
				return id;
			}
		}
	}
}
