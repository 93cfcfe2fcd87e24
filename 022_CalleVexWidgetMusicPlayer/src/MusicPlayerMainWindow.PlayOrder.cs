/*
 * Builds the order in which playlist entries are played. Normally this is the list order; in
 * random mode it is a shuffled permutation whose first slot is moved to a preferred track.
 * _playOrder holds indices into _playOrderList. GetIndexPlayOrder finds where a list index sits in
 * that permutation, and SetControlButtonState runs after every rebuild.
 */
namespace CalleVex.Widget.MusicPlayer
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;

    using Microsoft.Win32;

    using CalleVex.Common;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.Media.DRM;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;

    /// <summary>
    /// Music Player의 Main Window입니다.
    /// </summary>
    public partial class MusicPlayerMainWindow : UserControl
    {
        /// <summary>
        /// Being static, this one value is shared by every main window instance. It is nullable, so
        /// it can also hold null, and starts as false.
        /// </summary>
        private static bool? _isNotShowDeletePopupChecked = false;

        /// <summary>
        /// Rebuilds _playOrder from scratch, so it must be called again whenever _playOrderList or
        /// the random setting changes.
        /// </summary>
        private void MakePlayOrder(bool isPrioritySelectedItem)
        {
            _playOrder = null;
            _playOrder = new int[_playOrderList.Count];

            for (int i = 0; i < _playOrderList.Count; i++) _playOrder[i] = i;

            // With zero or one entries there is nothing to order; the identity array is kept and
            // only the buttons are refreshed.
            if (_playOrderList.Count < 2)
            {
                this.SetControlButtonState();
                return;
            }

            if (this._playInfo.isRandom)
            {
                Random random = new Random();
                int rnd = 0;
                int temp = 0;

                // Each slot is swapped with a randomly chosen slot, so the result stays a
                // permutation of 0..Count-1.
                for (int i = 0; i < _playOrderList.Count; i++)
                {
                    rnd = random.Next(_playOrderList.Count);

                    temp = _playOrder[i];
                    _playOrder[i] = _playOrder[rnd];
                    _playOrder[rnd] = temp;
                }

                MusicItem firstItem = null;

                // The track to play first is chosen in priority order: the grid selection when
                // requested, then the current track, then any selection, and finally the first
                // grid row.
                if (isPrioritySelectedItem && ui_dtgList.SelectedItem != null)
                {
                    firstItem = this.DataRow2MusicItem(ui_dtgList.SelectedItem as DataRow);
                }
                else if (_currentItem != null)
                {
                    firstItem = _currentItem;

                }
                else if (ui_dtgList.SelectedItem != null)
                {
                    firstItem = this.DataRow2MusicItem(ui_dtgList.SelectedItem as DataRow);
                }
                else
                {
                    firstItem = this.DataRow2MusicItem(ui_dtgList.Items[0] as DataRow);
                }

                if (firstItem == null)
                {
                    OBRARENLogger.Log("[MPW] MakePlayOrder : if (firstItem == null)");
                }

                int index = -1;
                MusicItemCompare mc = new MusicItemCompare(firstItem);
                index = _playOrderList.FindIndex(new Predicate<MusicItem>(mc.EqualsMusicItem));

                // If no list entry matches, the shuffled order is kept unchanged; index is reset
                // but not used afterwards.
                if (index == -1)
                {
                    OBRARENLogger.Log("[MPW] MakePlayOrder : index = this._playOrderList.FindIndex(mc.EqualsFilepath)");
                    index = 0;
                }
                else
                {
                    // Moves the chosen track to position 0. For example, with order [3,2,0,1] and
                    // list index 2, ch is 1; swapping gives [2,3,0,1], so track 2 plays first.
                    int ch = this.GetIndexPlayOrder(index);
                    temp = _playOrder[ch];
                    _playOrder[ch] = _playOrder[0];
                    _playOrder[0] = temp;
                }
            }

            this.SetControlButtonState();
        }

        /// <summary>
        /// Linear search of the permutation that returns the position holding val, or -1 if val is
        /// not present.
        /// </summary>
        private int GetIndexPlayOrder(int val)
        {
            int ret = -1;
            for (int i = 0; i < this._playOrder.Length; i++)
            {
                if (this._playOrder[i] == val)
                {
                    ret = i;
                    break;
                }
            }

            return ret;
        }

        private void ShowAlbumNotLocalWarning()
        {
            // _isAskLocal is cleared only when the dialog returns OK.
            if (WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.CMN_FailAlbumNotLocal, Res.CMN_Warning, MessageBoxOption.OK) == MessageBoxResult.OK)
            {
                _isAskLocal = false;
            }
        }

        /// <summary>
        /// Values are explicit, 0 to 2, so they stay stable if they are stored or compared as
        /// integers.
        /// </summary>
        public enum _enumKeyState
        {
            Key_Frame = 0,
            Key_List = 1,
            Key_Album = 2,
        }
    }
}
