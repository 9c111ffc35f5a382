// Stand-in for Google's Play Games native wrappers (not available here):
// bare declarations of the types named by src/GooglePlayGames.
using System;
using System.Runtime.InteropServices;

namespace GooglePlayGames.Native.PInvoke
{
    internal abstract class BaseReferenceHolder
    {
        private readonly IntPtr selfPointer;

        protected BaseReferenceHolder(IntPtr pointer)
        {
            selfPointer = pointer;
        }

        protected abstract void CallDispose(HandleRef selfPointer);

        internal HandleRef SelfPtr()
        {
            return new HandleRef(this, selfPointer);
        }
    }

    internal class NativeVideoCapabilities
    {
        internal static NativeVideoCapabilities FromPointer(IntPtr pointer)
        {
            return null;
        }
    }

    internal class PlatformConfiguration
    {
    }
}
