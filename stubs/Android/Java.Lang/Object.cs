// Stand-in for Mono.Android's Java.Lang.Object: the base of the Java-backed classes; here a plain object.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object()
        {
        }

        protected Object(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        /// <summary>
        /// Nothing is released here; Mono.Android frees the Java peer's handle.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
