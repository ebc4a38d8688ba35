using System.Timers;
using CalriVio.Server.Utils;

namespace CalriVio.Server {
	/// <summary>
	/// Handler signature with the sender and a ProjectsManagerEventArgs2 argument.
	/// </summary>
	public delegate void PresentationChangeHandler(object sender, ProjectsManagerEventArgs2 args);
}
