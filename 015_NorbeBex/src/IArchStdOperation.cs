/*
 * Declares a contract to load or write a named node from a file path.
 */
namespace NorbeBex
{
	public interface IArchStdOperation
	{
		bool LoadFile(string sNodeName, string sFilepath);

		bool WriteFile(string sNodeName, string sFilepath);
	}
}
