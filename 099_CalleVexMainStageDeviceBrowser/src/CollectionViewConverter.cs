/*
 * Turns a drive or folder object into a WPF collection view of its children that shows only
 * folders. One CollectionViewSource is cached per child list in a shared dictionary, so converting
 * the same list again returns the same view. The first conversion of a list also subscribes to its
 * CollectionChanged, and each change refreshes the cached view so the folder filter is applied
 * again. Any other value gets the View of a new source whose Source is never set, and ConvertBack
 * is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Collections.Specialized;
using System.Windows;
using System.Collections.ObjectModel;
using CalleVex.Common.Interfaces.FileService;
using System.ComponentModel;

namespace CalleVex.MainStage.DeviceBrowser
{
    [ValueConversion(typeof(IEnumerable<IFileSystemObject_>), typeof(System.ComponentModel.ICollectionView))]
    public class CollectionViewConverter : IValueConverter
    {
        /// <summary>
        /// Keyed by the list instance itself, since ObservableCollection compares by reference;
        /// entries are added here and never removed, so a cached view lives as long as the
        /// converter.
        /// </summary>
        public  Dictionary<ObservableCollection<IFileSystemObject_>, CollectionViewSource> _dic = new Dictionary<ObservableCollection<IFileSystemObject_>, CollectionViewSource>();

        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //View  틀을 구성함.
            CollectionViewSource cvs = new CollectionViewSource();


            ObservableCollection<IFileSystemObject_> list=null;
            if (value is IDrive_)
            {
                // A drive is cast through IFolder_, so the object must also implement IFolder_ or
                // the cast throws InvalidCastException.
                list = ((IFolder_)(IDrive_)value).ChildList;
                if (!_dic.ContainsKey(list))
                {
                    // The event hook and filter are attached only in this first-time branch, so
                    // each list is subscribed once no matter how often it is converted.
                    _dic.Add(list, cvs);
                    ((IFolder_)(IDrive_)value).ChildList.CollectionChanged +=new NotifyCollectionChangedEventHandler(ChildList_CollectionChanged);
                    cvs.Filter += new FilterEventHandler(cvs_Filter);
                    cvs.Source = ((IFolder_)(IDrive_)value).ChildList;
                }
                else
                {
                    // Cached list: the CollectionViewSource created above is dropped and the
                    // existing view is reused.
                    return _dic[list].View;
                }
                
            }
            else if (value is IFolder_)
            {
                list = ((IFolder_)value).ChildList;
                if (!_dic.ContainsKey(list))
                {
                    _dic.Add(list, cvs);
                    ((IFolder_)value).ChildList.CollectionChanged += new NotifyCollectionChangedEventHandler(ChildList_CollectionChanged);
                    cvs.Filter += new FilterEventHandler(cvs_Filter);
                    cvs.Source = ((IFolder_)value).ChildList;
                }
                else
                {
                    return _dic[list].View;
                }
            }

            return cvs.View;
        }

        /// <summary>
        /// Every list that raises this event was added to the dictionary before it was subscribed,
        /// so the lookup finds its source; Refresh runs cvs_Filter again on the current items.
        /// </summary>
        void ChildList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ObservableCollection<IFileSystemObject_> list = sender as ObservableCollection<IFileSystemObject_>;
            CollectionViewSource cvs =_dic[list];
            cvs.View.Refresh();
        }

        /// <summary>
        /// Keeps items that implement IFolder_ and hides all others, such as files.
        /// </summary>
        void cvs_Filter(object sender, FilterEventArgs e)
        {
            if (e.Item is IFolder_)
                e.Accepted = true;
            else
                e.Accepted = false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        #endregion //IValueConverter implementation
    }
}
