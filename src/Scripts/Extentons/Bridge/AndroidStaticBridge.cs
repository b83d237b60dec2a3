using Extentons.NativeBridge;
using UnityEngine;

namespace Extentons.Bridge
{
    public class AndroidStaticBridge : INativeBridge
    {
        private readonly AndroidJavaClass _class;

        public AndroidStaticBridge(string className)
        {
            _class = new AndroidJavaClass(className);
        }

        public void Invoke(string method, params object[] args)
        {
            _class.CallStatic(method, args);
        }

        public T Invoke<T>(string method, params object[] args)
        {
            return _class.CallStatic<T>(method, args);
        }
    }
}
