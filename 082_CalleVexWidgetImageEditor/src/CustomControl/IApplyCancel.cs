/*
 * Requires two parameterless void methods, Apply and Cancel.
 */
namespace CalleVex.Widget.ImageEditor.CustomControl
{
    public interface IApplyCancel
    {
        void Apply();
        void Cancel();
    }
}
