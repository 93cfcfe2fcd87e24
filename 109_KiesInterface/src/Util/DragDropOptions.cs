/*
 * Provides one shared WPF DataFormat named "IsCheckContentsType", created with id 0 on first
 * access and returned unchanged afterwards.
 */
using System.Windows;

namespace Kies.Interface.Util
{
    public static class DragDropOptions
    {
        private static DataFormat _IsCheckContentsType;
        public static DataFormat IsCheckContentsType
        {
            get
            {
                if (_IsCheckContentsType == null)
                {
                    _IsCheckContentsType = new DataFormat("IsCheckContentsType", 0);
                }
                return _IsCheckContentsType;
            }
        }
    }
}
