namespace Advertising.Interfaces
{
    public interface INativeProvider
    {
        void LoadMore();
        int Total();
        string GetCurrentJSON();
        int GetCurrentIndex();
        void SendClick(int index);
        void SendImpression(int index);
        void Clean();
        bool IsPackageExists(string package);
    }
}
