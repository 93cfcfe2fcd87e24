/*
 * Holds diary data: an image holder that keeps raw bytes and turns them into a BitmapImage when
 * first read, and one observable collection per item kind. Each collection carries a
 * LastAllocatedID field that XML serialization skips. The image's setters raise PropertyChanged,
 * so bound WPF views refresh when they change. TodayItems can also look up a stored item that
 * matches another on Type and Content.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Data.SQLite;
using System.Xml.Serialization;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.ComponentModel;
using System.Xml.XPath;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Only Buffer, TypeCode and TypeString reach XML output; Image is rebuilt from Buffer when it
    /// is read.
    /// </summary>
    [Serializable]
    public class MyDiaryImage : INotifyPropertyChanged, ICloneable
    {


        private BitmapImage image;
        private byte[] buffer;
        private string typeCode;

        [XmlIgnore]
        public BitmapImage Image
        {
            get 
            {
                // The first read with a Buffer present decodes it through ImageHelper and caches
                // the result, so later reads reuse it. A later Buffer change does not clear an
                // image already cached, while assigning Image directly replaces it.
                if (this.image == null && Buffer != null)
                {
                    this.image = ImageHelper.ByteToBitmapImage(Buffer);
                }

                return this.image; 
            }

            set 
            { 
                this.image = value;

                Notify("Image");
            }

        }

        public byte[] Buffer
        {
            get { return this.buffer; }
            set { this.buffer = value; Notify("Buffer"); }
        }

        
        public string TypeCode
        {
            get { return this.typeCode; }
            set { this.typeCode = value; Notify("TypeCode"); }
        }

        /// <summary>
        /// Unlike the other properties, TypeString raises no change notification.
        /// </summary>
        public string TypeString{ get; set; }


        public event PropertyChangedEventHandler PropertyChanged;
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// This is a shallow copy: the clone shares the same Buffer array and cached BitmapImage,
        /// and it keeps the original's PropertyChanged subscribers.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    [System.Serializable]
    public class TodayDecoItems : ObservableCollection<TodayDecoItem>
    {
        /// <summary>
        /// XML serialization skips this field, so a loaded collection starts with it at 0.
        /// </summary>
        [XmlIgnore]
        public int LastAllocatedID;

        public void Sort(bool _sortWay)
        {
          
        }
    }

    [System.Serializable]
    public class TodayItems : ObservableCollection<TodayItem>
    {
        [XmlIgnore]
        public int LastAllocatedID;

        /// <summary>
        /// Returns the first stored item whose Type and Content both equal the argument's, compared
        /// with Equals. It returns null when nothing matches, and later matches are never reached.
        /// </summary>
        public TodayItem GetItem(TodayItem item)
        {
            TodayItem getItem = null;
            foreach (var ite in Items)
            {
                if (item.Type.Equals(ite.Type) && item.Content.Equals(ite.Content))
                {
                    getItem = ite;
                    break;
                }
            }
            
            return getItem;
        }


        public void Sort(bool _sortWay)
        {
         
        }
    }

    [System.Serializable]
    public class DiaryItems : ObservableCollection<DiaryItem>
    {
        [XmlIgnore]
        public int LastAllocatedID;

        public void Sort(bool _sortWay)
        {
         
        }
    }

    [System.Serializable]
    public class AnylogItems : ObservableCollection<AnyLogItem>
    {
        [XmlIgnore]
        public int LastAllocatedID;

        public void Sort(bool _sortWay)
        {
           
        }
    }

    [System.Serializable]
    public class MissionItems : ObservableCollection<Mission>
    {
        [XmlIgnore]
        public int LastAllocatedID;

        public void Sort(bool _sortWay)
        {
           
        }
    }

    [System.Serializable]
    public class StickerItems : ObservableCollection<StickerItem>
    {
        [XmlIgnore]
        public int LastAllocatedID;

        public void Sort(bool _sortWay)
        {
           
        }
    }

    [System.Serializable]
    public class DecoItems : ObservableCollection<DecoItem>
    {
        [XmlIgnore]
        public int LastAllocatedID;

        public void Sort(bool _sortWay)
        {
           
        }
    }
}
