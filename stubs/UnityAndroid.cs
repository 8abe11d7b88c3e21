// Stand-in for the Unity engine's device keyboard (TouchScreenKeyboard) and its bridge to Java
// (AndroidJavaClass, AndroidJavaObject). A Java class name is looked up as the C# type of the same
// full name, so "com.unity3d.player.UnityPlayer" is the stand-in in Activity.cs.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default }

    /// <summary>
    /// The device's keyboard: Open shows it with the given text. Type, PressDone and Cancel are
    /// the user's side.
    /// </summary>
    public class TouchScreenKeyboard
    {
        public string text;
        public bool active;
        public bool done { get; private set; }
        public bool wasCanceled { get; private set; }
        public bool secure { get; private set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            return new TouchScreenKeyboard { text = text, active = true, secure = secure };
        }

        public void Type(string typed) { text += typed; }

        public void PressDone() { done = true; active = false; }

        public void Cancel() { wasCanceled = true; active = false; }
    }

    public class AndroidJavaObject
    {
        private readonly object target;

        public AndroidJavaObject(object target) { this.target = target; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

        // The Java signature is built from the exact types of the boxed arguments.
        object Invoke(string methodName, object[] args)
        {
            var types = args.Select(a => a.GetType()).ToArray();
            var method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(types));
            if (method == null)
            {
                throw new MissingMethodException(target.GetType().FullName, methodName + "(" + string.Join(", ", types.Select(t => t.Name)) + ")");
            }
            return method.Invoke(target, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
        }

        private readonly Type type;

        public T GetStatic<T>(string fieldName)
        {
            object value = type.GetField(fieldName, BindingFlags.Static | BindingFlags.Public).GetValue(null);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value) : (T)value;
        }
    }
}
