/*
 * Contract for a named, versioned data store that is set up from text, saved, loaded and cleared.
 */
namespace DataBase
{
	public interface IManagerBase
	{
		string DatabaseName { get; }
		int MasterVersion { get; }
		void Save();
		bool Load();
		void Clear();
		void LocalSetup();
		bool Setup(string text, int version);

		void DumpLog();
		void DeleteFile();
	}
}
