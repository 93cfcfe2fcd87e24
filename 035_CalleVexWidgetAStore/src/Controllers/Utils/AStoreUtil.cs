/*
 * Static helpers with no shared state. They look up a category name, read the resultCode element
 * of a server XML reply and interpret a product's FreeYN text. They also rewrite strings for use
 * as file names or as percent-encoded comment text.
 */
using CalleVex.Widget.AStore.Models;
using System;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace CalleVex.Widget.AStore.Controllers.Utils
{
    //공용 Util
    public static class AStoreUtil
    {
        /// <summary>
        /// Scans Categories in order and returns the name of the first category whose CategoryID
        /// equals mainCategoryID exactly (case-sensitive); no match gives an empty string, not
        /// null.
        /// </summary>
        public static string GetMainCategoryName(CategoryList categoryList, string mainCategoryID)
        {
            //FindByMainCategoryId 로 CategoryList data를 찾는 속도가 느려서 순차검색으로 하도록 수정
            foreach (Category tmpCategory in categoryList.Categories)
            {
                if (tmpCategory.CategoryID.Equals(mainCategoryID) == true)
                {
                    return tmpCategory.CategoryName;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 서버의 오류 코드값이 있는가?
        /// 없으면 false
        /// </summary>
        /// <param name="xDoc"></param>
        /// <returns></returns>
        public static bool IsValidResultCode(XDocument xDoc)
        {
            bool IsValid = false;

            // Valid means exactly one resultCode element anywhere in the document; none, or two or
            // more, give false whatever the code's value.
            if (xDoc.Descendants("resultCode").Count() == 1)
            {
                IsValid = true;
            }

            return IsValid;
        }


        /// <summary>
        /// 무료앱(true) 인지 문자열 기준으로 체크 
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public static bool IsFreeProduct(this Product product)
        {
            bool _isFreeProduct = false;
            string _freeYN = product.FreeYN;
            // The comparison is exact and case-sensitive: only "true" gives true, while "True",
            // "Y" or "" give false. The else-if branch only restates that default.
            if (_freeYN.Equals("true"))
            {
                _isFreeProduct = true;
            }
            else if (_freeYN.Equals("false"))
            {
                _isFreeProduct = false;
            }


            return _isFreeProduct;
        }

        /// <summary>
        /// product name 중에서 파일명으로 설정할수 없는 
        /// :/\|"?*<> 문자와 공백을 '_' 로 replace. 
        /// </summary>
        /// <param name="productName"></param>
        /// <returns></returns>
        public static string AdjustDownloadFileName(string productName)
        {
            // 파일명으로 사용할 수 없는 특수문자 예외 처리
            char[] specialChars = new char[] { ':', '/', '\\', '|', '\"', '?', '*', '<', '>', ' ' };

            // Each of the ten characters is replaced in turn; for example, "My App: v2?" becomes
            // "My_App__v2_".
            foreach (char specialChar in specialChars)
            {
                if (productName.Contains(specialChar))
                {
                    productName = productName.Replace(specialChar, '_');
                }

            }

            return productName;
        }


        /// <summary>
        /// Comment 입력창에서 발생되는 특수문자 처리 
        /// Server -> Client 데이터 수신 이후 projection클래스에서 Text String이 특수문자에 대해서 정해진 규칙에 따라 Encoding 되도록
        /// </summary>
        /// <param name="originalStr"></param>
        /// <returns></returns>
        public static string AdjustCommentSpeciaChar(string originalStr)
        {

            string newstr = originalStr;

            newstr = newstr.Replace("%", "%25"); //<== 인코딩을 위해서 %를 %25 문자열로 치환 해주면 가장 정상적으로 인코딩후 다시 디코딩이 가능
            // Because % was replaced first, the %XX sequences added from here on are not encoded
            // again: "50% off!" becomes "50%25%20off%21".
            newstr = newstr.Replace(" ", "%20");
            newstr = newstr.Replace("!", "%21");
            newstr = newstr.Replace("\"", "%22");
            newstr = newstr.Replace("#", "%23");
            newstr = newstr.Replace("$", "%24");
            newstr = newstr.Replace("&", "%26");
            newstr = newstr.Replace("'", "%27");
            newstr = newstr.Replace("(", "%28");
            newstr = newstr.Replace(")", "%29");
            newstr = newstr.Replace("*", "%2A");
            newstr = newstr.Replace("+", "%2B");
            newstr = newstr.Replace(",", "%2C");
            newstr = newstr.Replace(".", "%2E");
            newstr = newstr.Replace("/", "%2F");
            newstr = newstr.Replace(":", "%3A");
            newstr = newstr.Replace(";", "%3B");
            newstr = newstr.Replace("<", "%3C");
            newstr = newstr.Replace("=", "%3D");
            newstr = newstr.Replace(">", "%3E");
            newstr = newstr.Replace("?", "%3F");
            newstr = newstr.Replace("@", "%40");
            newstr = newstr.Replace("[", "%5B");
            newstr = newstr.Replace("\\", "%5C");
            newstr = newstr.Replace("]", "%5D");
            newstr = newstr.Replace("^", "%5E");
            newstr = newstr.Replace("`", "%60");
            newstr = newstr.Replace("{", "%7B");
            newstr = newstr.Replace("}", "%7D");
            newstr = newstr.Replace("~", "%7E");
            newstr = newstr.Replace("|", "%7C");

            // Letters, digits, '-' and '_' are not in the list and stay unchanged, and non-ASCII
            // characters such as Hangul pass through as they are.
            return newstr;

        }

        public static void SetSessionCookie(string strData)
        {
        }

        public static void SetPersistentCookie(string strData)
        {
        }

        /// <summary>
        /// Returns OK only when there is exactly one resultCode and its text equals the enum name
        /// "OK"; any other code text, a missing element or duplicates all give Unknown.
        /// </summary>
        public static ServerErrorCodeType GetServerResultCodeType(XDocument xDoc)
        {
            ServerErrorCodeType errorCode = ServerErrorCodeType.Unknown;
            if (xDoc.Descendants("resultCode").Count() == 1)
            {
                if (xDoc.Descendants("resultCode").First().Value.Equals(ServerErrorCodeType.OK.ToString()))
                {
                    errorCode = ServerErrorCodeType.OK;
                }
            }
            else
            {
                errorCode = ServerErrorCodeType.Unknown;
            }

            return errorCode;
        }
    }
}
