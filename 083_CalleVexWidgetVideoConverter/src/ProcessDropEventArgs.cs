/*
 * Carries the details of a drop that moves an item within an observable collection: the
 * collection, the dragged item, its old and new positions, and the effects the drag allows.
 * Effects starts as None and is the only settable value, so a handler reports the effect it
 * applied through it.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Collections.ObjectModel;

using System.Windows.Automation;
using System.Windows.Automation.Peers;


namespace CalleVex.Widget.VideoConverter
{
    public class ProcessDropEventArgs<ItemType> : EventArgs where ItemType : class
    {
        private ObservableCollection<ItemType> itemsSource = null;
        private ItemType dataItem = null;
        /// <summary>
        /// Both indexes default to -1, but the constructor always overwrites them with the values
        /// it is given.
        /// </summary>
        private int oldIndex = -1;
        private int newIndex = -1;

        private DragDropEffects allowedEffects = DragDropEffects.None;
        private DragDropEffects effects = DragDropEffects.None;

        /// <summary>
        /// Internal, so only code in this assembly can create these arguments.
        /// </summary>
        internal ProcessDropEventArgs(ObservableCollection<ItemType> itemsSource,
            ItemType dataItem, int oldIndex, int newIndex, DragDropEffects allowedEffects)
        {
            this.itemsSource = itemsSource;
            this.dataItem = dataItem;
            this.oldIndex = oldIndex;
            this.newIndex = newIndex;
            this.allowedEffects = allowedEffects;
        }

        public ObservableCollection<ItemType> ItemsSource
        {
            get { return itemsSource; }
        }

        public ItemType DataItem
        {
            get { return dataItem; }
        }

        public int OldIndex
        {
            get { return oldIndex; }
        }

        public int NewIndex
        {
            get { return newIndex; }
        }

        public DragDropEffects AllowedEffects
        {
            get { return allowedEffects; }
        }

        public DragDropEffects Effects
        {
            get { return effects; }
            set { effects = value; }
        }
    }
}
