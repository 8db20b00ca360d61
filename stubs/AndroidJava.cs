// Stands in for the Android device behind Unity's AndroidJavaClass and AndroidJavaObject: a plain device
// stand-in that prints each call on standard output instead of calling into Java.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected string Name;

        protected AndroidJavaObject()
        {
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            Name = className;
            Device("new " + className, args);
        }

        public void Call(string methodName, params object[] args)
        {
            Device(Name + "." + methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            // Unity returns the Java method's result; this builds it from the call text.
            return Result<T>(Device(Name + "." + methodName, args));
        }

        public override string ToString()
        {
            return Name;
        }

        protected static string Device(string call, object[] args)
        {
            string text = call + "(" + string.Join(", ", args) + ")";
            Console.WriteLine("[device] " + text);
            return text;
        }

        // What a call gives back: a string, or an object that stands for the Java one.
        protected static T Result<T>(string text)
        {
            return (T)(typeof(T) == typeof(string) ? text : (object)new AndroidJavaObject { Name = text });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            // This only keeps the name, where Unity looks up the Java class and throws if none
            // exists.
            Name = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            string field = Name + "." + fieldName;
            Console.WriteLine("[device] " + field);
            return Result<T>(field);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Result<T>(Device(Name + "." + methodName, args));
        }
    }
}
