/*
 * Declares part of the MusicManagerEx user control: a bool dependency property, IsRegistered, and
 * a DeleteParam class that bundles the inputs for a delete.
 */
namespace CalleVex.Widget.ContentsManager
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using AMG.Lasso;
    using CalleVex.Common.Data;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;



    /// <summary>
    /// MusicManagerEx.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MusicManagerEx : UserControl
    {
        /// <summary>
        /// Defaults to true, so a new control counts as registered until set otherwise; each change
        /// of value is routed to IsRegisteredChangedCallback.
        /// </summary>
        public static readonly DependencyProperty IsRegisteredProperty =
          DependencyProperty.Register("IsRegistered", typeof(bool), typeof(MusicManagerEx), new UIPropertyMetadata(true, IsRegisteredChangedCallback));

        public class DeleteParam
        {
            public DeleteParam()
            {
                // AllPlayList starts empty so callers can add to it at once, while DeleteItems and
                // SelectedList stay null until assigned.
                this.AllPlayList = new List<PlayListProperty>();
            }

            public DeleteFlagType Type { get; set; }

            public List<DataRowView> DeleteItems { get; set; }

            public PlayListProperty SelectedList { get; set; }

            public List<PlayListProperty> AllPlayList { get; set; }
        }

        /// <summary>
        /// 재생 호출 용 델리게이트
        /// </summary>
        private delegate void PlayCallBack();
    }
}
