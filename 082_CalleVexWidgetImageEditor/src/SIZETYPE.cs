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
        PRINT,
        // Names that the canvas and its helpers use: a captured size and a size the user typed.
        CAPTURE = PRINT + 1,
        USER = PRINT + 2
    }
}
