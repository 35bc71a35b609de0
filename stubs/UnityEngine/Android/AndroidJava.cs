// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass (engine not available here).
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
    /// and recorded in Calls; Call&lt;T&gt; answers with Answers[method] when the host has set it,
    /// otherwise default(T). GetStatic&lt;AndroidJavaObject&gt;(field) gives an object named by the
    /// field (the activity for "currentActivity").
    /// </summary>
    public class AndroidJavaObject
    {
        /// <summary>Every call made, in order (host and tests read and clear it).</summary>
        public static readonly List<AndroidJavaCall> Calls = new List<AndroidJavaCall>();

        /// <summary>Values the host sets for methods, by name, e.g. Answers["getChannelValue"] = "channel-7".</summary>
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();

        private readonly string className;

        // A class, or an object handed out by GetStatic (neither is constructed on the Java side).
        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return Answer<ReturnType>(methodName);
        }

        /// <summary>An object field (only those are read here): an AndroidJavaObject named after it.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject(fieldName);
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

        // The host's answer when it is of the type asked, otherwise default(T).
        private static T Answer<T>(string name)
        {
            object value;
            lock (Answers)
            {
                return Answers.TryGetValue(name, out value) && value is T ? (T)value : default(T);
            }
        }
    }

    /// <summary>A Java class by name, e.g. "com.unity3d.player.UnityPlayer".</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
