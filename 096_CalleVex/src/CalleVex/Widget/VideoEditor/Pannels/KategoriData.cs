/*
 * KategoriData describes one entry in the video editor's transition-effect panel. It holds a
 * display ID, the effect ID that identifies the transition, a class of 0, 1 or 2, a group label
 * (Trans), an effect label (Output), a WPF thumbnail (BmpPath) and a GDI bitmap (AniImg).
 * Assigning nID runs SetID, which loads both images from the Trans resource manager using keys
 * built from the ID. SetID then uses a switch to turn IDs 0 and 200–229 into an effect ID, a class
 * and labels. SetEmpty builds the "no effect" entry for one class instead. Of all the members,
 * only IsImageSelected raises PropertyChanged, so bound views are told only about selection
 * changes.
 */
namespace CalleVex.Widget.VideoEditor.Pannels
{
    using System;
    using System.Windows.Media.Imaging;


    public class KategoriData : System.ComponentModel.INotifyPropertyChanged
    {

        #region Private Variable
        private string kategoriname;

        /// <summary>
        /// Holds the thumbnail image itself, not a path; it is exposed as BmpPath.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapSource bmpPath;

        /// <summary>
        /// A resource key for the AniImg bitmap, except in SetID's case 0, where it becomes a file
        /// name built from the path field.
        /// </summary>
        private string gifPath;

        private string trans;

        private string output;

        private string path;

        /// <summary>
        /// SetEmpty writes this directly as -1. All other changes go through SetID.
        /// </summary>
        private int m_nID = 0;

        private int m_nEffectID = 0;

        /// <summary>
        /// The group number: 0 goes with VEW_TR_3DEFFECT, 1 with VEW_TR_ZOOMMOTION and 2 with
        /// VEW_TR_WIPEEFFECT, in both SetEmpty and SetID.
        /// </summary>
        private int m_nClass = 0;

        /// <summary>
        /// These are public fields, not properties, so changing them raises no PropertyChanged.
        /// </summary>
        public int ntime = 1;

        public bool bShow = true;

        /// <summary>
        /// Backing field for IsImageSelected.
        /// </summary>
        private bool bSelect = false;
     
        public int nAlignment = 0;

        /// <summary>
        /// A GDI bitmap loaded by resource key and returned by AniImg. This class never disposes
        /// it.
        /// </summary>
        private System.Drawing.Bitmap img;
        #endregion

        /// <summary>
        /// Only stores the path. BmpPath, AniImg and the labels stay null until SetID (through nID)
        /// or SetEmpty is called.
        /// </summary>
        public KategoriData( string path )
        {
            this.Path = path;
        }

        public string KategoriName
        {
            get
            {
                return this.kategoriname;
            }
            set
            {
                this.kategoriname = value;
            }
        }

        /// <summary>
        /// The getter reads m_nID, but the setter runs the whole of SetID. Assigning nID therefore
        /// reloads both images and resets nEffectID, nClass, Trans and Output.
        /// </summary>
        public int nID
        {
            get
            {
                return this.m_nID;
            }
            set
            {
                this.SetID(value); 
            }
        }

        public int nEffectID
        {
            get
            {
                return m_nEffectID;
            }
            set
            {
                m_nEffectID = value;
            }
        }

        public int nClass
        {
            get
            {
                return m_nClass;
            }
            set
            {
                m_nClass   = value; 
            }
        }

        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

        public string Trans
        {
            get
            {
                return trans;
            }
            set
            {
                trans = value;
            }
        }

        public string Output
        {
            get
            {
                return output;
            }
            set
            {
                output = value;
            }
        }

