namespace CalleVex.Widget.ImageEditor
{
    /// <summary>
    /// Size presets; NONE means no preset is chosen, FREE allows any size.
    /// </summary>
    enum SIZETYPE
    {
        NONE,
        FREE,
        DEVICE,
        MONITOR,
        PRINT
    }
}
