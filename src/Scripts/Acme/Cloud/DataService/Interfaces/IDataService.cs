/*
 * Typed get and set by string key plus Save, asked for by TutorialManager and StatisticsManager
 * and met by DataService through GameInstaller's binding.
 */
namespace Acme.Cloud.DataService.Interfaces
{
    public interface IDataService
    {
        bool Has(string key);
        int GetInt(string key);
        void SetInt(string key, int value);
        bool GetBool(string key);
        void SetBool(string key, bool value);
        long GetLong(string key);
        void SetLong(string key, long value);
        T GetObject<T>(string key);
        void SetObject<T>(string key, T value);
        void Save();
    }
}
