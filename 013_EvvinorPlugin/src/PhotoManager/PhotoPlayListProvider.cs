using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Media.Imaging;
using Kies.Interface.Multimedia.MediaPlay;

namespace Kies.Plugin.PhotoManager
{
    /// <summary>
    /// The photos of a slide show, in the order of the rows it is given; Current is the file path
    /// of the row at the cursor.
    /// </summary>
    public class PhotoPlayListProvider : PlaylistProviderBase
    {
        public PhotoPlayListProvider(IList rows)
        {
            DataRowView[] items = new DataRowView[rows.Count];
            rows.CopyTo(items, 0);
            Source = items;
        }

        public PhotoPlayListProvider(DataView dataView)
        {
            Source = dataView.Cast<DataRowView>().ToArray();
        }

        public override string Current
        {
            get
            {
                DataRowView row = Source.Cast<DataRowView>().ElementAtOrDefault(CurrentIndex);
                if (row == null || row.Row.RowState == DataRowState.Deleted || row.Row.RowState == DataRowState.Detached)
                {
                    return null;
                }
                return row["FilePath"] as string;
            }
        }

        public override BitmapImage Image
        {
            get
            {
                string path = Current;
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }
                return new BitmapImage(new Uri(path));
            }
        }
    }
}
