namespace CalriVio.Server.Utils
{
	/// <summary>
	/// Handler signature with the sender and an ExtendedFileSystemWatcherEventArgs argument.
	/// </summary>
	public delegate void ExtendedFileSystemWatcherHandler(object sender,ExtendedFileSystemWatcherEventArgs args);
}
