// Stand-in for Google's Play Games native C wrapper (not available here):
// bare declarations; the native calls are not supported.
using System;
using System.Runtime.InteropServices;

namespace GooglePlayGames.Native.Cwrapper
{
    internal static class CommonErrorStatus
    {
        internal enum ResponseStatus
        {
        }
    }

    /// <summary>
    /// Each call throws NotSupportedException here, unlike the plugin, which calls into the native
    /// Play Games library.
    /// </summary>
    internal static class VideoManager
    {
        internal static void VideoManager_GetCaptureCapabilitiesResponse_Dispose(HandleRef self)
        {
            throw new NotSupportedException("native Play Games library not available");
        }

        internal static CommonErrorStatus.ResponseStatus VideoManager_GetCaptureCapabilitiesResponse_GetStatus(HandleRef self)
        {
            throw new NotSupportedException("native Play Games library not available");
        }

        internal static IntPtr VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(HandleRef self)
        {
            throw new NotSupportedException("native Play Games library not available");
        }
    }
}
