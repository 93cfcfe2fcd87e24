/*
 * Either no interaction, or one of translating, rotating or scaling.
 */
namespace CalleVex.Widget.ImageEditor
{
    public enum InteractionMode
    {
        None,
        Translating,

        Rotating,

        Scaling,

    }
}
