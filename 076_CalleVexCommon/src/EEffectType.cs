namespace CalleVex.Common
{
    /// <summary>
    /// What an item of the video editor's storyboard is (ClipData.Trans): a clip, the
    /// transition after it, or an empty block; its template selectors use the same numbers.
    /// </summary>
    public enum EEffectType
    {
        CLIP = 0,
        TRANSITION = 1,
        BLOCK = 2
    }

    /// <summary>
    /// The kind of storyboard item whose numbering the video editor renews and whose moves its
    /// history keeps: 0, the clips.
    /// </summary>
    public enum EClipMediaType
    {
        CLIP = 0
    }
}
