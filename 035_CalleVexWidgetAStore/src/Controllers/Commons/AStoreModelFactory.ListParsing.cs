/*
 * Converts XML documents into the AStore list and detail models: each Parsing…List or detail
 * method builds one model from an XDocument and fills its collections through the item helpers
 * further down. Most scalar fields are read with an explicit string cast of XElement, which gives
 * null for a missing element, then coalesced to an empty string, so absent data becomes "" rather
 * than an error. Most item helpers return null instead of an empty sequence when nothing matches;
 * otherwise they return deferred LINQ queries, so the XML is re-read and new model objects are
 * built on every enumeration. Only the purchase method parser reads outside state, the global
 * payment testing flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
	public sealed partial class AStoreModelFactory
	{
		/// <summary>
		/// 대륙 리스트 Model을 생산
		/// </summary>
		/// <param name="xDoc">입력 Xml</param>
		/// <returns>대륙 리스트 XDocument</returns>
		private Models.ContinentList ParsingContinentList(System.Xml.Linq.XDocument xDoc)
		{
			// The continentList element must exist under the root, since ParsingContinents calls
			// Descendants on it directly; a missing currentNationId only falls back to an empty
			// string.
			return new Models.ContinentList
			{
				//	국가 정보로 셋팅
				Continents = ParsingContinents(xDoc.Root.Element("continentList")),
				CurrentNationID = (string)xDoc.Root.Element("currentNationId") ?? string.Empty
			};
		}

		private Models.DeviceList ParsingDeviceList(System.Xml.Linq.XDocument doc)
		{
			// Devices is null, not empty, when the document has no device element anywhere, so
			// consumers must null-check before enumerating.
			return new Models.DeviceList
			{
				Devices = ParsingDevice(doc),
				TotalCount = ParsingTotalCount(doc)
			};
		}

		private Models.CategoryList ParsingCategoryList(System.Xml.Linq.XDocument doc)
		{
			// Categories stays null when no category element exists; unlike the search result
			// variant below, no placeholder entry is added.
			return new Models.CategoryList
			{
				Categories = ParsingCategory(doc)
			};
		}

		private Models.CategoryList ParsingSearchResultCategoryList(System.Xml.Linq.XDocument xDoc)
		{
			var categoryList = new Models.CategoryList();
			// ParsingSearchResultCategory returns null both when the root lacks categoryList and
			// when there is no category element, so either case reaches the fallback below.
			categoryList.Categories = ParsingSearchResultCategory(xDoc);

			// 카테고리 검색시 결과가 없을때 '선택안함' 추가
			if (categoryList.Categories == null)
			{
				// The fallback list holds exactly one entry, so a category selector always has
				// something to show, e.g. an empty search yields [{ID "", Name SelectCategoryStr,
				// Count "0"}].
				var categoryInfoList = new List<Models.Category>();

				var selectCategory = new Models.Category();
				selectCategory.CategoryCount = "0";
				selectCategory.CategoryName = CommonResource.StringResource.SelectCategoryStr;
				selectCategory.CategoryID = string.Empty;

				categoryInfoList.Add(selectCategory);
				categoryList.Categories = categoryInfoList;
			}

			return categoryList;
		}

		private Models.ProductList ParsingMainTopProductList(System.Xml.Linq.XDocument doc, string optionString)
		{
			// optionString is passed through unchanged to ParsingOptionalProductList, which
			// decides how it selects products.
			return new Models.ProductList
			{
				Products = ParsingOptionalProductList(doc, optionString)
			};
		}

		private Models.ProductList ParsingProductList(System.Xml.Linq.XDocument doc)
		{
			// Products is null when the document has no product element at any depth; TotalCount
			// and LoginYN are read separately from the same document.
			return new Models.ProductList
			{
				Products = ParsingProduct(doc),
				LoginYN = ParsingLoginYN(doc),
				TotalCount = ParsingTotalCount(doc)
			};
		}

		//	쿠폰사용 가능 메세지
		private Models.EligibleCoupon ParsingEligibleCoupon(System.Xml.Linq.XDocument doc)
		{
			// Unlike the other parsers this reads Value directly, so couponInfo and all four of
			// its child elements must be present; a missing one throws a NullReferenceException
			// instead of defaulting to an empty string.
			return new Models.EligibleCoupon
			{
				CouponName = doc.Root.Element("couponInfo").Element("couponName").Value,
				DiscountRate = doc.Root.Element("couponInfo").Element("discountRate").Value,
				IssueDate = doc.Root.Element("couponInfo").Element("issueDate").Value,
				ExpireDate = doc.Root.Element("couponInfo").Element("expireDate").Value
			};
		}

		private Models.BannerList ParsingBannerList(System.Xml.Linq.XDocument doc)
		{
			// Banners is null rather than empty when no banner element exists.
			return new Models.BannerList
			{
				Banners = ParsingBanner(doc)
			};
		}

		private Models.ProductEvent ParsingProductEvent(System.Xml.Linq.XDocument doc)
		{
			// ParsingEventProduct runs twice, once for the list and once for ProductInfo; First
			// throws InvalidOperationException if that sequence is empty, so the document must
			// contain at least one event product.
			return new Models.ProductEvent
			{
				Products = ParsingEventProduct(doc),
				ProductInfo = ParsingEventProduct(doc).First(),//쿠폰에 사용될 데이터
				DiscountYN = (string)doc.Root.Element("discountYn") ?? string.Empty,
				FreeYN = (string)doc.Root.Element("freeYn") ?? string.Empty,
				RatePercent = (string)doc.Root.Element("ratePercent") ?? string.Empty,
				AvailEndDate = (string)doc.Root.Element("availEndDate") ?? string.Empty,
				EventExplain = (string)doc.Root.Element("eventExplain") ?? string.Empty
			};
		}

		private Models.PurchaseProductList ParsingPurchaseProductList(System.Xml.Linq.XDocument doc)
		{
			// UpdateCount is a raw string from the root's updateCount element, defaulting to an
			// empty string when absent.
			return new Models.PurchaseProductList
			{
				PurchaseProducts = ParsingPurchaseProducts(doc),
				TotalCount = ParsingTotalCount(doc),
				UpdateCount = (string)doc.Root.Element("updateCount") ?? string.Empty
			};
		}

		private Models.PurchaseProductList ParsingPurchaseProductDetail(System.Xml.Linq.XDocument xDoc)
		{
			// Only PurchaseProducts is filled here; TotalCount and UpdateCount keep their model
			// defaults for a detail view.
			return new Models.PurchaseProductList
			{
				PurchaseProducts = ParsingPurchaseProduct(xDoc)
			};
		}

		private Models.CommentList ParsingCommentList(System.Xml.Linq.XDocument doc)
		{
			// Rating and purchase flags are read from direct children of the root, not from
			// individual comment entries, so they describe the whole list.
			return new Models.CommentList
			{
				Comments = ParsingComment(doc),
                ProductID = (string)doc.Root.Element("productId") ?? string.Empty,
                AverageRating = (string)doc.Root.Element("averageRating") ?? string.Empty,
				MyRating = (string)doc.Root.Element("myRating") ?? string.Empty,
				RatingYN = (string)doc.Root.Element("ratingYn") ?? string.Empty,
				BuyYN = (string)doc.Root.Element("buyYn") ?? string.Empty,
				TotalCount = ParsingTotalCount(doc),
				LoginYN = ParsingLoginYN(doc)
			};
		}

		private Models.CouponList ParsingCouponList(System.Xml.Linq.XDocument doc)
		{
			// NewCouponYN comes from the root's newCouponYn child and is "" when the element is
			// missing.
			return new Models.CouponList
			{
				Coupons = ParsingCoupon(doc),
				NewCouponYN = (string)doc.Root.Element("newCouponYn") ?? string.Empty,
				TotalCount = ParsingTotalCount(doc)
			};
		}

		private Models.QuestionList ParsingQuestionList(System.Xml.Linq.XDocument doc)
		{
			// Questions and TotalCount are read independently from the same document.
			return new Models.QuestionList
			{
				Questions = ParsingQuestion(doc),
				TotalCount = ParsingTotalCount(doc)
			};
		}

		private Models.QnA ParsingQnADetail(System.Xml.Linq.XDocument doc)
		{
			// QuestionInfo takes the first parsed question, so a detail document without a
			// question throws from First; answers and the purchase product are parsed separately.
			return new Models.QnA
			{
				QuestionInfo = ParsingQuestion(doc).First(),
				AnswerInfoList = ParsingAnswer(doc),
				PurchaseProductInfo = ParsingQnaPurchaseProduct(doc)
			};
		}

		/// <summary>
		/// Unlike the LINQ helpers this builds the list eagerly and returns an empty list, not
		/// null, when the root has no answer children.
		/// </summary>
		private List<Models.Answer> ParsingAnswer(System.Xml.Linq.XDocument doc)
		{
			List<Models.Answer> answerInfoList = new List<Models.Answer>();
			// Only direct answer children of the root are read; any exception in the loop, such as
			// a document with no root, discards the partial list and returns null.
			try
			{
				//	Q&A 상세
				foreach (var item in doc.Root.Elements("answer"))
				{
					Models.Answer answerInfo = new Models.Answer();
					answerInfo.AnswerDate = (string)item.Element("answerDate") ?? string.Empty;
					answerInfo.AnswerTitle = (string)item.Element("answerTitle") ?? string.Empty;
					answerInfo.AnswerRegister = (string)item.Element("answerRegister") ?? string.Empty;
					answerInfo.AnswerContent = (string)item.Element("answerContent") ?? string.Empty;
					answerInfoList.Add(answerInfo);
				}
			}
			catch
			{
				answerInfoList = null;
			}

			return answerInfoList;
		}

		private Models.ScreenShot ParsingScreenShot(System.Xml.Linq.XDocument doc)
		{
			// Reads eight root-level image elements, img1–img4 and the "b" variants img1b–img4b;
			// each missing one becomes an empty string.
			Models.ScreenShot screenShot = new Models.ScreenShot();
			screenShot.Img1 = (string)doc.Root.Element("img1") ?? string.Empty;
			screenShot.Img2 = (string)doc.Root.Element("img2") ?? string.Empty;
			screenShot.Img3 = (string)doc.Root.Element("img3") ?? string.Empty;
			screenShot.Img4 = (string)doc.Root.Element("img4") ?? string.Empty;
			screenShot.Img1b = (string)doc.Root.Element("img1b") ?? string.Empty;
			screenShot.Img2b = (string)doc.Root.Element("img2b") ?? string.Empty;
			screenShot.Img3b = (string)doc.Root.Element("img3b") ?? string.Empty;
			screenShot.Img4b = (string)doc.Root.Element("img4b") ?? string.Empty;
			return screenShot;
		}

		private Models.MemberProfile ParsingMemberProfile(System.Xml.Linq.XDocument doc)
		{
			Models.MemberProfile memberProfile = new Models.MemberProfile();

			// The memberProfile element must exist; each of its child fields then defaults
			// independently to an empty string.
			System.Xml.Linq.XElement element = doc.Root.Element("memberProfile");
			memberProfile.Email = (string)element.Element("email") ?? string.Empty;
			memberProfile.GenderCode = (string)element.Element("genderCode") ?? string.Empty;
			memberProfile.FirstName = (string)element.Element("firstName") ?? string.Empty;
			memberProfile.LastName = (string)element.Element("lastName") ?? string.Empty;
			memberProfile.BirthYear = (string)element.Element("birthYear") ?? string.Empty;
			memberProfile.BirthMonth = (string)element.Element("birthMonth") ?? string.Empty;
			memberProfile.BirthDate = (string)element.Element("birthDate") ?? string.Empty;
			memberProfile.CountryID = (string)element.Element("countryId") ?? string.Empty;
			memberProfile.CountryName = (string)element.Element("countryName") ?? string.Empty;
			memberProfile.NewsAgreementYN = (string)element.Element("newsAgreementYn") ?? string.Empty;
			memberProfile.EasyBuyYN = (string)element.Element("easyBuyYn") ?? string.Empty;
			memberProfile.PpcYN = (string)element.Element("ppcYn") ?? string.Empty;
			// The model property PgUrl is filled from the element named pgUri.
			memberProfile.PgUrl = (string)element.Element("pgUri") ?? string.Empty;

			return memberProfile;
		}


		/// <summary>
		/// Continent Info 파싱
		/// </summary>
		/// <param name="xEl">Continents Xml Element</param>
		/// <returns>Model.Continents</returns>
		private IEnumerable<Models.Continent> ParsingContinents(System.Xml.Linq.XElement xEl)
		{
			// Descendants searches every depth, so continentInfo elements nested anywhere under
			// continentList count; with none, null is returned rather than an empty sequence.
			if (xEl.Descendants("continentInfo").Count() == 0) 
				return null;

			// The query is deferred, so ParsingNation runs for each continent only when the result
			// is enumerated, once per enumeration.
			var continents = from item in xEl.Descendants("continentInfo")
							 select new Models.Continent
							 {
								 // Nations comes from this continent's own nationalList child,
								 // which must exist when the query is enumerated because
								 // ParsingNation reads its descendants.
								 ContinentName = (string)item.Element("continentName") ?? string.Empty,
								 Nations = ParsingNation(item.Element("nationalList"))
							 };
			return continents;
		}

		/// <summary>
		/// Purchase Info 파싱
		/// </summary>
		/// <param name="xEl">PurchaseMethos Xml Element</param>
		/// <returns>PurchaseMethods List Model</returns>
		private IEnumerable<Models.PurchaseMethod> ParsingPurchaseMethodList(System.Xml.Linq.XElement xEl)
		{
			//	구매방법 요소가 없는 경우 널 처리
			if (xEl.Descendants("purchaseMethodInfo").Count() < 1)
				return null;

			//	구매 방법 리스트
			var purchaseMethodList = new List<Models.PurchaseMethod>();

			//	리얼 사이버 캐쉬 리스트
			var realCyberCashs = from realCyberCashItem in xEl.Descendants("purchaseMethodInfo")
								 where (string)realCyberCashItem.Element("purchaseMethodType") == "04"
								 select new Models.PurchaseMethodInfo
								 {
									 // Only entries whose purchaseMethodType text equals "04"
									 // exactly are projected here; other fields default to empty
									 // strings.
									 PurchaseMethodName = (string)realCyberCashItem.Element("purchaseMethodName") ?? string.Empty,
									 PurchaseMethodId = (string)realCyberCashItem.Element("purchaseMethodId") ?? string.Empty,
									 CardCorpSeq = (string)realCyberCashItem.Element("cardCorpSeq") ?? string.Empty,
									 WebUri = (string)realCyberCashItem.Element("webUri") ?? string.Empty,
									 PaymentFlag = (string)realCyberCashItem.Element("paymentFlag") ?? string.Empty
								 };

			//	결제 지원여부 true일 때
			var supportRealCyberCashs = from cyberCashItem in realCyberCashs
										where cyberCashItem.PaymentFlag == "true"
										select cyberCashItem;

			//	리얼 사이버 캐쉬 리스트에 추가
			var realCyberCashMethod = new Models.PurchaseMethod();
			// The "04" group is always added first, even when no entry of that type exists, in
			// which case its info sequence is simply empty.
			realCyberCashMethod.PurchaseMethodType = "04";
			// The testing flag is read once, at parse time, to pick which query is stored; the
			// chosen query itself still runs lazily. Example: entries 04/true, 04/false and
			// 05/false give two "04" infos and one "05" info when testing, but one and zero
			// otherwise.
			if (AStoreStatic.AStoreManagerRef.IsPaymentTesting == true)
			{
				realCyberCashMethod.PurchaseMethodInfos = realCyberCashs;
			}
			else
			{
				// The filter compares PaymentFlag to "true" with ordinal equality, so "True", "1"
				// or a missing flag (empty string) are all excluded.
				realCyberCashMethod.PurchaseMethodInfos = supportRealCyberCashs;
			}
			purchaseMethodList.Add(realCyberCashMethod);

			//	프리페이드 리스트
			var prepaidCards = from realPrepaidItem in xEl.Descendants("purchaseMethodInfo")
							   where (string)realPrepaidItem.Element("purchaseMethodType") == "05"
							   select new Models.PurchaseMethodInfo
							   {
								   // Same projection as the "04" group, applied to entries whose
								   // purchaseMethodType is "05".
								   PurchaseMethodName = (string)realPrepaidItem.Element("purchaseMethodName") ?? string.Empty,
								   PurchaseMethodId = (string)realPrepaidItem.Element("purchaseMethodId") ?? string.Empty,
								   CardCorpSeq = (string)realPrepaidItem.Element("cardCorpSeq") ?? string.Empty,
								   WebUri = (string)realPrepaidItem.Element("webUri") ?? string.Empty,
								   PaymentFlag = (string)realPrepaidItem.Element("paymentFlag") ?? string.Empty
							   };

			//	결제 지원여부 true 일 때
			var supportPrepaidCards = from prepaidItem in prepaidCards
									  where prepaidItem.PaymentFlag == "true"
									  select prepaidItem;

			//	프리패이드 리스트에 추가
			var prepaidCardMethod = new Models.PurchaseMethod();
			// The "05" group is always added second, so a non-null result always holds exactly two
			// PurchaseMethod entries in the order "04", "05".
			prepaidCardMethod.PurchaseMethodType = "05";
			if (AStoreStatic.AStoreManagerRef.IsPaymentTesting == true)
			{
				prepaidCardMethod.PurchaseMethodInfos = prepaidCards;
			}
			else
			{
				prepaidCardMethod.PurchaseMethodInfos = supportPrepaidCards;
			}
			purchaseMethodList.Add(prepaidCardMethod);

			// Returns null only when no purchaseMethodInfo exists at all; otherwise the two-entry
			// list above.
			return purchaseMethodList;
		}

		/// <summary>
		/// Nation 파싱
		/// </summary>
		/// <param name="xEl">찾고자하는 Element</param>
		/// <returns>출력 국가</returns>
		private IEnumerable<Models.Nation> ParsingNation(System.Xml.Linq.XElement xEl)
		{
			// Calling this with a null element throws, since Descendants is invoked on it
			// directly; no nationalInfo descendants yields null.
			if(xEl.Descendants("nationalInfo").Count() == 0)
				return null;

			var nations = from item in xEl.Descendants("nationalInfo")
						  select new Models.Nation
						  {
							  // Each nation's ID, name and URL come from nationalId, nationalName
							  // and nationalUri, defaulting to empty strings.
							  NationID = (string)item.Element("nationalId") ?? string.Empty,
							  NationName = (string)item.Element("nationalName") ?? string.Empty,
							  NationUrl = (string)item.Element("nationalUri") ?? string.Empty
						  };

			return nations;
		}

		private IEnumerable<Models.Device> ParsingDevice(System.Xml.Linq.XDocument doc)
		{
			// Descendants on the whole document matches device elements at any depth, not only
			// under a particular list element.
			if(doc.Descendants("device").Count() == 0)
				return null;

			var devices = from item in doc.Descendants("device")
						  select new Models.Device
						  {
							  // A device with no deviceImg still appears, with an empty image
							  // string.
							  DeviceID = (string)item.Element("deviceId") ?? string.Empty,
							  DeviceName = (string)item.Element("deviceName") ?? string.Empty,
							  DeviceImg = (string)item.Element("deviceImg") ?? string.Empty
						  };

			return devices;
		}

		private IEnumerable<Models.Category> ParsingCategory(System.Xml.Linq.XDocument doc)
		{
			// The Count check walks the document once, and enumerating the returned query walks it
			// again.
			if(doc.Descendants("category").Count() == 0)
				return null;

			var categories = from item in doc.Descendants("category")
							 select new Models.Category
							 {
								 // SubCategories is an empty sequence, not null, when a category
								 // has no subCategory descendants.
								 CategorySpecialOpt = (string)item.Element("categorySpecialOpt") ?? string.Empty,
								 CategoryID = (string)item.Element("categoryId") ?? string.Empty,
								 CategoryName = (string)item.Element("categoryName") ?? string.Empty,
								 SubCategories = from items in item.Descendants("subCategory")
												 select new Models.SubCategory
												 {
													 // Each subcategory carries its own mainCategoryId
													 // text as read from the XML; it is not taken from
													 // the enclosing category's ID.
													 MainCategoryID = (string)items.Element("mainCategoryId") ?? string.Empty,
													 SubCategoryID = (string)items.Element("subCategoryId") ?? string.Empty,
													 SubCategoryName = (string)items.Element("subCategoryName") ?? string.Empty
												 }
							 };
			return categories;
		}

		private IEnumerable<Models.Category> ParsingSearchResultCategory(System.Xml.Linq.XDocument doc)
		{
			// The categoryList check short-circuits before the category search, but the categories
			// themselves are then collected from the whole document, not only from under
			// categoryList.
			if (doc.Root.Element("categoryList") == null || doc.Descendants("category").Count() == 0)
				return null;

			var categories = from item in doc.Descendants("category")
							 select new Models.Category
							 {
								 // Search results carry categoryCount instead of subcategories or
								 // the special option field.
								 CategoryID = (string)item.Element("categoryId") ?? string.Empty,
								 CategoryName = (string)item.Element("categoryName") ?? string.Empty,
								 CategoryCount = (string)item.Element("categoryCount") ?? string.Empty
							 };
			return categories;
		}

		private IEnumerable<Models.Banner> ParsingBanner(System.Xml.Linq.XDocument doc)
		{
			// A document with no banner element yields null.
			if(doc.Descendants("banner").Count() == 0)
				return null;

			var banners = from item in doc.Descendants("banner")
						  select new Models.Banner
						  {
							  // PageFlag and LinkFlag are passed through as raw strings; nothing
							  // here interprets them.
							  BannerImg = (string)item.Element("bannerImg") ?? string.Empty,
							  BannerLink = (string)item.Element("bannerLink") ?? string.Empty,
							  BannerDataUri = (string)item.Element("bannerDataUri") ?? string.Empty,
							  PageFlag = (string)item.Element("pageFlag") ?? string.Empty,
							  LinkFlag = (string)item.Element("linkFlag") ?? string.Empty
						  };

			return banners;
		}

		/// <summary>
		/// 프로덕트 파싱
		/// </summary>
		/// <param name="doc">입력 Xml Document</param>
		/// <returns>출력 프로덕트 Enumerable</returns>
		private IEnumerable<Models.Product> ParsingProduct(System.Xml.Linq.XDocument doc)
		{
			// Every product element at any depth is included, and none yields null rather than an
			// empty sequence.
			if(doc.Descendants("product").Count() == 0)
				return null;

			var products = from item in doc.Descendants("product")
						   select new Models.Product
						   {
							   // Each of the product fields below is copied as text;
							   // numeric-looking values such as prices, sizes and ratings stay
							   // strings, and any missing element becomes an empty string.
							   ContentImgBig = (string)item.Element("contentImgBig") ?? string.Empty,
							   ContentImgSmall = (string)item.Element("contentImgSmall") ?? string.Empty,
							   EventType = (string)item.Element("eventType") ?? string.Empty,
							   ProductID = (string)item.Element("productId") ?? string.Empty,
							   ProductName = (string)item.Element("productName") ?? string.Empty,
							   ProductVersion = (string)item.Element("productVersion") ?? string.Empty,
							   ProductDesc = (string)item.Element("productDesc") ?? string.Empty,
							   RegisterDate = (string)item.Element("registerDate") ?? string.Empty,
							   AgeLimit = (string)item.Element("ageLimit") ?? string.Empty,
							   FileSize = (string)item.Element("fileSize") ?? string.Empty,
							   PlayType = (string)item.Element("playType") ?? string.Empty,
							   OSName = (string)item.Element("osName") ?? string.Empty,
							   CategoryID = (string)item.Element("categoryId") ?? string.Empty,
							   CategoryName = (string)item.Element("categoryName") ?? string.Empty,
							   SellerName = (string)item.Element("sellerName") ?? string.Empty,
							   SellerMedal = (string)item.Element("sellerMedal") ?? string.Empty,
							   NormalPrice = (string)item.Element("normalPrice") ?? string.Empty,
							   SellingPrice = (string)item.Element("sellingPrice") ?? string.Empty,
							   AverageRating = (string)item.Element("averageRating") ?? string.Empty,
							   AvailableYN = (string)item.Element("availableYn") ?? string.Empty,
							   AvailableDevice = (string)item.Element("availableDevice") ?? string.Empty,
							   FreeYN = (string)item.Element("freeYn") ?? string.Empty,
							   FreeTrialYN = (string)item.Element("freeTrialYn") ?? string.Empty,
							   WishListItemID = (string)item.Element("wishItemId") ?? "",
							   OsCertificationYN = (string)item.Element("osCertificationYn") ?? string.Empty,
							   Languages = (string)item.Element("languages") ?? string.Empty,
							   BuyYN = (string)item.Element("buyYn") ?? string.Empty,
							   EventYN = (string)item.Element("eventYn") ?? string.Empty,
							   ContentType = (string)item.Element("contentType") ?? string.Empty
						   };
			// Returned deferred, so each enumeration by a caller builds fresh Product objects from
			// the document.
			return products;
		}
	}

}
