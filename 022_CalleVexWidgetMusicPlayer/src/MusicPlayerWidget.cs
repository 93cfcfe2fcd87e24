/*
 * Registers the music player as a widget: the constructor sets its title, icons, description and
 * startup size. InitializeSubFrame then builds a BigSubFrame that hosts a new
 * MusicPlayerMainWindow and forwards the frame's close, resize, caption menu, key, mouse and wheel
 * events to that window.
 */
namespace CalleVex.Widget.MusicPlayer
{
    using System;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using CalleVex.Common.Resources;
    using CalleVex.UI.Controls;

    /// <summary>
    /// Music Player Widget 입니다.
    /// </summary>
    public class MusicPlayerWidget : WidgetBase
    {
        /// <summary>
        /// Music Player Widget의 클래스의 생성자입니다.
        /// </summary>
        public MusicPlayerWidget()
        {
            //continusousLoadingWidget 대상이 아니므로 false로 설정
            this.IsPriorityLoadWidget = false;
            this.Title = (string)Res.MPW_MainTitle;
            this.WidgetIconUri = "pack://application:,,,/CalleVex.Widget.MusicPlayer;component/Images/widget_icon_MusicPlayer.png";
            this.WidgetTopIconUri = "pack://application:,,,/CalleVex.Widget.MusicPlayer;component/Images/widget_topIcon_MusicPlayer.png";
            this.Description = (string)Res.MPW_MainDescription;
            // The frame gaps are added here and subtracted again for the content, so the player
            // area itself starts at 533 by 194.
            this.StartUpWidth = 533 + BigSubFrame.WidthGap;
            this.StartUpHeight = 194 + BigSubFrame.HeightGap;
        }

        /// <summary>
        /// SubFrame 클래스를 초기화합니다.
        /// </summary>
        public override void InitializeSubFrame()
        {
            // The base setup runs first, before this method replaces MainSubFrame with its own
            // frame.
            base.InitializeSubFrame();

            MusicPlayerMainWindow mpMainWindow = new MusicPlayerMainWindow();
            this.MainSubFrame = new BigSubFrame(mpMainWindow, this.Title, this.StartupMessage, this.WidgetTopIconUri);
            this.MainSubFrame.DimmedIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/Images/widget_topIcon_MusicPlayer_dim.png"));
            this.MainSubFrame.SmallIcon = new BitmapImage(new Uri("pack://application:,,,/CalleVex.Widget.MusicPlayer;component/Images/widget_topIcon_MusicPlayer_small.png"));
            this.MainSubFrame.MinWidth = 533 + BigSubFrame.WidthGap;
            // Unlike the width, the minimum height is an absolute value with no gap added.
            this.MainSubFrame.MinHeight = 234;
            this.MainSubFrame.Width = this.StartUpWidth;
            this.MainSubFrame.Height = this.StartUpHeight;

            mpMainWindow.Width = this.StartUpWidth - BigSubFrame.WidthGap;
            mpMainWindow.Height = this.StartUpHeight - BigSubFrame.HeightGap;
            // The window keeps a reference to its hosting frame, so it can reach the frame after
            // creation.
            mpMainWindow._mainSubFrame = this.MainSubFrame;

            // These subscriptions are the only link from frame events to the window; without them,
            // closing or resizing the frame would not reach the player.
            this.MainSubFrame.Closed += mpMainWindow.OnClosed;
            this.MainSubFrame.SizeChanged += mpMainWindow.OnSizeChanged;
            this.MainSubFrame.PopupCaptionContextMenu += mpMainWindow.OnPopupCaptionContextMenu;
            (this.MainSubFrame as SubFrame).SubFrameKeyDown += mpMainWindow.OnMainSubFrame_SubFrameKeyDown;
            this.MainSubFrame.PreviewMouseLeftButtonDown += mpMainWindow.OnMainSubFrame_PreviewMouseLeftButtonDown;
            (this.MainSubFrame as SubFrame).PreviewMouseWheel += mpMainWindow.OnMainSubFrame_PreviewMouseWheel;

            // The Minimize button of this frame is turned off.
            this.MainSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Minimize, false);
        }
    }
}
