namespace Extentons.NativeBridge
{
    public interface INativeBridge
    {
        void Invoke(string method, params object[] args);
        T Invoke<T>(string method, params object[] args);
    }
}
