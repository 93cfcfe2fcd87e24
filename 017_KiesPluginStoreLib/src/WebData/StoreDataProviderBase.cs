/*
 * Fetches store data over HTTP and delivers a parsed model to each caller's callback.
 * RequestWebData builds the URL from the abstract GetUri plus any serialized tail model, starts a
 * CookieHelper request, and pools the parameter and callback under the hash code the helper
 * returns. When the helper raises HttpRequestCompleted, the handler detaches, then queues work on
 * the application dispatcher at ContextIdle priority. That work takes the pooled entry out, parses
 * the body with the abstract ParseData or builds an Error model, and invokes the callback.
 * Protected helpers turn category and service notice XML into models for subclasses.
 */
using Kies.Plugin.StoreLib.Arguments;
using Kies.Plugin.StoreLib.Helpers;
using Kies.Plugin.StoreLib.Models;
using Kies.Interface.Util;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Threading;

namespace Kies.Plugin.StoreLib.WebData
{
    public abstract class StoreDataProviderBase : IDataProvider
    {
        /// <summary>
        /// Pending requests are keyed by the helper's hash code. Add throws if that key is still
        /// pending, and each entry is removed when its completion is handled.
        /// </summary>
        private Dictionary<int, StoreDataRequestInfo> _requestInfoPool = new Dictionary<int, StoreDataRequestInfo>();

        #region IDataProvider
        /// <summary>
        /// Returns 0 once the request is started, and -1 when GetUri yields null or empty or the
        /// helper returns -1. The model arrives only through the callback.
        /// </summary>
        public int RequestWebData(IDataRequestParam param, Action<ModelLoadedEventArgs> callback)
        {
            var reqUri = GetUri(param);
            if (string.IsNullOrEmpty(reqUri))
            {
                KiesLogger.Log("[RequestWebData] url is null");
                return -1;
            }
            reqUri = reqUri.Trim();
            // The tail is appended right after the trimmed URL with no separator added, so its
            // text has to carry any query delimiters itself.
            if (param.HasTailModel)
            {
                reqUri += param.TailModel.SerializeTailModel();
            }

            CookieHelper cookieHelper = new CookieHelper();
            // Subscribed before the request starts so that an early completion is not missed.
            cookieHelper.HttpRequestCompleted += cookieHelper_HttpRequestCompleted;
            var hashcode = cookieHelper.HttpWebRequestAsync(reqUri);

            // -1 means no request was started; nothing is pooled and the callback is never called.
            if (hashcode == -1)
                return -1;
            _requestInfoPool.Add(hashcode, new StoreDataRequestInfo(param, callback));

            return 0;

        }

        private void cookieHelper_HttpRequestCompleted(object sender, HttpRequestDataEventArgs param)
        {
            if (param == null)
            {
                return;
            }
            var cookieHelper = sender as CookieHelper;
            // A sender of another type still clears the pooled entry, but no callback is invoked.
            if (cookieHelper == null)
            {
                GetWebDataRequestInfo(param.ReqHashCode);
                return;
            }
            cookieHelper.HttpRequestCompleted -= cookieHelper_HttpRequestCompleted;
            //Release Dispatcher CPU 
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                // Taking the entry out means a repeated completion for the same hash code finds
                // nothing and is ignored.
                var storeDataRequestInfo = GetWebDataRequestInfo(param.ReqHashCode);
                if (storeDataRequestInfo != null)
                {
                    IContentsStoreModel model = null;
                    try
                    {
                        if (param.Data != null)
                        {
                            model = ParseData(storeDataRequestInfo.DataRequestParam, param.Data);
                        }
                        else
                        {
                            // A missing response body becomes an Error with code EXCEP and the
                            // response status code.
                            model = new Error() { ErrorCode = "EXCEP", ErrorMsg = "WebResponse를 받는중 에러 발생함.", StatusCode = param.StatusCode };
                        }
                    }
                    catch (Exception exception)
                    {
                        // ParseData failures become an Error holding the exception text, so the
                        // callback still runs.
                        model = new Error()
                        {
                            ErrorMsg = exception.ToString()
                        };
                    }
                    var newEArgs = new ModelLoadedEventArgs(storeDataRequestInfo.DataRequestParam, model);
                    storeDataRequestInfo.CallBack.Invoke(newEArgs);

                }
                
            }));
        }

        private StoreDataRequestInfo GetWebDataRequestInfo(int key)
        {
            StoreDataRequestInfo info = null;
            if (_requestInfoPool.ContainsKey(key))
            {
                info = _requestInfoPool[key];
                _requestInfoPool.Remove(key);
            }
            return info;
        }
        #endregion


        #region Parsing Category
        /// <summary>
        /// Returns null, not an empty sequence, when there is no Category element. Otherwise it
        /// returns a deferred query that is rebuilt on each enumeration, reads missing elements as
        /// empty strings and trims every value.
        /// </summary>
        protected virtual IEnumerable<Category> ParsingCategory(XDocument doc)
        {
            if (doc.Descendants("Category").Count() == 0)
                return null;

            var categories = doc.Descendants("Category").Select(item => new Category()
            {
                CategoryID = ((string)item.Element("CategoryId") ?? string.Empty).Trim(),
                CategoryName = ((string)item.Element("CategoryName") ?? string.Empty).Trim(),
                CategoryImage = ((string)item.Element("CategoryImage") ?? string.Empty).Trim(),
                SubCategories = item.Descendants("SubCategory").Select(items => new SubCategory
                {
                    MainCategoryID = ((string)items.Element("MainCategoryId") ?? string.Empty).Trim(),
                    MainCategoryName = ((string)item.Element("CategoryName") ?? string.Empty).Trim(),
                    MainCategoryImage = ((string)item.Element("CategoryImage") ?? string.Empty).Trim(),
                    SubCategoryID = ((string)items.Element("SubCategoryId") ?? string.Empty).Trim(),
                    SubCategoryName = ((string)items.Element("SubCategoryName") ?? string.Empty).Trim(),
                    SubCategoryImage = ((string)items.Element("SubCategoryImage") ?? string.Empty).Trim()
                })
            });
            return categories;

        }

        protected virtual CategoryList ParsingCategoryList(XDocument doc)
        {
            var categoryList = new CategoryList()
            {
                Categories = this.ParsingCategory(doc),
            };
            return categoryList;
        }
        #endregion
        protected virtual ServiceAvailabilityNotice ParsingServiceAvailabilityNotice(XDocument doc)
        {
            var notification = doc.Descendants("ServiceAvailabilityNotice").Select(item => new ServiceAvailabilityNotice()
            {
                Title = ((string)item.Element("Title") ?? string.Empty).Trim(),
                ImageURI = ((string)item.Element("ImageURI") ?? string.Empty).Trim(),
                Content = ((string)item.Element("Content") ?? string.Empty).Trim(),
                PeriodTitle = ((string)item.Element("PeriodTitle") ?? string.Empty).Trim(),
                Period = ((string)item.Element("Period") ?? string.Empty).Trim()
            });
            // First throws InvalidOperationException when the document has no
            // ServiceAvailabilityNotice; when there are several, only the first is used.
            return notification.First();
        }
        public abstract string GetUri(IDataRequestParam dataRequestType);
        public abstract IContentsStoreModel ParseData(IDataRequestParam dataRequestParam, string document);
    }
}
