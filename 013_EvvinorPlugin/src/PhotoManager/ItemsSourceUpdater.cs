/*
 * Lazily created singleton that meets the list view overlay virtualizer contract without doing any
 * work: Update ignores its arguments and Create returns null.
 */
using System;

using Kies.UI.Controls;
using Kies.Plugin.ContentsManagerLib;

namespace Kies.Plugin.PhotoManager
{
    /// <summary>
    /// 리스트뷰(리스트박스)에 들어가는 Item Source를 업데이트 하는 속도를 높이기 위해 가상화를 시킨 클래스
    /// </summary>
    public class ItemsSourceUpdater : ISupportListViewOverlayVirtualizer, IDisposable
    {
        private static ItemsSourceUpdater instance = null;

        private ItemsSourceUpdater()
        {
        }

        public static ItemsSourceUpdater Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ItemsSourceUpdater();
                }

                return instance;
            }
        }

        public void Update(object Target, object Source)
        {
            // Do nothing
        }

        public object Create()
        {
            // Do nothing
            return null;
        }

        /// <summary>
        /// Only clears the shared instance, so the next Instance access creates a fresh one.
        /// </summary>
        public void Dispose()
        {
            instance = null;
        }
    }
}
