namespace Kies.Interface.MainUI
{
    public interface ITreeViewItemVM
    {
        /// <summary>
        /// Depth in the tree, read-only and derived from the Parent chain.
        /// </summary>
        int Level { get; }

        bool IsExpanded { get; set; }
        bool IsSelected { get; set; }

        ITreeViewItemVM Parent { get; set; }
    }
}
