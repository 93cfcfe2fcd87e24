// Stand-in for the licence holder of the Xceed DataGrid for WPF (an outside library that no
// registry serves): it keeps the key that the program hands it; no key is checked or made here.
namespace Xceed.Wpf.DataGrid
{
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }
}