        #region function
        /// <summary>
        /// Fills in the "none" entry for class nType. Example: SetEmpty(1) gives m_nID = -1,
        /// nEffectID = -1, nClass = 1, Trans = VEW_TR_ZOOMMOTION and Output = SCH_MainWnd_None.
        /// Both images come from the "No_effect" resource. For an nType outside 0–2, nClass is
        /// still set, but Trans keeps whatever value it had before.
        /// </summary>
        public void SetEmpty( int nType )
        {

            int index = -1;
            // Writes the field rather than the nID property, so SetID does not run and overwrite
            // the values set here.
            this.m_nID = index;
            this.nEffectID = index;
            this.gifPath = "No_effect";
            // "No_effect"
            String Path = this.gifPath;

            System.Resources.ResourceManager rm = CalleVex.Widget.Trans.ResourceManager;


            // The "as" cast gives null when the resource is missing or is not a Bitmap, and the
            // GetHbitmap call below then throws.
            System.Drawing.Bitmap bitmap = rm.GetObject(Path) as System.Drawing.Bitmap;

            // GetHbitmap creates a GDI handle. It stays open until it is handed to
            // PlayerControl.DeleteObject, after the BitmapSource has been built from it.
            IntPtr ptr = bitmap.GetHbitmap();

            this.BmpPath = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ptr, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            // AniImg gets its own lookup of the same key instead of the bitmap that is disposed
            // two lines below.
            this.img = rm.GetObject(this.gifPath) as System.Drawing.Bitmap;

            bitmap.Dispose();

            // Runs last, after the BitmapSource has been built from the handle and the source
            // bitmap has been disposed.
            PlayerControl.DeleteObject(ptr);

            string output;

            // Uses the resource's None text, whereas SetID's case 0 sets Output to null.
            output = Common.Resources.Res.SCH_MainWnd_None;

            this.nClass = nType;

            // There is no default branch, so any other nType leaves Trans unchanged.
            switch (nType)
            {
                case 0:
                    this.Trans = Common.Resources.Res.VEW_TR_3DEFFECT;
                    break;

                case 1:
                    this.Trans = Common.Resources.Res.VEW_TR_ZOOMMOTION;
                    break;

                case 2:
                    this.Trans = Common.Resources.Res.VEW_TR_WIPEEFFECT;
                    break;

            }
            this.Output = output;


        }

