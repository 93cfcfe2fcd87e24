namespace StoreUI_ko_KR.Banner
{
    /// <summary>
    /// Members take values by declaration order, so OnImageUrl is 0 and OffImageUrl is 1.
    /// </summary>
    public enum BannerDotImg
    {
        OnImageUrl,     // On 이미지 주소
        OffImageUrl,    // Off 이미지 주소		
    }
}
