// Stand-in for Unity's AndroidJavaObject, AndroidJavaClass, AndroidJNI and jvalue: calls reach the C# stand-ins
// of the Java classes (this folder), found by their Java name as the C# type of the same full name, and
// invoked by reflection by method name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;

        /// <summary>Every call that reached a Java stand-in, as "java.class.Name.method".</summary>
        public static readonly List<string> Calls = new List<string>();

        readonly Type type;
        readonly object obj;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = Class(className);
            obj = Activator.CreateInstance(type, Unwrap(args));
        }

        internal AndroidJavaObject(Type type, object obj) { this.type = type; this.obj = obj; }

        internal static Type Class(string javaName)
        {
            var t = typeof(AndroidJavaObject).Assembly.GetType(javaName.Replace('/', '.'));
            if (t == null) throw new Exception("java.lang.ClassNotFoundException: " + javaName);
            return t;
        }

        static object[] Unwrap(object[] args)
        {
            var a = (object[])args.Clone();
            for (int i = 0; i < a.Length; i++) if (a[i] is AndroidJavaObject) a[i] = ((AndroidJavaObject)a[i]).obj;
            return a;
        }

        internal static object Invoke(Type type, object target, string name, BindingFlags flags, object[] args)
        {
            lock (Calls) Calls.Add(type.FullName + "." + name);
            return type.InvokeMember(name, flags | Any, null, target, args);
        }

        static T Wrap<T>(object v)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)(v == null ? null : new AndroidJavaObject(v.GetType(), v)) : (T)v;
        }

        public void Call(string methodName, params object[] args) { Invoke(type, obj, methodName, BindingFlags.InvokeMethod, Unwrap(args)); }

        public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(type, obj, methodName, BindingFlags.InvokeMethod, Unwrap(args))); }

        public void CallStatic(string methodName, params object[] args) { Invoke(type, null, methodName, BindingFlags.InvokeMethod, Unwrap(args)); }

        public T GetStatic<T>(string fieldName) { return Wrap<T>(Invoke(type, null, fieldName, BindingFlags.GetField | BindingFlags.GetProperty, null)); }

        /// <summary>
        /// Does nothing in this stub, whereas Unity releases the underlying Java reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Class(className), null) { }
    }

    public struct jvalue
    {
        public int i;
        public IntPtr l;
    }

    /// <summary>Classes, method and field ids, strings and objects are handles to C# objects.</summary>
    public static class AndroidJNI
    {
        static IntPtr Ref(object o) { return o == null ? IntPtr.Zero : GCHandle.ToIntPtr(GCHandle.Alloc(o)); }

        static object Deref(IntPtr p) { return p == IntPtr.Zero ? null : GCHandle.FromIntPtr(p).Target; }

        public static IntPtr FindClass(string name) { return Ref(AndroidJavaObject.Class(name)); }

        /// <summary>
        /// The class and the signature are ignored here, whereas JNI uses both to find the field
        /// and fails when there is none.
        /// </summary>
        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return Ref(name); }

        public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { return Ref(name); }

        public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID)
        {
            return Ref(AndroidJavaObject.Invoke((Type)Deref(clazz), null, (string)Deref(fieldID), BindingFlags.GetField | BindingFlags.GetProperty, null));
        }

        /// <summary>
        /// Returns the same handle in this stub, where Unity creates a new global reference.
        /// </summary>
        public static IntPtr NewGlobalRef(IntPtr obj) { return obj; }

        public static IntPtr NewStringUTF(string bytes) { return Ref(bytes); }

        /// <summary>
        /// Attaches nothing and always returns 0 here, whereas Unity attaches the calling thread to
        /// the Java VM.
        /// </summary>
        public static int AttachCurrentThread() { return 0; }

        public static int DetachCurrentThread() { return 0; }

        public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { CallStatic(clazz, methodID, args); }

        public static string CallStaticStringMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { return (string)CallStatic(clazz, methodID, args); }

        /// <summary>An int parameter takes jvalue.i, any other jvalue.l.</summary>
        static object CallStatic(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            var type = (Type)Deref(clazz);
            var name = (string)Deref(methodID);
            var ps = type.GetMethod(name).GetParameters();
            var a = new object[args.Length];
            for (int i = 0; i < a.Length; i++) a[i] = ps[i].ParameterType == typeof(int) ? args[i].i : Deref(args[i].l);
            return AndroidJavaObject.Invoke(type, null, name, BindingFlags.InvokeMethod, a);
        }
    }
}
