using Kies.Plugin.AStore.Models;
using System;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// 데이터 인증 결과
    /// </summary>
    public partial class ResultDataVerification
    {
    }

    /// <summary>
    /// 리퀘스트 결과 Argument
    /// </summary>
    public partial class DataRequestResultArgs
    {
    }

    /// <summary>
    /// 제품 정보 Context
    /// </summary>
    public partial class ProductArgs
    {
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
    public partial class ProductListArgs
    {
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
    public partial class CategoryListArgs
    {
    }

    /// <summary>
    /// 배너 리스트 정보 Context
    /// </summary>
    public partial class BannerListArgs
    {
    }

    /// <summary>
    /// 대륙 리스트 정보 Context
    /// </summary>
    public sealed partial class ContinentListArgs
    {
    }

    /// <summary>
    /// 사용자 프로필 Context
    /// </summary>
    public partial class MemberProfileArgs
    {
    }

    /// <summary>
    /// 구매자 정보 Context
    /// </summary>
    public partial class PurchaseProductArgs
    {
    }

    /// <summary>
    /// 구매자 리스트 정보 Context
    /// </summary>
    public partial class PurchaseProductListArgs
    {
    }

    /// <summary>
    /// 쿠폰 리스트 정보 Context
    /// </summary>
    public partial class CouponListArgs
    {
    }

    /// <summary>
    /// 쿠폰 적용 가능한 제품 리스트 정보 Context
    /// </summary>
    public partial class EligibleCouponProductListArgs
    {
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
    public partial class ScreenShotArgs
    {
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
    public partial class CommentListArgs
    {
    }

    /// <summary>
    /// 이벤트 정보 Context
    /// </summary>
    public partial class ProductEventArgs
    {
    }

    /// <summary>
    /// 스토어 String 리소스 정보 Context
    /// </summary>
    public partial class StringResourceArgs
    {
    }

    /// <summary>
    /// 스토어 서버 정보 Context
    /// </summary>
    public partial class StoreCommonArgs
    {
    }
}
