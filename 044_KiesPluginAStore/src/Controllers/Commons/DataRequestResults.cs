/*
 * Carries the outcome of store data requests as event arguments. A shared base holds the request
 * identifier, the Error, ErrorCode and Cancle strings, and an XmlDataProvider. Each derived class
 * adds one Result property typed to a particular model. A handler reads the base fields and then
 * the typed Result; nothing here fills them or checks that they agree.
 */
using System;
using System.Windows.Data;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public partial class ResultDataVerification
    {
        /// <summary>
        /// Holds the same Error, ErrorCode and Cancle strings as DataRequestResultArgs but derives
        /// from neither it nor EventArgs, so it cannot be passed where those args are expected.
        /// </summary>
        public string Error { get; set; }

        public string ErrorCode { get; set; }

        public string Cancle { get; set; }
    }

    public partial class DataRequestResultArgs : EventArgs
    {
        /// <summary>
        /// Lets a handler match a result to the request that produced it; it stays 0 unless the
        /// raiser sets it.
        /// </summary>
        public int RequestID { get; set; }

        public string Error { get; set; }

        public string ErrorCode { get; set; }

        public string Cancle { get; set; }

        /// <summary>
        /// A WPF data provider from System.Windows.Data, carried alongside the typed Result; it is
        /// null unless the code raising the event assigns it.
        /// </summary>
        public XmlDataProvider Provider { get; set; }
    }

    public partial class ProductArgs : DataRequestResultArgs
    {
        public Product Result { get; set; }
    }

    public partial class ProductListArgs : DataRequestResultArgs
    {
        public ProductList Result { get; set; }
    }

    public partial class CategoryListArgs : DataRequestResultArgs
    {
        public CategoryList Result { get; set; }
    }

    public class DeviceListArgs : DataRequestResultArgs
    {
        public DeviceList Result { get; set; }
    }

    public class SingleStringValueArgs : DataRequestResultArgs
    {
        /// <summary>
        /// Used where a request yields one plain string rather than a model object.
        /// </summary>
        public string Result { get; set; }
    }

    public partial class BannerListArgs : DataRequestResultArgs
    {
        public BannerList Result { get; set; }
    }

    public sealed partial class ContinentListArgs : DataRequestResultArgs
    {
        public ContinentList Result { get; set; }
    }

    public partial class MemberProfileArgs : DataRequestResultArgs
    {
        public MemberProfile Result { get; set; }
    }

    public partial class PurchaseProductArgs : DataRequestResultArgs
    {
        public PurchaseProduct Result { get; set; }
    }

    public partial class PurchaseProductListArgs : DataRequestResultArgs
    {
        public PurchaseProductList Result { get; set; }
    }

    public partial class CouponListArgs : DataRequestResultArgs
    {
        public CouponList Result { get; set; }
    }

    public partial class EligibleCouponProductListArgs : DataRequestResultArgs
    {
        public EligibleCouponList Result { get; set; }
    }

    public class QuestionListArgs : DataRequestResultArgs
    {
        public QuestionList Result { get; set; }
    }

    public class QnADetailArgs : DataRequestResultArgs
    {
        public QnA Result { get; set; }
    }

    public partial class ScreenShotArgs : DataRequestResultArgs
    {
        public ScreenShot Result { get; set; }
    }

    public partial class CommentListArgs : DataRequestResultArgs
    {
        public CommentList Result { get; set; }
    }

    public partial class ProductEventArgs : DataRequestResultArgs
    {
        public ProductEvent Result { get; set; }
    }

    public partial class StringResourceArgs : DataRequestResultArgs
    {
        public StringResource Result { get; set; }
    }

    public partial class StoreCommonArgs : DataRequestResultArgs
    {
        public StoreCommon Result { get; set; }
    }
}
