/*
 * TermPrice is one rental or trial tier parsed from a product's term and price strings: Num
 * identifies the tier, Term its length and Price its cost. Setting Price also marks tiers cheaper
 * than the store minimum as IsPsmsOnlyTier. The GetRental methods rebuild the "Num@value"
 * fragments that Product.GetTermPrice returns.
 */
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Models
{
    public class TermPrice : AStoreModelBase
    {
        /// <summary>
        /// Num 데이터
        /// 무료기간인 경우 : F
        /// </summary>
        public string Num { get; set; }

        /// <summary>
        /// Term 데이터 [0.083=2시간,h=카운트 6= 매월6일, m=카운트1=매월1일, 시간은 0시~23까지]
        /// 무료기간인 경우 : m
        /// </summary>
        public string Term { get; set; }

        private string _price = string.Empty;
        public string Price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
                
                // Skipped when the price is empty or the store settings are not loaded, which
                // leaves IsPsmsOnlyTier unchanged. Example: MinPrice "1000" with Price "500" sets
                // it true, while Price "1000" sets it false, because only a strictly lower price
                // counts.
                if (!(string.IsNullOrEmpty(_price) || CommonResource.StoreCommon == null))
                {
                    double minPrice = AStoreDataParsingUtil.ParseDoubleValue(CommonResource.StoreCommon.MinPrice);
                    double itemPrice = AStoreDataParsingUtil.ParseDoubleValue(_price);
                    if (itemPrice < minPrice)
                    {
                        this.IsPsmsOnlyTier = true;
                    }
                    else
                    {
                        this.IsPsmsOnlyTier = false;
                    }
                }
            }
        }

        public bool IsPsmsOnlyTier { get; set; }

        public string GetRentalTerm()
        {
            var term = string.Empty;
            if (!string.IsNullOrEmpty(Num) 
                && !string.IsNullOrEmpty(Term))
            {
                term = string.Format("{0}@{1}", Num, Term);
            }

            return term;
        }

        public string GetRentalPrice()
        {
            var price = string.Empty;
            if (!string.IsNullOrEmpty(Num) 
                && !string.IsNullOrEmpty(Price))
            {
                price = string.Format("{0}@{1}", Num, Price);
            }
            
            return price;
        }

        /// <summary>
        /// True when Price parses to zero. Product uses this to drop the free tier once the
        /// validity window has expired.
        /// </summary>
        public bool IsFreeTrial()
        {
            bool isFree = false;

            if(AStoreDataParsingUtil.ParseDoubleValue(Price) == 0)
            {
                isFree = true;
            }

            return isFree;
        }
    }
}
