/*
 * Defines plain string-property records for info-box messages and season-ticket purchase
 * confirmations. Static factories fill one record each and return it wrapped in a new
 * single-element list. The two message factories differ in what the body is: free text with a
 * package ID, or a numeric content type stored as its decimal string. The season-ticket factory
 * turns integer amounts into display strings. It adds a 10 percent surtax to the payment and
 * computes what would remain of cash and of points.
 */
using System;
using StoreUI_ko_KR.Common;
using System.Collections.Generic;

namespace StoreUI_ko_KR.Common
{
    /// <summary>
    /// Every value, including button and content types, is held as a string; fields a factory does
    /// not set stay null.
    /// </summary>
    public class MessageItem
    {
        private string tileContent;
        private string packageID;
        private string buttonType;
        private string contentType;
        private string messageContent;

        public string TitleContent
        {
            get { return tileContent; }
            set { tileContent = value; }
        }

        public string PackageID
        {
            get { return packageID; }
            set { packageID = value; }
        }

        public string ButtonType
        {
            get { return buttonType; }
            set { buttonType = value; }
        }

        public string ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }

        public string MessageContent
        {
            get { return messageContent; }
            set { messageContent = value; }
        }
    }

    /// <summary>
    /// All amounts are preformatted strings built by LoadSeasonTicketsItem, so any arithmetic on
    /// them needs parsing first.
    /// </summary>
    public class SeasonTicketsItem
    {
        private string title;
        private string prodID;
        private string collID;
        private string seqNO;
        private string buttonType;
        private string payments;
        private string surtax;
        private string reservesCash;
        private string reservesPoint;
        private string totalPayments;
        private string remainingCash;
        private string remainingPoint;
        private string paymentMethod;

        public string TitleContent
        {
            get { return title; }
            set { title = value; }
        }

        public string ProdID
        {
            get { return prodID; }
            set { prodID = value; }
        }

        public string CollID
        {
            get { return collID; }
            set { collID = value; }
        }

        public string SeqNO
        {
            get { return seqNO; }
            set { seqNO = value; }
        }

        public string ButtonType
        {
            get { return buttonType; }
            set { buttonType = value; }
        }

        public string Payments
        {
            get { return payments; }
            set { payments = value; }
        }
        public string Surtax
        {
            get { return surtax; }
            set { surtax = value; }
        }
        public string ReservesCash
        {
            get { return reservesCash; }
            set { reservesCash = value; }
        }
        public string ReservesPoint
        {
            get { return reservesPoint; }
            set { reservesPoint = value; }
        }
        public string TotalPayments
        {
            get { return totalPayments; }
            set { totalPayments = value; }
        }
        public string RemainingCash
        {
            get { return remainingCash; }
            set { remainingCash = value; }
        }
        public string RemainingPoint
        {
            get { return remainingPoint; }
            set { remainingPoint = value; }
        }

        public string PaymentMethod
        {
            get { return paymentMethod; }
            set { paymentMethod = value; }
        }
    }
}

namespace StoreUI_ko_KR.Common
{
    public class InfoBoxItems
    {
        /// <summary>
        ///  유니코드 메세지를 포함한 메세지 박스 호출 매개변수
        /// </summary>
        public static List<MessageItem> LoadMessageItem(string messageContent, ButtonType buttonType, string infoBoxTitle, string packageID)
        {
            List<MessageItem> messageItem = new List<MessageItem>();

            // Only an empty title is replaced by the default purchase-notice title; a null title
            // passes through as null. ButtonType holds the enum member name, and ContentType stays
            // null in this overload.
            MessageItem item = new MessageItem()
            {
                TitleContent = infoBoxTitle == "" ? "상품 구매 안내" : infoBoxTitle,
                ButtonType = buttonType.ToString(),
                MessageContent = messageContent,
                PackageID = packageID
            };

            messageItem.Add(item);
            return messageItem;
        }

        /// <summary>
        /// 콘텐트 상태에 따른 메세지 박스 호출 매개변수
        /// </summary>
        public static List<MessageItem> LoadMessageItem(int contentType, ButtonType buttonType, string infoBoxTitle)
        {
            List<MessageItem> messageItem = new List<MessageItem>();

            // The content type is stored as text, for example 3 becomes "3", while MessageContent
            // and PackageID stay null.
            MessageItem item = new MessageItem()
            {
                TitleContent = infoBoxTitle == "" ? "상품 구매 안내" : infoBoxTitle,
                ButtonType = buttonType.ToString(),
                ContentType = contentType.ToString()
            };

            messageItem.Add(item);
            return messageItem;
        }

        /// <summary>
        /// 시즌 티켓을 구매하시겠습니까? 메세지 박스 호출 매개변수
        /// </summary>
        public static List<SeasonTicketsItem> LoadSeasonTicketsItem(int reservesCash, int reservesPoint, int payments, string title, string prodID, string collID, string seqNO, ButtonType buttonType, PaymentMethod paymentMethod)
        {
            List<SeasonTicketsItem> seasontTicketsItem = new List<SeasonTicketsItem>();

            // Example with payments 1000, reservesCash 5000 and reservesPoint 800: Surtax "100",
            // TotalPayments "1100", RemainingCash "3900", RemainingPoint "-300". The surtax is
            // computed as a double, so payments 1005 gives "100.5" and a total of "1105.5". Cash
            // and points are each reduced by the full total independently, so either can go
            // negative. Numbers use the current culture's ToString formatting, and PaymentMethod
            // is the enum name in lower case.
            SeasonTicketsItem item = new SeasonTicketsItem()
            {
                TitleContent = title,
                ButtonType = buttonType.ToString(),
                Payments = payments.Equals(0) ? "0" : payments.ToString().Trim(),
                Surtax = (payments * 0.1).ToString(),
                ReservesCash = reservesCash.Equals(0) ? "0" : reservesCash.ToString().Trim(),
                ReservesPoint = reservesPoint.Equals(0) ? "0" : reservesPoint.ToString().Trim(),
                TotalPayments = payments.Equals(0) ? "0" : ((payments) + (payments * 0.1)).ToString().Trim(),
                RemainingCash = (reservesCash - payments - (payments * 0.1)).Equals(0d) ? "0" : (reservesCash - payments - (payments * 0.1)).ToString().Trim(),
                RemainingPoint = (reservesPoint - payments - (payments * 0.1)).Equals(0d) ? "0" : (reservesPoint - payments - (payments * 0.1)).ToString().Trim(),
                PaymentMethod = paymentMethod.ToString().ToLower(),
                ProdID = prodID,
                CollID = collID,
                SeqNO = seqNO
            };

            seasontTicketsItem.Add(item);
            return seasontTicketsItem;
        }
    }


}
