/*
 * Turns shop server XML responses into login data, purchase results, download name and URL lists,
 * per-item download flags and availability counts. The response parsers share one convention. If
 * the root's first child is named ErrorCode, the call failed, with the code in that child and the
 * message in the root's last child; otherwise the payload sits under that first child. Every
 * method that loads a string clears XmlResolver first, so external DTDs and entities are not
 * fetched. Those methods also catch load or navigation exceptions and throw them again to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.Onlineshop
{
    public class XmlParser
    {

        #region 로그인
        /// <summary>
        /// Reads a login response into a user data object. On success signInResult also receives a
        /// status attribute; on failure it is left unchanged and the error fields are filled
        /// instead.
        /// </summary>
        public RENLENIXUserData LoginXmlParser(string result, ref string signInResult)
        {

            RENLENIXUserData userData = new RENLENIXUserData();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.LoadXml(result);
                XmlNode xmlNode = xmlDoc.DocumentElement;

                if (xmlNode != null)
                {
                    // The root must have at least one child, and that child's name alone decides
                    // between the error path and the success path.
                    string nodeName = xmlNode.FirstChild.Name.ToString();
  
                    if ( nodeName == "ErrorCode")//실패했을 경우는 에러코드가 출력될것임.
                    {
                        userData._errorCode = xmlNode.FirstChild.InnerText;
                        // The message comes from the root's last child, which is the ErrorCode
                        // node itself when the root has only one child.
                        userData._errorComment = xmlNode.LastChild.InnerText;
                    }
                    else//성공했을 경우
                    {
                        // An error code of "0" marks success for callers that check _errorCode.
                        userData._errorCode = "0";
                        
                        // signInResult takes the first attribute of the first element inside the
                        // payload node, whatever that element is named, so that element must carry
                        // at least one attribute.
                        signInResult = xmlNode.FirstChild.FirstChild.Attributes[0].Value;

                        // Every direct child of the payload node is matched by name. Unknown names
                        // are skipped, and a repeated name keeps its last value.
                        System.Collections.IEnumerator ie = xmlNode.FirstChild.GetEnumerator();

                        while (ie.MoveNext())
                        {
                            XmlNode node = (XmlNode)ie.Current;

                            if (node.Name == "UserID")
                            {
                                userData._userId = node.InnerText;
                            }
                            else if (node.Name == "UserNo")
                            {
                                userData._userNo = node.InnerText;
                            }  
                            else if ( node.Name == "StreamingExpireDate" )
                            {
                                userData._streamingExpireDate = node.InnerText;
                            }
                            else if ( node.Name == "PeriodExpireDate" )
                            {
                                userData._periodExpireDate = node.InnerText;
                            }
                            else if ( node.Name == "DeviceList" )//자신이 소유한 기계번호의 최대값은 5
                            {
                                // Split keeps empty parts: "A|B" gives two entries, "A||B" gives
                                // three with an empty middle one, and empty text gives one empty
                                // entry.
                                userData._deviceList = node.InnerText.Split('|');
                            }
                            else if ( node.Name == "BoughtPack" )// 구매한 OWNPACK 목록 "Pack1|Pack2" 형태로 출력.
                            {
                                // The pack list stays a single pipe-separated string, unlike the
                                // device list.
                                userData._boughtPack =node.InnerText;
                            }
                            else if ( node.Name == "RemainDownload" )
                            {
                                userData._remainDownload = node.InnerText;
                            }
                            else if (node.Name == "IsAdult")
                            {
                                userData._isAdult = node.InnerText;
                            }
                            else if (node.Name == "VideoSupportedDevice")
                            {
                                userData._videoSupportedDevice = node.InnerText;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            return userData;
        }
        #endregion 로그인


        #region 구매
        /// <summary>
        /// Reads a purchase response. On success it records the billing result attribute and the
        /// remaining cash and points found in the payload's last child.
        /// </summary>
        public BuyParsingData BuyXmlParser(string result)
        {
            BuyParsingData buyData = new BuyParsingData();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(result);

                XmlElement xmlNode = xmlDoc.DocumentElement;

                if (xmlNode != null)
                {
                    string nodeName = xmlNode.FirstChild.Name.ToString();
                    if ( nodeName == "ErrorCode")//실패했을 경우는 에러코드가 출력될것임.
                    {
                        buyData._errorCode = xmlNode.FirstChild.InnerText;
                        buyData._errorComment = xmlNode.LastChild.InnerText;
                    }
                    else//성공했을 경우
                    {
                        buyData._errorCode = "0";

                        // As in the login parser, the billing result is the first attribute of the
                        // payload's first child.
                        buyData._billingResult = xmlNode.FirstChild.FirstChild.Attributes[0].Value;

                        // Only the payload's last child is scanned, so Cash or Point anywhere else
                        // is ignored, and an absent node leaves its field at the default.
                        foreach ( XmlNode node in xmlNode.FirstChild.LastChild.ChildNodes )
                        {
                            if ( node.Name == "Cash" )
                            {
                                buyData._remainCash = node.InnerText;
                            }
                            else if ( node.Name == "Point" )
                            {
                                buyData._remainPoint = node.InnerText;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            return buyData;
        }
        #endregion 구매


        #region 다운로드
        /// <summary>
        /// Returns false with errorComment set when the server reports an error, and true
        /// otherwise. Names and URLs are appended to the caller's lists, which must already exist
        /// and are not cleared first.
        /// </summary>
        public bool DownloadXmlParser(string result, ref List<string> fileNameList, ref List<string> downloadUrlList, ref string errorComment)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(result);
                XmlNode newdata = xmlDoc.DocumentElement;

                if (newdata != null)
                {
                    string nodeName = newdata.FirstChild.Name.ToString();
                    if (nodeName == "ErrorCode")//실패했을 경우는 에러코드가 출력될것임.
                    {
                        errorComment = newdata.LastChild.InnerText;
                        return false;
                    }

                    else//성공했을 경우
                    {
                        // Each child of the payload node is one file entry, and its Title, Artist
                        // and DownloadUrl children are read.
                        System.Collections.IEnumerator ie = newdata.FirstChild.GetEnumerator();
                        while (ie.MoveNext())
                        {
                            // These are reset for every entry, so a missing Title or Artist does
                            // not carry over from the previous file.
                            string downloadFileName = String.Empty;
                            string artist = String.Empty;

                            XmlNode node = (XmlNode)ie.Current;

                            for ( int i = 0; i < node.ChildNodes.Count; i++ )
                            {
                                if ( node.ChildNodes[i].Name == "Title" )
                                {
                                    downloadFileName = node.ChildNodes[i].InnerText;
                                }

                                else if ( node.ChildNodes[i].Name == "Artist" )
                                {
                                    artist = node.ChildNodes[i].InnerText;
                                }

                                else if ( node.ChildNodes[i].Name == "DownloadUrl" )
                                {
                                    string downloadUrl = node.ChildNodes[i].InnerText;

                                    // URLs are added once per DownloadUrl node, while names are
                                    // added once per entry. The two lists therefore line up by
                                    // index only when each entry has exactly one URL.
                                    downloadUrlList.Add(downloadUrl);
                                }
                            }

                            // Artist "A" with Title "T" gives "A-T". Without an artist only "T" is
                            // added, and an entry with neither adds an empty string.
                            if ( artist != "" )
                            {
                                fileNameList.Add(artist + "-" + downloadFileName);
                            }
                            else
                            {
                                fileNameList.Add(downloadFileName);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            return true;
        }

        /// <summary>
        /// Reads the flags for one bought item. Each ref value is overwritten only when a matching
        /// node is found, so otherwise the caller's starting value survives.
        /// </summary>
        public void GetDownloadContentsList( string selectedBuyItem, string packageType, ref string contentID, ref string under19Yn, ref string supportedWide, ref string possible )
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                // Wrapping the input in an element with an empty default namespace lets
                // selectedBuyItem be a bare fragment. The first element inside the wrapper is the
                // item whose children are scanned.
                xmlDoc.LoadXml("<Content xmlns=''>" + selectedBuyItem + "</Content>");

                XmlNode newdata = xmlDoc.DocumentElement;

                if ( newdata != null )
                {
                    System.Collections.IEnumerator ie = newdata.FirstChild.GetEnumerator();
                    while ( ie.MoveNext() )
                    {
                        XmlNode node = (XmlNode)ie.Current;

                        if ( node.Name == "ContentID" )//ContentID는 성공여부와 관계가 없기 때문에 재생하기 버튼을 누르건 다운로드 버튼을 누르건 무조건 입력해준다
                        {
                            contentID = node.InnerXml;
                        }

                        if ( node.Name == "Under19Yn" )// XML에서 19세여부를 받아옵니다. 이것을 통해서 로컬에서 19세 이하를 가린다.
                        {
                            under19Yn = node.InnerXml;
                        }

                        // packageType chooses which node feeds possible and whether
                        // SupportedFileRate feeds supportedWide. A type not listed sets only
                        // contentID and under19Yn.
                        switch (packageType)
                        {
                            case "NonDrmPermanent": //Non-DRM - 개별 구매
                                {
                                    if (node.Name == "NonDrmPossible")
                                        possible = node.InnerXml;
                                    break;
                                }
                            case "DrmPermanent": //DRM - 개별 구매
                                {
                                    if (node.Name == "DownloadPossible")
                                        possible = node.InnerXml;

                                    if (node.Name == "SupportedFileRate")
                                        supportedWide = node.InnerXml;
                                    break;
                                }
                            case "PeriodPackage": //정액제 - 기간제         
                                {
                                    if (node.Name == "PeriodPossible")
                                        possible = node.InnerXml;
                                    break;
                                }
                            case "NonDrmPackage": //Non-DRM - 소유권 
                                {
                                    if (node.Name == "OwnPackagePossible")
                                        possible = node.InnerXml;
                                    break;
                                }
                            case "MultiMedia": //멀티미디어 - 개별 구매
                                {
                                    if (node.Name == "DownloadPossible")
                                        possible = node.InnerXml;

                                    if (node.Name == "SupportedFileRate")
                                        supportedWide = node.InnerXml;
                                    break;
                                }
                            // continue moves on to the next node, so SaveBox reads neither a
                            // possible flag nor a rate flag.
                            case "SaveBox": // 세이브 박스
                                {
                                    continue;
                                }
                        }
                    }
                }
            }
            catch (System.Exception e )
            {
                throw e;
            }
        }

        /// <summary>
        /// Tallies availability across all entries. Each counter is incremented from its incoming
        /// value and never reset, so the caller supplies the starting values; a null node leaves
        /// every counter unchanged.
        /// </summary>
        public void DownloadPossible(XmlNode getInfoData, ref int periodPossibleCount, ref int nondrmPossibleCount, ref int nondrmOverCount, ref int perchasedNonDrm, ref int nondrmPermanentImpossible)
        {
            if (getInfoData != null)
            {
                // The first child of getInfoData holds the entries, and each entry's children are
                // checked by name.
                System.Collections.IEnumerator ie = getInfoData.FirstChild.GetEnumerator();

                while (ie.MoveNext())
                {
                    XmlNode node = (XmlNode)ie.Current;

                    for (int i = 0; i < node.ChildNodes.Count; i++)
                    {
                        if (node.ChildNodes[i].Name == "PeriodPossible") // 정액 구매
                        {
                            string periodPossible = node.ChildNodes[i].InnerText;

                            // Only an exact match of the literal text counts; any other value,
                            // including one with surrounding whitespace, adds nothing.
                            if (periodPossible == "가능")
                            {
                                periodPossibleCount = periodPossibleCount + 1;
                            }
                        }
                        else if (node.ChildNodes[i].Name == "OwnPackagePossible") // 소유권 구매
                        {
                            // One OwnPackagePossible node adds to at most one of the possible
                            // count and the over count.
                            string nondrmPossible = node.ChildNodes[i].InnerText;

                            if (nondrmPossible == "가능")
                            {
                                nondrmPossibleCount = nondrmPossibleCount + 1;
                            }
                            else if (nondrmPossible == "초과")
                            {
                                nondrmOverCount = nondrmOverCount + 1;
                            }
                        }
                        else if (node.ChildNodes[i].Name == "NonDrmPermanentDownloadInfo") // 기구매
                        {
                            string perchased = node.ChildNodes[i].InnerText;

                            // For example, three entries whose NonDrmPermanentDownloadInfo equals
                            // this literal raise perchasedNonDrm by 3.
                            if (perchased == "기구매")
                            {
                                perchasedNonDrm = perchasedNonDrm + 1;
                            }
                        }
                        else if (node.ChildNodes[i].Name == "NonDrmPossible") // 개별 구매 불가능
                        {
                            string perchased = node.ChildNodes[i].InnerText;

                            if (perchased == "불가능")
                            {
                                nondrmPermanentImpossible = nondrmPermanentImpossible + 1;
                            }
                        }
                    }
                }
            }
        }
        #endregion 다운로드
    }
}
