namespace Kies.Interface.Multimedia
{
    public enum EMediaProperty
    {
        MP_NON_DRM = 0x00000000,
        MP_DRM_PROTECTED = 0x00000001,
        /// <summary>
        /// Flags start at 0 for NON_DRM, so MP_NON_DRM cannot be tested with a bit mask.
        /// </summary>
        MP_SUBSCRIPTION = 0x00000002,
        // Forward-locked content (the media database checks it with an expired licence).
        MP_FORWARD_LOCK = 0x00000004,
    }
}
