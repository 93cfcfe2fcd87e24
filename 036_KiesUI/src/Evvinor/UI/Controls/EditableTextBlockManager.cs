namespace Evvinor.UI.Controls
{
    /// <summary>
    /// Tracks the EditableTextBlock in edit mode, so that entering edit mode in one block ends it
    /// in the other, as LenTextBoxManager does for text boxes.
    /// </summary>
    public static class EditableTextBlockManager
    {
        private static EditableTextBlock _lastSelectedItem = null;
        public static EditableTextBlock LastSelectedItem
        {
            get { return _lastSelectedItem; }
        }

        /// <summary>
        /// The block last put in edit mode; it keeps its place after edit mode ends so that Close
        /// can still reach its balloon.
        /// </summary>
        private static EditableTextBlock _savedSelectedItem = null;

        public static void SetLastSelectedItem(EditableTextBlock etb)
        {
            _lastSelectedItem = etb;
            if (etb != null)
                _savedSelectedItem = etb;
        }

        /// <summary>
        /// Closes the balloon of the block edited last.
        /// </summary>
        public static void Close()
        {
            if (_savedSelectedItem != null && _savedSelectedItem.ShowBalloon)
                _savedSelectedItem.ShowBalloon = false;
        }
    }
}
