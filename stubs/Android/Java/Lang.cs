// Stand-in for Java.Lang (Mono.Android): the managed peer base class and the few java.lang types the project calls.
using System;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>Base of every Java peer; here it only keeps a handle and the disposed state.</summary>
    public partial class Object : IJavaObject, IDisposable
    {
        static long _nextHandle = 1;

        public Object()
        {
            // Handles here are counter values, not JNI references; Mono.Android creates a Java
            // peer object to own its handle.
            Handle = new IntPtr(System.Threading.Interlocked.Increment(ref _nextHandle));
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle == IntPtr.Zero ? new IntPtr(System.Threading.Interlocked.Increment(ref _nextHandle)) : handle;
        }

        public IntPtr Handle { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Nothing is freed here; in Mono.Android, disposing releases the peer's JNI reference.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

    }

    public partial interface IRunnable : IJavaObject, IDisposable
    {
        void Run();
    }

    /// <summary>Wraps an Action as a runnable.</summary>
    public partial class Runnable : Object, IRunnable
    {
        readonly Action _action;

        public Runnable(Action action)
        {
            _action = action;
        }

        public virtual void Run() => _action?.Invoke();
    }

    public partial class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
        public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e.Message, e);
    }

    public partial class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }
}

namespace Java.Lang
{
    public partial class IllegalStateException : Exception
    {
        public IllegalStateException(string message) : base(message) { }
    }

    public partial class IllegalArgumentException : Exception
    {
        public IllegalArgumentException(string message) : base(message) { }
    }
}
