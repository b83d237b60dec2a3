// Stand-in for the device's Java side (UnityEngine.AndroidJavaObject / AndroidJavaClass): no Java runs here.
// Each object keeps the calls it received and answers default values, or a new object where one is asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Host part: every object made, so that a host can look at the calls it received.
        public static readonly List<AndroidJavaObject> Created = new List<AndroidJavaObject>();

        public readonly string ClassName;
        public readonly List<(string Method, object[] Args)> Calls = new List<(string, object[])>();

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Created.Add(this);
        }

        public void Call(string methodName, params object[] args) => Calls.Add((methodName, args));

        public T Call<T>(string methodName, params object[] args)
        {
            Calls.Add((methodName, args));
            return Answer<T>(methodName);
        }

        public T Get<T>(string fieldName) => Answer<T>(fieldName);

        private readonly Dictionary<string, object> _answers = new Dictionary<string, object>();

        // The same Java object is answered for the same method or field, as a real one would keep it.
        private T Answer<T>(string name)
        {
            if (typeof(T) != typeof(AndroidJavaObject)) return default;
            if (!_answers.TryGetValue(name, out var answer)) _answers[name] = answer = new AndroidJavaObject(name);
            return (T)answer;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);
    }
}
