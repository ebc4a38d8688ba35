namespace PortalBuilder.License.HASPHLService
{
	/// <summary>
	/// The vendor code that opens the vendor's HASP keys. The code is the vendor's secret and is
	/// not part of the product's sources: ReadVendorCode finds none and Code stays empty, so no
	/// key logs in with it.
	/// </summary>
	internal class VendorCode
	{
		static private string m_Code = string.Empty;

		static public string Code
		{
			get { return m_Code; }
		}

		static public void ReadVendorCode()
		{
			m_Code = string.Empty;
		}
	}
}
