/*
 * Wraps a native capture-capabilities response handle. It reads the status and video capabilities
 * through VideoManager native calls, and releases the handle through the base class's dispose
 * path.
 */
namespace GooglePlayGames.Native.PInvoke
{
    using System.Runtime.InteropServices;
    using GooglePlayGames.Native.Cwrapper;
    using GooglePlayGames.Native.Cwrapper.Types;

    internal class GetCaptureCapabilitiesResponse : BaseReferenceHolder
    {
        internal GetCaptureCapabilitiesResponse(System.IntPtr selfPointer)
            : base(selfPointer)
        {
        }

        protected override void CallDispose(HandleRef selfPointer)
        {
            VideoManager.VideoManager_GetCaptureCapabilitiesResponse_Dispose(SelfPtr());
        }

        internal CommonErrorStatus.ResponseStatus GetStatus()
        {
            return VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetStatus(
                SelfPtr());
        }

        internal bool RequestSucceeded()
        {
            // Any status value above zero counts as success, and zero or negative statuses count
            // as failure.
            return GetStatus() > 0;
        }

        internal NativeVideoCapabilities GetData()
        {
            return NativeVideoCapabilities.FromPointer(
                VideoManager.VideoManager_GetCaptureCapabilitiesResponse_GetVideocapabilities(
                    SelfPtr()));
        }

        internal static GetCaptureCapabilitiesResponse FromPointer(System.IntPtr pointer)
        {
            // A zero pointer gives null instead of a wrapper, so callers must check for null
            // before calling GetStatus or GetData.
            if (pointer.Equals(System.IntPtr.Zero))
            {
                return null;
            }

            return new GetCaptureCapabilitiesResponse(pointer);
        }
    }
}
