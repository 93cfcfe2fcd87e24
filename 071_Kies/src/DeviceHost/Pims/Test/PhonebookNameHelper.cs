/*
 * Splits a Korean contact name into a surname and a given name for phonebook tests, and leaves the
 * name whole when it does not look like a person's name. SeperateNames first sets the outputs to
 * the unsplit name, then returns early at each rejecting check. A split is made only when the
 * input is 2 to 4 characters long, has no listed symbol or digit, and begins with a listed surname
 * that leaves a non-empty rest. It must also not begin with a family term, an office or store
 * word, or a brand. The lists are static and only read.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

namespace DeviceHost.Pims.Test
{
    static class PhonebookNameHelper
    {
        /// <summary>
        /// Regex character class of punctuation plus \d, so any digit anywhere in the name also
        /// blocks a split.
        /// </summary>
        static string specialCharacters = @"[~!@#$%^&*()_+|`=\[\]{};':,.<>/?\d]";
        /// <summary>
        /// Surname prefixes. List.Find returns the first entry in list order whose text starts the
        /// input, so the order here decides which prefix is taken.
        /// </summary>
        static List<string> firstnames = new List<string>() { "가", "간", "갈", "감", "강", "강전", "개", "견", "경", "계", "고", "곡", "공", "곽", "구", "국", "군", "궁", "궉", "권", "근", "금", "기", "길", "김", "나", "라", "남", "남궁", "낭", "랑", "내", "노", "로", "노", "로", "노", "로", "뇌", "뢰", "단", "당", "대", "도", "독고", "돈", "동", "동방", "두", "루", "마", "만", "망절", "매", "맹", "명", "모", "목", "묵", "문", "미", "민", "박", "반", "방", "배", "백", "범", "변", "복", "봉", "부", "빈", "빙", "사", "사공", "상", "서", "서문", "석", "선", "선우", "설", "섭", "성", "소", "소봉", "손", "송", "수", "순", "승", "시", "신", "심", "아", "안", "야", "양", "량", "양", "양", "량", "어", "엄", "여", "여", "려", "연", "련", "연", "염", "염", "렴", "영", "예", "오", "옥", "온", "옹", "왕", "요", "용", "룡", "우", "운", "원", "위", "유", "류", "유", "류", "유", "육", "륙", "윤", "은", "음", "이", "이", "리", "임", "임", "림", "자", "장", "전", "점", "정", "제", "제갈", "조", "종", "좌", "주", "준", "즙", "지", "진", "차", "창", "채", "척", "천", "초", "최", "추", "쾌", "탁", "탄", "태", "판", "팽", "편", "평", "포", "표", "풍", "피", "필", "하", "한", "함", "해", "허", "현", "형", "호", "홍", "화", "황", "황보" };
        /// <summary>
        /// Family terms, some of which begin with a listed surname; a name starting with one of
        /// these is kept whole.
        /// </summary>
        static List<string> relations = new List<string>() { "큰아버지", "큰아버님", "백부님", "백부주", "큰어머니", "큰어머님", "백모님", "백모주", "작은아버지", "작은아버님", "중부님", "숙부님", "중부주", "작은어머니", "작은어머님", "숙모님", "숙모주", "아주머니", "고모", "고모님", "고모주", "아저씨", "고모부", "고숙", "고모부님", "고숙님", "고숙주", "아저씨", "아주머니", "종숙" };
        static List<string> relations2 = new List<string>() { "아들", "딸", "아기", "애기", "엄마", "아빠", "조카", "삼촌" };
        static List<string> relations3 = new List<string>() { "올케", "누이", "시누", "처제", "처형", "처남", "동서", "형님", "도련님", "서방님", "아가씨" };
        static List<string> officesAndStores = new List<string>() { "병원", "치과", "약국", "슈퍼", "부동산", "은행", "증권", "갈비", "식당", "면옥", "도서관" };
        static List<string> brand = new List<string>() { "피자헛", "이마트", "김가네" };

        /// <summary>
        /// Out parameter firstname receives the given-name part and lastname the surname. Example:
        /// "김철수" passes every check, giving firstname "철수" and lastname "김". Example: "고모님" matches
        /// surname "고", but then matches relations, so firstname stays "고모님" and lastname stays
        /// empty. A null input throws at the Length check.
        /// </summary>
        internal static void SeperateNames(string input, out string firstname, out string lastname)
        {
            // 기본 이름, 성이 없는 경우 반환
            firstname = input;
            lastname = string.Empty;

            // One-character names and names of five or more characters are never split.
            if (input.Length <= 1 || input.Length >= 5)
            {
                return;
            }

            string first, last;
            Regex regex = new Regex(specialCharacters);
            if (regex.Match(input).Success == true)
            {
                return;
            }

            string prefix = firstnames.Find(x => input.StartsWith(x));

            if (prefix == null)
            {
                return;
            }
            
            last = prefix;
            // The rest after the matched surname, e.g. "김철수" minus "김" gives "철수".
            first = input.Substring(last.Length, input.Length - last.Length);

            // An input that is only a surname, such as "남궁", leaves nothing to split off.
            if (first == "")
            {
                return;
            }

            // 관계
            prefix = relations.Find(x => input.StartsWith(x));
            // These word checks run against the whole input, not the remainder, so a term that
            // begins with a surname still matches.
            if (prefix != null) return;

            // 관계2
            prefix = relations2.Find(x => input.StartsWith(x));
            if (prefix != null) return;

            // 관계3
            prefix = relations3.Find(x => input.StartsWith(x));
            if (prefix != null) return;

            // 업무
            prefix = officesAndStores.Find(x => input.StartsWith(x));
            if (prefix != null) return;

            // 브랜드
            prefix = brand.Find(x => input.StartsWith(x));
            if (prefix != null) return;

            // Outputs are overwritten only here, after every check has passed.
            firstname = first;
            lastname = last;
        }
    }

}
