using System;

namespace PortalBuilder.Base.License
{
	/// <summary>
	/// Unique ID for computer that will used in messages.
	/// </summary>
    [Serializable()]
    public class ComputerID 
	{
		private string m_ComputerName;
        /// <summary>
        /// Zero-pattern defaults remain until a setter replaces them. ComputerName has no default
        /// and stays null until set.
        /// </summary>
        private string m_ProcessorID = "0000000000000000";
        private string m_MACAddress = "00:00:00:00:00:00";
        private string m_DiskSN = "00000000";
        private string m_OperatingSystemSN = "00000-000-0000000-00000";

        public ComputerID()
        {
            
        }

        /// <summary>
        /// Lists the four identifier fields one per line, with a trailing newline. ComputerName is
        /// not part of the text.
        /// </summary>
        public override string ToString()
        {
            string str = "ProcessorID: " + m_ProcessorID + "\n";
            str += "MACAddress: " + m_MACAddress + "\n";
            str += "DiskSN: " + m_DiskSN + "\n";
            str += "OperatingSystemSN: " + m_OperatingSystemSN + "\n";
            
            return str;
        }

		/// <summary>
		/// ProcessorID for this computer.
		/// </summary>
		public string ProcessorID
		{
			get
			{
				return m_ProcessorID;
			}
			set
			{
				m_ProcessorID = value;
			}
		}

		/// <summary>
		/// MACAddress for this computer.
		/// </summary>
		public string MACAddress
		{
			get
			{
				return m_MACAddress;
			}
			set
			{
				m_MACAddress = value;
			}
		}

		/// <summary>
		/// DiskSN for this computer.
		/// </summary>
		public string DiskSN
		{
			get
			{
				return m_DiskSN;
			}
			set
			{
				m_DiskSN = value;
			}
		}

		/// <summary>
		/// OperatingSystemSN for this computer.
		/// </summary>
		public string OperatingSystemSN
		{
			get
			{
				return m_OperatingSystemSN;
			}
			set
			{
				m_OperatingSystemSN = value;
			}
		}

		/// <summary>
		/// Computer Name
		/// </summary>
		public string ComputerName
		{
			get
			{
				return m_ComputerName;
			}
			set
			{
				m_ComputerName = value;
			}
		}

	}
}
