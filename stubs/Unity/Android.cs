// Stand-in for the Android device bridge (AndroidJavaObject/AndroidJavaClass): each call is printed on standard output.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className, false)
        {
            Print("new " + className, args);
        }

        internal AndroidJavaObject(string className, bool quiet) { this.className = className; }

        public void Call(string methodName, params object[] args) { Print(className + "." + methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            Print(className + "." + methodName, args);
            return Result<T>(methodName + "()");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(className + "." + methodName, args);
            return Result<T>(methodName + "()");
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("Android: " + className + "." + fieldName);
            return Result<T>(fieldName);
        }

        public override string ToString() { return className; }

        /// <summary>
        /// No Java runs, unlike Unity: object results are new objects named after the member,
        /// string results are that name (GetStatic&lt;string&gt;("MODEL") on android.os.Build gives
        /// "android.os.Build.MODEL"), and other types get their default.
        /// </summary>
        T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member, true);
            if (typeof(T) == typeof(string)) return (T)(object)(className + "." + member);
            return default(T);
        }

        static void Print(string member, object[] args)
        {
            var shown = (args ?? new object[0]).Select(a => a == null ? "null" : a is string s ? "\"" + s + "\"" : Convert.ToString(a, CultureInfo.InvariantCulture));
            Console.WriteLine("Android: " + member + "(" + string.Join(", ", shown) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
