/*
 * Backs a WPF user control that shows a device guide: an icon, a title and subtitle, two body
 * texts, a body image, a button with a bindable command, and PIMS state and service values. Each
 * value is a dependency property with a CLR wrapper that reads and writes it through GetValue and
 * SetValue. Assigning the service collection through its wrapper also rewrites the model name of
 * each USB service so that it ends in a supported or not-supported suffix. The constructor loads
 * the XAML and hooks a Loaded handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Widget.MyDiary
{
    /// <summary>
    /// Interaction logic for DeviceGuideView.xaml
    /// </summary>
    public partial class MyDiaryDeviceGuideView : UserControl
    {
        #region Dependency Property


        /// <summary>
        /// Registered without metadata, so the value is null until something sets it and no change
        /// callback runs when it changes.
        /// </summary>
        public static DependencyProperty IconImageProperty =
            DependencyProperty.Register("IconImage",
                typeof(ImageSource), typeof(MyDiaryDeviceGuideView));

        /// <summary>
        /// The field is private while its CLR wrapper is public, so outside code reaches this value
        /// only through TitleText.
        /// </summary>
        private static DependencyProperty TitleTextProperty =
            DependencyProperty.Register("TitleText",
                typeof(String), typeof(MyDiaryDeviceGuideView));

        private static DependencyProperty SubTitleTextProperty =
            DependencyProperty.Register("SubTitleText",
                typeof(String), typeof(MyDiaryDeviceGuideView));

        private static DependencyProperty BodyTextProperty =
           DependencyProperty.Register("BodyText",
               typeof(String), typeof(MyDiaryDeviceGuideView));

        /// <summary>
        /// The field name ends in 2 but the registered name is BodyText2, and the BodyText2 wrapper
        /// reads and writes this field.
        /// </summary>
        private static DependencyProperty BodyTextProperty2 =
           DependencyProperty.Register("BodyText2",
               typeof(String), typeof(MyDiaryDeviceGuideView));

        public static DependencyProperty BodyImageProperty =
            DependencyProperty.Register("BodyImage",
                typeof(ImageSource), typeof(MyDiaryDeviceGuideView));

        public static DependencyProperty ButtonTextProperty =
            DependencyProperty.Register("ButtonText",
                typeof(String), typeof(MyDiaryDeviceGuideView));

        public static DependencyProperty ButtonCommandProperty =
            DependencyProperty.Register("ButtonCommand",
                typeof(ICommand), typeof(MyDiaryDeviceGuideView));

        public static DependencyProperty PimsStateProperty =
            DependencyProperty.Register("PimsState",
                typeof(string), typeof(MyDiaryDeviceGuideView));

        public static DependencyProperty PimsIsDeviceProperty =
            DependencyProperty.Register("PimsIsDevice",
                typeof(string), typeof(MyDiaryDeviceGuideView));

        public static DependencyProperty PimsDeviceListProperty =
            DependencyProperty.Register("PimsDeviceList",
                typeof(string), typeof(MyDiaryDeviceGuideView));

        /// <summary>
        /// The property holds the collection object itself, so ChangeModelName edits the same
        /// services that other holders of the collection see.
        /// </summary>
        public static DependencyProperty PimsServicesProperty =
            DependencyProperty.Register("PimsServices",
                typeof(System.Collections.ObjectModel.ObservableCollection<CalleVex.Common.Interfaces.DeviceDataService.IService>)
                , typeof(MyDiaryDeviceGuideView));


        public ImageSource IconImage
        {
            get
            {
                return (ImageSource)GetValue(IconImageProperty);
            }
            set
            {
                this.SetValue(IconImageProperty, value);
            }
        }


        public string TitleText
        {
            get
            {
                return (string)GetValue(TitleTextProperty);
            }
            set
            {
                this.SetValue(TitleTextProperty, value);
            }
        }

        public string SubTitleText
        {
            get
            {
                return (string)GetValue(SubTitleTextProperty);
            }
            set
            {
                this.SetValue(SubTitleTextProperty, value);
            }
        }

        public string BodyText
        {
            get
            {
                return (string)GetValue(BodyTextProperty);
            }
            set
            {
                this.SetValue(BodyTextProperty, value);
            }
        }

        public string BodyText2
        {
            get
            {
                return (string)GetValue(BodyTextProperty2);
            }
            set
            {
                this.SetValue(BodyTextProperty2, value);
            }
        }

        public ImageSource BodyImage
        {
            get
            {
                return (ImageSource)GetValue(BodyImageProperty);
            }
            set
            {
                this.SetValue(BodyImageProperty, value);
            }
        }


        public string ButtonText
        {
            get
            {
                return (string)GetValue(ButtonTextProperty);
            }
            set
            {
                this.SetValue(ButtonTextProperty, value);
            }
        }


        public ICommand ButtonCommand
        {
            get
            {
                return (ICommand)GetValue(ButtonCommandProperty);
            }
            set
            {
                this.SetValue(ButtonCommandProperty, value);
            }
        }

        public string PimsState
        {
            get
            {
                return (string)GetValue(PimsStateProperty);
            }
            set
            {
                this.SetValue(PimsStateProperty, value);
            }
        }

        public string PimsIsDevice
        {
            get
            {
                return (string)GetValue(PimsIsDeviceProperty);
            }
            set
            {
                this.SetValue(PimsIsDeviceProperty, value);
            }
        }

        public ObservableCollection<IService> PimsServices
        {
            get
            {
                return (ObservableCollection<IService>)GetValue(PimsServicesProperty);
            }
            set
            {
                // The collection is stored before the names are rewritten, so the items whose
                // names change are the ones already held by the property.
                this.SetValue(PimsServicesProperty, value);
                // Only assignments through this wrapper reach this call. A binding or a direct
                // SetValue stores the collection without renaming anything. The collection must be
                // non-null here, because ChangeModelName enumerates it.
                ChangeModelName(value);
            }
        }


        /// <summary>
        /// Adds a supported or not-supported suffix to ModelName for USB devices only. It
        /// overwrites the name in place; a name that already carries either suffix is left as it
        /// is. Example: "X" becomes "X - " followed by the resource text.
        /// </summary>
        private void ChangeModelName(ObservableCollection<IService> services)
        {
            // An empty collection leaves nothing to rename, and services that are not on a USB
            // connection are passed over untouched.
            foreach (IService service in services)
            {
                if (service.DeviceConnection.ConnectionMode == CalleVex.Common.Interfaces.DeviceManagement.ConnectionMode.USB)
                {
                    // This check makes repeated assignments of the same collection idempotent,
                    // because a name that already ends in either suffix is not extended again. A
                    // null ModelName skips the check, and string.Format renders null as empty, so
                    // the name becomes " - " followed by the suffix.
                    if (service.ModelName != null && (service.ModelName.EndsWith(" - " + CalleVex.Common.Resources.Res.CMN_NotSupport) || service.ModelName.EndsWith(" - " + CalleVex.Common.Resources.Res.MYD_Support)))
                    {
                        continue;
                    }
                    // The model database value is read twice and compared as a case-sensitive
                    // string. A missing value (null) or exactly "false" marks the model as not
                    // supported. Any other value, such as "true" or "False", falls to the
                    // supported branch.
                    if (service.DeviceConnection.GetModelDBProperty("Datastore.Mydiary_diary") == "false" || service.DeviceConnection.GetModelDBProperty("Datastore.Mydiary_diary") == null)
                    {
                        service.ModelName = string.Format("{0} - {1}", service.ModelName, CalleVex.Common.Resources.Res.CMN_NotSupport);
                    }
                    else
                    {
                        service.ModelName = string.Format("{0} - {1}", service.ModelName, CalleVex.Common.Resources.Res.MYD_Support);
                    }
                }
            }
        }

        #endregion

        public MyDiaryDeviceGuideView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(PimsGuideView_Loaded);
        }

        void PimsGuideView_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }

    
}
