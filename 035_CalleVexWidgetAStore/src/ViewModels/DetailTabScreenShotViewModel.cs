#pragma warning disable 1591
#pragma warning disable 1587
namespace CalleVex.Widget.AStore.ViewModels
{
    using System.Windows.Media;
    using System.Xml.Linq;
    using CalleVex.Widget.AStore.Controllers;
    using CalleVex.Widget.AStore.Controllers.Utils;
    using CalleVex.Widget.AStore.Models;

    /// <summary>
    /// Define the detailTabScreenShot ViewModel.
    /// </summary>
    public class DetailTabScreenShotViewModel : PageItemViewModelBase
    {
        /// <summary>
        /// Gets or sets the param.
        /// </summary>
        /// <value>The param.</value>
        private ScreenShot screenShots;

        /// <summary>
        /// Gets or sets the source image1 big.
        /// </summary>
        /// <value>The source image1 big.</value>
        private ImageSource imageSource1Big;

        /// <summary>
        /// Gets or sets the source image2 big.
        /// </summary>
        /// <value>The source image2 big.</value>
        private ImageSource imageSource2Big;

        /// <summary>
        /// Gets or sets the source image3 big.
        /// </summary>
        /// <value>The source image3 big.</value>
        private ImageSource imageSource3Big;

        /// <summary>
        /// Gets or sets the source image4 big.
        /// </summary>
        /// <value>The source image4 big.</value>
        private ImageSource imageSource4Big;

        /// <summary>
        /// The request arguments of the screenshot tab.
        /// </summary>
        private AStoreDetailTabRequestArgs _args;

        /// <summary>
        /// Initializes a new instance of the <see cref="DetailTabScreenShotViewModel" /> class.
        /// </summary>
        public DetailTabScreenShotViewModel(string productID)
        {
            // The last argument "1" and the empty strings are passed as the screenshot request
            // takes them.
            this._args = new AStoreDetailTabRequestArgs(productID, string.Empty, string.Empty, "1");

            // Loading stays on until CallbackScreenShot ends, whether it succeeds or fails.
            this.IsLoading = true;
        }

        /// <summary>
        /// Gets or sets the param.
        /// </summary>
        /// <value>The param.</value>
        public ScreenShot ScreenShots
        {
            get { return this.screenShots; }
            set { this.screenShots = value; this.OnPropertyChanged("ScreenShots"); }
        }

        /// <summary>
        /// Gets or sets the source image1 big.
        /// </summary>
        /// <value>The source image1 big.</value>
        public ImageSource ImageSource1Big
        {
            get { return this.imageSource1Big; }
            set { this.imageSource1Big = value; this.OnPropertyChanged("ImageSource1Big"); }
        }

        /// <summary>
        /// Gets or sets the source image2 big.
        /// </summary>
        /// <value>The source image2 big.</value>
        public ImageSource ImageSource2Big
        {
            get { return this.imageSource2Big; }
            set { this.imageSource2Big = value; this.OnPropertyChanged("ImageSource2Big"); }
        }

        /// <summary>
        /// Gets or sets the source image3 big.
        /// </summary>
        /// <value>The source image3 big.</value>
        public ImageSource ImageSource3Big
        {
            get { return this.imageSource3Big; }
            set { this.imageSource3Big = value; this.OnPropertyChanged("ImageSource3Big"); }
        }

        /// <summary>
        /// Gets or sets the source image4 big.
        /// </summary>
        /// <value>The source image4 big.</value>
        public ImageSource ImageSource4Big
        {
            get { return this.imageSource4Big; }
            set { this.imageSource4Big = value; this.OnPropertyChanged("ImageSource4Big"); }
        }

        /// <summary>
        /// Loads the val model.
        /// </summary>
        public override void LoadModel()
        {
            // The reply comes back through CallbackScreenShot.
            Manager.DoManagerJob(AStoreManagerJob.ProductScreenShot, this, this._args, CallbackScreenShot);           
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DetailTabScreenShotViewModel" /> class.
        /// </summary>
        ~DetailTabScreenShotViewModel()
        {
        }

        /// <summary>
        /// Callback Screen Shot.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="xDoc">The x doc.</param>
        private void CallbackScreenShot(int requestID, XDocument xDoc)
        {
            // A missing root or resultCode element throws, and the catch below turns that into a
            // network error message.
            string resultString = string.Empty;
            ScreenShot result = new ScreenShot();

            try
            {
                resultString = xDoc.Root.Element("resultCode").Value;

                // Only "0" fills the screenshots; any other code logs an error and sets
                // ScreenShots to null.
                switch (resultString)
                {
                    case "0":
                        // Every img element must be present; one missing element throws and drops
                        // the whole result.
                        result.Img1 = xDoc.Root.Element("img1").Value;
                        result.Img1b = xDoc.Root.Element("img1b").Value;
                        result.Img2 = xDoc.Root.Element("img2").Value;
                        result.Img2b = xDoc.Root.Element("img2b").Value;
                        result.Img3 = xDoc.Root.Element("img3").Value;
                        result.Img3b = xDoc.Root.Element("img3b").Value;
                        result.Img4 = xDoc.Root.Element("img4").Value;
                        result.Img4b = xDoc.Root.Element("img4b").Value;

                        // Only the big images are turned into ImageSources; the small ones stay as
                        // strings in ScreenShots.
                        ImageSourceConverter thumbConverter = new ImageSourceConverter();
                        // ConvertFromString throws on an empty or malformed URI, which the catch
                        // reports as a network error.
                        this.ImageSource1Big = (ImageSource)thumbConverter.ConvertFromString(result.Img1b);
                        this.ImageSource2Big = (ImageSource)thumbConverter.ConvertFromString(result.Img2b);
                        this.ImageSource3Big = (ImageSource)thumbConverter.ConvertFromString(result.Img3b);
                        this.ImageSource4Big = (ImageSource)thumbConverter.ConvertFromString(result.Img4b);
                        break;

                    default:
                        result = null;
                        AStoreLogger.Error(string.Format("[DetailTabScreenShotViewModel] An unhandled resultCode for description.as - resultCode : {0}", resultString));
                        break;
                }

                // Not reached after an exception, so a failed parse keeps the earlier ScreenShots.
                this.ScreenShots = result;
            }
            catch
            {
                AStoreLogger.Error("[DetailTabScreenShotViewModel] Failed to parse response of screenshot.as!");
                this.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }

            // Runs after both success and failure, so the loading indicator always ends.
            this.IsLoading = false;
        }
    }
}
