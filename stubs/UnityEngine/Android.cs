// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaRunnable):
// no Java runs here; each call is logged as "[android] ..." and a runnable passed in is run.
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        internal string javaName;

        internal AndroidJavaObject(string javaName) { this.javaName = javaName; }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[android] {0}.{1}({2})", javaName, methodName, string.Join(", ", args.Select(a => a is AndroidJavaRunnable ? "runnable" : a)));
            foreach (AndroidJavaRunnable r in args.OfType<AndroidJavaRunnable>()) r();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        // A static field of the class; an object field is an AndroidJavaObject that logs its calls.
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Console.WriteLine("[android] {0}.{1}", javaName, fieldName);
            return new AndroidJavaObject(javaName + "." + fieldName) is FieldType f ? f : default(FieldType);
        }
    }
}
