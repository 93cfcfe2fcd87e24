/*
 * Plain holder for a Y position value and a Y transform value, with no behavior.
 */
using CalleVex.UI.Controls;
using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Common
{
    public class ChildrenInfo
    {
        public double nYPostion;
        public double nYTransforms;

        public ChildrenInfo()
        { }
    }
}
