/*
 * Shows a localized status bar message by string ID, and does nothing when no status bar service
 * is available.
 */
using System.Text;
using CalriVio.Services;



namespace ixraNor.ModelDesigner
{
	class StatusBar
	{
		public static void SetMessage(string StringID)
		{
			IStatusbarService stBarService = (IStatusbarService)CalriVio.Services.ixraNorServices.Services.GetService(typeof(IStatusbarService));
			if (stBarService != null)
			{
				stBarService.SetMessage(cydeNex.Language.GetString(StringID)); 
				stBarService = null;
			}
		}
	}
}
