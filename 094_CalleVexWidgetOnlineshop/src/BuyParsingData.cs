namespace CalleVex.Widget.Onlineshop
{
    /// <summary>
    /// 경로 : resource/Data/Info/BuyPackage.xml
    /// 형식 
    /// <?xml version="1.0" encoding="UTF-8" standalone="yes"?>
    /// <result>
    /// 	<billing_result>SUCCESS</billing_result>
	/// 	<remain_cash>3300</remain_cash>
	/// 	<remain_point> 0</remain_point>
	/// 	<error_code>0</error_code>
	/// 	<error_comment></error_comment>
    /// </result>
    /// </summary>

    public class BuyParsingData
    {
        /// <summary>
        /// The values stay as raw text from the billing XML, so remain_point can arrive as " 0"
        /// with its leading space. Parse them before doing any arithmetic.
        /// </summary>
        public string _billingResult         { get; set; }
        public string _remainCash            { get; set; }
        public string _remainPoint            { get; set; }
        public string _errorCode            { get; set; }
        public string _errorComment            { get; set; }

        public BuyParsingData()
        {
        }
    }
}
