// Stand-in for the Unity engine's Android bridge (the receipt and Bluetooth printer plugins):
// every call is recorded with its class, method and arguments in AndroidJavaObject.Calls; the
// printer plugins answer as a device with the printers of PrinterPlugins.cs attached, any other
// call returns the type's default. A proxy is called back by its method's name, as Java does.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AndroidJavaObject
    {
        public class RecordedCall
        {
            public string ClassName;
            public string Method;
            public object[] Args;
        }

        public static readonly List<RecordedCall> Calls = new List<RecordedCall>();

        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("<init>", args);
        }

        private void Record(string method, object[] args)
        {
            lock (Calls)
            {
                Calls.Add(new RecordedCall { ClassName = className, Method = method, Args = args });
            }
        }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Answer(methodName, args ?? new object[1]) is T answer ? answer : default(T);
        }

        public void CallStatic(string methodName, params object[] args) => Call<object>(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName, new object[0]);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .Invoke(this, args);
            return null;
        }
    }
}
