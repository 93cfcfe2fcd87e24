/*
 * Screenshot list whose constructor pre-fills ScreenShotImgs with four empty ScreenShotImg entries
 * while TotalCount is 0. The list therefore starts non-null with four slots until it is replaced.
 */
using System.Collections.Generic;

namespace Kies.Plugin.AStore.Models
{
    public class ScreenShotImgList : AStoreModelBase
    {
        public IEnumerable<ScreenShotImg> ScreenShotImgs { get; set; }

        public int TotalCount { get; set; }

        #region Constructor

        public ScreenShotImgList()
        {
            this.InitImageList(); 
            this.TotalCount = 0;
        }

        private void InitImageList()
        {
            List<ScreenShotImg> imgList = new List<ScreenShotImg>();
            for (int i = 0; i < 4; i++)
            {
                imgList.Add(new ScreenShotImg());
            }

            this.ScreenShotImgs = imgList;
        }

        #endregion
    }
}
