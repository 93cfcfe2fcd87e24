/*
 * Turns XML service responses into typed event arguments and raises the matching completion event.
 * Each method first reads the event's current handler and does no parsing at all when nobody is
 * subscribed. It then checks the response's result code through ParsingResultCode. A non-zero code
 * copies the error text and code into the arguments; otherwise a type-specific parser fills
 * Result. The request ID is passed through unchanged so subscribers can match a result to their
 * request, and subscribers run synchronously on the caller's thread.
 */
using System;
using System.Xml.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Controllers.Commons
{
	public sealed partial class AStoreModelFactory
	{
		public event EventHandler<ProductListArgs> GetWishListPanelCompleted;
		public event EventHandler<ProductListArgs> GetProductTop5ListCompleted;
		public event EventHandler<ProductListArgs> GetSubProductTop5ListCompleted;
		public event EventHandler<ProductListArgs> GetAlsoBoughtCompleted;
		public event EventHandler<QuestionListArgs> GetQuestionListCompleted;
		public event EventHandler<QnADetailArgs> GetQnADetailCompleted;
		public event EventHandler<DeviceListArgs> GetDeviceListCompleted;
		public event EventHandler<SingleStringValueArgs> GetSingleStringValueCompleted;
		public event EventHandler<DataRequestResultArgs> GetSimpleRequestResultComplete;
		public event EventHandler<ScreenShotArgs> GetScreenShotCompleted;
		public event EventHandler<CommentListArgs> GetCommentListCompleted;
		public event EventHandler<SingleStringValueArgs> GetProductDescriptioniCompleted;
		public event EventHandler<ProductEventArgs> GetProductEventCompleted;

		#region ProductDetail

		public void GetDeviceListModel(int requestID, XDocument xDoc)
		{
			// Copying the delegate into a local first means a subscriber detaching between the
			// null check and the call cannot turn the invocation into a null reference.
			EventHandler<DeviceListArgs> handler = this.GetDeviceListCompleted;
			if (handler != null)
			{
				DeviceListArgs args = new DeviceListArgs();
				args.RequestID = requestID;

				ResultDataVerification verification = ParsingResultCode(xDoc);
				// The result code is compared as text, so any value other than exactly "0",
				// including null, is reported as an error and the body is never parsed.
				if (verification.ErrorCode != "0")
				{
					args.Error = verification.Error;
					args.ErrorCode = verification.ErrorCode;
				}
				else
				{
					try
					{
						args.Result = ParsingDeviceList(xDoc);
					}
					catch (Exception e)
					{
						// A parser exception sets only Error; ErrorCode stays unset, which lets
						// subscribers tell a malformed body apart from an error code sent by the
						// server.
						args.Error = e.Message;
					}
				}

				// The event fires on every path, so subscribers must check Error before reading
				// Result, which is unset on failure.
				handler(this, args);
			}
		}

		#endregion

		#region Menu Event

		public void GetContinentListModel(int requestID, XDocument xDoc)
		{
			EventHandler<ContinentListArgs> handler = this.GetContinentListCompleted;
			if (handler != null)
			{
				ContinentListArgs args = new ContinentListArgs();
				args.RequestID = requestID;

				ResultDataVerification verification = ParsingResultCode(xDoc);
				if (verification.ErrorCode != "0")
				{
					args.Error = verification.Error;
					args.ErrorCode = verification.ErrorCode;
				}
				else
				{
					try
					{
						args.Result = ParsingContinentList(xDoc);
					}
					catch (Exception e)
					{
						args.Error = e.Message;
					}
				}

				handler(this, args);
			}
		}

		#endregion Menu Event

		#region Category Event

		public void GetCategoryListModel(int requestID, XDocument xDoc)
		{
			EventHandler<CategoryListArgs> handler = this.GetCategoryListCompleted;
			if (handler != null)
			{
				CategoryListArgs args = new CategoryListArgs();
				args.RequestID = requestID;

				ResultDataVerification verification = ParsingResultCode(xDoc);
				if (verification.ErrorCode != "0")
				{
					args.Error = verification.Error;
					args.ErrorCode = verification.ErrorCode;
				}
				else
				{
					try
					{
						args.Result = ParsingCategoryList(xDoc);
					}
					catch (Exception e)
					{
						args.Error = e.Message;
					}
				}

				handler(this, args);
			}
		}

		#endregion Category Event

		#region Main Event

		///
		/// Make Top Product data when Get TopProductList is Completed
		///
		public void GetMainTopProductModel(int requestID, XDocument xDoc)
		{
			EventHandler<ProductListArgs> handler = this.GetMainTopProductCompleted;
			if (handler != null)
			{
				ProductListArgs args = new ProductListArgs();
				args.RequestID = requestID;

				ResultDataVerification verification = ParsingResultCode(xDoc);
				if (verification.ErrorCode != "0")
				{
					args.Error = verification.Error;
					args.ErrorCode = verification.ErrorCode;
				}
				else
				{
					try
					{
						ProductList productList = ParsingProductList(xDoc);
						// The parsed Products are replaced by their ranking conversion before
						// Result is assigned, so an exception in either step leaves Result empty
						// and reports only the message.
						productList.Products = ConvertRankingProductList(productList.Products);
						args.Result = productList;
					}
					catch (Exception e)
					{
						args.Error = e.Message;
					}
				}

				handler(this, args);
			}
		}

		#endregion Main Event
	}
}
