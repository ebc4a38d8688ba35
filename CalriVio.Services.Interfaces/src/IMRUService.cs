/*
 * Records opened file names and returns the most-recently-used file list.
 */
namespace CalriVio.Services
{
	public interface IMRUService
	{
		void AddFile(string FileName);
		string[] GetMRUList();
	}
}
