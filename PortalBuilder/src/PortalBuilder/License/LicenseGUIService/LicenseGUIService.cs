namespace PortalBuilder.License.LicenseGUIService
{
	using System.Windows.Forms;
	using CalriVio.Services;
	using PortalBuilder.Base;
	using PortalBuilder.License.HASPHLService;

	/// <summary>
	/// The licence services' dialogs.
	/// </summary>
	internal class LicenseGUIService : AbstractService
	{
		public LicenseGUIService()
		{
		}

		public override void InitilizeService(ConfigCollection config)
		{
			base.InitilizeService(config);
			m_IsInitalized = true;
		}

		/// <summary>
		/// Asks for the HASP key that went missing until it is back (true) or the user gives up
		/// (false).
		/// </summary>
		public bool ShowInsertHASAPKey(int haspID)
		{
			HASPHLService hasp = (HASPHLService)LicenseServices.Services.GetService(typeof(HASPHLService));
			while (MessageBox.Show(string.Format(cydeNex.Language.GetString("STR_INSERT_HASP_KEY"), haspID), Application.ProductName,
				MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
			{
				if (hasp.CheckHASP_ID(haspID))
					return true;
			}
			return false;
		}
	}
}
