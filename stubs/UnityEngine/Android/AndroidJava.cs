// Stand-in for Unity's UnityEngine.AndroidJavaObject/AndroidJavaClass: there is no Java VM here, so construction succeeds and every call/field read logs the request and returns default(T) (null objects, null strings, 0, false); callers that check for null carry on.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        T Nothing<T>(string what, string name) { Debug.Log("No Android here: " + what + " " + m_ClassName + "." + name + " returns " + (default(T) == null ? "null" : default(T).ToString())); return default(T); }

        public void Call(string methodName, params object[] args) { Nothing<object>("call", methodName); }
        public T Call<T>(string methodName, params object[] args) { return Nothing<T>("call", methodName); }
        public void CallStatic(string methodName, params object[] args) { Nothing<object>("static call", methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { return Nothing<T>("static call", methodName); }
        public T Get<T>(string fieldName) { return Nothing<T>("field", fieldName); }
        public T GetStatic<T>(string fieldName) { return Nothing<T>("static field", fieldName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
