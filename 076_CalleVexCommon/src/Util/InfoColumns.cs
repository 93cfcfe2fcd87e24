/*
 * Empty class with only a parameterless constructor and no members.
 */
using System.Windows.Forms;


namespace CalleVex.Common.Util
{
    public class InfoColumns
    {
        public InfoColumns()
        {            
        }                
    }
}
