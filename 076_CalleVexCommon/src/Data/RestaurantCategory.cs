using System;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Explicit values keep serialized entries stable.
    /// </summary>
    [Serializable]
    public enum RestaurantCategory
    {       
        Korea = 0,		// 한식
        Western = 1,	// 양식
        China = 2,		// 중식
        Japan = 3,		// 일식
        Desert = 4,     // Desert
        Etc = 5,		// 기타
    }
}
