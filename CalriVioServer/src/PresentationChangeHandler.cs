using System.Timers;
using CalriVio.Server.Utils;

namespace CalriVio.Server {
	/// <summary>
	/// Handler signature with the sender and a ProjectsManagerEventArgs argument.
	/// </summary>
	public delegate void PresentationChangeHandler(object sender, ProjectsManagerEventArgs args);
}
