/*
 * Holds a device entry's display name, full path and indent depth; ToString puts one space before
 * the name per indent level, so Name "Card" with Indent 2 shows as "  Card".
 */
namespace CalleVex.UI.Common
{
    public class DeviceComboData
    {
        public string Name { get; set; }
        public string FullPath { get; set; }
        public int Indent { get; set; }

        public DeviceComboData(string name, string fullPath, int indent)
        {
            this.Name = name;
            this.FullPath = fullPath;
            this.Indent = indent;
        }

        public override string ToString()
        {
            string indentedName = this.Name;
            for (int i = 0; i < this.Indent; i++)
            {
                indentedName = " " + indentedName;
            }
            return indentedName;
        }
    }
}
