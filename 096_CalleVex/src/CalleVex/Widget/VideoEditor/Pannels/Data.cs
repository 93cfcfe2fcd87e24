/*
 * Holds per-clip state for the video editor's storyboard and picks how each entry is drawn.
 * ClipData carries file, timing, transition, volume and effect values, and most of its setters
 * raise PropertyChanged so bound views refresh. The two selectors read ClipData.Trans to choose a
 * data template and an item style by resource key. Trans therefore decides whether an entry shows
 * as a clip, a transition or an empty slot.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.IO;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using Drawing = System.Drawing;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    /// <summary>
    /// Four integer slots, all zeroed by the constructor. ClipData's EffectMovie, EffectText,
    /// EffectClip and EffectMusic flags are separate, and nothing here keeps them in step with
    /// these values.
    /// </summary>
    public class EffectData
    {
        public int nMovie;
        public int nTitle;
        public int nClip;
        public int nMusic;
        
        public EffectData()
        {
            nMovie = 0;
            nTitle = 0;
            nClip = 0;
            nMusic = 0;
        }
    };
    
    /// <summary>
    /// Bindable record for one storyboard entry. Each notifying setter passes its own property name
    /// as a string, so renaming a property means updating that string too, or bindings stop
    /// refreshing.
    /// </summary>
    public class ClipData : INotifyPropertyChanged
    {
        private int bTrans;
        private bool bTransSubmit;
        private bool bMute;
        private Visibility visVol;
        private Visibility visMute;
        private bool bMovie;
        private bool bSelectd;
        private string name;
        private string path;
        private string thumbpath;
        private string iconpath;
        private string number;
        private string playtime;
        public long lStartTime;
        public long lEndTime;
        public EffectData effectdata;
        public int nTransID;
        public int nTransSMVID;
        public int nTransTime;
        public int nTransClass;
        private int nOpenningType;
        public long lSize;
        public string strCreateTime;
        /// <summary>
        /// Public field behind Resolation; assigning it directly skips the change notification the
        /// property setter raises.
        /// </summary>
        public string strResol;
        /// <summary>
        /// Public field behind OnDrop; writing it directly skips the change notification the OnDrop
        /// setter raises.
        /// </summary>
        public Visibility visOnDrop;
        public Drawing.Bitmap temp;
        private bool effectMovie;
        private bool effectText;
        private bool effectClip;
        private bool effectMusic;
        private BitmapSource imageSource;
        private bool isLast;
        public bool bTimeLineClip;

        public ClipData()
        {
            bTrans = 0;
            bMute = false;
            // A visible volume icon and a hidden mute icon match bMute being false. The VolOn,
            // VolOff and Mute setters do not touch each other, so callers must change all three
            // together.
            visVol = Visibility.Visible;
            visMute = Visibility.Hidden;

            bMovie = false;

            lStartTime = 0;
            lEndTime = 0;

            // Each clip gets its own EffectData instance, so effect counts are not shared between
            // clips.
            effectdata = new EffectData();

            nTransID = -1;
            nTransSMVID = -1;
            nTransClass = -1;
            nTransTime = 1000;

            nOpenningType = 0;

            lSize = 0;
            visOnDrop = Visibility.Hidden;
        }

        /// <summary>
        /// The selectors below branch on this value. For templates, 0 is a clip, 1 is a transition
        /// and any other value is an empty item. The setter raises no PropertyChanged.
        /// </summary>
        public int Trans
        {
            get { return bTrans; }
            set { bTrans = value; }
        }

        public bool TransSubmit
        {
            get { return bTransSubmit; }
            set { bTransSubmit = value; OnPropertyChanged("TransSubmit"); }
        }

        public bool Mute
        {
            get { return bMute; }
            set { bMute = value; OnPropertyChanged("Mute"); }
        }

        public Visibility VolOn
        {
            get { return visVol; }
            set { visVol = value; OnPropertyChanged("VolOn"); }
        }

        public Visibility VolOff
        {
            get { return visMute; }
            set { visMute = value; OnPropertyChanged("VolOff"); }
        }

        public bool Movie
        {
            get { return bMovie; }
            set { bMovie = value; }
        }

        public bool Selected
        {
            get { return bSelectd; }
            set { bSelectd = value; OnPropertyChanged("Selected"); }
        }

        public string Path
        {
            get { return path; }
            // Name is taken from the text after the last backslash, so "C:\v\a.mp4" gives "a.mp4".
            // With no backslash, LastIndexOf returns -1 and the whole string becomes the name. The
            // value must not be null. A later Name assignment overrides this, and neither raises
            // PropertyChanged.
            set { path = value; name = path.Substring(path.LastIndexOf('\\') + 1); }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ThumbPath
        {
            get { return thumbpath; }
            set { thumbpath = value; OnPropertyChanged("ThumbPath"); }
        }

        public string IconPath
        {
            get { return iconpath; }
            set { iconpath = value; }
        }

        public string Number
        {
            get { return number; }
            set { number = value; OnPropertyChanged("Number"); }
        }

        public string PlayTime
        {
            get { return playtime; }
            set { playtime = value; OnPropertyChanged("PlayTime"); }
        }

        public string Resolation
        {
            get { return strResol; }
            set { strResol = value; OnPropertyChanged("Resolation"); }
        }

        public bool EffectMovie
        {
            get { return effectMovie; }
            set { effectMovie = value; OnPropertyChanged("EffectMovie"); }
        }

        public bool EffectText
        {
            get { return effectText; }
            set { effectText = value; OnPropertyChanged("EffectText"); }
        }

        public bool EffectClip
        {
            get { return effectClip; }
            set { effectClip = value; OnPropertyChanged("EffectClip"); }
        }

        public bool EffectMusic
        {
            get { return effectMusic; }
            set { effectMusic = value; OnPropertyChanged("EffectMusic"); }
        }

        public int OpenningType
        {
            get { return nOpenningType; }
            set { nOpenningType = value; OnPropertyChanged("OpenningType"); }
        }

        public BitmapSource ImageSource
        {
            get { return imageSource; }
            set { imageSource = value; OnPropertyChanged("ImageSource"); }
        }

        public Visibility OnDrop
        {
            get { return visOnDrop; }
            set { visOnDrop = value; OnPropertyChanged("OnDrop"); }
        }

        public bool IsLast
        {
            get { return isLast; }
            set { isLast = value; OnPropertyChanged("IsLast"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached, because the event is null while there
        /// are no subscribers.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }

    public class StoryboardTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// FindResource searches the container's resources and then its ancestors', and throws if
        /// the key is not found.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item gets no template.
            if (item == null)
                return null;

            var info = item as ClipData;
            var element = container as FrameworkElement;
            // Trans 1 gives StoryBoardTransItem, while Trans 2 or -1 falls through to
            // StoryBoardEmptyItem.
            if (info.Trans == 0)
                return element.FindResource("StoryBoardClipItem") as DataTemplate;
            else if (info.Trans == 1)
                return element.FindResource("StoryBoardTransItem") as DataTemplate;
            else
                return element.FindResource("StoryBoardEmptyItem") as DataTemplate;
        }
    }

    public class StoryboardItemTemplateSelector : StyleSelector
    {
        /// <summary>
        /// Unlike the template selector, only Trans 1 is singled out here, so empty-slot entries
        /// (Trans other than 0 or 1) get the clip style.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item == null)
                return null;
            
            var info = item as ClipData;
            var element = container as FrameworkElement;
            if (info.Trans == 1)
                return element.FindResource("StoryBoardTransItemStyle") as Style;
            else
                return element.FindResource("StoryBoardClipItemStyle") as Style;
        }
    }
}
