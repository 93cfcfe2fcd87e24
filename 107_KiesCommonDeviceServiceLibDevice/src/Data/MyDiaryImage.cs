/*
 * MyDiaryImage holds a diary image as raw bytes in Buffer and decodes a BitmapImage from them on
 * the first read of Image. Image is excluded from XML serialization, so only the bytes and type
 * fields are written. Setters raise PropertyChanged so bound views can refresh. The collection
 * classes below are observable lists of diary content; TodayDecoItems can copy itself item by
 * item, and TodayItems can look up an entry by its Type and Content.
 */
using System;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Xml.Schema;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable]
    public class MyDiaryImage : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Cached decoded image; stays null until Image is read with a Buffer present or is
        /// assigned directly.
        /// </summary>
        private BitmapImage image;
        [XmlIgnore]
        public BitmapImage Image
        {
            get
            {
                // Decodes only when nothing is cached and bytes exist. Later changes to Buffer do
                // not replace an already cached image, and the lazy decode raises no notification.
                if (image == null && Buffer != null)
                {
                    image = ImageHelper.ByteToBitmapImage(Buffer);
                }

                return image;
            }
            set
            {
                this.image = value;
                Notify("Image");
            }
        }

        private byte[] buffer;
        public byte[] Buffer
        {
            get
            {
                return buffer;
            }
            set
            {
                this.buffer = value;
                Notify("Buffer");
            }
        }

        private string typeCode;
        public string TypeCode
        {
            get
            {
                return typeCode;
            }
            set
            {
                this.typeCode = value;
                Notify("TypeCode");
            }
        }

        public string TypeString { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers, PropertyChanged is null and the call does nothing.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// A shallow copy: the clone shares the Buffer array, the cached BitmapImage and the
        /// PropertyChanged handler list with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

 

 

    [Serializable]
    public class TodayDecoItems : ObservableCollection<TodayDecoItem>, ICloneable
    {
        public void Sort(bool _sortWay)
        {
        }

        /// <summary>
        /// Builds a new collection from each item's own Clone. The "as" cast adds null for any
        /// clone that is not a TodayDecoItem.
        /// </summary>
        public object Clone()
        {
            TodayDecoItems ret = new TodayDecoItems();

            foreach (TodayDecoItem item in this)
            {
                ret.Add(item.Clone() as TodayDecoItem);
            }

            return ret;
        }
    }

    [Serializable]
    public class TodayItems : ObservableCollection<TodayItem>
    {
        /// <summary>
        /// Scans in order and returns the first entry whose Type and Content both match, or null if
        /// none does. The item passed in must not be null.
        /// </summary>
        public TodayItem GetItem(TodayItem item)
        {
            TodayItem ret = null;

            foreach (TodayItem now in this.Items)
            {
                if (item.Type.Equals(now.Type) && item.Content.Equals(now.Content))
                {
                    ret = now;
                    break;
                }
            }
            return ret;
        }

        public void Sort(bool _sortWay)
        {
        }

        ~TodayItems()
        {
        }
    }

    /// <summary>
    /// Being observable, these collections raise change events on add, remove and replace.
    /// </summary>
    [Serializable]
    public class DiaryItems : ObservableCollection<DiaryItem>
    {

        public void Sort(bool _sortWay)
        {
        }

        ~DiaryItems()
        {
        }
    }

    [Serializable]
    public class AnylogItems : ObservableCollection<AnyLogItem>
    {

        public void Sort(bool _sortWay)
        {
        }

        ~AnylogItems()
        {
        }
    }

    [Serializable]
    public class MissionItems : ObservableCollection<Mission>
    {
        public void Sort(bool _sortWay)
        {
        }

        ~MissionItems()
        {
        }
    }

    [Serializable]
    public class StickerItems : ObservableCollection<StickerItem>
    {

        public void Sort(bool _sortWay)
        {
        }

        ~StickerItems()
        {
        }
    }

    [Serializable]
    public class DecoItems : ObservableCollection<DecoItem>
    {

        public void Sort(bool _sortWay)
        {
        }

        ~DecoItems()
        {
        }
    }
}
