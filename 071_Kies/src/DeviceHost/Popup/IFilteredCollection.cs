/*
 * Lets a view read and set an item's selection and multi-select flags on any collection, with each
 * item passed as a plain object.
 */
namespace DeviceHost.Popup
{
    public interface IFilteredCollection
    {
        void SetIsSelected(object Item, bool Value);

        bool GetIsSelected(object Item);

        void SetCanMultiSelect(object Item, bool Value);

        bool GetCanMultiSelect(object Item);
    }
}
