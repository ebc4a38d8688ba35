/*
 * Gives static, lazily cached access to the language service. The first read looks it up in the
 * ixraNorServices registry and, if none is returned, creates a standalone LanguageService instead.
 */
namespace CalriVio.Services
{
	public sealed class cydeNex
	{
		private cydeNex()
		{
		}

		static private PortalBuilder.Base.ILanguageService m_Language = null;
		static private object lockObject = new object();
		static public PortalBuilder.Base.ILanguageService Language
		{
			get
			{
				if (m_Language == null)
				{
					// The lock and second check make concurrent first reads assign the field once.
					lock (lockObject) 
					{
						if (m_Language == null)
						{
							if (m_Language == null)
								m_Language = (PortalBuilder.Base.ILanguageService)ixraNorServices.Services.GetService(typeof(PortalBuilder.Base.ILanguageService));

							if (m_Language == null)
							{				
								m_Language = new PortalBuilder.Base.Baseservices.LanguageService();
							}
						}
					}
				}
				return m_Language;
			}
		}
	}
}
