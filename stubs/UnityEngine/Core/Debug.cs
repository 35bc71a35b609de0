// Stand-in for Unity's UnityEngine.Debug (engine not available here): one line per message on standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(null, message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        // "Type: message (at first stack line)", used for errors thrown inside component code.
        internal static string Describe(Exception e)
        {
            string text = e.GetType().FullName + ": " + e.Message;
            string stack = e.StackTrace;
            if (!string.IsNullOrEmpty(stack))
            {
                string first = stack.Split('\n')[0].Trim();
                text += " (" + first + ")";
            }
            return text;
        }

        private static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            text = text.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\\n");
            Console.Out.WriteLine(prefix + text);
        }
    }
}
