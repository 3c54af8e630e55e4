// Stand-in for the Unity engine's Android Java bridge (engine not shipped): there is no Android device here, so each call logs a line and answers its type's default, a Java object being one whose calls do the same (a plugin that replies by message replies as on a device it cannot classify; the activity runs what is posted to its UI thread).
namespace UnityEngine
{
    /// <summary>
    /// A Java object reached through JNI. Without a device nothing is called: each call is
    /// logged and answers default(T), or for a Java object a stand-in one of that member's name.
    /// </summary>
    public class AndroidJavaObject
    {
        private readonly string m_ClassName;

        protected AndroidJavaObject(string className)
        {
            m_ClassName = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            NoDevice("Call<" + typeof(T).Name + ">", methodName);
            return Default<T>(methodName);
        }

        /// <summary>runOnUiThread runs the posted runnable, as the activity's UI thread would.</summary>
        public void Call(string methodName, params object[] args)
        {
            NoDevice("Call", methodName);
            if (methodName == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable)
            {
                ((AndroidJavaRunnable)args[0])();
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            NoDevice("CallStatic", methodName);
            Reply(methodName);
        }

        // The game's Java plugins that answer through UnitySendMessage on a later frame: what they send on a device
        // where they can tell nothing (delivered to every script that has the method).
        private void Reply(string methodName)
        {
            if (m_ClassName == "com.facebook.device.yearclass.YearClass" && methodName == "calculateYearClass")
            {
                // The year-class library answers CLASS_UNKNOWN (-1) for a device it cannot classify.
                AsyncOperation lLater = new AsyncOperation();
                lLater.completed += lDone => EngineLoop.SendApplicationMessage("yearClassCalculated", "-1");
                EngineLoop.CompleteLater(lLater);
            }
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            NoDevice("CallStatic<" + typeof(T).Name + ">", methodName);
            return Default<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            NoDevice("GetStatic<" + typeof(T).Name + ">", fieldName);
            return Default<T>(fieldName);
        }

        private T Default<T>(string member)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_ClassName + "." + member) : default(T);
        }

        private void NoDevice(string call, string member)
        {
            Debug.Log(string.Format("[AndroidJNI] {0}.{1}(\"{2}\"): no Android device, answering the default", m_ClassName, call, member));
        }
    }

    /// <summary>A Java Runnable whose run() calls back into C#.</summary>
    public delegate void AndroidJavaRunnable();

    /// <summary>
    /// A Java class, for its static members.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
