/*
 * Product holds a store item's fields as the raw strings the store supplies, and derives typed
 * values from them when IsProductLoaded is set to true. That setter runs three steps in a fixed
 * order. SetTermPriceList splits the rental term and price strings into TermPrice entries.
 * SetBizType picks TRY, RENT, FREE or PAID from the flags and the price. SetValidDate then parses
 * the validity window and marks expiry. An expired window overrides the BizType just chosen and
 * drops a zero-price tier from the list built in the first step, so the steps cannot be reordered.
 * GetTermPrice and GetRemainTime read the derived values back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// 상품 정보
    /// </summary>
    public class Product : AStoreModelBase
    {
        public string ContentImgBig { get; set; }

        public string ContentImgSmall { get; set; }

        /// <summary>
        /// [이벤트여부] 이벤트여부 확인(빈값이거나 값이 없으면 이벤트) => new, hit, best(Hit,Best 이벤트),
        /// </summary>
        public string EventType { get; set; }

        /// <summary>
        /// 상품아이디
        /// </summary>
        public string ProductID { get; set; }

        /// <summary>
        /// OCG 상품ID : 연동 상품 확인
        /// </summary>
        public string AppID { get; set; }

        /// <summary>
        /// 상품명
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// [상품 버전No] No.form
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// The product's short description.
        /// </summary>
        public string ProductDesc { get; set; }

        /// <summary>
        /// 18 : 18+ 등급
        /// </summary>
        public string AgeLimit { get; set; }

        /// <summary>
        /// [상품 용량] 2484925 / ex)65454
        /// </summary>
        public string FileSize { get; set; }

        /// <summary>
        /// Online/Offline
        /// </summary>
        public string PlayType { get; set; }

        /// <summary>
        /// Android,Symbian : 2.
        /// </summary>
        public string OSName { get; set; }

        /// <summary>
        /// [카테고리] 595
        /// </summary>
        public string CategoryID { get; set; }

        /// <summary>
        /// [카테고리 명]
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// 구분 (기본, 확장)
        /// </summary>
        public string CategoryID2 { get; set; }

        /// <summary>
        /// 구분명 (기본, 확장)
        /// </summary>
        public string CategoryName2 { get; set; }

        /// <summary>
        /// [판매자 명]
        /// </summary>
        public string SellerName { get; set; }

        /// <summary>
        /// Gold,Silver,Brnoze : 공급자 메달 : (Not Ncessary)
        /// </summary>
        public string SellerMedal { get; set; }

        /// <summary>
        /// [정상 가격] 1900, Credit 표시 : 현재 구매 화폐 기준이 아닌, 지역화폐
        /// </summary>
        public string NormalPrice { get; set; }

        /// <summary>
        /// [판매 가격] 1900, Credit 표시 : 현재 구매 화폐 기준이 아닌, 지역화폐
        /// </summary>
        public string SellingPrice { get; set; }

        /// <summary>
        /// [ratingInfo] CType을 통해서 element로 판단 	
        /// </summary>
        public string AverageRating { get; set; }

        /// <summary>
        /// [op : 구매가능여부] false
        /// </summary>
        public string AvailableYN { get; set; }

        /// <summary>
        /// [버전] op/type=phone&osVer=04.00.0001&cType=ch&apid=C07.3.面image file name 
        /// </summary>
        public string AvailableDevice { get; set; }

        /// <summary>
        /// [시험판 여부] 0:N, 1: Y
        /// </summary>
        public string FreeYN
        {
            get { return _freeYn; }
            set { _freeYn = value; }
        }

        /// <summary>
        /// Y, N
        /// </summary>
        public string FreeTrialYN { get; set; }

        /// <summary>
        /// 상품 출시일
        /// </summary>
        public string RegisterDate { get; set; }

        /// <summary>
        /// 인증서 여부
        /// </summary>
        public string OsCertificationYN { get; set; }

        /// <summary>
        /// [다국어 지원 여부] KO,EN
        /// </summary>
        public string Languages { get; set; }

        /// <summary>
        /// 구매여부
        /// </summary>
        public string BuyYN { get; set; }

        /// <summary>
        /// [Contentitem update] Y/N/null
        /// </summary>
        public string UpdateYN { get; set; }

        /// <summary>
        /// [이벤트여부] Y/N 형식
        /// </summary>
        public string EventYN { get; set; }

        /// <summary>
        /// [Content 종류 확인] APP, TONE, BACKGROUND, THEME, VIDEO
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// 400사이즈 정사각형,도로 png
        /// </summary>
        public byte[] CoverImage { get; set; }

        /// <summary>
        /// 추가 부분(wishlist추가, 삭제 구분 값)
        /// </summary>
        public string WishListItemID { get; set; }

        /// <summary>
        /// 추가부분(seller 검색호출에 필요정보)
        /// </summary>
        public string SellerUri { get; set; }
        public string SellerId { get; set; }

        public int Ranking { get; set; }
        /// <summary>
        /// Raw "start;end;current" string. It is parsed only when IsProductLoaded is set true, so
        /// changing it later does not refresh the ValidDate* properties or IsValidDateExpired.
        /// </summary>
        private string _validDate = string.Empty;

        public string ValidDate
        {
            get { return _validDate; }
            set
            {
                _validDate = value;
                
            }
        }

        public string ApiVer { get; set; }
        public string ContentGradeImgUrl { get; set; }
        /// <summary>
        /// The flag fields start as empty strings rather than null. SetBizType makes no choice
        /// while any flag it requires is still empty, which leaves BizType at its previous value.
        /// </summary>
        private string _freeYn = string.Empty;

        private string _tnbYn = string.Empty;
        private string _rentYn = string.Empty;
        private string _rentalTerm = string.Empty;
        private string _rentalPrice = string.Empty;

        /// <summary>
        /// Stores the raw rental term string, with Num and Term pairs separated by '@' and ';'.
        /// TermPriceList is rebuilt from it only when IsProductLoaded is set true.
        /// </summary>
        public string SetRentalTermArray
        {
            get
            {
                return _rentalTerm;
            }
            set
            {
                _rentalTerm = value;
                
            }
        }

        /// <summary>
        /// Raw price string in the same Num@value;... layout as the term string. Only the value of
        /// each pair is used, matched to its term by position.
        /// </summary>
        public string SetRentalPriceArray
        {
            get
            {
                return _rentalPrice;
            }
            set
            {
                _rentalPrice = value;
                
            }
        }

        private void SetTermPriceList()
        {           
            if (!string.IsNullOrEmpty(_rentalTerm)
                && !string.IsNullOrEmpty(_rentalPrice))
            {
                char[] div = new char[] { '@', ';' };
                ObservableCollection<TermPrice> TermPriceList = new ObservableCollection<TermPrice>();
                string[] terms = _rentalTerm.Split(div);
                string[] prices = _rentalPrice.Split(div);
                if (terms.Length >= 2
                    && prices.Length >= 2)
                {
                    // Integer division ignores a trailing unpaired term element. A price array
                    // shorter than the term array throws on indexing; the catch logs and skips
                    // that pair, and the remaining pairs are still added.
                    for (int i = 0; i < terms.Length / 2; i++)
                    {
                        TermPrice temp = new TermPrice();
                        try
                        {
                            temp.Num = terms[i * 2];
                            temp.Term = terms[i * 2 + 1];
                            temp.Price = prices[i * 2 + 1];
                        }
                        catch
                        {
                            AStoreLogger.Error(string.Format(@"[Product] An exception has occurred while create TermPriceList from data below : {0}, {1}",
                                                             _rentalTerm, _rentalPrice));
                            continue;
                        }
                        TermPriceList.Add(temp);
                    }
                }
                
                // Assigned even when either split gave fewer than two elements, in which case the
                // list becomes empty rather than staying null.
                this.TermPriceList = TermPriceList;
            }
        }

        /// <summary>
        /// Null until SetTermPriceList runs with both rental strings set. RemoveTrialTermPrice may
        /// replace it afterwards.
        /// </summary>
        public IEnumerable<TermPrice> TermPriceList { get; set; }
        public IEnumerable<Tag> Tags { get; set; }
        public string TagsCount { get; set; }

        /// <summary>
        /// Filled by SetValidDate from the three ';'-separated parts of ValidDate. GetRemainTime
        /// uses only End and Current.
        /// </summary>
        public DateTime ValidDateStart { get; private set; }
        public DateTime ValidDateEnd { get; private set; }
        public DateTime ValidDateCurrent { get; private set; }

        /// <summary>
        /// Set only by SetValidDate or Clone. It stays false while ValidDate is empty.
        /// </summary>
        public bool IsValidDateExpired { get; private set; }
        public string TnbYn
        {
            get { return _tnbYn; }
            set { _tnbYn = value; 
            }
        }

        public string RentalYn
        {
            get { return _rentYn; }
            set { _rentYn = value;
            }
        }

        /// <summary>
        /// Chosen by SetBizType and possibly overridden by SetValidDate on expiry. It stays at its
        /// default value when the required flags are never set.
        /// </summary>
        public AStoreProductBizType BizType { get; set; }
        /// <summary>
        /// Write-only trigger. Assigning false does nothing, and assigning true again reruns every
        /// derivation step on the current raw fields.
        /// </summary>
        public bool IsProductLoaded
        {
            set
            {
                if (value)
                {
                    SetTermPriceList();
                    SetBizType();
                    SetValidDate();
                    // SetValidDate has already cleared IsUpdateYn for a current window. Here it is
                    // turned on only when UpdateYN equals exactly "true" (case-sensitive) and the
                    // window has not expired. An expired window always forces it off.
                    if (IsValidDateExpired)
                    {
                        this.IsUpdateYn = false;
                    }
                    else if (!IsValidDateExpired && this.UpdateYN == "true")
                    {
                        this.IsUpdateYn = true;
                    }
                }
            }
        }

        public string CopyrightHolder { get; set; }
        public string RecommendReasonType { get; set; }
        public bool IsBulkDownload { get; set; }
        public bool PhoneBillingYn { get; set; }
        public bool CreditCardBillingYn { get; set; }
        public bool IsUpdateYn { get; set; }

        public string RestrictedAge { get; set; }

        public string GetTermPrice(int index, bool isTerm)
        {
            string temp = string.Empty;
            if (TermPriceList != null)
            {
                // Converted to an ObservableCollection because IEnumerable offers no indexer.
                ObservableCollection<TermPrice> temps = TermPriceList.ToObservableCollection();
                if (temps.Count > index)
                {
                    TermPrice tempValue = temps[index];
                    if (isTerm)
                    {
                        temp = tempValue.GetRentalTerm();
                    }
                    else
                    {
                        temp = tempValue.GetRentalPrice();
                    }
                }
            }

            return temp;
        }

        public Product()
        {
            this.IsValidDateExpired = false;
            this.IsBulkDownload = false;
        }

        /// <summary>
        /// valid date 는 다음의 형식을 따른다.
        ///	시작일;종료일;현재일
        ///	예 : 2014-01-06 09:37:00.0;2014-01-21 09:42:00.0;2014-01-09 21:12:51.962
        /// </summary>
        private void SetValidDate()
        {
            // An empty ValidDate skips parsing entirely, so the three dates, the expiry flag and
            // BizType keep their previous values.
            if (!string.IsNullOrEmpty(_validDate))
            {
                string[] dates = _validDate.Split(';');
                // With fewer than three parts, all three dates fall back to default DateTime
                // (DateTime.MinValue) and the window counts as not expired.
                if (dates.Length >= 3)
                {
                    ValidDateStart = AStoreUtil.ConvertValidDateToDateTime(dates[0]);
                    ValidDateEnd = AStoreUtil.ConvertValidDateToDateTime(dates[1]);
                    ValidDateCurrent = AStoreUtil.ConvertValidDateToDateTime(dates[2]);

                    TimeSpan validDate = GetRemainTime();
                    // Expired when the remaining time, already reduced by five minutes in
                    // GetRemainTime, is negative. Example: end 09:42 and current 09:40 give 2
                    // minutes; minus 5 that is -3 minutes, so the item counts as expired although
                    // the end time is still ahead.
                    if (validDate.TotalSeconds < 0)
                    {
                        IsValidDateExpired = true;
                        // Expiry replaces whatever SetBizType chose, including TRY or FREE. It
                        // becomes RENT when RentalYn parses true and PAID otherwise, and then the
                        // first zero-price tier is removed from TermPriceList.
                        if (AStoreDataParsingUtil.ParseBooleanValue(RentalYn))
                        {
                            BizType = AStoreProductBizType.RENT;
                        }
                        else
                        {
                            BizType = AStoreProductBizType.PAID;
                        }
                        RemoveTrialTermPrice();
                    }
                    else
                    {
                        IsValidDateExpired = false;
                        // Clears IsUpdateYn for a current window. IsProductLoaded may set it again
                        // straight afterwards from UpdateYN.
                        if (IsUpdateYn)
                        {
                            IsUpdateYn = false;
                        }
                    }
                }
                else
                {
                    ValidDateStart = ValidDateEnd = ValidDateCurrent = new DateTime();

                    IsValidDateExpired = false;
                    if (IsUpdateYn)
                    {
                        IsUpdateYn = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns ValidDateEnd minus ValidDateCurrent shifted back by five minutes, or a zero
        /// TimeSpan when ValidDate is empty. It relies on the dates parsed by SetValidDate. Before
        /// IsProductLoaded has run, both dates are default, so the result is minus five minutes.
        /// </summary>
        public TimeSpan GetRemainTime()
        {
            TimeSpan remainTime = new TimeSpan();
            if (!string.IsNullOrEmpty(_validDate))
            {
                remainTime = ValidDateEnd - ValidDateCurrent;

                // 클라이언트 - 서버시간 차이
                remainTime = remainTime.Add(new TimeSpan(0, -5, 0));
            }

            return remainTime;
        }

        /// <summary>
        /// 결제 타입 설정
        /// </summary>
        private void SetBizType()
        {
            // Purchased items decide "free" from a zero SellingPrice rather than from FreeYN, and
            // need only the trial and rental flags to be set. Precedence is trial, then rent, then
            // free, then paid, so a trial flag parsing true wins even when the rental flag is also
            // true.
            if (this is PurchaseProduct)
            {
                if (!string.IsNullOrEmpty(_tnbYn)
                    && !string.IsNullOrEmpty(_rentYn))
                {
                    bool isFree = AStoreDataParsingUtil.ParseDoubleValue(SellingPrice) == 0;

                    bool isTrial = AStoreDataParsingUtil.ParseBooleanValue(_tnbYn);
                    bool isRent = AStoreDataParsingUtil.ParseBooleanValue(_rentYn);

                    if (isTrial)
                    {
                        BizType = AStoreProductBizType.TRY;
                    }
                    else if (isRent)
                    {
                        BizType = AStoreProductBizType.RENT;
                    }
                    else if (isFree)
                    {
                        BizType = AStoreProductBizType.FREE;
                    }
                    else
                    {
                        BizType = AStoreProductBizType.PAID;
                    }
                }
            }
            else if (this is Product
                && !string.IsNullOrEmpty(_freeYn)
                && !string.IsNullOrEmpty(_tnbYn)
                && !string.IsNullOrEmpty(_rentYn))
            {
                bool isFree = AStoreDataParsingUtil.ParseBooleanValue(_freeYn);
                bool isTrial = AStoreDataParsingUtil.ParseBooleanValue(_tnbYn);
                bool isRent = AStoreDataParsingUtil.ParseBooleanValue(_rentYn);

                if (isTrial)
                {
                    BizType = AStoreProductBizType.TRY;
                }
                else if (isRent)
                {
                    bool isTryTier = false;
                    if (AStoreDataParsingUtil.ParseDoubleValue(this.SellingPrice) == 0)
                    {
                        isTryTier = true;
                    }

                    if (isTryTier)
                    {
                        if (!string.IsNullOrEmpty(ValidDate))
                        {
                            BizType = AStoreProductBizType.RENT;
                        }
                        else
                        {
                            BizType = AStoreProductBizType.TRY;   
                        }
                    }
                    else
                    {
                        BizType = AStoreProductBizType.RENT;
                    }
                }
                else if (isFree)
                {
                    BizType = AStoreProductBizType.FREE;
                }
                else
                {
                    BizType = AStoreProductBizType.PAID;
                }
            }
        }

        /// <summary>
        /// Builds a new base Product from the listed properties; reference values such as
        /// CoverImage and TermPriceList end up shared with the source. Properties not listed keep
        /// their defaults, including subclass fields, IsUpdateYn and Tags. IsProductLoaded is not
        /// set, so no derivation reruns on the copy.
        /// </summary>
        public Product Clone()
        {
            return new Product
                {
                    AgeLimit = this.AgeLimit,
                    ApiVer = this.ApiVer,
                    AppID = this.AppID,
                    AvailableDevice = this.AvailableDevice,
                    AvailableYN = this.AvailableYN,
                    AverageRating = this.AverageRating,
                    BizType = this.BizType,
                    CategoryID = this.CategoryID,
                    CategoryName = this.CategoryName,
                    ContentImgBig = this.ContentImgBig,
                    ContentImgSmall = this.ContentImgSmall,
                    ContentType = this.ContentType,
                    CopyrightHolder = this.CopyrightHolder,
                    CoverImage = this.CoverImage,
                    EventType = this.EventType,
                    EventYN = this.EventYN,
                    FileSize = this.FileSize,
                    FreeTrialYN = this.FreeTrialYN,
                    FreeYN = this.FreeYN,
                    IsValidDateExpired = this.IsValidDateExpired,
                    IsBulkDownload = this.IsBulkDownload,
                    Languages = this.Languages,
                    NormalPrice = this.NormalPrice,
                    OsCertificationYN = this.OsCertificationYN,
                    OSName = this.OSName,
                    PlayType = this.PlayType,
                    ProductID = this.ProductID,
                    ProductName = this.ProductName,
                    ProductVersion = this.ProductVersion,
                    Ranking = this.Ranking,
                    RecommendReasonType = this.RecommendReasonType,
                    RegisterDate = this.RegisterDate,
                    RentalYn = this.RentalYn,
                    SellerId = this.SellerId,
                    SellerMedal = this.SellerMedal,
                    SellerName = this.SellerName,
                    SellerUri = this.SellerUri,
                    SellingPrice = this.SellingPrice,
                    TermPriceList = this.TermPriceList,
                    TnbYn = this.TnbYn,
                    ValidDate = this.ValidDate,
                    ValidDateCurrent = this.ValidDateCurrent,
                    ValidDateEnd = this.ValidDateEnd,
                    ValidDateStart = this.ValidDateStart,
                    WishListItemID = this.WishListItemID,
                    RestrictedAge = this.RestrictedAge
                };
        }

        /// <summary>
        /// Removes only the first entry whose Price parses to zero. The break is required because
        /// removing from a collection inside its own foreach would throw on the next iteration. The
        /// collection is then assigned back to TermPriceList.
        /// </summary>
        private void RemoveTrialTermPrice()
        {
            if (this.TermPriceList != null)
            {
                var temps = TermPriceList.ToObservableCollection();
                foreach (TermPrice temp in temps)
                {
                    if (temp.IsFreeTrial())
                    {
                        temps.Remove(temp);
                        break;
                    }
                }
                TermPriceList = temps;
            }
        }
    }
}
