// Stand-in for UnityEngine.AndroidJavaObject: inert, no Java here (engine stand-in run headless by host/).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args) { }
        public void Dispose() { }
    }
}
