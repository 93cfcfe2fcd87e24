using Evvinor.Plugin.AStore.Models;
using System;

namespace Evvinor.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// 데이터 인증 결과
    /// </summary>
    public class ResultDataVerification
    {
        /// <summary>
        /// Carries the same error fields as DataRequestResultArgs, but has no request number or XML
        /// source and does not derive from EventArgs, so it cannot be raised as event data.
        /// </summary>
        public string Error { get; set; }
        public string ErrorCode { get; set; }
        /// <summary>
        /// Cancle is a string, not a bool, and nothing here gives it a value, so it stays null
        /// until the sender fills it in.
        /// </summary>
        public string Cancle { get; set; }
    }

    /// <summary>
    /// 리퀘스트 결과 Argument
    /// </summary>
    public class DataRequestResultArgs : EventArgs
    {
        /// <summary>
        /// Stays 0 unless the sender assigns it, so 0 does not prove a real request number.
        /// </summary>
        public int RequestID { get; set; }
        public string Error { get; set; }
        public string ErrorCode { get; set; }
        public string Cancle { get; set; }
        /// <summary>
        /// The raw XML travels beside the typed Result, so a listener can still bind to or read
        /// fields that the typed model leaves out.
        /// </summary>
        public System.Windows.Data.XmlDataProvider Provider { get; set; }
    }

    /// <summary>
    /// 제품 정보 Context
    /// </summary>
    public class ProductArgs : DataRequestResultArgs
    {
        /// <summary>
        /// Each derived class adds its own typed Result and the base class has none, so a handler
        /// that takes DataRequestResultArgs must cast to reach the payload.
        /// </summary>
        public Product Result { get; set; }
    }

    /// <summary>
    /// 판매자 정보 Context
    /// </summary>
    public class SellerArgs : DataRequestResultArgs
    {
        public Seller Result { get; set; }
    }

    /// <summary>
    /// 제품 리스트 정보 Context
    /// </summary>
    public class ProductListArgs : DataRequestResultArgs
    {
        public ProductList Result { get; set; }
    }

    /// <summary>
    /// 추천 리스트 정보 Context
    /// </summary>
    public class RecommendListArgs : DataRequestResultArgs
    {
        public RecommendList Result { get; set; }
    }

    /// <summary>
    /// 분류 리스트 정보 Context
    /// </summary>
    public class CategoryListArgs : DataRequestResultArgs
    {
        public CategoryList Result { get; set; }
    }

    /// <summary>
    /// 배너 리스트 정보 Context
    /// </summary>
    public class BannerListArgs : DataRequestResultArgs
    {
        public BannerList Result { get; set; }
    }

    /// <summary>
    /// 대륙 리스트 정보 Context
    /// </summary>
    public sealed class ContinentListArgs : DataRequestResultArgs
    {
        /// <summary>
        /// Only this args class is sealed, so it alone cannot be extended further.
        /// </summary>
        public ContinentList Result { get; set; }
    }

    /// <summary>
    /// 사용자 프로필 Context
    /// </summary>
    public class MemberProfileArgs : DataRequestResultArgs
    {
        public MemberProfile Result { get; set; }
    }

    /// <summary>
    /// 구매자 정보 Context
    /// </summary>
    public class PurchaseProductArgs : DataRequestResultArgs
    {
        public PurchaseProduct Result { get; set; }
    }

    /// <summary>
    /// 구매자 리스트 정보 Context
    /// </summary>
    public class PurchaseProductListArgs : DataRequestResultArgs
    {
        public PurchaseProductList Result { get; set; }
    }

    /// <summary>
    /// 쿠폰 리스트 정보 Context
    /// </summary>
    public class CouponListArgs : DataRequestResultArgs
    {
        public CouponList Result { get; set; }
    }

    /// <summary>
    /// 쿠폰 적용 가능한 제품 리스트 정보 Context
    /// </summary>
    public class EligibleCouponProductListArgs : DataRequestResultArgs
    {
        public EligibleCouponList Result { get; set; }
    }

    /// <summary>
    /// 상품 설명 정보 Context
    /// </summary>
    public class ProductDetailDescArgs : DataRequestResultArgs
    {
        public DetailDescription Result { get; set; }
    }

    /// <summary>
    /// 상품 스크린샷 정보 Context
    /// </summary>
    public class ScreenShotArgs : DataRequestResultArgs
    {
        public ScreenShotImgList Result { get; set; }
    }

    /// <summary>
    /// 동영상 정보 Context
    /// </summary>
    public class ScreenMovieArgs : DataRequestResultArgs
    {
        public ScreenMovie Result { get; set; }
    }

    /// <summary>
    /// 댓글 리스트 정보 Context
    /// </summary>
    public class CommentListArgs : DataRequestResultArgs
    {
        public CommentList Result { get; set; }
    }

    /// <summary>
    /// 이벤트 정보 Context
    /// </summary>
    public class ProductEventArgs : DataRequestResultArgs
    {
        public ProductEvent Result { get; set; }
    }

    /// <summary>
    /// 스토어 String 리소스 정보 Context
    /// </summary>
    public class StringResourceArgs : DataRequestResultArgs
    {
        public StringResource Result { get; set; }
    }

    /// <summary>
    /// 스토어 서버 정보 Context
    /// </summary>
    public class StoreCommonArgs : DataRequestResultArgs
    {
        public StoreCommon Result { get; set; }
    }
}
