namespace CalleVex.Widget.ImageEditor.EffectGraphic
{
    public enum ToolType
    {
        /// <summary>
        /// Max comes last so it can serve as an upper bound on the tool values.
        /// </summary>
        None = 0,
        Pointer,
        Text,
        Sticker,
        Max,
        // Name that the drawing canvas uses for the size of its tool array.
        ArraySize = Max
    }
}
