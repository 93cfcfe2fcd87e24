/*
 * Lets an implementer report whether its content is Device or PC.
 */
namespace CalleVex.Widget.Calendar.Helper
{
    internal interface IContentType
    {
        ContentType ContentType { get; }
    }

    public enum ContentType
    {
        Device,
        PC,
    }
}
