/*
 * Sets the status message, hosts added controls and exposes the bar control.
 */
using System.Windows.Forms;

namespace CalriVio.Services
{
	public interface IStatusbarService
	{
		void SetMessage(string msg);
		void AddStatusControl(Control con,int width,bool left);
		Control Control
		{get;}
	}
}
