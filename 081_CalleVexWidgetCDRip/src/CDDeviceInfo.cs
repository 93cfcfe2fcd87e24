/*
 * Wraps one optical drive from the StarBurnX library as a bindable item. It copies the drive
 * letter and product name, sorts the disc into a DiscState with a matching volume label, and keeps
 * DisplayName as letter:label. Setting DriveVolumnName rebuilds DisplayName, so the constructors
 * and RefreshDiscInfo only need to assign the state and the label. The parameterless constructor
 * represents having no drive at all.
 */
using RocketDivision.StarBurnX;
using System.ComponentModel;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.CDRip
{
    public class CDDeviceInfo : INotifyPropertyChanged
    {
        private string _DriveName;
        private string _DriveHardwareName;
        private string _DriveVolumnName;
        private string _DisplayName;
        private IDrive _Drive;

        private DiscState _DiscState;
        public DiscState DiscState
        {
            get { return _DiscState; }
            set { _DiscState = value; OnPropertyChanged("DiscState"); }
        }

        /// <summary>
        /// Reads the drive state live on each get and never raises PropertyChanged, so a binding
        /// sees a new value only when it reads again; with no drive it reports Empty.
        /// </summary>
        public MediumStatus MediumState
        {
            get
            {
                if (_Drive != null)
                {
                    if (_Drive.State == STARBURN_DRIVE_STATE.STARBURN_DRIVE_STATE_MEDIUM)
                         return MediumStatus.Inserted;
                    else
                        return MediumStatus.Empty;
                }
                else
                         return MediumStatus.Empty;
            }
        }

        public IDrive Drive
        {
            get { return _Drive; }
            set { _Drive = value; OnPropertyChanged("Drive"); }
        }

        public string DriveName
        {
            get { return _DriveName; }
            set { _DriveName = value; OnPropertyChanged("Description"); }

        }

        public string DriveHardwareName
        {
            get { return _DriveHardwareName; }
            set { _DriveHardwareName = value; OnPropertyChanged("Description"); }

        }

        public string DriveVolumnName
        {
            get { return _DriveVolumnName; }
            set
            {
                _DriveVolumnName = value;
                // Rebuilds DisplayName from the current DriveName, so DriveName has to be set
                // first; with DriveName "D" and the label "Audio CD" this gives "D:Audio CD".
                DisplayName = string.Format("{0}:{1}", DriveName, DriveVolumnName);
                OnPropertyChanged("DriveVolumnName");
            }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; OnPropertyChanged("DisplayName"); }
        }

        public CDDeviceInfo()
        {
            DriveName = Res.CDR_NO_DRIVE;
            DiscState = DiscState.NoDisc;
            DriveVolumnName = "No Disc";

            // Replaces the letter:label text that the DriveVolumnName setter just produced with
            // the drive name alone, so a driveless item shows only the no-drive resource string.
            DisplayName = string.Format("{0}", DriveName);
        }

        /// <summary>
        /// drive must not be null, because its DriveInfo and DiscInfo are read immediately.
        /// </summary>
        public CDDeviceInfo(IDrive drive)
        {
            DriveName = drive.DriveInfo.Letter;
            DriveHardwareName = drive.DriveInfo.Product;
            Drive = drive;

            // An empty or null disc label counts as no disc; any non-empty label is classed as an
            // audio CD here without looking at the disc type.
            if (string.IsNullOrEmpty(Drive.DiscInfo.DiscLabel))
            {
                DiscState = DiscState.NoDisc;
                DriveVolumnName = "No Disc";
            }
            else
            {
                DiscState = DiscState.AudioCD;
                DriveVolumnName = "Audio CD";
            }

            DisplayName = string.Format("{0}:{1}", DriveName, DriveVolumnName);
        }

        /// <summary>
        /// Re-queries the drive before classifying, and needs Drive to be set, so calling this on
        /// the driveless item throws.
        /// </summary>
        public void RefreshDiscInfo()
        {
            Drive.DiscInfo.Refresh();
            IDiscInfo info = Drive.DiscInfo;

            // The disc-type test takes precedence over the label test and ends the method early,
            // leaving the label unchecked.
            if (info.DiscType > 127)
            {
                DiscState = DiscState.NoAudioCD;
                DriveVolumnName = "Not Audio CD";
                return;
            }

            if (string.IsNullOrEmpty(info.DiscLabel))
            {
                DiscState = DiscState.NoDisc;
                DriveVolumnName = "No Disc";
            }
            else
            {
                DiscState = DiscState.AudioCD;
                DriveVolumnName = "Audio CD";
            }
        }

        #region INotifyPropertyChanged 멤버
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
