/*
 * Bindable description of a post's media enclosure: its remote URL, declared type, local file
 * path, length, duration and database ids. MediaType is derived from Type on each read rather than
 * stored, and it raises no change notification of its own.
 */
using System;
using System.ComponentModel;
using CalleVex.Widget.PodCast;
using System.Runtime.CompilerServices;

namespace CalleVex.Widget.PodCast
{
    public class PodCastMediaInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Byte length; after a successful download the agent sets it to the number of bytes
        /// received.
        /// </summary>
        private long _length;
        private string _type;
        private string _url;
        private string _filePath;
        private TimeSpan _duration;
        private int _NID;
        private int _postNID;

        public long Length
        {
            get { return _length; }
            set
            {
                _length = value;
                NotifyPropertyChanged("Length");
            }
        }

        public int NID
        {
            get { return _NID; }
            set
            {
                _NID = value;
                NotifyPropertyChanged("NID");
            }
        }

        public int PostNID
        {
            get { return _postNID; }
            set
            {
                _postNID = value;
                NotifyPropertyChanged("PostNID");
            }
        }

        /// <summary>
        /// Splits Type on '/', drops empty parts and compares the first part in lower case.
        /// "audio/mpeg" gives Audio, "Video/mp4" gives Video, and "/audio" also gives Audio because
        /// the empty leading part is removed. "application/pdf", an empty string or null give
        /// Nothing.
        /// </summary>
        public MediaType MediaType
        {
            get
            {
                if (Type != null)
                {
                    string[] spliteString = { "/" };
                    string[] words = Type.Split(spliteString, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length > 0)
                    {
                        if (words[0].ToLower() == "audio")
                            return MediaType.Audio;
                        else if (words[0].ToLower() == "video")
                            return MediaType.Video;
                    }
                }

                return MediaType.Nothing;
            }
        }

        /// <summary>
        /// A MIME-style value such as "audio/mpeg". Setting it raises only "Type", so bindings to
        /// MediaType are not told to refresh.
        /// </summary>
        public string Type
        {
            get { return _type; }
            set
            {
                _type = value;
                NotifyPropertyChanged("Type");
            }
        }

        public string Url
        {
            get { return _url; }
            set
            {
                _url = value;
                NotifyPropertyChanged("Url");
            }
        }

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                NotifyPropertyChanged("FilePath");
            }
        }


        /// <summary>
        /// The download agent fills this in from the play length, in seconds, of the downloaded
        /// file.
        /// </summary>
        public TimeSpan Duration
        {
            get { return _duration; }
            set
            {
                _duration = value;
                NotifyPropertyChanged("Duration");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String strProperty)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(strProperty));
        }
    }
}
