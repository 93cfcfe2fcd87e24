/*
 * Defines a static application-wide event and the argument bag passed with it. Any code can raise
 * the event through GenerateEvent with a StoreEventArgs whose EventName and optional parameters
 * describe the request, and subscribers of StoreEventCalled receive it.
 */
using System;

using System.Windows;
using System.Windows.Controls;

namespace StoreUI_ko_KR
{
    public delegate void StoreEventHandler(Object sender, StoreEventArgs args);

    public class StoreUI
    {
        /// <summary>
        /// Static, so subscribers stay attached for the life of the process unless they
        /// unsubscribe.
        /// </summary>
        public static event StoreEventHandler StoreEventCalled;
        public static void GenerateEvent(Object sender, StoreEventArgs args)
        {
            // The event is invoked directly, so at least one handler must be subscribed before
            // GenerateEvent is called, or this throws NullReferenceException.
            StoreEventCalled(sender, args);
        }
    }

    /// <summary>
    /// Event Argument class
    /// </summary>
    public class StoreEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Handlers tell requests apart by EventName; the meaning of the numbered parameters
        /// depends on that name.
        /// </summary>
        public string EventName { get;set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public string Param3 { get; set; }
        public string Param4 { get; set; }
        public string Param5 { get; set; }
        /// <summary>
        /// Param6 is the only integer among the numbered parameters.
        /// </summary>
        public int Param6 { get; set; }
        public string Param7 { get; set; }
        public string Param8 { get; set; }
        public string Param9 { get; set; }
        public string Param10 { get; set; }
        public string Param11 { get; set; }
        public string Param12 { get; set; }
        //결과값;
        public bool Result { get; set; }

        //19세
        public bool IsAdult { get; set;}

        //MyComputerDrop;
        //2010.12.13 Drop기기로 전송요청.
        public bool isDeviceDrop { get; set; }
        /// <summary>
        /// Identifies the device for a drop transfer flagged by isDeviceDrop.
        /// </summary>
        public int DeviceId { get; set; }

        //2010.12.24 앨범상세 총 곡수
        public int albumTotalSongCount { get; set; }

        /// <summary>
        /// Stored as a string, unlike the boolean flags around it.
        /// </summary>
        public string MyComputerDirectDragDownload { get; set; }

        //벨 구매 완료 후 회원번호
        public string RetUserNo { get; set; }
        /// <summary>
        /// RetUserNo, RetUserId and RetBellTransfer carry values back to the caller after a bell
        /// purchase.
        /// </summary>
        public string RetUserId { get; set; }
        public bool RetBellTransfer { get; set; }

        //드롭 디바이스 지원 번호인지 아닌지 판별.
        public bool IsSupportBell { get; set; }
    }
}
