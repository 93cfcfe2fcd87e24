/*
 * Request argument types for sign-in, password change, customer-service issues, product detail
 * actions and notices. Every type here deriving from AStoreRequestArgs overrides
 * GenerateArgumentStrings. The override appends '&name=value' pairs after the string it receives
 * and passes the longer string to the base implementation, so the base always sees the subclass's
 * pairs already in place. Passwords, new comment text, sender and message go through
 * Uri.EscapeDataString after ?? turns null into an empty string. Other values are inserted as
 * given, and string.Format writes a null one as an empty value.
 */
using System;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.Controllers
{
	#region User

	public class AStoreSignInRequestArgs : AStoreRequestArgs
	{
		public readonly string Id;
		public readonly string Password;
		public readonly string Galsaren;

		public AStoreSignInRequestArgs(string id, string password, string galsaren)
		{
			this.Id = id;
			this.Password = password;
			this.Galsaren = galsaren;
		}

		/// <summary>
		/// Appends Id, password and galsaren after whatever args the caller passed, then hands the
		/// result to the base for its own additions. The password is escaped; the other values are
		/// inserted as given, so an '&amp;' or '=' inside them would split them into extra parameters.
		/// </summary>
		protected override string GenerateArgumentStrings(string args)
		{
			// Example: args "a=1", Id "u", password "p w", galsaren "g" gives
			// "a=1&Id=u&password=p%20w&galsaren=g" before the base call.
			string tempArgs = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}"
				, args
				, "Id", this.Id
				, "password", Uri.EscapeDataString(this.Password ?? string.Empty)
				, "galsaren", this.Galsaren);
			return base.GenerateArgumentStrings(tempArgs);
		}
	}

	public class MyProfileChangePasswordRequestArgs : AStoreRequestArgs
	{
		public readonly string CurrentPW;
		public readonly string NewPW;

		public MyProfileChangePasswordRequestArgs(string currentPW, string newPW)
		{
			this.CurrentPW = currentPW;
			this.NewPW = newPW;
		}

		/// <summary>
		/// The new password is written before the current one. Both are escaped.
		/// </summary>
		protected override string GenerateArgumentStrings(string args)
		{
			// Example: args "x", new "n&1", current "c" yields
			// "x&newPassword=n%261&currentPassword=c"; the escaped ampersand cannot start a new
			// pair.
			string tempArgs = string.Format("{0}&{1}={2}&{3}={4}"
				, args
				, "newPassword", Uri.EscapeDataString(this.NewPW ?? string.Empty)
				, "currentPassword", Uri.EscapeDataString(this.CurrentPW ?? string.Empty));
			return base.GenerateArgumentStrings(tempArgs);
		}
	}

	#endregion

	#region Customer Service

	public class AStoreCreateIssueReqeustArgs : AStoreRequestArgs
	{
		public readonly string OrderId;
		public readonly string ShopId;
		public readonly string ProductId;
		public readonly string QnaSubject;
		public readonly string QnaContent;

		public AStoreCreateIssueReqeustArgs(string orderId, string shopId, string productId, string qnaSubject, string qnaContent)
		{
			this.OrderId = orderId;
			this.ShopId = shopId;
			this.ProductId = productId;
			this.QnaSubject = qnaSubject;
			this.QnaContent = qnaContent;
		}

		protected override string GenerateArgumentStrings(string args)
		{
			// Five pairs in fixed order, orderId through qnaContent, each written exactly as the
			// caller passed it; a null value becomes an empty one.
			string tempArgs = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}"
				, args
				, "orderId", this.OrderId
				, "shopId", this.ShopId
				, "productId", this.ProductId
				, "qnaSubject", this.QnaSubject
				, "qnaContent", this.QnaContent);
			return base.GenerateArgumentStrings(tempArgs);
		}
	}

	#endregion

	#region Detail

	public class AStoreDetailTabRequestArgs : AStoreRequestArgs
	{
		public readonly string ProductId;
		public readonly string Comment;
		public readonly string CommentId;
		public readonly string MyRate;
		public readonly string PageNo;
		public readonly string PerPage;

		/// <summary>
		/// Rating form: Comment and CommentId become empty and PerPage is "10".
		/// </summary>
		public AStoreDetailTabRequestArgs(string productId, string myRate, string pageNo)
		{
			this.ProductId = productId;
			this.MyRate = myRate;
			this.PageNo = pageNo;
			this.Comment = this.CommentId = string.Empty;
			this.PerPage = "10";
		}

		/// <summary>
		/// Comment form with the default page size "10" and an empty MyRate; the five-argument form
		/// takes another size.
		/// </summary>
		public AStoreDetailTabRequestArgs(string productId, string comment, string commentId, string pageNo)
		{
			this.ProductId = productId;
			this.Comment = comment;
			this.CommentId = commentId;
			this.PageNo = pageNo;
			this.MyRate = string.Empty;
			this.PerPage = "10";
		}

		public AStoreDetailTabRequestArgs(string productId, string comment, string commentId, string pageNo, string perPage)
		{
			this.ProductId = productId;
			this.Comment = comment;
			this.CommentId = commentId;
			this.PageNo = pageNo;
			this.MyRate = string.Empty;
			this.PerPage = perPage;
		}

		/// <summary>
		/// Only productId is written to the argument string; MyRate, Comment, CommentId, PageNo and
		/// PerPage are not added here.
		/// </summary>
		protected override string GenerateArgumentStrings(string args)
		{
			string tempArgs = string.Format("{0}&{1}={2}"
				, args
				, "productId", this.ProductId);
			return base.GenerateArgumentStrings(tempArgs);
		}
	}

	public class AStoreDetailSubmitCommentRequestArgs : AStoreRequestArgs
	{
		public readonly string ProductId;
		public readonly string CommentText;

		public AStoreDetailSubmitCommentRequestArgs(string productId, string commentText)
		{
			this.ProductId = productId;
			this.CommentText = commentText;
		}

		/// <summary>
		/// commentText is escaped, so free text containing '&amp;' or '=' stays one value.
		/// </summary>
		protected override string GenerateArgumentStrings(string args)
		{
			// Example: productId "7", comment "a=b" appends "&productId=7&commentText=a%3Db".
			string tempArgs = string.Format("{0}&{1}={2}&{3}={4}"
				, args
				, "productId", this.ProductId
				, "commentText", Uri.EscapeDataString(this.CommentText ?? string.Empty));
			return base.GenerateArgumentStrings(tempArgs);
		}
	}

	public class AStoreDetailModifyCommentRequestArgs : AStoreRequestArgs
	{
		public readonly string CommentId;
		public readonly string CommentText;

		public AStoreDetailModifyCommentRequestArgs(string commentId, string commentText)
		{
			this.CommentId = commentId;
			this.CommentText = commentText;
		}

		protected override string GenerateArgumentStrings(string args)
		{
			// commentId then commentText, both inserted as given; a null one yields an empty
			// value.
			string tempArgs = string.Format("{0}&{1}={2}&{3}={4}"
				, args
				, "commentId", this.CommentId
				, "commentText", this.CommentText);
			return base.GenerateArgumentStrings(tempArgs);
		}
	}

	public class AStoreDetailDeleteCommentRequestArgs : AStoreRequestArgs
	{
		public readonly string CommentId;

		public AStoreDetailDeleteCommentRequestArgs(string commentId)
		{
			this.CommentId = commentId;
		}

		protected override string GenerateArgumentStrings(string args)
		{
			// Appends only commentId; a null id produces "&commentId=" rather than an exception.
			string tempArgs = string.Format("{0}&{1}={2}"
				, args
				, "commentId", this.CommentId);
			return base.GenerateArgumentStrings(tempArgs);
		}
	}

	public class AStoreDetailRatingRequestArgs : AStoreRequestArgs
	{
		public readonly string ProductId;
		public readonly string Rating;

		public AStoreDetailRatingRequestArgs(string productId, string rating)
		{
			this.ProductId = productId;
			this.Rating = rating;
		}

		protected override string GenerateArgumentStrings(string args)
		{
			// Rating stays a string and is written unchanged; no range is checked here.
			string tempArgs = string.Format("{0}&{1}={2}&{3}={4}"
				, args
				, "productId", this.ProductId
				, "rating", this.Rating);
			return base.GenerateArgumentStrings(tempArgs);
		}
	}

	public class AStoreRecommendEmailRequestArgs : AStoreRequestArgs
	{
		public readonly string Addr;
		public readonly string ProductId;
		public readonly string Sender;
		public readonly string ShortMsg;

		public AStoreRecommendEmailRequestArgs(string addr, string productId, string sender, string shortMsg)
		{
			this.Addr = addr;
			this.ProductId = productId;
			this.Sender = sender;
			this.ShortMsg = shortMsg;
		}

		/// <summary>
		/// addr, sender and shortMsg are user-entered text; sender and shortMsg are escaped.
		/// </summary>
		protected override string GenerateArgumentStrings(string args)
		{
			// Pair order is addr, productId, sender, shortMsg; a null sender or shortMsg is sent
			// as an empty value instead of reaching EscapeDataString as null.
			string tempArgs = string.Format("{0}&{1}={2}&{3}={4}&{5}={6}&{7}={8}"
				, args
				, "addr", this.Addr
				, "productId", this.ProductId
				, "sender", Uri.EscapeDataString(this.Sender ?? string.Empty)
				, "shortMsg", Uri.EscapeDataString(this.ShortMsg ?? string.Empty));
			return base.GenerateArgumentStrings(tempArgs);
		}
	}

	#endregion

	#region Notice

	/// <summary>
	/// Holds notice data in two groups, notification and promotion, as public mutable fields; each
	/// starts as an empty string, so a field never set reads as empty rather than null.
	/// </summary>
	public class NoticeRequestArgs : AStoreManagedArgs
	{
		// Notification
		public string NotificationType = string.Empty;
		public string NotificationValue = string.Empty;
		public string NotificationTitle = string.Empty;
		public string NotificationContent = string.Empty;
		public string NotificationImgUrl = string.Empty;

		// Promotion
		public string PromotionType = string.Empty;
		public string PromotionValue = string.Empty;
		public string PromotionTitle = string.Empty;
		public string PromotionContent = string.Empty;
		public string PromotionImgUrl = string.Empty;
	}

	#endregion
}
