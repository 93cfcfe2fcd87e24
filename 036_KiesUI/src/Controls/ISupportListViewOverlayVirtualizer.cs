/*
 * Contract for creating an untyped object and updating a target from a source.
 */
namespace Kies.UI.Controls
{
    public interface ISupportListViewOverlayVirtualizer
    {
        object Create();
        void Update(object Target, object Source);
    }

}
