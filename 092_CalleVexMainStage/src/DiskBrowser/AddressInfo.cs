/*
 * Holds one address entry: an indent, an image path, a display name and a full path, which
 * ToString returns.
 */
namespace CalleVex.MainStage.DiskBrowser
{
    public class AddressInfo
    {
        public string Space { get; set; }
        public string ImageUrl { get; set; }
        public string Name { get; set; }
        public string FullPath { get; set; }

        public override string ToString()
        {
            return FullPath;
        }

        public AddressInfo(int depth, string imageUrl, string name, string fullPath)
        {
            // Adds two spaces per depth level; depth 0 leaves Space null.
            for (int i = 0; i < depth; ++i)
            {
                Space += "  ";
            }

            ImageUrl = imageUrl;
            Name = name;
            FullPath = fullPath;
        }
    }
}
