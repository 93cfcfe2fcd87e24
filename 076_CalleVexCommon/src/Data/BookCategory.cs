/*
 * Serializable book categories 0 to 9, each given an explicit value so stored numbers keep their
 * meaning even if members are reordered.
 */
using System;

namespace CalleVex.Common.Data
{
    [Serializable]
    public enum BookCategory
    {
        Fiction = 0,                        // 소설
        PoemNEssays = 1,                    // 시 수필
        Economy = 2,                        // 경제
        Self_Development = 3,               // 자기개발
        HumanitiesNSocialScience = 4,       // 인문사회
        ArtsNCulture = 5,                   // 예술문화
        TravelNOversea = 6,                 // 여행해외
        HobbiesNHealth = 7,                 // 취미건강
        ForeignLauguageNLearning = 8,       // 외국어학습
        /// <summary>
        /// Etc is last at 9, so a new category can take 10 without moving existing values.
        /// </summary>
        Etc = 9,                            // 기타
    }
}
