namespace PortalBuilder.License.DigitalSignature
{
	using System.Security.Cryptography;
	using System.Text;
	using PortalBuilder.Base;
	using PortalBuilder.Base.License;

	/// <summary>
	/// Hashes licence requests and checks licence keys. A key is the vendor's signature of a
	/// request; the vendor's key pair is not part of the product, so here no key passes
	/// CheckKey and GetLicenceKey makes none.
	/// </summary>
	internal class DSService : AbstractService
	{
		public DSService()
		{
		}

		public override void InitilizeService(ConfigCollection config)
		{
			base.InitilizeService(config);
			m_IsInitalized = true;
		}

		public byte[] Hash(string text)
		{
			using (SHA1 sha = SHA1.Create())
			{
				return sha.ComputeHash(Encoding.UTF8.GetBytes(text));
			}
		}

		public bool CheckKey(CApplication app, string key)
		{
			return false;
		}

		public string GetLicenceKey(LicenceReguest licReq)
		{
			return string.Empty;
		}
	}
}
