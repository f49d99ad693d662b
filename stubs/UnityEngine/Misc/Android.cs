// Stand-in for UnityEngine.AndroidJavaObject: inert, no Java here (engine stand-in run headless by host/).
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) { }
    }
}
