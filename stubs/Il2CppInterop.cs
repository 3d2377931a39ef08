// Stand-in for Il2CppInterop: the base of the game's and Unity's wrapped objects.
using System;
using System.Threading;

namespace Il2CppInterop.Runtime.InteropTypes
{
    public class Il2CppObjectBase
    {
        private static long last;

        /// <summary>Stands for the native object; each object gets its own.</summary>
        public IntPtr Pointer { get; }

        public Il2CppObjectBase() : this(IntPtr.Zero) { }

        public Il2CppObjectBase(IntPtr pointer)
        {
            Pointer = pointer != IntPtr.Zero ? pointer : (IntPtr)Interlocked.Increment(ref last);
        }

        public T TryCast<T>() where T : Il2CppObjectBase => this as T;
    }
}
