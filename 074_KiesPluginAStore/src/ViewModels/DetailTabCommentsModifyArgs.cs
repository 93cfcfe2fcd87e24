/*
 * Plain data holder pairing a comment's ID with its content; both are auto-properties with no
 * validation, so either may be null.
 */
using System.Security;

using System.Windows;


using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public class DetailTabCommentsModifyArgs
    {
        public string CommentID
        {
            get;
            set;
        }
        public string CommentContent
        {
            get;
            set;
        }
    }

}
