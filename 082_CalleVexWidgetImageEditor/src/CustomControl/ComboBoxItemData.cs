/*
 * Pairs a display string with a SIZETYPE value so both travel together as one item. The
 * constructor fills both fields, and the properties read and replace them.
 */
namespace CalleVex.Widget.ImageEditor.CustomControl
{
    class ComboBoxItemData
    {
        string itemstring;
        SIZETYPE itemtype;

        public string itemString
        {
            set { itemstring = value; }
            get { return itemstring; }
        }

        public SIZETYPE itemType
        {
            set { itemtype = value; }
            get { return itemtype; }
        }

        public ComboBoxItemData(string itemstring, SIZETYPE itemtype)
        {
            this.itemstring = itemstring;
            this.itemtype = itemtype;
        }
    }
}
