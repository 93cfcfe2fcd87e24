/*
 * Holds one notification and one promotion, each with a type, value, title, content and image URL,
 * as public mutable fields. Every field starts as an empty string, not null.
 */
using System.Windows;
using System;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore;

namespace Kies.Plugin.AStore.Controllers
{
    public class NoticeRequestArgs : AStoreManagedArgs
    {
        public String NotificationType = String.Empty;
        public String NotificationValue = String.Empty;
        public String NotificationTitle = String.Empty;
        public String NotificationContent = String.Empty;
        public String NotificationImgUrl = String.Empty;
        public String PromotionType = String.Empty;
        public String PromotionValue = String.Empty;
        public String PromotionTitle = String.Empty;
        public String PromotionContent = String.Empty;
        public String PromotionImgUrl = String.Empty;
    }
}
