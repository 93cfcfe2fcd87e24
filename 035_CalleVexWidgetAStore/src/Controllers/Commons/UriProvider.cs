namespace CalleVex.Widget.AStore.Controllers.Commons
{
    using System;

    /// <summary>
    /// URI 객체를 바인딩하기 위한 매개 클래스입니다.
    /// </summary>
    public class UriProvider
    {
        /// <summary>
        /// Holds a Uri so it can be set and bound as an object property.
        /// </summary>
        public Uri Uri { get; set; }
    }
}
