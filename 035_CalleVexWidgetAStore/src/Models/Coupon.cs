using System;
using System.Collections.Generic;

namespace CalleVex.Widget.AStore.Models {
    /// <summary>
    /// 마이 프로파일 : 보유 쿠폰 (MyAccount_Coupon-List.aspx)
    /// 결제연동화면 : 보유 쿠폰 (../common/aUserCouponList.as)
    /// </summary>
    public class Coupon : AStoreModelBase {
        /// <summary>
        /// 쿠폰 아이템 ID (예: "10_2_2012061381799")
        /// </summary>
        public string CouponID { get; set; }

        /// <summary>
        /// 쿠폰 이름 (예: 운7세대!개학준비테마 + Level Test 쿠폰팩)
        /// </summary>
        public string CouponName { get; set; }


        /// <summary>
        /// 쿠폰 종류 (예: 
        ///  01 무료(신규상품연동:팩아이템-> 통합마일 참여상품 정보 조회 api 통해서 검증 필요)
        /// ->단, 다기능폰은 pack Type 아이템은 쿠폰의 적용대상에서 제외해야함
        ///  02 무료(도서월정액)->단, TV 기기는 도서 월정액 대상이 아니므로 주의
        ///  03 가격할인
        ///  04 무료(앱월정액)
        /// </summary>
        public string CouponType { get; set; }

        /// <summary>
        /// 쿠폰 고유값 (예: 20120613817)
        /// </summary>
        public string CouponIssuedSEQ { get; set; }

        /// <summary>
        /// 발급일자 (예: 2012년 06월 13일)
        /// </summary>
        public string CouponIssuedDate { get; set; }

        /// <summary>
        /// 신규상품여부 (예 : "Y"-신규상품, "N"-기존상품)
        /// </summary>
        public string NewYN { get; set; }

        /// <summary>
        /// 할인유형  (예 : 정액 , 정률)
        /// </summary>
        public string DiscountType { get; set; }

        /// <summary>
        /// 할인율 (예: 10 -> 10%)
        /// 할인유형이 정액인 경우는 0 리턴
        /// </summary>
        public string DiscountRate { get; set; }

        /// <summary>
        /// 할인금액 (예 : 1000원, 5000원)
        /// 할인유형이 정률인 경우는 0 리턴
        /// </summary>
        public string DiscountPrice { get; set; }

        /// <summary>
        /// 유효기간만료일자 (예: 2012년 07월 13일)
        /// </summary>
        public string ExpireDate { get; set; }
    };
}
