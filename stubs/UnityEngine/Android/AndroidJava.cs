// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>One call made to the phone side: the class or object, the method and the arguments.</summary>
    public class AndroidJavaCall
    {
        public AndroidJavaCall(string className, string methodName, object[] args)
        {
            ClassName = className;
            MethodName = methodName;
            Args = args ?? new object[0];
        }

        public string ClassName { get; private set; }

        public string MethodName { get; private set; }

        public object[] Args { get; private set; }

        public override string ToString()
        {
            return ClassName + "." + MethodName + "(" + string.Join(", ", Args.Select(a => a == null ? "null" : a.ToString())) + ")";
        }
    }

    /// <summary>
    /// The phone side: there is no Java here. Each call is logged as "[Android] class.method(args)"
    /// and recorded in Calls; Call&lt;T&gt; and CallStatic&lt;T&gt; answer with Answers[method] when the
    /// host has set it, otherwise default(T). GetStatic&lt;AndroidJavaObject&gt;(field) gives an object
    /// named by the field (the activity for "currentActivity").
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call made, in order (host and tests read and clear it).</summary>
        public static readonly List<AndroidJavaCall> Calls = new List<AndroidJavaCall>();

        /// <summary>Values the host sets for methods and static fields, by name, e.g. Answers["getChannelValue"] = "channel-7".</summary>
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("<init>", args);
        }

        // For objects handed out by GetStatic, which are not constructed on the Java side.
        internal AndroidJavaObject(string className, bool fromField)
        {
            this.className = className;
        }

        public string className { get; private set; }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Answer<ReturnType>(methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Answer<ReturnType>(methodName);
        }

        /// <summary>An object-typed field gives an AndroidJavaObject named after it; other types come from Answers.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(FieldType)) && !Has(fieldName))
            {
                return (FieldType)(object)new AndroidJavaObject(fieldName, true);
            }
            return Answer<FieldType>(fieldName);
        }

        public void Dispose()
        {
        }

        private void Record(string methodName, object[] args)
        {
            AndroidJavaCall call = new AndroidJavaCall(className, methodName, args);
            lock (Calls)
            {
                Calls.Add(call);
            }
            Debug.Log("[Android] " + call);
        }

        private static bool Has(string name)
        {
            lock (Answers)
            {
                return Answers.ContainsKey(name);
            }
        }

        private static T Answer<T>(string name)
        {
            object value;
            lock (Answers)
            {
                if (!Answers.TryGetValue(name, out value))
                {
                    return default(T);
                }
            }
            if (value == null)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }
            return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A Java class by name, e.g. "com.unity3d.player.UnityPlayer".</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
