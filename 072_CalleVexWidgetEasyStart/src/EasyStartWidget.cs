/*
 * Sets up the easy-start widget. The constructor fills its title and description from resources,
 * and InitializeSubFrame wraps a new EasyStartWindow in a fixed-width message-box frame and links
 * the two both ways. Three enums share the namespace.
 */
using CalleVex.UI.Controls;
using CalleVex.Media;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.EasyStart
{
    /// <summary>
    /// 간편시작하기 위젯 클래스
    /// </summary>
    public class EasyStartWidget : WidgetBase
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public EasyStartWidget()
        {
            this.Title = Res.BNR_MainTitle;
            this.Description = Res.BNR_MainDescription;
        }

        /// <summary>
        /// 위젯 슬롯 클릭 시, 호출됨
        /// </summary>
        public override void InitializeSubFrame()
        {
            base.InitializeSubFrame();

            EasyStartWindow easyStartWindow = new EasyStartWindow(this.StartupMessage);
            // The format uses only index 1, so titleName is the window's display name and Title is
            // not inserted.
            string titleName = string.Format("{1}", this.Title, easyStartWindow._displayName);
            
            MainSubFrame = new MessageBoxFrame(easyStartWindow, titleName);
            // Width is pinned at 280, while height may range from 200 to 320.
            MainSubFrame.MinWidth = 280;
            MainSubFrame.MinHeight = 200;
            MainSubFrame.MaxWidth = 280;
            MainSubFrame.MaxHeight = 320;
            MainSubFrame.IsResizable = false;

            // Gives the window a reference to the frame that hosts it.
            easyStartWindow._mainSubFrame = MainSubFrame;

            // Closing the frame calls the window's OnClosed handler.
            MainSubFrame.Closed += new SubFrameCloseEventHandler(easyStartWindow.OnClosed);

            // The frame can't be minimized.
            MainSubFrame.EnableSubFrameButton(SubFrame.SubFrameButtonEnum.Minimize, false);
        }
    }

    public enum Command
    {
        MainPage, GuidanceWindow, ContentsBackup, ContentsSync, PhoneBookBackup, PhoneBookSync, ScheduleBackup, ScheduleSync, PhoneBakcup, PhoneRestore
    }

    public enum PageLevel
    {
        Idle, Processing, Result
    }

    public enum ContentsType
    {
        None, Music, Photo, Video
    }
}
