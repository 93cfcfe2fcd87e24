// Stand-in for the SHDocVw interop of the Internet Explorer COM server: a whole browser, not
// rebuilt. The window keeps the address it was sent to and whether it is shown; nothing is drawn.
using System.Runtime.InteropServices;

namespace SHDocVw
{
    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), CoClass(typeof(InternetExplorerClass))]
    public interface InternetExplorer
    {
        bool Visible { get; set; }
        string LocationURL { get; }
        void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers);
    }

    public class InternetExplorerClass : InternetExplorer
    {
        public bool Visible { get; set; }

        public string LocationURL { get; private set; }

        public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
        {
            LocationURL = URL;
        }
    }
}