        /// <summary>
        /// Sets m_nID and nEffectID to nID, then loads the images. AniImg uses key Path + "_" + nID
        /// and BmpPath uses Path + "s_" + nID. The switch afterwards overrides the effect ID, class
        /// and labels for known IDs. Example: SetID(205) gives nEffectID 127, nClass 0, Trans
        /// VEW_TR_3DEFFECT and Output VEW_TR_ROTATE1. An ID outside 0 and 200–229 keeps nEffectID =
        /// nID and leaves nClass, Trans and Output as they were.
        /// </summary>
        public void SetID( int nID )
        {
            m_nID = nID;
            this.nEffectID = nID;

            String Path = "";
           
            this.gifPath = Path + "_" + nID.ToString();

            // 선택
            String Path1 = Path + "s_" + nID.ToString();

            System.Resources.ResourceManager rm = CalleVex.Widget.Trans.ResourceManager;
            // Every ID passed in, 0 included, needs a matching "s_" resource that is a Bitmap.
            // Otherwise GetHbitmap is called on null, before the switch is reached.
            System.Drawing.Bitmap bitmap = rm.GetObject(Path1) as System.Drawing.Bitmap;

            // This handle is passed to PlayerControl.DeleteObject only after the BitmapSource
            // below has been built from it.
            IntPtr ptr = bitmap.GetHbitmap();
 
            this.BmpPath = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap( ptr, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            this.img = rm.GetObject(this.gifPath) as System.Drawing.Bitmap;

            bitmap.Dispose();
            
            PlayerControl.DeleteObject(ptr);

            switch (nID) 
            {
                // Turns the entry into "no effect". BmpPath is set to null, discarding the image
                // just loaded. AniImg keeps the "_0" resource bitmap, even though gifPath is
                // switched to a file name joined to the constructor's path. Trans is a literal
                // string, not a resource.
                case 0:
                    this.nEffectID = -1;
                    this.gifPath = path + "No_effect.gif";
                    this.BmpPath = null;
                    this.Trans = "효과없음";
                    this.nClass = 0;
                    this.Output = null;
                    break;

                // IDs 200–207 are class 0 (3D effects), with effect IDs 109 and 123–129.
                case 200:
                    this.nEffectID = 109;
                    this.Trans = Common.Resources.Res.VEW_TR_3DEFFECT;
                    this.nClass = 0;
                    this.Output = Common.Resources.Res.VEW_TR_ROLLING;
                    break;

                case 201:
                    this.nEffectID = 123;
                    this.Trans = Common.Resources.Res.VEW_TR_3DEFFECT;
                    this.nClass = 0;
                    this.Output = Common.Resources.Res.VEW_TR_DOORCLOSE;
                    break;

                case 202:
                    this.nEffectID = 124;
                    this.Trans = Common.Resources.Res.VEW_TR_3DEFFECT;
                    this.nClass = 0;
                    this.Output = Common.Resources.Res.VEW_TR_DOOROPEN;
                    break;

                case 203:
                    this.nEffectID = 125;
                    this.Trans = Common.Resources.Res.VEW_TR_3DEFFECT;
                    this.nClass = 0;
                    this.Output = Common.Resources.Res.VEW_TR_DOOROPEN1;
                    break;

                case 204:
                    this.nEffectID = 126;
                    this.Trans = Common.Resources.Res.VEW_TR_3DEFFECT;
                    this.nClass = 0;
                    this.Output = Common.Resources.Res.VEW_TR_ROTATE;
                    break;

                case 205:
                    this.nEffectID = 127;
                    this.Trans = Common.Resources.Res.VEW_TR_3DEFFECT;
                    this.nClass = 0;
                    this.Output = Common.Resources.Res.VEW_TR_ROTATE1;
                    break;

                case 206:
                    this.nEffectID = 128;
                    this.Trans = Common.Resources.Res.VEW_TR_3DEFFECT;
                    this.nClass = 0;
                    this.Output = Common.Resources.Res.VEW_TR_TUMBLE;
                    break;

                case 207:
                    this.nEffectID = 129;
                    this.Trans = Common.Resources.Res.VEW_TR_3DEFFECT;
                    this.nClass = 0;
                    this.Output = Common.Resources.Res.VEW_TR_TWIN;
                    break;

                // IDs 208–218 are class 1 (zoom motion), with effect IDs 121, 122 and then
                // 100–108.
                case 208:
                    this.nEffectID = 121;
                    this.Trans = Common.Resources.Res.VEW_TR_ZOOMMOTION;
                    this.nClass = 1;
                    this.Output = Common.Resources.Res.VEW_TR_CROSSZOOM;
                    break;

                case 209:
                    this.nEffectID = 122;
                    this.Trans = Common.Resources.Res.VEW_TR_ZOOMMOTION;
                    this.nClass = 1;
                    this.Output = Common.Resources.Res.VEW_TR_ZOOMTRAILS;
                    break;

                case 210:
                    this.nEffectID = 100;
                    this.Trans = Common.Resources.Res.VEW_TR_ZOOMMOTION;
                    this.nClass = 1;
                    this.Output = Common.Resources.Res.VEW_TR_TUNNEL;
                    break;

                case 211:
                    this.nEffectID = 101;
                    this.Trans = Common.Resources.Res.VEW_TR_ZOOMMOTION;
                    this.nClass = 1;
                    this.Output = Common.Resources.Res.VEW_TR_REVEAL;
                    break;

                case 212:
                    this.nEffectID = 102;
                    this.Trans = Common.Resources.Res.VEW_TR_ZOOMMOTION;
                    this.nClass = 1;
                    this.Output = Common.Resources.Res.VEW_TR_TWOSTEP;
                    break;

                case 213:
                    this.nEffectID = 103;
                    this.Trans = Common.Resources.Res.VEW_TR_ZOOMMOTION;
                    this.nClass = 1;
                    this.Output = Common.Resources.Res.VEW_TR_DIFFUSION;
                    break;

                case 214:
                    this.nEffectID = 104;
                    this.Trans = Common.Resources.Res.VEW_TR_ZOOMMOTION;
                    this.nClass = 1;
                    this.Output = Common.Resources.Res.VEW_TR_COLORFADE;
                    break;

                case 215:
                    this.nEffectID = 105;
                    this.Trans = Common.Resources.Res.VEW_TR_ZOOMMOTION;
                    this.nClass = 1;
                    this.Output = Common.Resources.Res.VEW_TR_SPIN;
                    break;

                case 216:
                    this.nEffectID = 106;
                    this.Trans = Common.Resources.Res.VEW_TR_ZOOMMOTION;
                    this.nClass = 1;
                    this.Output = Common.Resources.Res.VEW_TR_SPININZOOMOUT;
                    break;

                case 217:
                    this.nEffectID = 107;
                    this.Trans = Common.Resources.Res.VEW_TR_ZOOMMOTION;
                    this.nClass = 1;
                    this.Output = Common.Resources.Res.VEW_TR_FOURSLDES;
                    break;

                case 218:
                    this.nEffectID = 108;
                    this.Trans = Common.Resources.Res.VEW_TR_ZOOMMOTION;
                    this.nClass = 1;
                    this.Output = Common.Resources.Res.VEW_TR_EXSHOWCOVER;
                    break;

                // IDs 219–229 are class 2 (wipes), with effect IDs 112–120 and then 110 and 111.
                case 219:
                    this.nEffectID = 112;
                    this.Trans = Common.Resources.Res.VEW_TR_WIPEEFFECT; 
                    this.nClass = 2;
                    this.Output = Common.Resources.Res.VEW_TR_CLOCKWIPE;
                    break;

                case 220:
                    this.nEffectID = 113;
                    this.Trans =  Common.Resources.Res.VEW_TR_WIPEEFFECT; 
                    this.nClass = 2;
                    this.Output = Common.Resources.Res.VEW_TR_DOUBLESWEEP;
                    break;

                case 221:
                    this.nEffectID = 114;
                    this.Trans =  Common.Resources.Res.VEW_TR_WIPEEFFECT; 
                    this.nClass = 2;
                    this.Output = Common.Resources.Res.VEW_TR_DIAGONAL;
                    break;

                case 222:
                    this.nEffectID = 115;
                    this.Trans = Common.Resources.Res.VEW_TR_WIPEEFFECT; 
                    this.nClass = 2;
                    this.Output = Common.Resources.Res.VEW_TR_WHIRLER;
                    break;

                case 223:
                    this.nEffectID = 116;
                    this.Trans = Common.Resources.Res.VEW_TR_WIPEEFFECT; 
                    this.nClass = 2;
                    this.Output = Common.Resources.Res.VEW_TR_TURNER;
                    break;

                case 224:
                    this.nEffectID = 117;
                    this.Trans = Common.Resources.Res.VEW_TR_WIPEEFFECT; 
                    this.nClass = 2;
                    this.Output = Common.Resources.Res.VEW_TR_SWISH;
                    break;

                case 225:
                    this.nEffectID = 118;
                    this.Trans = Common.Resources.Res.VEW_TR_WIPEEFFECT; 
                    this.nClass = 2;
                    this.Output = Common.Resources.Res.VEW_TR_PROPELLER;
                    break;

                case 226:
                    this.nEffectID = 119;
                    this.Trans = Common.Resources.Res.VEW_TR_WIPEEFFECT; 
                    this.nClass = 2;
                    this.Output = Common.Resources.Res.VEW_TR_BLINDVERTICAL;
                    break;

                case 227:
                    this.nEffectID = 120;
                    this.Trans = Common.Resources.Res.VEW_TR_WIPEEFFECT; 
                    this.nClass = 2;
                    this.Output = Common.Resources.Res.VEW_TR_BLINDHORIZONTAL;
                    break;

                case 228:
                    this.nEffectID = 110;
                    this.Trans = Common.Resources.Res.VEW_TR_WIPEEFFECT; 
                    this.nClass = 2;
                    this.Output = Common.Resources.Res.VEW_TR_MULTICIRCLE;
                    break;

                case 229:
                    this.nEffectID = 111;
                    this.Trans = Common.Resources.Res.VEW_TR_WIPEEFFECT; 
                    this.nClass = 2;
                    this.Output = Common.Resources.Res.VEW_TR_ZOOMBOXES;
                    break;

                
            }
        }
        #endregion
        /// <summary>
        /// Assigning GifPath does not reload AniImg. The bitmap stays whatever SetID or SetEmpty
        /// last loaded.
        /// </summary>
        public string GifPath
        {
            get
            {
                return gifPath;
            }
            set
            {
                gifPath = value;
            }
        }

        /// <summary>
        /// Raises no PropertyChanged, unlike IsImageSelected. SetID and SetEmpty replace this value
        /// each time they run, and case 0 sets it to null.
        /// </summary>
        public BitmapSource BmpPath
        {
            get
            {

                return this.bmpPath;
            }
            set
            {

                this.bmpPath = value;
            }

        }


        /// <summary>
        /// The same GDI bitmap instance held in img. Callers that dispose it also invalidate this
        /// object's copy of the reference.
        /// </summary>
        public System.Drawing.Bitmap AniImg
        {
            get
            {

                return this.img;
            }
            set
            {

                this.img = value;
            }

        }

        /// <summary>
        /// The only member that notifies listeners. It raises the event on every set, even when the
        /// value does not change.
        /// </summary>
        public bool IsImageSelected
        {
            get
            {
                return bSelect;
            }

            set
            {
                bSelect = value;


                this.OnPropertyChanged("IsImageSelected");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// The null check covers the case where nothing has subscribed yet, such as before a view
        /// binds to this object.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
            }
        }
    }

}
