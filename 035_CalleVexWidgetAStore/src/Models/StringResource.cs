/*
 * Holds the store screen's display texts as flat string properties, each with its own backing
 * field, and announces every change through the PropertyChanged event declared at the end of the
 * class. Each setter follows one path: it stores the incoming value, then passes its own property
 * name to the private OnPropertyChanged(string). That overload wraps the name in
 * PropertyChangedEventArgs and hands it to the protected virtual overload, which raises the event
 * with this instance as sender. Nothing is validated, compared or defaulted, so every text stays
 * null until a caller assigns it, and no other state is shared between members.
 */
using System.ComponentModel;
using System.Windows.Threading;

namespace CalleVex.Widget.AStore.Models
{
	/// <summary>
	/// 스토어 화면에 필요한 문자열들 정의
	/// </summary>
	public class StringResource : AStoreModelBase, INotifyPropertyChanged
	{
		/// <summary>
		/// Backing field for CWelcome. It starts as null and, being private, can only be changed
		/// through the setter below, which keeps the stored value and the change event in step.
		/// </summary>
		string _cWelcome;

		/// <summary>
		/// A plain get/set pair with no lazy loading, so a screen that reads this before any text
		/// has been assigned gets null rather than a placeholder.
		/// </summary>
		public string CWelcome
		{
			get { return _cWelcome; }
			// The setter neither compares the new value with the old one nor rejects null.
			// Assigning the same string twice raises two change events, so listeners have to
			// tolerate repeats.
			set
			{
				// The field is written before the event is raised, so a handler that reads
				// CWelcome back from the sender already sees the new text. Reversing the two lines
				// would make listeners refresh with the previous value.
				_cWelcome = value;
				// The event carries only this name, compared case for case. If the property were
				// renamed and this literal were not, subscribers filtering on the new name would
				// never hear about changes.
				OnPropertyChanged("CWelcome");
			}
		}

		/// <summary>
		/// The name has a lower-case w right after the C, unlike its neighbours, and the literal in
		/// the setter repeats that spelling. A listener or binding has to use Cwarning exactly to
		/// pick up changes.
		/// </summary>
		string _cwarning;

		public string Cwarning
		{
			get { return _cwarning; }
			set
			{
				_cwarning = value;
				OnPropertyChanged("Cwarning");
			}
		}

		/// <summary>
		/// CValideEmail is independent of CInvalidEmail and InvalidEmail further down. Setting one
		/// leaves the other two and their listeners untouched.
		/// </summary>
		string _cValideEmail;

		public string CValideEmail
		{
			get { return _cValideEmail; }
			set
			{
				_cValideEmail = value;
				OnPropertyChanged("CValideEmail");
			}
		}

		/// <summary>
		/// The _Part and _Full description texts are two separate fields. Assigning the full text
		/// does not derive or refresh the partial one, so a loader that shows both must set both.
		/// </summary>
		string _cTermsNConditionsDescription_Part;

		public string CTermsNConditionsDescription_Part
		{
			get { return _cTermsNConditionsDescription_Part; }
			set
			{
				_cTermsNConditionsDescription_Part = value;
				OnPropertyChanged("CTermsNConditionsDescription_Part");
			}
		}

		/// <summary>
		/// The suffix _Full is part of the identifier and of the notified name, so the underscore
		/// has to appear in any binding path that targets this text.
		/// </summary>
		string _cTermsNConditionsDescription_Full;

		public string CTermsNConditionsDescription_Full
		{
			get { return _cTermsNConditionsDescription_Full; }
			set
			{
				_cTermsNConditionsDescription_Full = value;
				OnPropertyChanged("CTermsNConditionsDescription_Full");
			}
		}

		/// <summary>
		/// CTermsNConditions is separate from TermsAndConditionAreaStr, TermsAndConditionChkStr and
		/// TermsAndConditionsLink near the end of the class. Each has its own field and raises its
		/// own event.
		/// </summary>
		string _cTermsNConditions;

		public string CTermsNConditions
		{
			get { return _cTermsNConditions; }
			set
			{
				_cTermsNConditions = value;
				OnPropertyChanged("CTermsNConditions");
			}
		}

		/// <summary>
		/// Like every text here, it raises its event even when it is set to null. A listener that
		/// formats the text should expect null.
		/// </summary>
		string _cSuccessfullyRegistered;

		public string CSuccessfullyRegistered
		{
			get { return _cSuccessfullyRegistered; }
			set
			{
				_cSuccessfullyRegistered = value;
				OnPropertyChanged("CSuccessfullyRegistered");
			}
		}

		/// <summary>
		/// CStoreInformationDescription, CStoreInfo and CStore are three unrelated fields. None is
		/// computed from another, so changing one never notifies the other two.
		/// </summary>
		string _cStoreInformationDescription;

		public string CStoreInformationDescription
		{
			get { return _cStoreInformationDescription; }
			set
			{
				_cStoreInformationDescription = value;
				OnPropertyChanged("CStoreInformationDescription");
			}
		}

		string _cStoreInfo;

		public string CStoreInfo
		{
			get { return _cStoreInfo; }
			set
			{
				_cStoreInfo = value;
				OnPropertyChanged("CStoreInfo");
			}
		}

		string _cStore;

		public string CStore
		{
			get { return _cStore; }
			set
			{
				_cStore = value;
				OnPropertyChanged("CStore");
			}
		}

		/// <summary>
		/// CSpecialCharError, CCannotUseSpecialChars and CFobbidenChars are distinct texts with
		/// distinct notifications. Setting one does not set the others.
		/// </summary>
		string _cSpecialCharError;

		public string CSpecialCharError
		{
			get { return _cSpecialCharError; }
			set
			{
				_cSpecialCharError = value;
				OnPropertyChanged("CSpecialCharError");
			}
		}

		/// <summary>
		/// The identifier is used as it stands, and the setter notifies under the same capitalised
		/// form.
		/// </summary>
		string _cSignUpSFCMember;

		public string CSignUpSFCMember
		{
			get { return _cSignUpSFCMember; }
			set
			{
				_cSignUpSFCMember = value;
				OnPropertyChanged("CSignUpSFCMember");
			}
		}

		/// <summary>
		/// The four sign-up intro texts are declared from 4 down to 1. Declaration order plays no
		/// part in lookup or notification, so the digit in each name is the only link between them.
		/// </summary>
		string _cSignUpIntro4;

		public string CSignUpIntro4
		{
			get { return _cSignUpIntro4; }
			set
			{
				_cSignUpIntro4 = value;
				OnPropertyChanged("CSignUpIntro4");
			}
		}

		string _cSignUpIntro3;

		public string CSignUpIntro3
		{
			get { return _cSignUpIntro3; }
			set
			{
				_cSignUpIntro3 = value;
				OnPropertyChanged("CSignUpIntro3");
			}
		}

		string _cSignUpIntro2;

		public string CSignUpIntro2
		{
			get { return _cSignUpIntro2; }
			set
			{
				_cSignUpIntro2 = value;
				OnPropertyChanged("CSignUpIntro2");
			}
		}

		/// <summary>
		/// CSignUpIntro1 is the last of the four in source order. Moving it or its siblings changes
		/// nothing at run time.
		/// </summary>
		string _cSignUpIntro1;

		public string CSignUpIntro1
		{
			get { return _cSignUpIntro1; }
			set
			{
				_cSignUpIntro1 = value;
				OnPropertyChanged("CSignUpIntro1");
			}
		}

		/// <summary>
		/// The setter raises the event synchronously, so any handler work happens before the
		/// assignment statement in the caller completes.
		/// </summary>
		string _cSignUpCongratulationsMsg;

		public string CSignUpCongratulationsMsg
		{
			get { return _cSignUpCongratulationsMsg; }
			set
			{
				_cSignUpCongratulationsMsg = value;
				OnPropertyChanged("CSignUpCongratulationsMsg");
			}
		}

		/// <summary>
		/// CShowAll is independent of SeeAllButtonStr later in the class. Each keeps its own value.
		/// </summary>
		string _cShowAll;

		public string CShowAll
		{
			get { return _cShowAll; }
			set
			{
				_cShowAll = value;
				OnPropertyChanged("CShowAll");
			}
		}

		/// <summary>
		/// The three CSFC texts that start here follow the same store-then-notify sequence, and
		/// each literal keeps the upper-case SFC exactly as the property does.
		/// </summary>
		string _cSFCSignInDescription;

		public string CSFCSignInDescription
		{
			get { return _cSFCSignInDescription; }
			set
			{
				_cSFCSignInDescription = value;
				OnPropertyChanged("CSFCSignInDescription");
			}
		}

		string _cSFCSignIn;

		public string CSFCSignIn
		{
			get { return _cSFCSignIn; }
			set
			{
				_cSFCSignIn = value;
				OnPropertyChanged("CSFCSignIn");
			}
		}

		string _cSFCLoginIntro;

		public string CSFCLoginIntro
		{
			get { return _cSFCLoginIntro; }
			set
			{
				_cSFCLoginIntro = value;
				OnPropertyChanged("CSFCLoginIntro");
			}
		}

		/// <summary>
		/// CServiceUnstable, CNetworkUnstable, CNetworkErrorDesc and CNetworkError are four
		/// separate fields. Assigning one connection message does not change another.
		/// </summary>
		string _cServiceUnstable;

		public string CServiceUnstable
		{
			get { return _cServiceUnstable; }
			set
			{
				_cServiceUnstable = value;
				OnPropertyChanged("CServiceUnstable");
			}
		}

		/// <summary>
		/// CSelectYourPhone and CSelectDefaultPhone are separate from SelectPhoneStr and
		/// SelectedPhoneStr declared later. All four notify under their own names only.
		/// </summary>
		string _cSelectYourPhone;

		public string CSelectYourPhone
		{
			get { return _cSelectYourPhone; }
			set
			{
				_cSelectYourPhone = value;
				OnPropertyChanged("CSelectYourPhone");
			}
		}

		string _cSelectDefaultPhone;

		public string CSelectDefaultPhone
		{
			get { return _cSelectDefaultPhone; }
			set
			{
				_cSelectDefaultPhone = value;
				OnPropertyChanged("CSelectDefaultPhone");
			}
		}

		/// <summary>
		/// CSelectACoupon has no tie to the coupon-number texts. A null value here is passed
		/// through to listeners as it is.
		/// </summary>
		string _cSelectACoupon;

		public string CSelectACoupon
		{
			get { return _cSelectACoupon; }
			set
			{
				_cSelectACoupon = value;
				OnPropertyChanged("CSelectACoupon");
			}
		}

		/// <summary>
		/// The four search texts, CSearchSummaryDesc, CSearchByStyle, CSearchByModel and CSearch,
		/// are declared separately. A listener interested in all of them must react to each name.
		/// </summary>
		string _cSearchSummaryDesc;

		public string CSearchSummaryDesc
		{
			get { return _cSearchSummaryDesc; }
			set
			{
				_cSearchSummaryDesc = value;
				OnPropertyChanged("CSearchSummaryDesc");
			}
		}

		string _cSearchByStyle;

		public string CSearchByStyle
		{
			get { return _cSearchByStyle; }
			set
			{
				_cSearchByStyle = value;
				OnPropertyChanged("CSearchByStyle");
			}
		}

		string _cSearchByModel;

		public string CSearchByModel
		{
			get { return _cSearchByModel; }
			set
			{
				_cSearchByModel = value;
				OnPropertyChanged("CSearchByModel");
			}
		}

		/// <summary>
		/// CSearch is also independent of AllSearchStr and SearchResultTitleStr near the end of the
		/// class.
		/// </summary>
		string _cSearch;

		public string CSearch
		{
			get { return _cSearch; }
			set
			{
				_cSearch = value;
				OnPropertyChanged("CSearch");
			}
		}

		/// <summary>
		/// Nothing in the class restricts who may set this. Any holder of the instance can replace
		/// it and trigger the event.
		/// </summary>
		string _cReturnPreviousPage;

		public string CReturnPreviousPage
		{
			get { return _cReturnPreviousPage; }
			set
			{
				_cReturnPreviousPage = value;
				OnPropertyChanged("CReturnPreviousPage");
			}
		}

		/// <summary>
		/// The property is spelled CResistreMyCoupon, and the literal matches that spelling. It is
		/// a different member from RegisterMyCouponStr, so a binding to one never sees the other.
		/// </summary>
		string _cResistreMyCoupon;

		public string CResistreMyCoupon
		{
			get { return _cResistreMyCoupon; }
			set
			{
				_cResistreMyCoupon = value;
				OnPropertyChanged("CResistreMyCoupon");
			}
		}

		/// <summary>
		/// CReqErrRetry is a plain string. The class does not format or localise it, so whatever
		/// text a caller assigns is what listeners receive.
		/// </summary>
		string _cReqErrRetry;

		public string CReqErrRetry
		{
			get { return _cReqErrRetry; }
			set
			{
				_cReqErrRetry = value;
				OnPropertyChanged("CReqErrRetry");
			}
		}

		string _cRememberEmail;

		public string CRememberEmail
		{
			get { return _cRememberEmail; }
			set
			{
				_cRememberEmail = value;
				OnPropertyChanged("CRememberEmail");
			}
		}

		/// <summary>
		/// CReInstallTitle and CReInstallDesc use a capital I, while CReinstall below uses a
		/// lower-case i. C# and the notified names treat these as different identifiers.
		/// </summary>
		string _cReInstallTitle;

		public string CReInstallTitle
		{
			get { return _cReInstallTitle; }
			set
			{
				_cReInstallTitle = value;
				OnPropertyChanged("CReInstallTitle");
			}
		}

		string _cReInstallDesc;

		public string CReInstallDesc
		{
			get { return _cReInstallDesc; }
			set
			{
				_cReInstallDesc = value;
				OnPropertyChanged("CReInstallDesc");
			}
		}

		/// <summary>
		/// CReinstall is notified under its own lower-case spelling. A handler matching on
		/// CReInstall would miss it.
		/// </summary>
		string _cReinstall;

		public string CReinstall
		{
			get { return _cReinstall; }
			set
			{
				_cReinstall = value;
				OnPropertyChanged("CReinstall");
			}
		}

		/// <summary>
		/// CReceiptSentEmail and CReceiptDate are separate from ReceiptDateStr and ReceiptHeader
		/// declared later. Updating the C-prefixed receipt date does not update ReceiptDateStr.
		/// </summary>
		string _cReceiptSentEmail;

		public string CReceiptSentEmail
		{
			get { return _cReceiptSentEmail; }
			set
			{
				_cReceiptSentEmail = value;
				OnPropertyChanged("CReceiptSentEmail");
			}
		}

		string _cReceiptDate;

		public string CReceiptDate
		{
			get { return _cReceiptDate; }
			set
			{
				_cReceiptDate = value;
				OnPropertyChanged("CReceiptDate");
			}
		}

		/// <summary>
		/// The N inside the name is part of the identifier, as in several other names here, and the
		/// literal repeats it unchanged.
		/// </summary>
		string _cPurchaseNPayment;

		public string CPurchaseNPayment
		{
			get { return _cPurchaseNPayment; }
			set
			{
				_cPurchaseNPayment = value;
				OnPropertyChanged("CPurchaseNPayment");
			}
		}

		/// <summary>
		/// The five CProp texts that start here are independent fields with no containing object.
		/// Refreshing a property panel means setting each one, and each set raises its own event.
		/// </summary>
		string _cPropPurchaseAccount;

		public string CPropPurchaseAccount
		{
			get { return _cPropPurchaseAccount; }
			set
			{
				_cPropPurchaseAccount = value;
				OnPropertyChanged("CPropPurchaseAccount");
			}
		}

		string _cPropLocation;

		public string CPropLocation
		{
			get { return _cPropLocation; }
			set
			{
				_cPropLocation = value;
				OnPropertyChanged("CPropLocation");
			}
		}

		string _cPropInstallDate;

		public string CPropInstallDate
		{
			get { return _cPropInstallDate; }
			set
			{
				_cPropInstallDate = value;
				OnPropertyChanged("CPropInstallDate");
			}
		}

		string _cPropImportDate;

		public string CPropImportDate
		{
			get { return _cPropImportDate; }
			set
			{
				_cPropImportDate = value;
				OnPropertyChanged("CPropImportDate");
			}
		}

		string _cPropFileType;

		public string CPropFileType
		{
			get { return _cPropFileType; }
			set
			{
				_cPropFileType = value;
				OnPropertyChanged("CPropFileType");
			}
		}

		/// <summary>
		/// CPrintingReceipt is unrelated to PrintStr. Each has a separate backing field.
		/// </summary>
		string _cPrintingReceipt;

		public string CPrintingReceipt
		{
			get { return _cPrintingReceipt; }
			set
			{
				_cPrintingReceipt = value;
				OnPropertyChanged("CPrintingReceipt");
			}
		}

		/// <summary>
		/// The four CPlz texts that start here share only a naming prefix. Each set raises exactly
		/// one event, for its own name.
		/// </summary>
		string _cPlzRegisterPhone;

		public string CPlzRegisterPhone
		{
			get { return _cPlzRegisterPhone; }
			set
			{
				_cPlzRegisterPhone = value;
				OnPropertyChanged("CPlzRegisterPhone");
			}
		}

		string _cPlzRegisterCard;

		public string CPlzRegisterCard
		{
			get { return _cPlzRegisterCard; }
			set
			{
				_cPlzRegisterCard = value;
				OnPropertyChanged("CPlzRegisterCard");
			}
		}

		string _cPlzEnterNameNBirthday;

		public string CPlzEnterNameNBirthday
		{
			get { return _cPlzEnterNameNBirthday; }
			set
			{
				_cPlzEnterNameNBirthday = value;
				OnPropertyChanged("CPlzEnterNameNBirthday");
			}
		}

		string _cPlzAddDefaultPhone;

		public string CPlzAddDefaultPhone
		{
			get { return _cPlzAddDefaultPhone; }
			set
			{
				_cPlzAddDefaultPhone = value;
				OnPropertyChanged("CPlzAddDefaultPhone");
			}
		}

		/// <summary>
		/// Like every text in this class, this is only a value holder. Nothing here reads it to
		/// decide behaviour.
		/// </summary>
		string _cPhoneIsInInstallationProcess;

		public string CPhoneIsInInstallationProcess
		{
			get { return _cPhoneIsInInstallationProcess; }
			set
			{
				_cPhoneIsInInstallationProcess = value;
				OnPropertyChanged("CPhoneIsInInstallationProcess");
			}
		}

		/// <summary>
		/// CPhoneConnGuideDesc2 is declared before CPhoneConnGuideDesc1. Source order has no
		/// effect, and the two notify independently.
		/// </summary>
		string _cPhoneConnGuideDesc2;

		public string CPhoneConnGuideDesc2
		{
			get { return _cPhoneConnGuideDesc2; }
			set
			{
				_cPhoneConnGuideDesc2 = value;
				OnPropertyChanged("CPhoneConnGuideDesc2");
			}
		}

		string _cPhoneConnGuideDesc1;

		public string CPhoneConnGuideDesc1
		{
			get { return _cPhoneConnGuideDesc1; }
			set
			{
				_cPhoneConnGuideDesc1 = value;
				OnPropertyChanged("CPhoneConnGuideDesc1");
			}
		}

		/// <summary>
		/// The three CODC texts that start here each hold their own string. Setting the install
		/// text does not touch the update or sign-up texts.
		/// </summary>
		string _cODCUpdateNow;

		public string CODCUpdateNow
		{
			get { return _cODCUpdateNow; }
			set
			{
				_cODCUpdateNow = value;
				OnPropertyChanged("CODCUpdateNow");
			}
		}

		string _cODCSignUpIntro;

		public string CODCSignUpIntro
		{
			get { return _cODCSignUpIntro; }
			set
			{
				_cODCSignUpIntro = value;
				OnPropertyChanged("CODCSignUpIntro");
			}
		}

		string _cODCInstallNow;

		public string CODCInstallNow
		{
			get { return _cODCInstallNow; }
			set
			{
				_cODCInstallNow = value;
				OnPropertyChanged("CODCInstallNow");
			}
		}

		/// <summary>
		/// CNotSupportConnDevice and CNoSupportPhone are separate from AppNotSupportStr later. Each
		/// notifies only for itself.
		/// </summary>
		string _cNotSupportConnDevice;

		public string CNotSupportConnDevice
		{
			get { return _cNotSupportConnDevice; }
			set
			{
				_cNotSupportConnDevice = value;
				OnPropertyChanged("CNotSupportConnDevice");
			}
		}

		string _cNoSupportPhone;

		public string CNoSupportPhone
		{
			get { return _cNoSupportPhone; }
			set
			{
				_cNoSupportPhone = value;
				OnPropertyChanged("CNoSupportPhone");
			}
		}

		/// <summary>
		/// CNoSelectedCountry and NoCountrySelected, declared much later, are two fields with
		/// mirrored wording. A binding must pick one, because assigning either leaves the other as
		/// it was.
		/// </summary>
		string _cNoSelectedCountry;

		public string CNoSelectedCountry
		{
			get { return _cNoSelectedCountry; }
			set
			{
				_cNoSelectedCountry = value;
				OnPropertyChanged("CNoSelectedCountry");
			}
		}

		string _cNoSelectedApp;

		public string CNoSelectedApp
		{
			get { return _cNoSelectedApp; }
			set
			{
				_cNoSelectedApp = value;
				OnPropertyChanged("CNoSelectedApp");
			}
		}

		/// <summary>
		/// The name is spelled CNomalError, and the notified literal uses that same spelling.
		/// </summary>
		string _cNomalError;

		public string CNomalError
		{
			get { return _cNomalError; }
			set
			{
				_cNomalError = value;
				OnPropertyChanged("CNomalError");
			}
		}

		/// <summary>
		/// The two wish-list description texts are declared 2 then 1. They are independent of
		/// CEmptyWishList, MyWishListNoItemDecStr and MyWishListNoItemDecSubStr, which have their
		/// own fields.
		/// </summary>
		string _cNoAppWishListDesc2;

		public string CNoAppWishListDesc2
		{
			get { return _cNoAppWishListDesc2; }
			set
			{
				_cNoAppWishListDesc2 = value;
				OnPropertyChanged("CNoAppWishListDesc2");
			}
		}

		string _cNoAppWishListDesc1;

		public string CNoAppWishListDesc1
		{
			get { return _cNoAppWishListDesc1; }
			set
			{
				_cNoAppWishListDesc1 = value;
				OnPropertyChanged("CNoAppWishListDesc1");
			}
		}

		/// <summary>
		/// CNewPWSent and CNewPWInfo are separate fields. Setting the sent text does not clear or
		/// replace the info text.
		/// </summary>
		string _cNewPWSent;

		public string CNewPWSent
		{
			get { return _cNewPWSent; }
			set
			{
				_cNewPWSent = value;
				OnPropertyChanged("CNewPWSent");
			}
		}

		string _cNewPWInfo;

		public string CNewPWInfo
		{
			get { return _cNewPWInfo; }
			set
			{
				_cNewPWInfo = value;
				OnPropertyChanged("CNewPWInfo");
			}
		}

		/// <summary>
		/// Each assignment here goes straight to the field with no conversion, so the reference
		/// stored is the one the caller passed.
		/// </summary>
		string _cNewHandset;

		public string CNewHandset
		{
			get { return _cNewHandset; }
			set
			{
				_cNewHandset = value;
				OnPropertyChanged("CNewHandset");
			}
		}

		/// <summary>
		/// Together with CNetworkErrorDesc and CNetworkError below, this is one of three network
		/// texts that share no code other than the common OnPropertyChanged path.
		/// </summary>
		string _cNetworkUnstable;

		public string CNetworkUnstable
		{
			get { return _cNetworkUnstable; }
			set
			{
				_cNetworkUnstable = value;
				OnPropertyChanged("CNetworkUnstable");
			}
		}

		string _cNetworkErrorDesc;

		public string CNetworkErrorDesc
		{
			get { return _cNetworkErrorDesc; }
			set
			{
				_cNetworkErrorDesc = value;
				OnPropertyChanged("CNetworkErrorDesc");
			}
		}

		string _cNetworkError;

		public string CNetworkError
		{
			get { return _cNetworkError; }
			set
			{
				_cNetworkError = value;
				OnPropertyChanged("CNetworkError");
			}
		}

		/// <summary>
		/// CMyWishList is separate from WishListHeaderStr near the end of the class. Each raises
		/// its own event.
		/// </summary>
		string _cMyWishList;

		public string CMyWishList
		{
			get { return _cMyWishList; }
			set
			{
				_cMyWishList = value;
				OnPropertyChanged("CMyWishList");
			}
		}

		string _cMyPhone;

		public string CMyPhone
		{
			get { return _cMyPhone; }
			set
			{
				_cMyPhone = value;
				OnPropertyChanged("CMyPhone");
			}
		}

		/// <summary>
		/// CMyPageMyCoupon does not share storage with MyPageStr. Changing one leaves the other's
		/// listeners unaware.
		/// </summary>
		string _cMyPageMyCoupon;

		public string CMyPageMyCoupon
		{
			get { return _cMyPageMyCoupon; }
			set
			{
				_cMyPageMyCoupon = value;
				OnPropertyChanged("CMyPageMyCoupon");
			}
		}

		string _cMyDownDimmed;

		public string CMyDownDimmed
		{
			get { return _cMyDownDimmed; }
			set
			{
				_cMyDownDimmed = value;
				OnPropertyChanged("CMyDownDimmed");
			}
		}

		/// <summary>
		/// CMustAcceptTermsNConditions and MustAcceptTermsNConditions, declared later, differ only
		/// by the leading C. They are two fields and two events, so a loader must assign the one
		/// the screen binds to.
		/// </summary>
		string _cMustAcceptTermsNConditions;

		public string CMustAcceptTermsNConditions
		{
			get { return _cMustAcceptTermsNConditions; }
			set
			{
				_cMustAcceptTermsNConditions = value;
				OnPropertyChanged("CMustAcceptTermsNConditions");
			}
		}

		string _cMoreInfo;

		public string CMoreInfo
		{
			get { return _cMoreInfo; }
			set
			{
				_cMoreInfo = value;
				OnPropertyChanged("CMoreInfo");
			}
		}

		/// <summary>
		/// The three CModify texts that start here are distinct from ModifyButtonStr and
		/// ModifyPaymentStr later. None is kept in sync with another.
		/// </summary>
		string _cModifyProfileConfirmMsg;

		public string CModifyProfileConfirmMsg
		{
			get { return _cModifyProfileConfirmMsg; }
			set
			{
				_cModifyProfileConfirmMsg = value;
				OnPropertyChanged("CModifyProfileConfirmMsg");
			}
		}

		string _cModifyPaymentInfo;

		public string CModifyPaymentInfo
		{
			get { return _cModifyPaymentInfo; }
			set
			{
				_cModifyPaymentInfo = value;
				OnPropertyChanged("CModifyPaymentInfo");
			}
		}

		string _cModifyComment;

		public string CModifyComment
		{
			get { return _cModifyComment; }
			set
			{
				_cModifyComment = value;
				OnPropertyChanged("CModifyComment");
			}
		}

		/// <summary>
		/// CMainWishlistTooltip has no link to CMainDescription. Each notifies on its own.
		/// </summary>
		string _cMainWishlistTooltip;

		public string CMainWishlistTooltip
		{
			get { return _cMainWishlistTooltip; }
			set
			{
				_cMainWishlistTooltip = value;
				OnPropertyChanged("CMainWishlistTooltip");
			}
		}

		string _cMainDescription;

		public string CMainDescription
		{
			get { return _cMainDescription; }
			set
			{
				_cMainDescription = value;
				OnPropertyChanged("CMainDescription");
			}
		}

		/// <summary>
		/// The three live-update descriptions are declared 3, 2, 1. As elsewhere, the number is
		/// only part of the name.
		/// </summary>
		string _cLiveUpdateDesc3;

		public string CLiveUpdateDesc3
		{
			get { return _cLiveUpdateDesc3; }
			set
			{
				_cLiveUpdateDesc3 = value;
				OnPropertyChanged("CLiveUpdateDesc3");
			}
		}

		string _cLiveUpdateDesc2;

		public string CLiveUpdateDesc2
		{
			get { return _cLiveUpdateDesc2; }
			set
			{
				_cLiveUpdateDesc2 = value;
				OnPropertyChanged("CLiveUpdateDesc2");
			}
		}

		string _cLiveUpdateDesc1;

		public string CLiveUpdateDesc1
		{
			get { return _cLiveUpdateDesc1; }
			set
			{
				_cLiveUpdateDesc1 = value;
				OnPropertyChanged("CLiveUpdateDesc1");
			}
		}

		/// <summary>
		/// Every C-prefixed property here uses the same setter shape, so assigning texts in any
		/// order produces one event per assignment in that same order.
		/// </summary>
		string _cJoinTitle;

		public string CJoinTitle
		{
			get { return _cJoinTitle; }
			set
			{
				_cJoinTitle = value;
				OnPropertyChanged("CJoinTitle");
			}
		}

		/// <summary>
		/// CIssueDate is separate from IsuueNexpiryDateHeader further down. Each has its own
		/// backing field.
		/// </summary>
		string _cIssueDate;

		public string CIssueDate
		{
			get { return _cIssueDate; }
			set
			{
				_cIssueDate = value;
				OnPropertyChanged("CIssueDate");
			}
		}

		/// <summary>
		/// The three CInvalid texts that start here are unrelated to InvalidEmail, InvalidPassword
		/// and InvalidCouponNumber later, which have separate fields.
		/// </summary>
		string _cInvalidInfo;

		public string CInvalidInfo
		{
			get { return _cInvalidInfo; }
			set
			{
				_cInvalidInfo = value;
				OnPropertyChanged("CInvalidInfo");
			}
		}

		string _cInvalidEmail;

		public string CInvalidEmail
		{
			get { return _cInvalidEmail; }
			set
			{
				_cInvalidEmail = value;
				OnPropertyChanged("CInvalidEmail");
			}
		}

		string _cInvalidCardCheckAgain;

		public string CInvalidCardCheckAgain
		{
			get { return _cInvalidCardCheckAgain; }
			set
			{
				_cInvalidCardCheckAgain = value;
				OnPropertyChanged("CInvalidCardCheckAgain");
			}
		}

		/// <summary>
		/// CInstallError and CInstallComplete do not hold any install state. They are only texts,
		/// and nothing in the class sets them on its own.
		/// </summary>
		string _cInstallError;

		public string CInstallError
		{
			get { return _cInstallError; }
			set
			{
				_cInstallError = value;
				OnPropertyChanged("CInstallError");
			}
		}

		string _cInstallComplete;

		public string CInstallComplete
		{
			get { return _cInstallComplete; }
			set
			{
				_cInstallComplete = value;
				OnPropertyChanged("CInstallComplete");
			}
		}

		/// <summary>
		/// CInsertComment is independent of AddCommentStr and CommentsStr later.
		/// </summary>
		string _cInsertComment;

		public string CInsertComment
		{
			get { return _cInsertComment; }
			set
			{
				_cInsertComment = value;
				OnPropertyChanged("CInsertComment");
			}
		}

		/// <summary>
		/// CIDPWInvalid and CEmailPWInvalid are two separate texts. Setting one does not affect the
		/// other.
		/// </summary>
		string _cIDPWInvalid;

		public string CIDPWInvalid
		{
			get { return _cIDPWInvalid; }
			set
			{
				_cIDPWInvalid = value;
				OnPropertyChanged("CIDPWInvalid");
			}
		}

		/// <summary>
		/// Despite its short name, CID holds a display string like its neighbours and goes through
		/// the same store-then-notify setter.
		/// </summary>
		string _cID;

		public string CID
		{
			get { return _cID; }
			set
			{
				_cID = value;
				OnPropertyChanged("CID");
			}
		}

		string _cHandsetSearched;

		public string CHandsetSearched
		{
			get { return _cHandsetSearched; }
			set
			{
				_cHandsetSearched = value;
				OnPropertyChanged("CHandsetSearched");
			}
		}

		/// <summary>
		/// CGetPW is not connected to CFindPW or CFindPWIntro. Each keeps its own value.
		/// </summary>
		string _cGetPW;

		public string CGetPW
		{
			get { return _cGetPW; }
			set
			{
				_cGetPW = value;
				OnPropertyChanged("CGetPW");
			}
		}

		string _cGenderTitle;

		public string CGenderTitle
		{
			get { return _cGenderTitle; }
			set
			{
				_cGenderTitle = value;
				OnPropertyChanged("CGenderTitle");
			}
		}

		string _cFolder;

		public string CFolder
		{
			get { return _cFolder; }
			set
			{
				_cFolder = value;
				OnPropertyChanged("CFolder");
			}
		}

		/// <summary>
		/// The identifier is spelled CFobbidenChars, and the literal matches it exactly.
		/// </summary>
		string _cFobbidenChars;

		public string CFobbidenChars
		{
			get { return _cFobbidenChars; }
			set
			{
				_cFobbidenChars = value;
				OnPropertyChanged("CFobbidenChars");
			}
		}

		/// <summary>
		/// The six CFind texts that start here are each notified separately. Updating the failure
		/// text, for example, does not refresh CFindAgain.
		/// </summary>
		string _cFindPWIntro;

		public string CFindPWIntro
		{
			get { return _cFindPWIntro; }
			set
			{
				_cFindPWIntro = value;
				OnPropertyChanged("CFindPWIntro");
			}
		}

		string _cFindPW;

		public string CFindPW
		{
			get { return _cFindPW; }
			set
			{
				_cFindPW = value;
				OnPropertyChanged("CFindPW");
			}
		}

		string _cFindEmailPW;

		public string CFindEmailPW
		{
			get { return _cFindEmailPW; }
			set
			{
				_cFindEmailPW = value;
				OnPropertyChanged("CFindEmailPW");
			}
		}

		string _cFindEmailFailure;

		public string CFindEmailFailure
		{
			get { return _cFindEmailFailure; }
			set
			{
				_cFindEmailFailure = value;
				OnPropertyChanged("CFindEmailFailure");
			}
		}

		string _cFindEmail;

		public string CFindEmail
		{
			get { return _cFindEmail; }
			set
			{
				_cFindEmail = value;
				OnPropertyChanged("CFindEmail");
			}
		}

		string _cFindAgain;

		public string CFindAgain
		{
			get { return _cFindAgain; }
			set
			{
				_cFindAgain = value;
				OnPropertyChanged("CFindAgain");
			}
		}

		/// <summary>
		/// Only the shown store-then-notify logic runs here. The setter throws nothing of its own,
		/// whatever string it receives.
		/// </summary>
		string _cFileError;

		public string CFileError
		{
			get { return _cFileError; }
			set
			{
				_cFileError = value;
				OnPropertyChanged("CFileError");
			}
		}

		string _cFavoriteSeller;

		public string CFavoriteSeller
		{
			get { return _cFavoriteSeller; }
			set
			{
				_cFavoriteSeller = value;
				OnPropertyChanged("CFavoriteSeller");
			}
		}

		/// <summary>
		/// CFailedAddWishlist is separate from CAddToWishlist and AddWishlistStr.
		/// </summary>
		string _cFailedAddWishlist;

		public string CFailedAddWishlist
		{
			get { return _cFailedAddWishlist; }
			set
			{
				_cFailedAddWishlist = value;
				OnPropertyChanged("CFailedAddWishlist");
			}
		}

		string _cExpiryDate;

		public string CExpiryDate
		{
			get { return _cExpiryDate; }
			set
			{
				_cExpiryDate = value;
				OnPropertyChanged("CExpiryDate");
			}
		}

		/// <summary>
		/// CEnterOwnCouponNumber and EnterYourOwnCouponStr, declared later, are separate fields.
		/// </summary>
		string _cEnterOwnCouponNumber;

		public string CEnterOwnCouponNumber
		{
			get { return _cEnterOwnCouponNumber; }
			set
			{
				_cEnterOwnCouponNumber = value;
				OnPropertyChanged("CEnterOwnCouponNumber");
			}
		}

		string _cEmptyWishList;

		public string CEmptyWishList
		{
			get { return _cEmptyWishList; }
			set
			{
				_cEmptyWishList = value;
				OnPropertyChanged("CEmptyWishList");
			}
		}

		/// <summary>
		/// CEmailSubscription and EmailSubscriptionStr, declared later, have separate fields and
		/// events. Assigning one leaves the other null if it was never set.
		/// </summary>
		string _cEmailSubscription;

		public string CEmailSubscription
		{
			get { return _cEmailSubscription; }
			set
			{
				_cEmailSubscription = value;
				OnPropertyChanged("CEmailSubscription");
			}
		}

		string _cEmailPWInvalid;

		public string CEmailPWInvalid
		{
			get { return _cEmailPWInvalid; }
			set
			{
				_cEmailPWInvalid = value;
				OnPropertyChanged("CEmailPWInvalid");
			}
		}

		/// <summary>
		/// CEmailCanbeMembershipID and CEmailAlreadyUsed are independent. Each setter notifies only
		/// its own name.
		/// </summary>
		string _cEmailCanbeMembershipID;

		public string CEmailCanbeMembershipID
		{
			get { return _cEmailCanbeMembershipID; }
			set
			{
				_cEmailCanbeMembershipID = value;
				OnPropertyChanged("CEmailCanbeMembershipID");
			}
		}

		string _cEmailAlreadyUsed;

		public string CEmailAlreadyUsed
		{
			get { return _cEmailAlreadyUsed; }
			set
			{
				_cEmailAlreadyUsed = value;
				OnPropertyChanged("CEmailAlreadyUsed");
			}
		}

		/// <summary>
		/// The name is spelled Discription, and the literal keeps that spelling. It does not share
		/// state with ViewEligibleStr.
		/// </summary>
		string _cEligibleItemDiscription;

		public string CEligibleItemDiscription
		{
			get { return _cEligibleItemDiscription; }
			set
			{
				_cEligibleItemDiscription = value;
				OnPropertyChanged("CEligibleItemDiscription");
			}
		}

		/// <summary>
		/// The three download texts that start here are unrelated to the DownLoad-spelled
		/// properties later, which use a capital L and have their own fields.
		/// </summary>
		string _cDownloading;

		public string CDownloading
		{
			get { return _cDownloading; }
			set
			{
				_cDownloading = value;
				OnPropertyChanged("CDownloading");
			}
		}

		string _cDownloadCompleteDesc;

		public string CDownloadCompleteDesc
		{
			get { return _cDownloadCompleteDesc; }
			set
			{
				_cDownloadCompleteDesc = value;
				OnPropertyChanged("CDownloadCompleteDesc");
			}
		}

		string _cDownloadComplete;

		public string CDownloadComplete
		{
			get { return _cDownloadComplete; }
			set
			{
				_cDownloadComplete = value;
				OnPropertyChanged("CDownloadComplete");
			}
		}

		/// <summary>
		/// CDisclaimerTitle and CDisclaimerCheck are two separate fields, each with its own event.
		/// </summary>
		string _cDisclaimerTitle;

		public string CDisclaimerTitle
		{
			get { return _cDisclaimerTitle; }
			set
			{
				_cDisclaimerTitle = value;
				OnPropertyChanged("CDisclaimerTitle");
			}
		}

		string _cDisclaimerCheck;

		public string CDisclaimerCheck
		{
			get { return _cDisclaimerCheck; }
			set
			{
				_cDisclaimerCheck = value;
				OnPropertyChanged("CDisclaimerCheck");
			}
		}

		string _cDirectInput;

		public string CDirectInput
		{
			get { return _cDirectInput; }
			set
			{
				_cDirectInput = value;
				OnPropertyChanged("CDirectInput");
			}
		}

		string _cDifferentPhone;

		public string CDifferentPhone
		{
			get { return _cDifferentPhone; }
			set
			{
				_cDifferentPhone = value;
				OnPropertyChanged("CDifferentPhone");
			}
		}

		/// <summary>
		/// CDeleteCommentConfirm and CDelAppsTitle are independent of DelButtonStr and
		/// DeleteButtonStr later.
		/// </summary>
		string _cDeleteCommentConfirm;

		public string CDeleteCommentConfirm
		{
			get { return _cDeleteCommentConfirm; }
			set
			{
				_cDeleteCommentConfirm = value;
				OnPropertyChanged("CDeleteCommentConfirm");
			}
		}

		string _cDelAppsTitle;

		public string CDelAppsTitle
		{
			get { return _cDelAppsTitle; }
			set
			{
				_cDelAppsTitle = value;
				OnPropertyChanged("CDelAppsTitle");
			}
		}

		/// <summary>
		/// CDefaultPhoneDiscription2 is declared before its unnumbered sibling. The two are
		/// notified independently.
		/// </summary>
		string _cDefaultPhoneDiscription2;

		public string CDefaultPhoneDiscription2
		{
			get { return _cDefaultPhoneDiscription2; }
			set
			{
				_cDefaultPhoneDiscription2 = value;
				OnPropertyChanged("CDefaultPhoneDiscription2");
			}
		}

		string _cDefaultPhoneDiscription;

		public string CDefaultPhoneDiscription
		{
			get { return _cDefaultPhoneDiscription; }
			set
			{
				_cDefaultPhoneDiscription = value;
				OnPropertyChanged("CDefaultPhoneDiscription");
			}
		}

		string _cDefaultPhoneChangeAlarm;

		public string CDefaultPhoneChangeAlarm
		{
			get { return _cDefaultPhoneChangeAlarm; }
			set
			{
				_cDefaultPhoneChangeAlarm = value;
				OnPropertyChanged("CDefaultPhoneChangeAlarm");
			}
		}

		/// <summary>
		/// Each notification fires after the assignment, so a handler that runs while another text
		/// is being loaded sees every earlier assignment already in place.
		/// </summary>
		string _cCouponDownCompleteMsg;

		public string CCouponDownCompleteMsg
		{
			get { return _cCouponDownCompleteMsg; }
			set
			{
				_cCouponDownCompleteMsg = value;
				OnPropertyChanged("CCouponDownCompleteMsg");
			}
		}

		/// <summary>
		/// CConnectPhoneToInstall and CConnectPhone are separate. Neither is derived from the
		/// other.
		/// </summary>
		string _cConnectPhoneToInstall;

		public string CConnectPhoneToInstall
		{
			get { return _cConnectPhoneToInstall; }
			set
			{
				_cConnectPhoneToInstall = value;
				OnPropertyChanged("CConnectPhoneToInstall");
			}
		}

		string _cConnectPhone;

		public string CConnectPhone
		{
			get { return _cConnectPhone; }
			set
			{
				_cConnectPhone = value;
				OnPropertyChanged("CConnectPhone");
			}
		}

		/// <summary>
		/// CConfirm is separate from OkStr and YesStr later. Screens bound to different ones can
		/// show different texts.
		/// </summary>
		string _cConfirm;

		public string CConfirm
		{
			get { return _cConfirm; }
			set
			{
				_cConfirm = value;
				OnPropertyChanged("CConfirm");
			}
		}

		/// <summary>
		/// CCompatibleModels and CCompatibilityList differ from CompatiblePhoneMsg and
		/// ViewCompatibilityListStr later, and none of them share storage.
		/// </summary>
		string _cCompatibleModels;

		public string CCompatibleModels
		{
			get { return _cCompatibleModels; }
			set
			{
				_cCompatibleModels = value;
				OnPropertyChanged("CCompatibleModels");
			}
		}

		string _cCompatibilityList;

		public string CCompatibilityList
		{
			get { return _cCompatibilityList; }
			set
			{
				_cCompatibilityList = value;
				OnPropertyChanged("CCompatibilityList");
			}
		}

		/// <summary>
		/// The four CCHP_ texts that start here keep the underscore in both the property and the
		/// notified name. A binding path must include it.
		/// </summary>
		string _cCHP_TempPW;

		public string CCHP_TempPW
		{
			get { return _cCHP_TempPW; }
			set
			{
				_cCHP_TempPW = value;
				OnPropertyChanged("CCHP_TempPW");
			}
		}

		string _cCHP_Subtitle;

		public string CCHP_Subtitle
		{
			get { return _cCHP_Subtitle; }
			set
			{
				_cCHP_Subtitle = value;
				OnPropertyChanged("CCHP_Subtitle");
			}
		}

		string _cCHP_Msg2;

		public string CCHP_Msg2
		{
			get { return _cCHP_Msg2; }
			set
			{
				_cCHP_Msg2 = value;
				OnPropertyChanged("CCHP_Msg2");
			}
		}

		string _cCHP_Msg1;

		public string CCHP_Msg1
		{
			get { return _cCHP_Msg1; }
			set
			{
				_cCHP_Msg1 = value;
				OnPropertyChanged("CCHP_Msg1");
			}
		}

		/// <summary>
		/// CChangeCountryMsg and ChangeConuntryMsg, declared later, are two fields. Assigning one
		/// does not update the other.
		/// </summary>
		string _cChangeCountryMsg;

		public string CChangeCountryMsg
		{
			get { return _cChangeCountryMsg; }
			set
			{
				_cChangeCountryMsg = value;
				OnPropertyChanged("CChangeCountryMsg");
			}
		}

		/// <summary>
		/// Each property in this class is public in both directions, so view code could also
		/// overwrite a text and every subscriber would be told.
		/// </summary>
		string _cCannotUseSpecialChars;

		public string CCannotUseSpecialChars
		{
			get { return _cCannotUseSpecialChars; }
			set
			{
				_cCannotUseSpecialChars = value;
				OnPropertyChanged("CCannotUseSpecialChars");
			}
		}

		string _cAutoLogin;

		public string CAutoLogin
		{
			get { return _cAutoLogin; }
			set
			{
				_cAutoLogin = value;
				OnPropertyChanged("CAutoLogin");
			}
		}

		/// <summary>
		/// CApplication, CAppInstallDesc and CAppDoesnotExist are independent texts with
		/// independent events.
		/// </summary>
		string _cApplication;

		public string CApplication
		{
			get { return _cApplication; }
			set
			{
				_cApplication = value;
				OnPropertyChanged("CApplication");
			}
		}

		string _cAppInstallDesc;

		public string CAppInstallDesc
		{
			get { return _cAppInstallDesc; }
			set
			{
				_cAppInstallDesc = value;
				OnPropertyChanged("CAppInstallDesc");
			}
		}

		string _cAppDoesnotExist;

		public string CAppDoesnotExist
		{
			get { return _cAppDoesnotExist; }
			set
			{
				_cAppDoesnotExist = value;
				OnPropertyChanged("CAppDoesnotExist");
			}
		}

		/// <summary>
		/// The name is spelled CAllFieldMullFill. It is separate from AllRequiredFieldMustFill and
		/// AllRequiredFieldMustFillToChangeCountry later.
		/// </summary>
		string _cAllFieldMullFill;

		public string CAllFieldMullFill
		{
			get { return _cAllFieldMullFill; }
			set
			{
				_cAllFieldMullFill = value;
				OnPropertyChanged("CAllFieldMullFill");
			}
		}

		/// <summary>
		/// CAddToWishlist and AddWishlistStr, declared later, hold separate values.
		/// </summary>
		string _cAddToWishlist;

		public string CAddToWishlist
		{
			get { return _cAddToWishlist; }
			set
			{
				_cAddToWishlist = value;
				OnPropertyChanged("CAddToWishlist");
			}
		}

		string _cAddPhone;

		public string CAddPhone
		{
			get { return _cAddPhone; }
			set
			{
				_cAddPhone = value;
				OnPropertyChanged("CAddPhone");
			}
		}

		/// <summary>
		/// Last of the 146 C-prefixed texts. The numbered block follows.
		/// </summary>
		string _cAdditionalInfo;

		public string CAdditionalInfo
		{
			get { return _cAdditionalInfo; }
			set
			{
				_cAdditionalInfo = value;
				OnPropertyChanged("CAdditionalInfo");
			}
		}

		/// <summary>
		/// The numbered AQuavilorApps properties follow the same store-then-notify pattern as the
		/// named texts. Each literal still has to match its own property, so when one is copied to
		/// add the next number, both the field and the literal must be renumbered. A leftover old
		/// literal would refresh the wrong binding and leave the new one stale.
		/// </summary>
		string _aQuavilorApps001;

		/// <summary>
		/// The numbers run from 001 to 228, each written with three digits. Nothing maps an integer
		/// to one of these properties: a caller with the number 7 has to name AQuavilorApps007,
		/// zeros included.
		/// </summary>
		public string AQuavilorApps001
		{
			get { return _aQuavilorApps001; }
			set
			{
				_aQuavilorApps001 = value;
				OnPropertyChanged("AQuavilorApps001");
			}
		}

		string _aQuavilorApps002;

		public string AQuavilorApps002
		{
			get { return _aQuavilorApps002; }
			set
			{
				_aQuavilorApps002 = value;
				OnPropertyChanged("AQuavilorApps002");
			}
		}

		string _aQuavilorApps003;

		public string AQuavilorApps003
		{
			get { return _aQuavilorApps003; }
			set
			{
				_aQuavilorApps003 = value;
				OnPropertyChanged("AQuavilorApps003");
			}
		}

		string _aQuavilorApps004;

		public string AQuavilorApps004
		{
			get { return _aQuavilorApps004; }
			set
			{
				_aQuavilorApps004 = value;
				OnPropertyChanged("AQuavilorApps004");
			}
		}

		string _aQuavilorApps005;

		public string AQuavilorApps005
		{
			get { return _aQuavilorApps005; }
			set
			{
				_aQuavilorApps005 = value;
				OnPropertyChanged("AQuavilorApps005");
			}
		}

		string _aQuavilorApps006;

		public string AQuavilorApps006
		{
			get { return _aQuavilorApps006; }
			set
			{
				_aQuavilorApps006 = value;
				OnPropertyChanged("AQuavilorApps006");
			}
		}

		string _aQuavilorApps007;

		public string AQuavilorApps007
		{
			get { return _aQuavilorApps007; }
			set
			{
				_aQuavilorApps007 = value;
				OnPropertyChanged("AQuavilorApps007");
			}
		}

		string _aQuavilorApps008;

		public string AQuavilorApps008
		{
			get { return _aQuavilorApps008; }
			set
			{
				_aQuavilorApps008 = value;
				OnPropertyChanged("AQuavilorApps008");
			}
		}

		string _aQuavilorApps009;

		public string AQuavilorApps009
		{
			get { return _aQuavilorApps009; }
			set
			{
				_aQuavilorApps009 = value;
				OnPropertyChanged("AQuavilorApps009");
			}
		}

		string _aQuavilorApps010;

		public string AQuavilorApps010
		{
			get { return _aQuavilorApps010; }
			set
			{
				_aQuavilorApps010 = value;
				OnPropertyChanged("AQuavilorApps010");
			}
		}

		string _aQuavilorApps011;

		public string AQuavilorApps011
		{
			get { return _aQuavilorApps011; }
			set
			{
				_aQuavilorApps011 = value;
				OnPropertyChanged("AQuavilorApps011");
			}
		}

		string _aQuavilorApps012;

		public string AQuavilorApps012
		{
			get { return _aQuavilorApps012; }
			set
			{
				_aQuavilorApps012 = value;
				OnPropertyChanged("AQuavilorApps012");
			}
		}

		string _aQuavilorApps013;

		public string AQuavilorApps013
		{
			get { return _aQuavilorApps013; }
			set
			{
				_aQuavilorApps013 = value;
				OnPropertyChanged("AQuavilorApps013");
			}
		}

		string _aQuavilorApps014;

		public string AQuavilorApps014
		{
			get { return _aQuavilorApps014; }
			set
			{
				_aQuavilorApps014 = value;
				OnPropertyChanged("AQuavilorApps014");
			}
		}

		string _aQuavilorApps015;

		public string AQuavilorApps015
		{
			get { return _aQuavilorApps015; }
			set
			{
				_aQuavilorApps015 = value;
				OnPropertyChanged("AQuavilorApps015");
			}
		}

		string _aQuavilorApps016;

		public string AQuavilorApps016
		{
			get { return _aQuavilorApps016; }
			set
			{
				_aQuavilorApps016 = value;
				OnPropertyChanged("AQuavilorApps016");
			}
		}

		string _aQuavilorApps017;

		public string AQuavilorApps017
		{
			get { return _aQuavilorApps017; }
			set
			{
				_aQuavilorApps017 = value;
				OnPropertyChanged("AQuavilorApps017");
			}
		}

		string _aQuavilorApps018;

		public string AQuavilorApps018
		{
			get { return _aQuavilorApps018; }
			set
			{
				_aQuavilorApps018 = value;
				OnPropertyChanged("AQuavilorApps018");
			}
		}

		string _aQuavilorApps019;

		public string AQuavilorApps019
		{
			get { return _aQuavilorApps019; }
			set
			{
				_aQuavilorApps019 = value;
				OnPropertyChanged("AQuavilorApps019");
			}
		}

		/// <summary>
		/// Entry 020 has its own field, like every entry here. Setting it never changes 019 or 021,
		/// and each assignment raises exactly one event.
		/// </summary>
		string _aQuavilorApps020;

		public string AQuavilorApps020
		{
			get { return _aQuavilorApps020; }
			set
			{
				_aQuavilorApps020 = value;
				OnPropertyChanged("AQuavilorApps020");
			}
		}

		string _aQuavilorApps021;

		public string AQuavilorApps021
		{
			get { return _aQuavilorApps021; }
			set
			{
				_aQuavilorApps021 = value;
				OnPropertyChanged("AQuavilorApps021");
			}
		}

		string _aQuavilorApps022;

		public string AQuavilorApps022
		{
			get { return _aQuavilorApps022; }
			set
			{
				_aQuavilorApps022 = value;
				OnPropertyChanged("AQuavilorApps022");
			}
		}

		string _aQuavilorApps023;

		public string AQuavilorApps023
		{
			get { return _aQuavilorApps023; }
			set
			{
				_aQuavilorApps023 = value;
				OnPropertyChanged("AQuavilorApps023");
			}
		}

		string _aQuavilorApps024;

		public string AQuavilorApps024
		{
			get { return _aQuavilorApps024; }
			set
			{
				_aQuavilorApps024 = value;
				OnPropertyChanged("AQuavilorApps024");
			}
		}

		string _aQuavilorApps025;

		public string AQuavilorApps025
		{
			get { return _aQuavilorApps025; }
			set
			{
				_aQuavilorApps025 = value;
				OnPropertyChanged("AQuavilorApps025");
			}
		}

		string _aQuavilorApps026;

		public string AQuavilorApps026
		{
			get { return _aQuavilorApps026; }
			set
			{
				_aQuavilorApps026 = value;
				OnPropertyChanged("AQuavilorApps026");
			}
		}

		string _aQuavilorApps027;

		public string AQuavilorApps027
		{
			get { return _aQuavilorApps027; }
			set
			{
				_aQuavilorApps027 = value;
				OnPropertyChanged("AQuavilorApps027");
			}
		}

		string _aQuavilorApps028;

		public string AQuavilorApps028
		{
			get { return _aQuavilorApps028; }
			set
			{
				_aQuavilorApps028 = value;
				OnPropertyChanged("AQuavilorApps028");
			}
		}

		string _aQuavilorApps029;

		public string AQuavilorApps029
		{
			get { return _aQuavilorApps029; }
			set
			{
				_aQuavilorApps029 = value;
				OnPropertyChanged("AQuavilorApps029");
			}
		}

		string _aQuavilorApps030;

		public string AQuavilorApps030
		{
			get { return _aQuavilorApps030; }
			set
			{
				_aQuavilorApps030 = value;
				OnPropertyChanged("AQuavilorApps030");
			}
		}

		string _aQuavilorApps031;

		public string AQuavilorApps031
		{
			get { return _aQuavilorApps031; }
			set
			{
				_aQuavilorApps031 = value;
				OnPropertyChanged("AQuavilorApps031");
			}
		}

		string _aQuavilorApps032;

		public string AQuavilorApps032
		{
			get { return _aQuavilorApps032; }
			set
			{
				_aQuavilorApps032 = value;
				OnPropertyChanged("AQuavilorApps032");
			}
		}

		string _aQuavilorApps033;

		public string AQuavilorApps033
		{
			get { return _aQuavilorApps033; }
			set
			{
				_aQuavilorApps033 = value;
				OnPropertyChanged("AQuavilorApps033");
			}
		}

		string _aQuavilorApps034;

		public string AQuavilorApps034
		{
			get { return _aQuavilorApps034; }
			set
			{
				_aQuavilorApps034 = value;
				OnPropertyChanged("AQuavilorApps034");
			}
		}

		string _aQuavilorApps035;

		public string AQuavilorApps035
		{
			get { return _aQuavilorApps035; }
			set
			{
				_aQuavilorApps035 = value;
				OnPropertyChanged("AQuavilorApps035");
			}
		}

		string _aQuavilorApps036;

		public string AQuavilorApps036
		{
			get { return _aQuavilorApps036; }
			set
			{
				_aQuavilorApps036 = value;
				OnPropertyChanged("AQuavilorApps036");
			}
		}

		string _aQuavilorApps037;

		public string AQuavilorApps037
		{
			get { return _aQuavilorApps037; }
			set
			{
				_aQuavilorApps037 = value;
				OnPropertyChanged("AQuavilorApps037");
			}
		}

		string _aQuavilorApps038;

		public string AQuavilorApps038
		{
			get { return _aQuavilorApps038; }
			set
			{
				_aQuavilorApps038 = value;
				OnPropertyChanged("AQuavilorApps038");
			}
		}

		string _aQuavilorApps039;

		public string AQuavilorApps039
		{
			get { return _aQuavilorApps039; }
			set
			{
				_aQuavilorApps039 = value;
				OnPropertyChanged("AQuavilorApps039");
			}
		}

		string _aQuavilorApps040;

		public string AQuavilorApps040
		{
			get { return _aQuavilorApps040; }
			set
			{
				_aQuavilorApps040 = value;
				OnPropertyChanged("AQuavilorApps040");
			}
		}

		string _aQuavilorApps041;

		public string AQuavilorApps041
		{
			get { return _aQuavilorApps041; }
			set
			{
				_aQuavilorApps041 = value;
				OnPropertyChanged("AQuavilorApps041");
			}
		}

		string _aQuavilorApps042;

		public string AQuavilorApps042
		{
			get { return _aQuavilorApps042; }
			set
			{
				_aQuavilorApps042 = value;
				OnPropertyChanged("AQuavilorApps042");
			}
		}

		string _aQuavilorApps043;

		public string AQuavilorApps043
		{
			get { return _aQuavilorApps043; }
			set
			{
				_aQuavilorApps043 = value;
				OnPropertyChanged("AQuavilorApps043");
			}
		}

		string _aQuavilorApps044;

		public string AQuavilorApps044
		{
			get { return _aQuavilorApps044; }
			set
			{
				_aQuavilorApps044 = value;
				OnPropertyChanged("AQuavilorApps044");
			}
		}

		string _aQuavilorApps045;

		public string AQuavilorApps045
		{
			get { return _aQuavilorApps045; }
			set
			{
				_aQuavilorApps045 = value;
				OnPropertyChanged("AQuavilorApps045");
			}
		}

		string _aQuavilorApps046;

		public string AQuavilorApps046
		{
			get { return _aQuavilorApps046; }
			set
			{
				_aQuavilorApps046 = value;
				OnPropertyChanged("AQuavilorApps046");
			}
		}

		string _aQuavilorApps047;

		public string AQuavilorApps047
		{
			get { return _aQuavilorApps047; }
			set
			{
				_aQuavilorApps047 = value;
				OnPropertyChanged("AQuavilorApps047");
			}
		}

		string _aQuavilorApps048;

		public string AQuavilorApps048
		{
			get { return _aQuavilorApps048; }
			set
			{
				_aQuavilorApps048 = value;
				OnPropertyChanged("AQuavilorApps048");
			}
		}

		string _aQuavilorApps049;

		public string AQuavilorApps049
		{
			get { return _aQuavilorApps049; }
			set
			{
				_aQuavilorApps049 = value;
				OnPropertyChanged("AQuavilorApps049");
			}
		}

		string _aQuavilorApps050;

		public string AQuavilorApps050
		{
			get { return _aQuavilorApps050; }
			set
			{
				_aQuavilorApps050 = value;
				OnPropertyChanged("AQuavilorApps050");
			}
		}

		string _aQuavilorApps051;

		public string AQuavilorApps051
		{
			get { return _aQuavilorApps051; }
			set
			{
				_aQuavilorApps051 = value;
				OnPropertyChanged("AQuavilorApps051");
			}
		}

		string _aQuavilorApps052;

		public string AQuavilorApps052
		{
			get { return _aQuavilorApps052; }
			set
			{
				_aQuavilorApps052 = value;
				OnPropertyChanged("AQuavilorApps052");
			}
		}

		string _aQuavilorApps053;

		public string AQuavilorApps053
		{
			get { return _aQuavilorApps053; }
			set
			{
				_aQuavilorApps053 = value;
				OnPropertyChanged("AQuavilorApps053");
			}
		}

		string _aQuavilorApps054;

		public string AQuavilorApps054
		{
			get { return _aQuavilorApps054; }
			set
			{
				_aQuavilorApps054 = value;
				OnPropertyChanged("AQuavilorApps054");
			}
		}

		string _aQuavilorApps055;

		public string AQuavilorApps055
		{
			get { return _aQuavilorApps055; }
			set
			{
				_aQuavilorApps055 = value;
				OnPropertyChanged("AQuavilorApps055");
			}
		}

		string _aQuavilorApps056;

		public string AQuavilorApps056
		{
			get { return _aQuavilorApps056; }
			set
			{
				_aQuavilorApps056 = value;
				OnPropertyChanged("AQuavilorApps056");
			}
		}

		string _aQuavilorApps057;

		public string AQuavilorApps057
		{
			get { return _aQuavilorApps057; }
			set
			{
				_aQuavilorApps057 = value;
				OnPropertyChanged("AQuavilorApps057");
			}
		}

		string _aQuavilorApps058;

		public string AQuavilorApps058
		{
			get { return _aQuavilorApps058; }
			set
			{
				_aQuavilorApps058 = value;
				OnPropertyChanged("AQuavilorApps058");
			}
		}

		string _aQuavilorApps059;

		public string AQuavilorApps059
		{
			get { return _aQuavilorApps059; }
			set
			{
				_aQuavilorApps059 = value;
				OnPropertyChanged("AQuavilorApps059");
			}
		}

		string _aQuavilorApps060;

		public string AQuavilorApps060
		{
			get { return _aQuavilorApps060; }
			set
			{
				_aQuavilorApps060 = value;
				OnPropertyChanged("AQuavilorApps060");
			}
		}

		string _aQuavilorApps061;

		public string AQuavilorApps061
		{
			get { return _aQuavilorApps061; }
			set
			{
				_aQuavilorApps061 = value;
				OnPropertyChanged("AQuavilorApps061");
			}
		}

		string _aQuavilorApps062;

		public string AQuavilorApps062
		{
			get { return _aQuavilorApps062; }
			set
			{
				_aQuavilorApps062 = value;
				OnPropertyChanged("AQuavilorApps062");
			}
		}

		string _aQuavilorApps063;

		public string AQuavilorApps063
		{
			get { return _aQuavilorApps063; }
			set
			{
				_aQuavilorApps063 = value;
				OnPropertyChanged("AQuavilorApps063");
			}
		}

		string _aQuavilorApps064;

		public string AQuavilorApps064
		{
			get { return _aQuavilorApps064; }
			set
			{
				_aQuavilorApps064 = value;
				OnPropertyChanged("AQuavilorApps064");
			}
		}

		string _aQuavilorApps065;

		public string AQuavilorApps065
		{
			get { return _aQuavilorApps065; }
			set
			{
				_aQuavilorApps065 = value;
				OnPropertyChanged("AQuavilorApps065");
			}
		}

		string _aQuavilorApps066;

		public string AQuavilorApps066
		{
			get { return _aQuavilorApps066; }
			set
			{
				_aQuavilorApps066 = value;
				OnPropertyChanged("AQuavilorApps066");
			}
		}

		string _aQuavilorApps067;

		public string AQuavilorApps067
		{
			get { return _aQuavilorApps067; }
			set
			{
				_aQuavilorApps067 = value;
				OnPropertyChanged("AQuavilorApps067");
			}
		}

		string _aQuavilorApps068;

		public string AQuavilorApps068
		{
			get { return _aQuavilorApps068; }
			set
			{
				_aQuavilorApps068 = value;
				OnPropertyChanged("AQuavilorApps068");
			}
		}

		string _aQuavilorApps069;

		public string AQuavilorApps069
		{
			get { return _aQuavilorApps069; }
			set
			{
				_aQuavilorApps069 = value;
				OnPropertyChanged("AQuavilorApps069");
			}
		}

		string _aQuavilorApps070;

		public string AQuavilorApps070
		{
			get { return _aQuavilorApps070; }
			set
			{
				_aQuavilorApps070 = value;
				OnPropertyChanged("AQuavilorApps070");
			}
		}

		string _aQuavilorApps071;

		public string AQuavilorApps071
		{
			get { return _aQuavilorApps071; }
			set
			{
				_aQuavilorApps071 = value;
				OnPropertyChanged("AQuavilorApps071");
			}
		}

		string _aQuavilorApps072;

		public string AQuavilorApps072
		{
			get { return _aQuavilorApps072; }
			set
			{
				_aQuavilorApps072 = value;
				OnPropertyChanged("AQuavilorApps072");
			}
		}

		string _aQuavilorApps073;

		public string AQuavilorApps073
		{
			get { return _aQuavilorApps073; }
			set
			{
				_aQuavilorApps073 = value;
				OnPropertyChanged("AQuavilorApps073");
			}
		}

		string _aQuavilorApps074;

		public string AQuavilorApps074
		{
			get { return _aQuavilorApps074; }
			set
			{
				_aQuavilorApps074 = value;
				OnPropertyChanged("AQuavilorApps074");
			}
		}

		string _aQuavilorApps075;

		public string AQuavilorApps075
		{
			get { return _aQuavilorApps075; }
			set
			{
				_aQuavilorApps075 = value;
				OnPropertyChanged("AQuavilorApps075");
			}
		}

		string _aQuavilorApps076;

		public string AQuavilorApps076
		{
			get { return _aQuavilorApps076; }
			set
			{
				_aQuavilorApps076 = value;
				OnPropertyChanged("AQuavilorApps076");
			}
		}

		string _aQuavilorApps077;

		public string AQuavilorApps077
		{
			get { return _aQuavilorApps077; }
			set
			{
				_aQuavilorApps077 = value;
				OnPropertyChanged("AQuavilorApps077");
			}
		}

		string _aQuavilorApps078;

		public string AQuavilorApps078
		{
			get { return _aQuavilorApps078; }
			set
			{
				_aQuavilorApps078 = value;
				OnPropertyChanged("AQuavilorApps078");
			}
		}

		string _aQuavilorApps079;

		public string AQuavilorApps079
		{
			get { return _aQuavilorApps079; }
			set
			{
				_aQuavilorApps079 = value;
				OnPropertyChanged("AQuavilorApps079");
			}
		}

		string _aQuavilorApps080;

		public string AQuavilorApps080
		{
			get { return _aQuavilorApps080; }
			set
			{
				_aQuavilorApps080 = value;
				OnPropertyChanged("AQuavilorApps080");
			}
		}

		string _aQuavilorApps081;

		public string AQuavilorApps081
		{
			get { return _aQuavilorApps081; }
			set
			{
				_aQuavilorApps081 = value;
				OnPropertyChanged("AQuavilorApps081");
			}
		}

		string _aQuavilorApps082;

		public string AQuavilorApps082
		{
			get { return _aQuavilorApps082; }
			set
			{
				_aQuavilorApps082 = value;
				OnPropertyChanged("AQuavilorApps082");
			}
		}

		string _aQuavilorApps083;

		public string AQuavilorApps083
		{
			get { return _aQuavilorApps083; }
			set
			{
				_aQuavilorApps083 = value;
				OnPropertyChanged("AQuavilorApps083");
			}
		}

		string _aQuavilorApps084;

		public string AQuavilorApps084
		{
			get { return _aQuavilorApps084; }
			set
			{
				_aQuavilorApps084 = value;
				OnPropertyChanged("AQuavilorApps084");
			}
		}

		string _aQuavilorApps085;

		public string AQuavilorApps085
		{
			get { return _aQuavilorApps085; }
			set
			{
				_aQuavilorApps085 = value;
				OnPropertyChanged("AQuavilorApps085");
			}
		}

		string _aQuavilorApps086;

		public string AQuavilorApps086
		{
			get { return _aQuavilorApps086; }
			set
			{
				_aQuavilorApps086 = value;
				OnPropertyChanged("AQuavilorApps086");
			}
		}

		string _aQuavilorApps087;

		public string AQuavilorApps087
		{
			get { return _aQuavilorApps087; }
			set
			{
				_aQuavilorApps087 = value;
				OnPropertyChanged("AQuavilorApps087");
			}
		}

		string _aQuavilorApps088;

		public string AQuavilorApps088
		{
			get { return _aQuavilorApps088; }
			set
			{
				_aQuavilorApps088 = value;
				OnPropertyChanged("AQuavilorApps088");
			}
		}

		string _aQuavilorApps089;

		public string AQuavilorApps089
		{
			get { return _aQuavilorApps089; }
			set
			{
				_aQuavilorApps089 = value;
				OnPropertyChanged("AQuavilorApps089");
			}
		}

		string _aQuavilorApps090;

		public string AQuavilorApps090
		{
			get { return _aQuavilorApps090; }
			set
			{
				_aQuavilorApps090 = value;
				OnPropertyChanged("AQuavilorApps090");
			}
		}

		string _aQuavilorApps091;

		public string AQuavilorApps091
		{
			get { return _aQuavilorApps091; }
			set
			{
				_aQuavilorApps091 = value;
				OnPropertyChanged("AQuavilorApps091");
			}
		}

		string _aQuavilorApps092;

		public string AQuavilorApps092
		{
			get { return _aQuavilorApps092; }
			set
			{
				_aQuavilorApps092 = value;
				OnPropertyChanged("AQuavilorApps092");
			}
		}

		string _aQuavilorApps093;

		public string AQuavilorApps093
		{
			get { return _aQuavilorApps093; }
			set
			{
				_aQuavilorApps093 = value;
				OnPropertyChanged("AQuavilorApps093");
			}
		}

		string _aQuavilorApps094;

		public string AQuavilorApps094
		{
			get { return _aQuavilorApps094; }
			set
			{
				_aQuavilorApps094 = value;
				OnPropertyChanged("AQuavilorApps094");
			}
		}

		string _aQuavilorApps095;

		public string AQuavilorApps095
		{
			get { return _aQuavilorApps095; }
			set
			{
				_aQuavilorApps095 = value;
				OnPropertyChanged("AQuavilorApps095");
			}
		}

		string _aQuavilorApps096;

		public string AQuavilorApps096
		{
			get { return _aQuavilorApps096; }
			set
			{
				_aQuavilorApps096 = value;
				OnPropertyChanged("AQuavilorApps096");
			}
		}

		string _aQuavilorApps097;

		public string AQuavilorApps097
		{
			get { return _aQuavilorApps097; }
			set
			{
				_aQuavilorApps097 = value;
				OnPropertyChanged("AQuavilorApps097");
			}
		}

		string _aQuavilorApps098;

		public string AQuavilorApps098
		{
			get { return _aQuavilorApps098; }
			set
			{
				_aQuavilorApps098 = value;
				OnPropertyChanged("AQuavilorApps098");
			}
		}

		string _aQuavilorApps099;

		public string AQuavilorApps099
		{
			get { return _aQuavilorApps099; }
			set
			{
				_aQuavilorApps099 = value;
				OnPropertyChanged("AQuavilorApps099");
			}
		}

		/// <summary>
		/// From 100 on, the three-digit numbers need no leading zero, so AQuavilorApps099 and
		/// AQuavilorApps100 still have names of equal length.
		/// </summary>
		string _aQuavilorApps100;

		public string AQuavilorApps100
		{
			get { return _aQuavilorApps100; }
			set
			{
				_aQuavilorApps100 = value;
				OnPropertyChanged("AQuavilorApps100");
			}
		}

		string _aQuavilorApps101;

		public string AQuavilorApps101
		{
			get { return _aQuavilorApps101; }
			set
			{
				_aQuavilorApps101 = value;
				OnPropertyChanged("AQuavilorApps101");
			}
		}

		string _aQuavilorApps102;

		public string AQuavilorApps102
		{
			get { return _aQuavilorApps102; }
			set
			{
				_aQuavilorApps102 = value;
				OnPropertyChanged("AQuavilorApps102");
			}
		}

		string _aQuavilorApps103;

		public string AQuavilorApps103
		{
			get { return _aQuavilorApps103; }
			set
			{
				_aQuavilorApps103 = value;
				OnPropertyChanged("AQuavilorApps103");
			}
		}

		string _aQuavilorApps104;

		public string AQuavilorApps104
		{
			get { return _aQuavilorApps104; }
			set
			{
				_aQuavilorApps104 = value;
				OnPropertyChanged("AQuavilorApps104");
			}
		}

		string _aQuavilorApps105;

		public string AQuavilorApps105
		{
			get { return _aQuavilorApps105; }
			set
			{
				_aQuavilorApps105 = value;
				OnPropertyChanged("AQuavilorApps105");
			}
		}

		string _aQuavilorApps106;

		public string AQuavilorApps106
		{
			get { return _aQuavilorApps106; }
			set
			{
				_aQuavilorApps106 = value;
				OnPropertyChanged("AQuavilorApps106");
			}
		}

		string _aQuavilorApps107;

		public string AQuavilorApps107
		{
			get { return _aQuavilorApps107; }
			set
			{
				_aQuavilorApps107 = value;
				OnPropertyChanged("AQuavilorApps107");
			}
		}

		string _aQuavilorApps108;

		public string AQuavilorApps108
		{
			get { return _aQuavilorApps108; }
			set
			{
				_aQuavilorApps108 = value;
				OnPropertyChanged("AQuavilorApps108");
			}
		}

		string _aQuavilorApps109;

		public string AQuavilorApps109
		{
			get { return _aQuavilorApps109; }
			set
			{
				_aQuavilorApps109 = value;
				OnPropertyChanged("AQuavilorApps109");
			}
		}

		string _aQuavilorApps110;

		public string AQuavilorApps110
		{
			get { return _aQuavilorApps110; }
			set
			{
				_aQuavilorApps110 = value;
				OnPropertyChanged("AQuavilorApps110");
			}
		}

		string _aQuavilorApps111;

		public string AQuavilorApps111
		{
			get { return _aQuavilorApps111; }
			set
			{
				_aQuavilorApps111 = value;
				OnPropertyChanged("AQuavilorApps111");
			}
		}

		string _aQuavilorApps112;

		public string AQuavilorApps112
		{
			get { return _aQuavilorApps112; }
			set
			{
				_aQuavilorApps112 = value;
				OnPropertyChanged("AQuavilorApps112");
			}
		}

		string _aQuavilorApps113;

		public string AQuavilorApps113
		{
			get { return _aQuavilorApps113; }
			set
			{
				_aQuavilorApps113 = value;
				OnPropertyChanged("AQuavilorApps113");
			}
		}

		string _aQuavilorApps114;

		public string AQuavilorApps114
		{
			get { return _aQuavilorApps114; }
			set
			{
				_aQuavilorApps114 = value;
				OnPropertyChanged("AQuavilorApps114");
			}
		}

		string _aQuavilorApps115;

		public string AQuavilorApps115
		{
			get { return _aQuavilorApps115; }
			set
			{
				_aQuavilorApps115 = value;
				OnPropertyChanged("AQuavilorApps115");
			}
		}

		string _aQuavilorApps116;

		public string AQuavilorApps116
		{
			get { return _aQuavilorApps116; }
			set
			{
				_aQuavilorApps116 = value;
				OnPropertyChanged("AQuavilorApps116");
			}
		}

		string _aQuavilorApps117;

		public string AQuavilorApps117
		{
			get { return _aQuavilorApps117; }
			set
			{
				_aQuavilorApps117 = value;
				OnPropertyChanged("AQuavilorApps117");
			}
		}

		string _aQuavilorApps118;

		public string AQuavilorApps118
		{
			get { return _aQuavilorApps118; }
			set
			{
				_aQuavilorApps118 = value;
				OnPropertyChanged("AQuavilorApps118");
			}
		}

		string _aQuavilorApps119;

		public string AQuavilorApps119
		{
			get { return _aQuavilorApps119; }
			set
			{
				_aQuavilorApps119 = value;
				OnPropertyChanged("AQuavilorApps119");
			}
		}

		string _aQuavilorApps120;

		public string AQuavilorApps120
		{
			get { return _aQuavilorApps120; }
			set
			{
				_aQuavilorApps120 = value;
				OnPropertyChanged("AQuavilorApps120");
			}
		}

		string _aQuavilorApps121;

		public string AQuavilorApps121
		{
			get { return _aQuavilorApps121; }
			set
			{
				_aQuavilorApps121 = value;
				OnPropertyChanged("AQuavilorApps121");
			}
		}

		string _aQuavilorApps122;

		public string AQuavilorApps122
		{
			get { return _aQuavilorApps122; }
			set
			{
				_aQuavilorApps122 = value;
				OnPropertyChanged("AQuavilorApps122");
			}
		}

		string _aQuavilorApps123;

		public string AQuavilorApps123
		{
			get { return _aQuavilorApps123; }
			set
			{
				_aQuavilorApps123 = value;
				OnPropertyChanged("AQuavilorApps123");
			}
		}

		string _aQuavilorApps124;

		public string AQuavilorApps124
		{
			get { return _aQuavilorApps124; }
			set
			{
				_aQuavilorApps124 = value;
				OnPropertyChanged("AQuavilorApps124");
			}
		}

		string _aQuavilorApps125;

		public string AQuavilorApps125
		{
			get { return _aQuavilorApps125; }
			set
			{
				_aQuavilorApps125 = value;
				OnPropertyChanged("AQuavilorApps125");
			}
		}

		string _aQuavilorApps126;

		public string AQuavilorApps126
		{
			get { return _aQuavilorApps126; }
			set
			{
				_aQuavilorApps126 = value;
				OnPropertyChanged("AQuavilorApps126");
			}
		}

		string _aQuavilorApps127;

		public string AQuavilorApps127
		{
			get { return _aQuavilorApps127; }
			set
			{
				_aQuavilorApps127 = value;
				OnPropertyChanged("AQuavilorApps127");
			}
		}

		string _aQuavilorApps128;

		public string AQuavilorApps128
		{
			get { return _aQuavilorApps128; }
			set
			{
				_aQuavilorApps128 = value;
				OnPropertyChanged("AQuavilorApps128");
			}
		}

		string _aQuavilorApps129;

		public string AQuavilorApps129
		{
			get { return _aQuavilorApps129; }
			set
			{
				_aQuavilorApps129 = value;
				OnPropertyChanged("AQuavilorApps129");
			}
		}

		string _aQuavilorApps130;

		public string AQuavilorApps130
		{
			get { return _aQuavilorApps130; }
			set
			{
				_aQuavilorApps130 = value;
				OnPropertyChanged("AQuavilorApps130");
			}
		}

		string _aQuavilorApps131;

		public string AQuavilorApps131
		{
			get { return _aQuavilorApps131; }
			set
			{
				_aQuavilorApps131 = value;
				OnPropertyChanged("AQuavilorApps131");
			}
		}

		string _aQuavilorApps132;

		public string AQuavilorApps132
		{
			get { return _aQuavilorApps132; }
			set
			{
				_aQuavilorApps132 = value;
				OnPropertyChanged("AQuavilorApps132");
			}
		}

		string _aQuavilorApps133;

		public string AQuavilorApps133
		{
			get { return _aQuavilorApps133; }
			set
			{
				_aQuavilorApps133 = value;
				OnPropertyChanged("AQuavilorApps133");
			}
		}

		string _aQuavilorApps134;

		public string AQuavilorApps134
		{
			get { return _aQuavilorApps134; }
			set
			{
				_aQuavilorApps134 = value;
				OnPropertyChanged("AQuavilorApps134");
			}
		}

		string _aQuavilorApps135;

		public string AQuavilorApps135
		{
			get { return _aQuavilorApps135; }
			set
			{
				_aQuavilorApps135 = value;
				OnPropertyChanged("AQuavilorApps135");
			}
		}

		string _aQuavilorApps136;

		public string AQuavilorApps136
		{
			get { return _aQuavilorApps136; }
			set
			{
				_aQuavilorApps136 = value;
				OnPropertyChanged("AQuavilorApps136");
			}
		}

		string _aQuavilorApps137;

		public string AQuavilorApps137
		{
			get { return _aQuavilorApps137; }
			set
			{
				_aQuavilorApps137 = value;
				OnPropertyChanged("AQuavilorApps137");
			}
		}

		string _aQuavilorApps138;

		public string AQuavilorApps138
		{
			get { return _aQuavilorApps138; }
			set
			{
				_aQuavilorApps138 = value;
				OnPropertyChanged("AQuavilorApps138");
			}
		}

		string _aQuavilorApps139;

		public string AQuavilorApps139
		{
			get { return _aQuavilorApps139; }
			set
			{
				_aQuavilorApps139 = value;
				OnPropertyChanged("AQuavilorApps139");
			}
		}

		string _aQuavilorApps140;

		public string AQuavilorApps140
		{
			get { return _aQuavilorApps140; }
			set
			{
				_aQuavilorApps140 = value;
				OnPropertyChanged("AQuavilorApps140");
			}
		}

		string _aQuavilorApps141;

		public string AQuavilorApps141
		{
			get { return _aQuavilorApps141; }
			set
			{
				_aQuavilorApps141 = value;
				OnPropertyChanged("AQuavilorApps141");
			}
		}

		string _aQuavilorApps142;

		public string AQuavilorApps142
		{
			get { return _aQuavilorApps142; }
			set
			{
				_aQuavilorApps142 = value;
				OnPropertyChanged("AQuavilorApps142");
			}
		}

		string _aQuavilorApps143;

		public string AQuavilorApps143
		{
			get { return _aQuavilorApps143; }
			set
			{
				_aQuavilorApps143 = value;
				OnPropertyChanged("AQuavilorApps143");
			}
		}

		string _aQuavilorApps144;

		public string AQuavilorApps144
		{
			get { return _aQuavilorApps144; }
			set
			{
				_aQuavilorApps144 = value;
				OnPropertyChanged("AQuavilorApps144");
			}
		}

		string _aQuavilorApps145;

		public string AQuavilorApps145
		{
			get { return _aQuavilorApps145; }
			set
			{
				_aQuavilorApps145 = value;
				OnPropertyChanged("AQuavilorApps145");
			}
		}

		string _aQuavilorApps146;

		public string AQuavilorApps146
		{
			get { return _aQuavilorApps146; }
			set
			{
				_aQuavilorApps146 = value;
				OnPropertyChanged("AQuavilorApps146");
			}
		}

		string _aQuavilorApps147;

		public string AQuavilorApps147
		{
			get { return _aQuavilorApps147; }
			set
			{
				_aQuavilorApps147 = value;
				OnPropertyChanged("AQuavilorApps147");
			}
		}

		string _aQuavilorApps148;

		public string AQuavilorApps148
		{
			get { return _aQuavilorApps148; }
			set
			{
				_aQuavilorApps148 = value;
				OnPropertyChanged("AQuavilorApps148");
			}
		}

		string _aQuavilorApps149;

		public string AQuavilorApps149
		{
			get { return _aQuavilorApps149; }
			set
			{
				_aQuavilorApps149 = value;
				OnPropertyChanged("AQuavilorApps149");
			}
		}

		string _aQuavilorApps150;

		public string AQuavilorApps150
		{
			get { return _aQuavilorApps150; }
			set
			{
				_aQuavilorApps150 = value;
				OnPropertyChanged("AQuavilorApps150");
			}
		}

		string _aQuavilorApps151;

		public string AQuavilorApps151
		{
			get { return _aQuavilorApps151; }
			set
			{
				_aQuavilorApps151 = value;
				OnPropertyChanged("AQuavilorApps151");
			}
		}

		string _aQuavilorApps152;

		public string AQuavilorApps152
		{
			get { return _aQuavilorApps152; }
			set
			{
				_aQuavilorApps152 = value;
				OnPropertyChanged("AQuavilorApps152");
			}
		}

		string _aQuavilorApps153;

		public string AQuavilorApps153
		{
			get { return _aQuavilorApps153; }
			set
			{
				_aQuavilorApps153 = value;
				OnPropertyChanged("AQuavilorApps153");
			}
		}

		string _aQuavilorApps154;

		public string AQuavilorApps154
		{
			get { return _aQuavilorApps154; }
			set
			{
				_aQuavilorApps154 = value;
				OnPropertyChanged("AQuavilorApps154");
			}
		}

		string _aQuavilorApps155;

		public string AQuavilorApps155
		{
			get { return _aQuavilorApps155; }
			set
			{
				_aQuavilorApps155 = value;
				OnPropertyChanged("AQuavilorApps155");
			}
		}

		string _aQuavilorApps156;

		public string AQuavilorApps156
		{
			get { return _aQuavilorApps156; }
			set
			{
				_aQuavilorApps156 = value;
				OnPropertyChanged("AQuavilorApps156");
			}
		}

		string _aQuavilorApps157;

		public string AQuavilorApps157
		{
			get { return _aQuavilorApps157; }
			set
			{
				_aQuavilorApps157 = value;
				OnPropertyChanged("AQuavilorApps157");
			}
		}

		string _aQuavilorApps158;

		public string AQuavilorApps158
		{
			get { return _aQuavilorApps158; }
			set
			{
				_aQuavilorApps158 = value;
				OnPropertyChanged("AQuavilorApps158");
			}
		}

		string _aQuavilorApps159;

		public string AQuavilorApps159
		{
			get { return _aQuavilorApps159; }
			set
			{
				_aQuavilorApps159 = value;
				OnPropertyChanged("AQuavilorApps159");
			}
		}

		string _aQuavilorApps160;

		public string AQuavilorApps160
		{
			get { return _aQuavilorApps160; }
			set
			{
				_aQuavilorApps160 = value;
				OnPropertyChanged("AQuavilorApps160");
			}
		}

		string _aQuavilorApps161;

		public string AQuavilorApps161
		{
			get { return _aQuavilorApps161; }
			set
			{
				_aQuavilorApps161 = value;
				OnPropertyChanged("AQuavilorApps161");
			}
		}

		string _aQuavilorApps162;

		public string AQuavilorApps162
		{
			get { return _aQuavilorApps162; }
			set
			{
				_aQuavilorApps162 = value;
				OnPropertyChanged("AQuavilorApps162");
			}
		}

		string _aQuavilorApps163;

		public string AQuavilorApps163
		{
			get { return _aQuavilorApps163; }
			set
			{
				_aQuavilorApps163 = value;
				OnPropertyChanged("AQuavilorApps163");
			}
		}

		string _aQuavilorApps164;

		public string AQuavilorApps164
		{
			get { return _aQuavilorApps164; }
			set
			{
				_aQuavilorApps164 = value;
				OnPropertyChanged("AQuavilorApps164");
			}
		}

		string _aQuavilorApps165;

		public string AQuavilorApps165
		{
			get { return _aQuavilorApps165; }
			set
			{
				_aQuavilorApps165 = value;
				OnPropertyChanged("AQuavilorApps165");
			}
		}

		string _aQuavilorApps166;

		public string AQuavilorApps166
		{
			get { return _aQuavilorApps166; }
			set
			{
				_aQuavilorApps166 = value;
				OnPropertyChanged("AQuavilorApps166");
			}
		}

		string _aQuavilorApps167;

		public string AQuavilorApps167
		{
			get { return _aQuavilorApps167; }
			set
			{
				_aQuavilorApps167 = value;
				OnPropertyChanged("AQuavilorApps167");
			}
		}

		string _aQuavilorApps168;

		public string AQuavilorApps168
		{
			get { return _aQuavilorApps168; }
			set
			{
				_aQuavilorApps168 = value;
				OnPropertyChanged("AQuavilorApps168");
			}
		}

		string _aQuavilorApps169;

		public string AQuavilorApps169
		{
			get { return _aQuavilorApps169; }
			set
			{
				_aQuavilorApps169 = value;
				OnPropertyChanged("AQuavilorApps169");
			}
		}

		string _aQuavilorApps170;

		public string AQuavilorApps170
		{
			get { return _aQuavilorApps170; }
			set
			{
				_aQuavilorApps170 = value;
				OnPropertyChanged("AQuavilorApps170");
			}
		}

		string _aQuavilorApps171;

		public string AQuavilorApps171
		{
			get { return _aQuavilorApps171; }
			set
			{
				_aQuavilorApps171 = value;
				OnPropertyChanged("AQuavilorApps171");
			}
		}

		string _aQuavilorApps172;

		public string AQuavilorApps172
		{
			get { return _aQuavilorApps172; }
			set
			{
				_aQuavilorApps172 = value;
				OnPropertyChanged("AQuavilorApps172");
			}
		}

		string _aQuavilorApps173;

		public string AQuavilorApps173
		{
			get { return _aQuavilorApps173; }
			set
			{
				_aQuavilorApps173 = value;
				OnPropertyChanged("AQuavilorApps173");
			}
		}

		string _aQuavilorApps174;

		public string AQuavilorApps174
		{
			get { return _aQuavilorApps174; }
			set
			{
				_aQuavilorApps174 = value;
				OnPropertyChanged("AQuavilorApps174");
			}
		}

		string _aQuavilorApps175;

		public string AQuavilorApps175
		{
			get { return _aQuavilorApps175; }
			set
			{
				_aQuavilorApps175 = value;
				OnPropertyChanged("AQuavilorApps175");
			}
		}

		string _aQuavilorApps176;

		public string AQuavilorApps176
		{
			get { return _aQuavilorApps176; }
			set
			{
				_aQuavilorApps176 = value;
				OnPropertyChanged("AQuavilorApps176");
			}
		}

		string _aQuavilorApps177;

		public string AQuavilorApps177
		{
			get { return _aQuavilorApps177; }
			set
			{
				_aQuavilorApps177 = value;
				OnPropertyChanged("AQuavilorApps177");
			}
		}

		string _aQuavilorApps178;

		public string AQuavilorApps178
		{
			get { return _aQuavilorApps178; }
			set
			{
				_aQuavilorApps178 = value;
				OnPropertyChanged("AQuavilorApps178");
			}
		}

		string _aQuavilorApps179;

		public string AQuavilorApps179
		{
			get { return _aQuavilorApps179; }
			set
			{
				_aQuavilorApps179 = value;
				OnPropertyChanged("AQuavilorApps179");
			}
		}

		string _aQuavilorApps180;

		public string AQuavilorApps180
		{
			get { return _aQuavilorApps180; }
			set
			{
				_aQuavilorApps180 = value;
				OnPropertyChanged("AQuavilorApps180");
			}
		}

		string _aQuavilorApps181;

		public string AQuavilorApps181
		{
			get { return _aQuavilorApps181; }
			set
			{
				_aQuavilorApps181 = value;
				OnPropertyChanged("AQuavilorApps181");
			}
		}

		string _aQuavilorApps182;

		public string AQuavilorApps182
		{
			get { return _aQuavilorApps182; }
			set
			{
				_aQuavilorApps182 = value;
				OnPropertyChanged("AQuavilorApps182");
			}
		}

		string _aQuavilorApps183;

		public string AQuavilorApps183
		{
			get { return _aQuavilorApps183; }
			set
			{
				_aQuavilorApps183 = value;
				OnPropertyChanged("AQuavilorApps183");
			}
		}

		string _aQuavilorApps184;

		public string AQuavilorApps184
		{
			get { return _aQuavilorApps184; }
			set
			{
				_aQuavilorApps184 = value;
				OnPropertyChanged("AQuavilorApps184");
			}
		}

		string _aQuavilorApps185;

		public string AQuavilorApps185
		{
			get { return _aQuavilorApps185; }
			set
			{
				_aQuavilorApps185 = value;
				OnPropertyChanged("AQuavilorApps185");
			}
		}

		string _aQuavilorApps186;

		public string AQuavilorApps186
		{
			get { return _aQuavilorApps186; }
			set
			{
				_aQuavilorApps186 = value;
				OnPropertyChanged("AQuavilorApps186");
			}
		}

		string _aQuavilorApps187;

		public string AQuavilorApps187
		{
			get { return _aQuavilorApps187; }
			set
			{
				_aQuavilorApps187 = value;
				OnPropertyChanged("AQuavilorApps187");
			}
		}

		string _aQuavilorApps188;

		public string AQuavilorApps188
		{
			get { return _aQuavilorApps188; }
			set
			{
				_aQuavilorApps188 = value;
				OnPropertyChanged("AQuavilorApps188");
			}
		}

		string _aQuavilorApps189;

		public string AQuavilorApps189
		{
			get { return _aQuavilorApps189; }
			set
			{
				_aQuavilorApps189 = value;
				OnPropertyChanged("AQuavilorApps189");
			}
		}

		string _aQuavilorApps190;

		public string AQuavilorApps190
		{
			get { return _aQuavilorApps190; }
			set
			{
				_aQuavilorApps190 = value;
				OnPropertyChanged("AQuavilorApps190");
			}
		}

		string _aQuavilorApps191;

		public string AQuavilorApps191
		{
			get { return _aQuavilorApps191; }
			set
			{
				_aQuavilorApps191 = value;
				OnPropertyChanged("AQuavilorApps191");
			}
		}

		string _aQuavilorApps192;

		public string AQuavilorApps192
		{
			get { return _aQuavilorApps192; }
			set
			{
				_aQuavilorApps192 = value;
				OnPropertyChanged("AQuavilorApps192");
			}
		}

		string _aQuavilorApps193;

		public string AQuavilorApps193
		{
			get { return _aQuavilorApps193; }
			set
			{
				_aQuavilorApps193 = value;
				OnPropertyChanged("AQuavilorApps193");
			}
		}

		string _aQuavilorApps194;

		public string AQuavilorApps194
		{
			get { return _aQuavilorApps194; }
			set
			{
				_aQuavilorApps194 = value;
				OnPropertyChanged("AQuavilorApps194");
			}
		}

		string _aQuavilorApps195;

		public string AQuavilorApps195
		{
			get { return _aQuavilorApps195; }
			set
			{
				_aQuavilorApps195 = value;
				OnPropertyChanged("AQuavilorApps195");
			}
		}

		string _aQuavilorApps196;

		public string AQuavilorApps196
		{
			get { return _aQuavilorApps196; }
			set
			{
				_aQuavilorApps196 = value;
				OnPropertyChanged("AQuavilorApps196");
			}
		}

		string _aQuavilorApps197;

		public string AQuavilorApps197
		{
			get { return _aQuavilorApps197; }
			set
			{
				_aQuavilorApps197 = value;
				OnPropertyChanged("AQuavilorApps197");
			}
		}

		string _aQuavilorApps198;

		public string AQuavilorApps198
		{
			get { return _aQuavilorApps198; }
			set
			{
				_aQuavilorApps198 = value;
				OnPropertyChanged("AQuavilorApps198");
			}
		}

		string _aQuavilorApps199;

		public string AQuavilorApps199
		{
			get { return _aQuavilorApps199; }
			set
			{
				_aQuavilorApps199 = value;
				OnPropertyChanged("AQuavilorApps199");
			}
		}

		string _aQuavilorApps200;

		public string AQuavilorApps200
		{
			get { return _aQuavilorApps200; }
			set
			{
				_aQuavilorApps200 = value;
				OnPropertyChanged("AQuavilorApps200");
			}
		}

		string _aQuavilorApps201;

		public string AQuavilorApps201
		{
			get { return _aQuavilorApps201; }
			set
			{
				_aQuavilorApps201 = value;
				OnPropertyChanged("AQuavilorApps201");
			}
		}

		string _aQuavilorApps202;

		public string AQuavilorApps202
		{
			get { return _aQuavilorApps202; }
			set
			{
				_aQuavilorApps202 = value;
				OnPropertyChanged("AQuavilorApps202");
			}
		}

		string _aQuavilorApps203;

		public string AQuavilorApps203
		{
			get { return _aQuavilorApps203; }
			set
			{
				_aQuavilorApps203 = value;
				OnPropertyChanged("AQuavilorApps203");
			}
		}

		string _aQuavilorApps204;

		public string AQuavilorApps204
		{
			get { return _aQuavilorApps204; }
			set
			{
				_aQuavilorApps204 = value;
				OnPropertyChanged("AQuavilorApps204");
			}
		}

		string _aQuavilorApps205;

		public string AQuavilorApps205
		{
			get { return _aQuavilorApps205; }
			set
			{
				_aQuavilorApps205 = value;
				OnPropertyChanged("AQuavilorApps205");
			}
		}

		string _aQuavilorApps206;

		public string AQuavilorApps206
		{
			get { return _aQuavilorApps206; }
			set
			{
				_aQuavilorApps206 = value;
				OnPropertyChanged("AQuavilorApps206");
			}
		}

		string _aQuavilorApps207;

		public string AQuavilorApps207
		{
			get { return _aQuavilorApps207; }
			set
			{
				_aQuavilorApps207 = value;
				OnPropertyChanged("AQuavilorApps207");
			}
		}

		string _aQuavilorApps208;

		public string AQuavilorApps208
		{
			get { return _aQuavilorApps208; }
			set
			{
				_aQuavilorApps208 = value;
				OnPropertyChanged("AQuavilorApps208");
			}
		}

		string _aQuavilorApps209;

		public string AQuavilorApps209
		{
			get { return _aQuavilorApps209; }
			set
			{
				_aQuavilorApps209 = value;
				OnPropertyChanged("AQuavilorApps209");
			}
		}

		string _aQuavilorApps210;

		public string AQuavilorApps210
		{
			get { return _aQuavilorApps210; }
			set
			{
				_aQuavilorApps210 = value;
				OnPropertyChanged("AQuavilorApps210");
			}
		}

		string _aQuavilorApps211;

		public string AQuavilorApps211
		{
			get { return _aQuavilorApps211; }
			set
			{
				_aQuavilorApps211 = value;
				OnPropertyChanged("AQuavilorApps211");
			}
		}

		string _aQuavilorApps212;

		public string AQuavilorApps212
		{
			get { return _aQuavilorApps212; }
			set
			{
				_aQuavilorApps212 = value;
				OnPropertyChanged("AQuavilorApps212");
			}
		}

		string _aQuavilorApps213;

		public string AQuavilorApps213
		{
			get { return _aQuavilorApps213; }
			set
			{
				_aQuavilorApps213 = value;
				OnPropertyChanged("AQuavilorApps213");
			}
		}

		string _aQuavilorApps214;

		public string AQuavilorApps214
		{
			get { return _aQuavilorApps214; }
			set
			{
				_aQuavilorApps214 = value;
				OnPropertyChanged("AQuavilorApps214");
			}
		}

		string _aQuavilorApps215;

		public string AQuavilorApps215
		{
			get { return _aQuavilorApps215; }
			set
			{
				_aQuavilorApps215 = value;
				OnPropertyChanged("AQuavilorApps215");
			}
		}

		string _aQuavilorApps216;

		public string AQuavilorApps216
		{
			get { return _aQuavilorApps216; }
			set
			{
				_aQuavilorApps216 = value;
				OnPropertyChanged("AQuavilorApps216");
			}
		}

		string _aQuavilorApps217;

		public string AQuavilorApps217
		{
			get { return _aQuavilorApps217; }
			set
			{
				_aQuavilorApps217 = value;
				OnPropertyChanged("AQuavilorApps217");
			}
		}

		string _aQuavilorApps218;

		public string AQuavilorApps218
		{
			get { return _aQuavilorApps218; }
			set
			{
				_aQuavilorApps218 = value;
				OnPropertyChanged("AQuavilorApps218");
			}
		}

		string _aQuavilorApps219;

		public string AQuavilorApps219
		{
			get { return _aQuavilorApps219; }
			set
			{
				_aQuavilorApps219 = value;
				OnPropertyChanged("AQuavilorApps219");
			}
		}

		string _aQuavilorApps220;

		public string AQuavilorApps220
		{
			get { return _aQuavilorApps220; }
			set
			{
				_aQuavilorApps220 = value;
				OnPropertyChanged("AQuavilorApps220");
			}
		}

		string _aQuavilorApps221;

		public string AQuavilorApps221
		{
			get { return _aQuavilorApps221; }
			set
			{
				_aQuavilorApps221 = value;
				OnPropertyChanged("AQuavilorApps221");
			}
		}

		string _aQuavilorApps222;

		public string AQuavilorApps222
		{
			get { return _aQuavilorApps222; }
			set
			{
				_aQuavilorApps222 = value;
				OnPropertyChanged("AQuavilorApps222");
			}
		}

		string _aQuavilorApps223;

		public string AQuavilorApps223
		{
			get { return _aQuavilorApps223; }
			set
			{
				_aQuavilorApps223 = value;
				OnPropertyChanged("AQuavilorApps223");
			}
		}

		string _aQuavilorApps224;

		public string AQuavilorApps224
		{
			get { return _aQuavilorApps224; }
			set
			{
				_aQuavilorApps224 = value;
				OnPropertyChanged("AQuavilorApps224");
			}
		}

		string _aQuavilorApps225;

		public string AQuavilorApps225
		{
			get { return _aQuavilorApps225; }
			set
			{
				_aQuavilorApps225 = value;
				OnPropertyChanged("AQuavilorApps225");
			}
		}

		string _aQuavilorApps226;

		public string AQuavilorApps226
		{
			get { return _aQuavilorApps226; }
			set
			{
				_aQuavilorApps226 = value;
				OnPropertyChanged("AQuavilorApps226");
			}
		}

		string _aQuavilorApps227;

		public string AQuavilorApps227
		{
			get { return _aQuavilorApps227; }
			set
			{
				_aQuavilorApps227 = value;
				OnPropertyChanged("AQuavilorApps227");
			}
		}

		/// <summary>
		/// Entry 228 is the last numbered text. The count is fixed by these declarations rather
		/// than by a collection, so a 229th entry needs its own field and property.
		/// </summary>
		string _aQuavilorApps228;

		public string AQuavilorApps228
		{
			get { return _aQuavilorApps228; }
			set
			{
				_aQuavilorApps228 = value;
				OnPropertyChanged("AQuavilorApps228");
			}
		}

		/// <summary>
		/// From here the backing fields are marked private explicitly and use lower camel case
		/// without an underscore. Their access is the same as the fields above, because C# fields
		/// default to private.
		/// </summary>
		private string settingCurrentStoreStr;
		public string SettingCurrentStoreStr
		{
			get { return settingCurrentStoreStr; }
			set
			{
				settingCurrentStoreStr = value;
				OnPropertyChanged("SettingCurrentStoreStr");
			}
		}

		private string becomePartnerStr;
		public string BecomePartnerStr
		{
			get { return becomePartnerStr; }
			set
			{
				becomePartnerStr = value;
				OnPropertyChanged("BecomePartnerStr");
			}
		}

		/// <summary>
		/// AppsTvLink, MobileDeviceLink and the other Link properties use the same setter as the
		/// texts. The class does not check the format of the string stored here.
		/// </summary>
		private string appsTvLink;
		public string AppsTvLink
		{
			get { return appsTvLink; }
			set
			{
				appsTvLink = value;
				OnPropertyChanged("AppsTvLink");
			}
		}

		private string mobileDeviceLink;
		public string MobileDeviceLink
		{
			get { return mobileDeviceLink; }
			set
			{
				mobileDeviceLink = value;
				OnPropertyChanged("MobileDeviceLink");
			}
		}

		/// <summary>
		/// SelectPhoneStr, SelectedPhoneStr and ConnectedPhoneStr are three fields. Assigning one
		/// never updates the others.
		/// </summary>
		private string selectPhoneStr;
		public string SelectPhoneStr
		{
			get { return selectPhoneStr; }
			set
			{
				selectPhoneStr = value;
				OnPropertyChanged("SelectPhoneStr");
			}
		}

		private string selectedPhoneStr;
		public string SelectedPhoneStr
		{
			get { return selectedPhoneStr; }
			set
			{
				selectedPhoneStr = value;
				OnPropertyChanged("SelectedPhoneStr");
			}
		}

		private string connectedPhoneStr;
		public string ConnectedPhoneStr
		{
			get { return connectedPhoneStr; }
			set
			{
				connectedPhoneStr = value;
				OnPropertyChanged("ConnectedPhoneStr");
			}
		}

		/// <summary>
		/// MyDownloadsStr, DownloadStatusStr, GoToMyDownloadsStr and MyDownloadTopAreaStr are
		/// independent values, each notified under its own name.
		/// </summary>
		private string myDownloadsStr;
		public string MyDownloadsStr
		{
			get { return myDownloadsStr; }
			set
			{
				myDownloadsStr = value;
				OnPropertyChanged("MyDownloadsStr");
			}
		}

		private string downloadStatusStr;
		public string DownloadStatusStr
		{
			get { return downloadStatusStr; }
			set
			{
				downloadStatusStr = value;
				OnPropertyChanged("DownloadStatusStr");
			}
		}

		private string goToMyDownloadsStr;
		public string GoToMyDownloadsStr
		{
			get { return goToMyDownloadsStr; }
			set
			{
				goToMyDownloadsStr = value;
				OnPropertyChanged("GoToMyDownloadsStr");
			}
		}

		/// <summary>
		/// ErrorStr is a single text with no list or history. Assigning it replaces the previous
		/// value outright.
		/// </summary>
		private string errorStr;
		public string ErrorStr
		{
			get { return errorStr; }
			set
			{
				errorStr = value;
				OnPropertyChanged("ErrorStr");
			}
		}

		/// <summary>
		/// SupportStr and the user-guide, FAQ, notice and online-support texts after it each have a
		/// separate field.
		/// </summary>
		private string supportStr;
		public string SupportStr
		{
			get { return supportStr; }
			set
			{
				supportStr = value;
				OnPropertyChanged("SupportStr");
			}
		}

		private string userGuideStr;
		public string UserGuideStr
		{
			get { return userGuideStr; }
			set
			{
				userGuideStr = value;
				OnPropertyChanged("UserGuideStr");
			}
		}

		private string faqStr;
		public string FaqStr
		{
			get { return faqStr; }
			set
			{
				faqStr = value;
				OnPropertyChanged("FaqStr");
			}
		}

		private string noticeStr;
		public string NoticeStr
		{
			get { return noticeStr; }
			set
			{
				noticeStr = value;
				OnPropertyChanged("NoticeStr");
			}
		}

		private string onlineSupportStr;
		public string OnlineSupportStr
		{
			get { return onlineSupportStr; }
			set
			{
				onlineSupportStr = value;
				OnPropertyChanged("OnlineSupportStr");
			}
		}

		/// <summary>
		/// PartnerDeveloper has no Str suffix, but it behaves exactly like the suffixed properties.
		/// </summary>
		private string partnerDeveloper;
		public string PartnerDeveloper
		{
			get { return partnerDeveloper; }
			set
			{
				partnerDeveloper = value;
				OnPropertyChanged("PartnerDeveloper");
			}
		}

		private string releasedStr;
		public string ReleasedStr
		{
			get { return releasedStr; }
			set
			{
				releasedStr = value;
				OnPropertyChanged("ReleasedStr");
			}
		}

		/// <summary>
		/// The name uses DownLoaded with a capital L. It is separate from RecentDownLoadedComboStr
		/// later.
		/// </summary>
		private string relatedDownLoadedStr;
		public string RelatedDownLoadedStr
		{
			get { return relatedDownLoadedStr; }
			set
			{
				relatedDownLoadedStr = value;
				OnPropertyChanged("RelatedDownLoadedStr");
			}
		}
		
		/// <summary>
		/// ViewPurchaseHistoryStr is independent of PurchaseHistoryHeader later.
		/// </summary>
		private string viewPurchaseHistoryStr;
		public string ViewPurchaseHistoryStr
		{
			get { return viewPurchaseHistoryStr; }
			set
			{
				viewPurchaseHistoryStr = value;
				OnPropertyChanged("ViewPurchaseHistoryStr");
			}
		}

		private string myDownloadTopAreaStr;
		public string MyDownloadTopAreaStr
		{
			get { return myDownloadTopAreaStr; }
			set
			{
				myDownloadTopAreaStr = value;
				OnPropertyChanged("MyDownloadTopAreaStr");
			}
		}

		/// <summary>
		/// InstallingStr and InstallStr are different members with different notified names.
		/// </summary>
		private string installingStr;
		public string InstallingStr
		{
			get { return installingStr; }
			set
			{
				installingStr = value;
				OnPropertyChanged("InstallingStr");
			}
		}

		private string myPageStr;
		public string MyPageStr
		{
			get { return myPageStr; }
			set
			{
				myPageStr = value;
				OnPropertyChanged("MyPageStr");
			}
		}

		/// <summary>
		/// SignInStr, SignOutStr and SignUpStr are three fields. Changing one does not notify about
		/// the others.
		/// </summary>
		private string signInStr;
		public string SignInStr
		{
			get { return signInStr; }
			set
			{
				signInStr = value;
				OnPropertyChanged("SignInStr");
			}
		}
		
		private string signOutStr;
		public string SignOutStr
		{
			get { return signOutStr; }
			set
			{
				signOutStr = value;
				OnPropertyChanged("SignOutStr");
			}
		}
		
		private string signUpStr;
		public string SignUpStr
		{
			get { return signUpStr; }
			set
			{
				signUpStr = value;
				OnPropertyChanged("SignUpStr");
			}
		}

		private string downInstallMsgStr;
		public string DownInstallMsgStr
		{
			get { return downInstallMsgStr; }
			set
			{
				downInstallMsgStr = value;
				OnPropertyChanged("DownInstallMsgStr");
			}
		}

		/// <summary>
		/// CouponIconNew holds a string, and nothing here loads or checks an image for it.
		/// </summary>
		private string couponIconNew;
		public string CouponIconNew
		{
			get { return couponIconNew; }
			set
			{
				couponIconNew = value;
				OnPropertyChanged("CouponIconNew");
			}
		}


        /// <summary>
        /// From here the texts are declared mostly in alphabetical order, with EventIconFree placed
        /// after AllProductsStr. Declaration order has no run-time effect.
        /// </summary>
        private string accountInformationStr;
        public string AccountInformationStr
		{
			get { return accountInformationStr; }
			set
			{
				accountInformationStr = value;
				OnPropertyChanged("AccountInformationStr");
			}
		}

		private string addCommentStr;
		public string AddCommentStr
		{
			get { return addCommentStr; }
			set
			{
				addCommentStr = value;
				OnPropertyChanged("AddCommentStr");
			}
		}

		private string addCreditCardStr;
		public string AddCreditCardStr
		{
			get { return addCreditCardStr; }
			set
			{
				addCreditCardStr = value;
				OnPropertyChanged("AddCreditCardStr");
			}
		}

		private string addWishlistStr;
		public string AddWishlistStr
		{
			get { return addWishlistStr; }
			set
			{
				addWishlistStr = value;
				OnPropertyChanged("AddWishlistStr");
			}
		}

		private string ageRestStr;
		public string AgeRestStr
		{
			get { return ageRestStr; }
			set
			{
				ageRestStr = value;
				OnPropertyChanged("AgeRestStr");
			}
		}

		/// <summary>
		/// The name is spelled AleadyDownloaded, and the literal matches. It is separate from
		/// HasBeenDownloaded.
		/// </summary>
		private string aleadyDownloaded;
		public string AleadyDownloaded
		{
			get { return aleadyDownloaded; }
			set
			{
				aleadyDownloaded = value;
				OnPropertyChanged("AleadyDownloaded");
			}
		}

        private string allProductsStr;
        public string AllProductsStr
		{
			get { return allProductsStr; }
			set
			{
				allProductsStr = value;
				OnPropertyChanged("AllProductsStr");
			}
		}

		/// <summary>
		/// EventIconFree sits out of alphabetical order. It keeps its own field and event like
		/// every other text.
		/// </summary>
		private string eventIconFree;
		public string EventIconFree
		{
			get { return eventIconFree; }
			set
			{
				eventIconFree = value;
				OnPropertyChanged("EventIconFree");
			}
		}

		/// <summary>
		/// AllRequiredFieldMustFill and AllRequiredFieldMustFillToChangeCountry are two independent
		/// texts.
		/// </summary>
		private string allRequiredFieldMustFill;
		public string AllRequiredFieldMustFill
		{
			get { return allRequiredFieldMustFill; }
			set
			{
				allRequiredFieldMustFill = value;
				OnPropertyChanged("AllRequiredFieldMustFill");
			}
		}

		private string allRequiredFieldMustFillToChangeCountry;
		public string AllRequiredFieldMustFillToChangeCountry
		{
			get { return allRequiredFieldMustFillToChangeCountry; }
			set
			{
				allRequiredFieldMustFillToChangeCountry = value;
				OnPropertyChanged("AllRequiredFieldMustFillToChangeCountry");
			}
		}

		private string allSearchStr;
		public string AllSearchStr
		{
			get { return allSearchStr; }
			set
			{
				allSearchStr = value;
				OnPropertyChanged("AllSearchStr");
			}
		}

		private string allowedStr;
		public string AllowedStr
		{
			get { return allowedStr; }
			set
			{
				allowedStr = value;
				OnPropertyChanged("AllowedStr");
			}
		}

		private string alphabetStr;
		public string AlphabetStr
		{
			get { return alphabetStr; }
			set
			{
				alphabetStr = value;
				OnPropertyChanged("AlphabetStr");
			}
		}

		/// <summary>
		/// AlreadyBoughtStr is unrelated to AleadyDownloaded and HasBeenDownloaded.
		/// </summary>
		private string alreadyBoughtStr;
		public string AlreadyBoughtStr
		{
			get { return alreadyBoughtStr; }
			set
			{
				alreadyBoughtStr = value;
				OnPropertyChanged("AlreadyBoughtStr");
			}
		}

		/// <summary>
		/// AppInfoHeader, AppNotSupportStr, AppProductsHeader and AppStoreStr are separate fields
		/// with separate events.
		/// </summary>
		private string appInfoHeader;
		public string AppInfoHeader
		{
			get { return appInfoHeader; }
			set
			{
				appInfoHeader = value;
				OnPropertyChanged("AppInfoHeader");
			}
		}

		private string appNotSupportStr;
		public string AppNotSupportStr
		{
			get { return appNotSupportStr; }
			set
			{
				appNotSupportStr = value;
				OnPropertyChanged("AppNotSupportStr");
			}
		}

		private string appProductsHeader;
		public string AppProductsHeader
		{
			get { return appProductsHeader; }
			set
			{
				appProductsHeader = value;
				OnPropertyChanged("AppProductsHeader");
			}
		}

		private string appStoreStr;
		public string AppStoreStr
		{
			get { return appStoreStr; }
			set
			{
				appStoreStr = value;
				OnPropertyChanged("AppStoreStr");
			}
		}
		
		/// <summary>
		/// AskTheSellerLinkStr, AskTheSellerStr and AskTheSellerTopMsg each notify only for
		/// themselves.
		/// </summary>
		private string askTheSellerLinkStr;
		public string AskTheSellerLinkStr
		{
			get { return askTheSellerLinkStr; }
			set
			{
				askTheSellerLinkStr = value;
				OnPropertyChanged("AskTheSellerLinkStr");
			}
		}

		private string askTheSellerStr;
		public string AskTheSellerStr
		{
			get { return askTheSellerStr; }
			set
			{
				askTheSellerStr = value;
				OnPropertyChanged("AskTheSellerStr");
			}
		}

        private string askTheSellerTopMsg;
        public string AskTheSellerTopMsg
		{
			get { return askTheSellerTopMsg; }
			set
			{
				askTheSellerTopMsg = value;
				OnPropertyChanged("AskTheSellerTopMsg");
			}
		}

		/// <summary>
		/// AverageRatingStr and AvgHeaderStr are two different texts. Setting one leaves the other
		/// as it was.
		/// </summary>
		private string averageRatingStr;
		public string AverageRatingStr
		{
			get { return averageRatingStr; }
			set
			{
				averageRatingStr = value;
				OnPropertyChanged("AverageRatingStr");
			}
		}
		
		private string avgHeaderStr;
		public string AvgHeaderStr
		{
			get { return avgHeaderStr; }
			set
			{
				avgHeaderStr = value;
				OnPropertyChanged("AvgHeaderStr");
			}
		}

		/// <summary>
		/// BestMatchStr and BestSellingStr are independent of MostPopularStr, MostRecentStr,
		/// HighPriceStr and LowPriceStr later.
		/// </summary>
		private string bestMatchStr;
		public string BestMatchStr
		{
			get { return bestMatchStr; }
			set
			{
				bestMatchStr = value;
				OnPropertyChanged("BestMatchStr");
			}
		}

		private string bestSellingStr;
		public string BestSellingStr
		{
			get { return bestSellingStr; }
			set
			{
				bestSellingStr = value;
				OnPropertyChanged("BestSellingStr");
			}
		}

		private string birthStr;
		public string BirthStr
		{
			get { return birthStr; }
			set
			{
				birthStr = value;
				OnPropertyChanged("BirthStr");
			}
		}

		/// <summary>
		/// BundleStr, BundledProductStr and the EventBundled texts later do not share state.
		/// </summary>
		private string bundleStr;
		public string BundleStr
		{
			get { return bundleStr; }
			set
			{
				bundleStr = value;
				OnPropertyChanged("BundleStr");
			}
		}
		
		private string bundledProductStr;
		public string BundledProductStr
		{
			get { return bundledProductStr; }
			set
			{
				bundledProductStr = value;
				OnPropertyChanged("BundledProductStr");
			}
		}
		
		/// <summary>
		/// BuyButtonStr, GetButtonStr and TryButtonStr are separate fields.
		/// </summary>
		private string buyButtonStr;
		public string BuyButtonStr
		{
			get { return buyButtonStr; }
			set
			{
				buyButtonStr = value;
				OnPropertyChanged("BuyButtonStr");
			}
		}
		
		private string cancelStr;
		public string CancelStr
		{
			get { return cancelStr; }
			set
			{
				cancelStr = value;
				OnPropertyChanged("CancelStr");
			}
		}

		/// <summary>
		/// CannotUsedCardSelectedCountry and CannotUsedItem are distinct from EasyBuyCannotUsedCard
		/// and NormalCannotUsedCard.
		/// </summary>
		private string cannotUsedCardSelectedCountry;
		public string CannotUsedCardSelectedCountry
		{
			get { return cannotUsedCardSelectedCountry; }
			set
			{
				cannotUsedCardSelectedCountry = value;
				OnPropertyChanged("CannotUsedCardSelectedCountry");
			}
		}

		private string cannotUsedItem;
		public string CannotUsedItem
		{
			get { return cannotUsedItem; }
			set
			{
				cannotUsedItem = value;
				OnPropertyChanged("CannotUsedItem");
			}
		}

		private string categoryHeaderStr;
		public string CategoryHeaderStr
		{
			get { return categoryHeaderStr; }
			set
			{
				categoryHeaderStr = value;
				OnPropertyChanged("CategoryHeaderStr");
			}
		}

		/// <summary>
		/// The name is spelled ChangeConuntryMsg. It is independent of CChangeCountryMsg and
		/// CountryChanged.
		/// </summary>
		private string changeConuntryMsg;
		public string ChangeConuntryMsg
		{
			get { return changeConuntryMsg; }
			set
			{
				changeConuntryMsg = value;
				OnPropertyChanged("ChangeConuntryMsg");
			}
		}

		/// <summary>
		/// ChangeCountryStr, ChangePasswdStr, ChangePhoneStr and ChangeStr each raise one event,
		/// for their own names only.
		/// </summary>
		private string changeCountryStr;
		public string ChangeCountryStr
		{
			get { return changeCountryStr; }
			set
			{
				changeCountryStr = value;
				OnPropertyChanged("ChangeCountryStr");
			}
		}

		private string changePasswdStr;
		public string ChangePasswdStr
		{
			get { return changePasswdStr; }
			set
			{
				changePasswdStr = value;
				OnPropertyChanged("ChangePasswdStr");
			}
		}
		
		private string changePhoneStr;
		public string ChangePhoneStr
		{
			get { return changePhoneStr; }
			set
			{
				changePhoneStr = value;
				OnPropertyChanged("ChangePhoneStr");
			}
		}
		
		private string changeStr;
		public string ChangeStr
		{
			get { return changeStr; }
			set
			{
				changeStr = value;
				OnPropertyChanged("ChangeStr");
			}
		}

		private string checkConnectivity;
		public string CheckConnectivity
		{
			get { return checkConnectivity; }
			set
			{
				checkConnectivity = value;
				OnPropertyChanged("CheckConnectivity");
			}
		}
		
		/// <summary>
		/// ChkAppMsg is stored unchanged, with no trimming or formatting.
		/// </summary>
		private string chkAppMsg;
		public string ChkAppMsg
		{
			get { return chkAppMsg; }
			set
			{
				chkAppMsg = value;
				OnPropertyChanged("ChkAppMsg");
			}
		}
		
		private string clickTheRegisterStr;
		public string ClickTheRegisterStr
		{
			get { return clickTheRegisterStr; }
			set
			{
				clickTheRegisterStr = value;
				OnPropertyChanged("ClickTheRegisterStr");
			}
		}

		/// <summary>
		/// CommentsStr is separate from CustomerCommentStr and AddCommentStr.
		/// </summary>
		private string commentsStr;
		public string CommentsStr
		{
			get { return commentsStr; }
			set
			{
				commentsStr = value;
				OnPropertyChanged("CommentsStr");
			}
		}

		/// <summary>
		/// CompatiblePhoneMsg, IncompatiblePhoneMsg and InCompatibleMsg, the last with a capital C,
		/// are three separate fields.
		/// </summary>
		private string compatiblePhoneMsg;
		public string CompatiblePhoneMsg
		{
			get { return compatiblePhoneMsg; }
			set
			{
				compatiblePhoneMsg = value;
				OnPropertyChanged("CompatiblePhoneMsg");
			}
		}
		
		/// <summary>
		/// CompletedStr and UnCompletedStr are independent. Assigning one does not clear the other.
		/// </summary>
		private string completedStr;
		public string CompletedStr
		{
			get { return completedStr; }
			set
			{
				completedStr = value;
				OnPropertyChanged("CompletedStr");
			}
		}

		/// <summary>
		/// ConfirmPassStr, CurrentPassStr, NewPassStr and PasswordStr are separate texts. None is
		/// checked against another here.
		/// </summary>
		private string confirmPassStr;
		public string ConfirmPassStr
		{
			get { return confirmPassStr; }
			set
			{
				confirmPassStr = value;
				OnPropertyChanged("ConfirmPassStr");
			}
		}
		
		private string contentStr;
		public string ContentStr
		{
			get { return contentStr; }
			set
			{
				contentStr = value;
				OnPropertyChanged("ContentStr");
			}
		}

		private string copyRight;
		public string CopyRight
		{
			get { return copyRight; }
			set
			{
				copyRight = value;
				OnPropertyChanged("CopyRight");
			}
		}

		/// <summary>
		/// CountryChanged and CountryStr are separate fields.
		/// </summary>
		private string countryChanged;
		public string CountryChanged
		{
			get { return countryChanged; }
			set
			{
				countryChanged = value;
				OnPropertyChanged("CountryChanged");
			}
		}

		private string countryStr;
		public string CountryStr
		{
			get { return countryStr; }
			set
			{
				countryStr = value;
				OnPropertyChanged("CountryStr");
			}
		}
		
		/// <summary>
		/// CouponAppliedStr and CouponZoneHeaderStr do not affect each other.
		/// </summary>
		private string couponAppliedStr;
		public string CouponAppliedStr
		{
			get { return couponAppliedStr; }
			set
			{
				couponAppliedStr = value;
				OnPropertyChanged("CouponAppliedStr");
			}
		}

		private string couponZoneHeaderStr;
		public string CouponZoneHeaderStr
		{
			get { return couponZoneHeaderStr; }
			set
			{
				couponZoneHeaderStr = value;
				OnPropertyChanged("CouponZoneHeaderStr");
			}
		}
		
		private string coverFlowNoItemMsg;
		public string CoverFlowNoItemMsg
		{
			get { return coverFlowNoItemMsg; }
			set
			{
				coverFlowNoItemMsg = value;
				OnPropertyChanged("CoverFlowNoItemMsg");
			}
		}

        /// <summary>
        /// CreditCardInforMsg and CreditCardSettingStr are separate from AddCreditCardStr and
        /// EditCreditCardStr.
        /// </summary>
        private string creditCardInforMsg;
        public string CreditCardInforMsg
		{
			get { return creditCardInforMsg; }
			set
			{
				creditCardInforMsg = value;
				OnPropertyChanged("CreditCardInforMsg");
			}
		}
		
		private string creditCardSettingStr;
		public string CreditCardSettingStr
		{
			get { return creditCardSettingStr; }
			set
			{
				creditCardSettingStr = value;
				OnPropertyChanged("CreditCardSettingStr");
			}
		}

		private string currentPassStr;
		public string CurrentPassStr
		{
			get { return currentPassStr; }
			set
			{
				currentPassStr = value;
				OnPropertyChanged("CurrentPassStr");
			}
		}

		/// <summary>
		/// CurrentStoreHeader is independent of SettingCurrentStoreStr near the top of this block.
		/// </summary>
		private string currentStoreHeader;
		public string CurrentStoreHeader
		{
			get { return currentStoreHeader; }
			set
			{
				currentStoreHeader = value;
				OnPropertyChanged("CurrentStoreHeader");
			}
		}

		private string customerCommentStr;
		public string CustomerCommentStr
		{
			get { return customerCommentStr; }
			set
			{
				customerCommentStr = value;
				OnPropertyChanged("CustomerCommentStr");
			}
		}
		
		private string customersBoughtItemHeader;
		public string CustomersBoughtItemHeader
		{
			get { return customersBoughtItemHeader; }
			set
			{
				customersBoughtItemHeader = value;
				OnPropertyChanged("CustomersBoughtItemHeader");
			}
		}

		/// <summary>
		/// DateRegisteredStr and DateStr are separate texts.
		/// </summary>
		private string dateRegisteredStr;
		public string DateRegisteredStr
		{
			get { return dateRegisteredStr; }
			set
			{
				dateRegisteredStr = value;
				OnPropertyChanged("DateRegisteredStr");
			}
		}

		private string dateStr;
		public string DateStr
		{
			get { return dateStr; }
			set
			{
				dateStr = value;
				OnPropertyChanged("DateStr");
			}
		}

		/// <summary>
		/// DelButtonStr and DeleteButtonStr are two fields with two events. A screen bound to one
		/// is not updated when the other is set.
		/// </summary>
		private string delButtonStr;
		public string DelButtonStr
		{
			get { return delButtonStr; }
			set
			{
				delButtonStr = value;
				OnPropertyChanged("DelButtonStr");
			}
		}
		
		private string deleteButtonStr;
		public string DeleteButtonStr
		{
			get { return deleteButtonStr; }
			set
			{
				deleteButtonStr = value;
				OnPropertyChanged("DeleteButtonStr");
			}
		}

		/// <summary>
		/// DeletePhone lacks the Str suffix but uses the same setter shape.
		/// </summary>
		private string deletePhone;
		public string DeletePhone
		{
			get { return deletePhone; }
			set
			{
				deletePhone = value;
				OnPropertyChanged("DeletePhone");
			}
		}

		private string descriptionStr;
		public string DescriptionStr
		{
			get { return descriptionStr; }
			set
			{
				descriptionStr = value;
				OnPropertyChanged("DescriptionStr");
			}
		}

		/// <summary>
		/// DetailViewStr is separate from ViewDetailButtonStr later.
		/// </summary>
		private string detailViewStr;
		public string DetailViewStr
		{
			get { return detailViewStr; }
			set
			{
				detailViewStr = value;
				OnPropertyChanged("DetailViewStr");
			}
		}

		private string deviceStr;
		public string DeviceStr
		{
			get { return deviceStr; }
			set
			{
				deviceStr = value;
				OnPropertyChanged("DeviceStr");
			}
		}

		private string didNotMatchEachOther;
		public string DidNotMatchEachOther
		{
			get { return didNotMatchEachOther; }
			set
			{
				didNotMatchEachOther = value;
				OnPropertyChanged("DidNotMatchEachOther");
			}
		}
		
		/// <summary>
		/// DiscountInformationStr, DiscountRateStr and DiscountStr are independent values. None is
		/// calculated from a number here.
		/// </summary>
		private string discountInformationStr;
		public string DiscountInformationStr
		{
			get { return discountInformationStr; }
			set
			{
				discountInformationStr = value;
				OnPropertyChanged("DiscountInformationStr");
			}
		}

		private string discountRateStr;
		public string DiscountRateStr
		{
			get { return discountRateStr; }
			set
			{
				discountRateStr = value;
				OnPropertyChanged("DiscountRateStr");
			}
		}

		private string discountStr;
		public string DiscountStr
		{
			get { return discountStr; }
			set
			{
				discountStr = value;
				OnPropertyChanged("DiscountStr");
			}
		}

		/// <summary>
		/// The DownLoad family that starts here uses a capital L, so its names differ from
		/// DownloadStatusStr and from the CDownload texts. Each member has its own field.
		/// </summary>
		private string downLoadAvailableMsg;
		public string DownLoadAvailableMsg
		{
			get { return downLoadAvailableMsg; }
			set
			{
				downLoadAvailableMsg = value;
				OnPropertyChanged("DownLoadAvailableMsg");
			}
		}
		
		private string downLoadButtonStr;
		public string DownLoadButtonStr
		{
			get { return downLoadButtonStr; }
			set
			{
				downLoadButtonStr = value;
				OnPropertyChanged("DownLoadButtonStr");
			}
		}

		private string downLoadExpiredMsg;
		public string DownLoadExpiredMsg
		{
			get { return downLoadExpiredMsg; }
			set
			{
				downLoadExpiredMsg = value;
				OnPropertyChanged("DownLoadExpiredMsg");
			}
		}

		private string downLoadFilesStr;
		public string DownLoadFilesStr
		{
			get { return downLoadFilesStr; }
			set
			{
				downLoadFilesStr = value;
				OnPropertyChanged("DownLoadFilesStr");
			}
		}

		/// <summary>
		/// DownLoadInfoStr and DownLoadInforStr differ by one letter. They are two fields, and a
		/// binding to one never sees changes to the other.
		/// </summary>
		private string downLoadInfoStr;
		public string DownLoadInfoStr
		{
			get { return downLoadInfoStr; }
			set
			{
				downLoadInfoStr = value;
				OnPropertyChanged("DownLoadInfoStr");
			}
		}

		private string downLoadInforStr;
		public string DownLoadInforStr
		{
			get { return downLoadInforStr; }
			set
			{
				downLoadInforStr = value;
				OnPropertyChanged("DownLoadInforStr");
			}
		}

		private string downLoadInstallToPhoneStr;
		public string DownLoadInstallToPhoneStr
		{
			get { return downLoadInstallToPhoneStr; }
			set
			{
				downLoadInstallToPhoneStr = value;
				OnPropertyChanged("DownLoadInstallToPhoneStr");
			}
		}
		
		private string downLoadNotInstallStr;
		public string DownLoadNotInstallStr
		{
			get { return downLoadNotInstallStr; }
			set
			{
				downLoadNotInstallStr = value;
				OnPropertyChanged("DownLoadNotInstallStr");
			}
		}

		private string downLoadSelectAllStr;
		public string DownLoadSelectAllStr
		{
			get { return downLoadSelectAllStr; }
			set
			{
				downLoadSelectAllStr = value;
				OnPropertyChanged("DownLoadSelectAllStr");
			}
		}
		
		private string downLoadSizeStr;
		public string DownLoadSizeStr
		{
			get { return downLoadSizeStr; }
			set
			{
				downLoadSizeStr = value;
				OnPropertyChanged("DownLoadSizeStr");
			}
		}
		
		private string downLoadTotalStr;
		public string DownLoadTotalStr
		{
			get { return downLoadTotalStr; }
			set
			{
				downLoadTotalStr = value;
				OnPropertyChanged("DownLoadTotalStr");
			}
		}

		private string downLoadVersionStr;
		public string DownLoadVersionStr
		{
			get { return downLoadVersionStr; }
			set
			{
				downLoadVersionStr = value;
				OnPropertyChanged("DownLoadVersionStr");
			}
		}

		/// <summary>
		/// DproductInformationStr is stored and notified under that exact spelling.
		/// </summary>
		private string dproductInformationStr;
		public string DproductInformationStr
		{
			get { return dproductInformationStr; }
			set
			{
				dproductInformationStr = value;
				OnPropertyChanged("DproductInformationStr");
			}
		}

        /// <summary>
        /// EasyBuyCannotUsedCard, EasyBuyUpdated, EasyViewFeatured and EasyViewNewStr are four
        /// independent texts.
        /// </summary>
        private string easyBuyCannotUsedCard;
        public string EasyBuyCannotUsedCard
		{
			get { return easyBuyCannotUsedCard; }
			set
			{
				easyBuyCannotUsedCard = value;
				OnPropertyChanged("EasyBuyCannotUsedCard");
			}
		}

		private string easyBuyUpdated;
		public string EasyBuyUpdated
		{
			get { return easyBuyUpdated; }
			set
			{
				easyBuyUpdated = value;
				OnPropertyChanged("EasyBuyUpdated");
			}
		}

        private string easyViewFeatured;
        public string EasyViewFeatured
		{
			get { return easyViewFeatured; }
			set
			{
				easyViewFeatured = value;
				OnPropertyChanged("EasyViewFeatured");
			}
		}

		private string easyViewNewStr;
		public string EasyViewNewStr
		{
			get { return easyViewNewStr; }
			set
			{
				easyViewNewStr = value;
				OnPropertyChanged("EasyViewNewStr");
			}
		}
		
		/// <summary>
		/// EditAccountInforHeader, EditCreditCardStr, EditPersonalInforStr and EditStr are separate
		/// fields.
		/// </summary>
		private string editAccountInforHeader;
		public string EditAccountInforHeader
		{
			get { return editAccountInforHeader; }
			set
			{
				editAccountInforHeader = value;
				OnPropertyChanged("EditAccountInforHeader");
			}
		}

		private string editCreditCardStr;
		public string EditCreditCardStr
		{
			get { return editCreditCardStr; }
			set
			{
				editCreditCardStr = value;
				OnPropertyChanged("EditCreditCardStr");
			}
		}

		private string editPersonalInforStr;
		public string EditPersonalInforStr
		{
			get { return editPersonalInforStr; }
			set
			{
				editPersonalInforStr = value;
				OnPropertyChanged("EditPersonalInforStr");
			}
		}

		private string editStr;
		public string EditStr
		{
			get { return editStr; }
			set
			{
				editStr = value;
				OnPropertyChanged("EditStr");
			}
		}

		/// <summary>
		/// EmailReceveTrueMsg is kept under that spelling in both the property and the literal.
		/// </summary>
		private string emailReceveTrueMsg;
		public string EmailReceveTrueMsg
		{
			get { return emailReceveTrueMsg; }
			set
			{
				emailReceveTrueMsg = value;
				OnPropertyChanged("EmailReceveTrueMsg");
			}
		}

		private string emailStr;
		public string EmailStr
		{
			get { return emailStr; }
			set
			{
				emailStr = value;
				OnPropertyChanged("EmailStr");
			}
		}
		
		private string emailSubscriptionStr;
		public string EmailSubscriptionStr
		{
			get { return emailSubscriptionStr; }
			set
			{
				emailSubscriptionStr = value;
				OnPropertyChanged("EmailSubscriptionStr");
			}
		}
		
		/// <summary>
		/// EmptyPhoneStr and EmptyRecommendedPhoneStr are independent.
		/// </summary>
		private string emptyPhoneStr;
		public string EmptyPhoneStr
		{
			get { return emptyPhoneStr; }
			set
			{
				emptyPhoneStr = value;
				OnPropertyChanged("EmptyPhoneStr");
			}
		}

		private string emptyRecommendedPhoneStr;
		public string EmptyRecommendedPhoneStr
		{
			get { return emptyRecommendedPhoneStr; }
			set
			{
				emptyRecommendedPhoneStr = value;
				OnPropertyChanged("EmptyRecommendedPhoneStr");
			}
		}
		
		private string enterStr;
		public string EnterStr
		{
			get { return enterStr; }
			set
			{
				enterStr = value;
				OnPropertyChanged("EnterStr");
			}
		}

		private string enterYourOwnCouponStr;
		public string EnterYourOwnCouponStr
		{
			get { return enterYourOwnCouponStr; }
			set
			{
				enterYourOwnCouponStr = value;
				OnPropertyChanged("EnterYourOwnCouponStr");
			}
		}
		
		/// <summary>
		/// EnterYourTitleOrIssue keeps whatever string is assigned, null included.
		/// </summary>
		private string enterYourTitleOrIssue;
		public string EnterYourTitleOrIssue
		{
			get { return enterYourTitleOrIssue; }
			set
			{
				enterYourTitleOrIssue = value;
				OnPropertyChanged("EnterYourTitleOrIssue");
			}
		}

		private string eventBundledLeftStr;
		public string EventBundledLeftStr
		{
			get { return eventBundledLeftStr; }
			set
			{
				eventBundledLeftStr = value;
				OnPropertyChanged("EventBundledLeftStr");
			}
		}
		
		private string eventBundledRightStr;
		public string EventBundledRightStr
		{
			get { return eventBundledRightStr; }
			set
			{
				eventBundledRightStr = value;
				OnPropertyChanged("EventBundledRightStr");
			}
		}
		
		/// <summary>
		/// EventStr and EventproductsStr, with a lower-case p, are separate. So is FreeproductsStr.
		/// </summary>
		private string eventStr;
		public string EventStr
		{
			get { return eventStr; }
			set
			{
				eventStr = value;
				OnPropertyChanged("EventStr");
			}
		}

		private string eventproductsStr;
		public string EventproductsStr
		{
			get { return eventproductsStr; }
			set
			{
				eventproductsStr = value;
				OnPropertyChanged("EventproductsStr");
			}
		}

		/// <summary>
		/// FailToChangePassword, FailedToInstall and FailureUpdate are three separate messages.
		/// </summary>
		private string failToChangePassword;
		public string FailToChangePassword
		{
			get { return failToChangePassword; }
			set
			{
				failToChangePassword = value;
				OnPropertyChanged("FailToChangePassword");
			}
		}

		private string failedToInstall;
		public string FailedToInstall
		{
			get { return failedToInstall; }
			set
			{
				failedToInstall = value;
				OnPropertyChanged("FailedToInstall");
			}
		}
		
		private string failureUpdate;
		public string FailureUpdate
		{
			get { return failureUpdate; }
			set
			{
				failureUpdate = value;
				OnPropertyChanged("FailureUpdate");
			}
		}
		
		private string familySiteHeader;
		public string FamilySiteHeader
		{
			get { return familySiteHeader; }
			set
			{
				familySiteHeader = value;
				OnPropertyChanged("FamilySiteHeader");
			}
		}
		
		/// <summary>
		/// FileSizeStr is separate from DownLoadSizeStr.
		/// </summary>
		private string fileSizeStr;
		public string FileSizeStr
		{
			get { return fileSizeStr; }
			set
			{
				fileSizeStr = value;
				OnPropertyChanged("FileSizeStr");
			}
		}

		/// <summary>
		/// FirstNameStr, LastNameStr and NameHeaderStr each have their own field.
		/// </summary>
		private string firstNameStr;
		public string FirstNameStr
		{
			get { return firstNameStr; }
			set
			{
				firstNameStr = value;
				OnPropertyChanged("FirstNameStr");
			}
		}

		/// <summary>
		/// FreeStr and PaidStr do not depend on each other.
		/// </summary>
		private string freeStr;
		public string FreeStr
		{
			get { return freeStr; }
			set
			{
				freeStr = value;
				OnPropertyChanged("FreeStr");
			}
		}

		private string freeproductsStr;
		public string FreeproductsStr
		{
			get { return freeproductsStr; }
			set
			{
				freeproductsStr = value;
				OnPropertyChanged("FreeproductsStr");
			}
		}

		private string getButtonStr;
		public string GetButtonStr
		{
			get { return getButtonStr; }
			set
			{
				getButtonStr = value;
				OnPropertyChanged("GetButtonStr");
			}
		}

		/// <summary>
		/// HasBeenDownloaded is separate from AleadyDownloaded.
		/// </summary>
		private string hasBeenDownloaded;
		public string HasBeenDownloaded
		{
			get { return hasBeenDownloaded; }
			set
			{
				hasBeenDownloaded = value;
				OnPropertyChanged("HasBeenDownloaded");
			}
		}

		private string haveaCouponStr;
		public string HaveaCouponStr
		{
			get { return haveaCouponStr; }
			set
			{
				haveaCouponStr = value;
				OnPropertyChanged("HaveaCouponStr");
			}
		}

		private string highPriceStr;
		public string HighPriceStr
		{
			get { return highPriceStr; }
			set
			{
				highPriceStr = value;
				OnPropertyChanged("HighPriceStr");
			}
		}

		/// <summary>
		/// ImageStr is independent of ScreeShotStr.
		/// </summary>
		private string imageStr;
		public string ImageStr
		{
			get { return imageStr; }
			set
			{
				imageStr = value;
				OnPropertyChanged("ImageStr");
			}
		}
		
		private string inCompatibleMsg;
		public string InCompatibleMsg
		{
			get { return inCompatibleMsg; }
			set
			{
				inCompatibleMsg = value;
				OnPropertyChanged("InCompatibleMsg");
			}
		}

		private string incompatiblePhoneMsg;
		public string IncompatiblePhoneMsg
		{
			get { return incompatiblePhoneMsg; }
			set
			{
				incompatiblePhoneMsg = value;
				OnPropertyChanged("IncompatiblePhoneMsg");
			}
		}

		private string innovatorLink;
		public string InnovatorLink
		{
			get { return innovatorLink; }
			set
			{
				innovatorLink = value;
				OnPropertyChanged("InnovatorLink");
			}
		}

		private string installStr;
		public string InstallStr
		{
			get { return installStr; }
			set
			{
				installStr = value;
				OnPropertyChanged("InstallStr");
			}
		}
		
		/// <summary>
		/// InvalidCouponNumber and InvalidCouponNumberStr are two fields with different notified
		/// names.
		/// </summary>
		private string invalidCouponNumber;
		public string InvalidCouponNumber
		{
			get { return invalidCouponNumber; }
			set
			{
				invalidCouponNumber = value;
				OnPropertyChanged("InvalidCouponNumber");
			}
		}

		private string invalidCouponNumberStr;
		public string InvalidCouponNumberStr
		{
			get { return invalidCouponNumberStr; }
			set
			{
				invalidCouponNumberStr = value;
				OnPropertyChanged("InvalidCouponNumberStr");
			}
		}
		
		/// <summary>
		/// InvalidEmail is separate from CInvalidEmail and CValideEmail.
		/// </summary>
		private string invalidEmail;
		public string InvalidEmail
		{
			get { return invalidEmail; }
			set
			{
				invalidEmail = value;
				OnPropertyChanged("InvalidEmail");
			}
		}

		private string invalidPassword;
		public string InvalidPassword
		{
			get { return invalidPassword; }
			set
			{
				invalidPassword = value;
				OnPropertyChanged("InvalidPassword");
			}
		}

		/// <summary>
		/// IssueCertificatesStr is separate from OsCertificationStr.
		/// </summary>
		private string issueCertificatesStr;
		public string IssueCertificatesStr
		{
			get { return issueCertificatesStr; }
			set
			{
				issueCertificatesStr = value;
				OnPropertyChanged("IssueCertificatesStr");
			}
		}

        /// <summary>
        /// IsuueNexpiryDateHeader is stored and notified under that exact spelling.
        /// </summary>
        private string isuueNexpiryDateHeader;
        public string IsuueNexpiryDateHeader
		{
			get { return isuueNexpiryDateHeader; }
			set
			{
				isuueNexpiryDateHeader = value;
				OnPropertyChanged("IsuueNexpiryDateHeader");
			}
		}

		/// <summary>
		/// ItemPerPageStr and PageStr are separate texts.
		/// </summary>
		private string itemPerPageStr;
		public string ItemPerPageStr
		{
			get { return itemPerPageStr; }
			set
			{
				itemPerPageStr = value;
				OnPropertyChanged("ItemPerPageStr");
			}
		}

		private string lastNameStr;
		public string LastNameStr
		{
			get { return lastNameStr; }
			set
			{
				lastNameStr = value;
				OnPropertyChanged("LastNameStr");
			}
		}

		private string leftBlank;
		public string LeftBlank
		{
			get { return leftBlank; }
			set
			{
				leftBlank = value;
				OnPropertyChanged("LeftBlank");
			}
		}

		private string limitedOfferStr;
		public string LimitedOfferStr
		{
			get { return limitedOfferStr; }
			set
			{
				limitedOfferStr = value;
				OnPropertyChanged("LimitedOfferStr");
			}
		}
		
		/// <summary>
		/// ListPriceNPricePaidHeader and ListPriceStr are independent of PricePaidStr and
		/// PriceHeaderStr.
		/// </summary>
		private string listPriceNPricePaidHeader;
		public string ListPriceNPricePaidHeader
		{
			get { return listPriceNPricePaidHeader; }
			set
			{
				listPriceNPricePaidHeader = value;
				OnPropertyChanged("ListPriceNPricePaidHeader");
			}
		}
		
		private string listPriceStr;
		public string ListPriceStr
		{
			get { return listPriceStr; }
			set
			{
				listPriceStr = value;
				OnPropertyChanged("ListPriceStr");
			}
		}

		/// <summary>
		/// ListSortByStr and ListStr are two fields.
		/// </summary>
		private string listSortByStr;
		public string ListSortByStr
		{
			get { return listSortByStr; }
			set
			{
				listSortByStr = value;
				OnPropertyChanged("ListSortByStr");
			}
		}

		private string listStr;
		public string ListStr
		{
			get { return listStr; }
			set
			{
				listStr = value;
				OnPropertyChanged("ListStr");
			}
		}

		private string loadingStr;
		public string LoadingStr
		{
			get { return loadingStr; }
			set
			{
				loadingStr = value;
				OnPropertyChanged("LoadingStr");
			}
		}

		private string lowPriceStr;
		public string LowPriceStr
		{
			get { return lowPriceStr; }
			set
			{
				lowPriceStr = value;
				OnPropertyChanged("LowPriceStr");
			}
		}

		/// <summary>
		/// MobileLink is separate from MobileDeviceLink near the top of this block.
		/// </summary>
		private string mobileLink;
		public string MobileLink
		{
			get { return mobileLink; }
			set
			{
				mobileLink = value;
				OnPropertyChanged("MobileLink");
			}
		}

		private string modeError;
		public string ModeError
		{
			get { return modeError; }
			set
			{
				modeError = value;
				OnPropertyChanged("ModeError");
			}
		}

		private string modifyButtonStr;
		public string ModifyButtonStr
		{
			get { return modifyButtonStr; }
			set
			{
				modifyButtonStr = value;
				OnPropertyChanged("ModifyButtonStr");
			}
		}

		private string modifyPaymentStr;
		public string ModifyPaymentStr
		{
			get { return modifyPaymentStr; }
			set
			{
				modifyPaymentStr = value;
				OnPropertyChanged("ModifyPaymentStr");
			}
		}

		/// <summary>
		/// MostPopularStr and MostRecentStr, declared right after it, are independent values.
		/// </summary>
		private string mostPopularStr;
		public string MostPopularStr
		{
			get { return mostPopularStr; }
			set
			{
				mostPopularStr = value;
				OnPropertyChanged("MostPopularStr");
			}
		}
		private string mostRecentStr;
		public string MostRecentStr
		{
			get { return mostRecentStr; }
			set
			{
				mostRecentStr = value;
				OnPropertyChanged("MostRecentStr");
			}
		}

		/// <summary>
		/// MrStr and MsStr are separate fields. Nothing here chooses between them.
		/// </summary>
		private string mrStr;
		public string MrStr
		{
			get { return mrStr; }
			set
			{
				mrStr = value;
				OnPropertyChanged("MrStr");
			}
		}

		private string msStr;
		public string MsStr
		{
			get { return msStr; }
			set
			{
				msStr = value;
				OnPropertyChanged("MsStr");
			}
		}

		private string multiAppStr;
		public string MultiAppStr
		{
			get { return multiAppStr; }
			set
			{
				multiAppStr = value;
				OnPropertyChanged("MultiAppStr");
			}
		}

		/// <summary>
		/// This is the un-prefixed twin of CMustAcceptTermsNConditions, with its own field and
		/// event.
		/// </summary>
		private string mustAcceptTermsNConditions;
		public string MustAcceptTermsNConditions
		{
			get { return mustAcceptTermsNConditions; }
			set
			{
				mustAcceptTermsNConditions = value;
				OnPropertyChanged("MustAcceptTermsNConditions");
			}
		}

		/// <summary>
		/// MyAppPasswordChanged is separate from PasswordChanged.
		/// </summary>
		private string myAppPasswordChanged;
		public string MyAppPasswordChanged
		{
			get { return myAppPasswordChanged; }
			set
			{
				myAppPasswordChanged = value;
				OnPropertyChanged("MyAppPasswordChanged");
			}
		}

		/// <summary>
		/// The NoItemDec and NoItemDecSub texts come in pairs for coupons, downloads, wish list,
		/// QnA, products and purchases, plus a generic pair. Each member of a pair must be set on
		/// its own.
		/// </summary>
		private string myCouponListHeader;
		public string MyCouponListHeader
		{
			get { return myCouponListHeader; }
			set
			{
				myCouponListHeader = value;
				OnPropertyChanged("MyCouponListHeader");
			}
		}
		
		private string myCouponListNoItemDecStr;
		public string MyCouponListNoItemDecStr
		{
			get { return myCouponListNoItemDecStr; }
			set
			{
				myCouponListNoItemDecStr = value;
				OnPropertyChanged("MyCouponListNoItemDecStr");
			}
		}

		private string myCouponListNoItemDecSubStr;
		public string MyCouponListNoItemDecSubStr
		{
			get { return myCouponListNoItemDecSubStr; }
			set
			{
				myCouponListNoItemDecSubStr = value;
				OnPropertyChanged("MyCouponListNoItemDecSubStr");
			}
		}

		private string myDownloadListNoItemDecStr;
		public string MyDownloadListNoItemDecStr
		{
			get { return myDownloadListNoItemDecStr; }
			set
			{
				myDownloadListNoItemDecStr = value;
				OnPropertyChanged("MyDownloadListNoItemDecStr");
			}
		}

		private string myDownloadListNoItemDecSubStr;
		public string MyDownloadListNoItemDecSubStr
		{
			get { return myDownloadListNoItemDecSubStr; }
			set
			{
				myDownloadListNoItemDecSubStr = value;
				OnPropertyChanged("MyDownloadListNoItemDecSubStr");
			}
		}

		private string myQnaHeader;
		public string MyQnaHeader
		{
			get { return myQnaHeader; }
			set
			{
				myQnaHeader = value;
				OnPropertyChanged("MyQnaHeader");
			}
		}
		
		private string myRateStr;
		public string MyRateStr
		{
			get { return myRateStr; }
			set
			{
				myRateStr = value;
				OnPropertyChanged("MyRateStr");
			}
		}
		
		private string myWishListNoItemDecStr;
		public string MyWishListNoItemDecStr
		{
			get { return myWishListNoItemDecStr; }
			set
			{
				myWishListNoItemDecStr = value;
				OnPropertyChanged("MyWishListNoItemDecStr");
			}
		}

		private string myWishListNoItemDecSubStr;
		public string MyWishListNoItemDecSubStr
		{
			get { return myWishListNoItemDecSubStr; }
			set
			{
				myWishListNoItemDecSubStr = value;
				OnPropertyChanged("MyWishListNoItemDecSubStr");
			}
		}

		/// <summary>
		/// MyprofileHeader, with a lower-case p, is notified under that exact name.
		/// </summary>
		private string myprofileHeader;
		public string MyprofileHeader
		{
			get { return myprofileHeader; }
			set
			{
				myprofileHeader = value;
				OnPropertyChanged("MyprofileHeader");
			}
		}
		
		private string myqnaListNoItemDecStr;
		public string MyqnaListNoItemDecStr
		{
			get { return myqnaListNoItemDecStr; }
			set
			{
				myqnaListNoItemDecStr = value;
				OnPropertyChanged("MyqnaListNoItemDecStr");
			}
		}
		
		private string myqnaListNoItemDecSubStr;
		public string MyqnaListNoItemDecSubStr
		{
			get { return myqnaListNoItemDecSubStr; }
			set
			{
				myqnaListNoItemDecSubStr = value;
				OnPropertyChanged("MyqnaListNoItemDecSubStr");
			}
		}

		private string nameHeaderStr;
		public string NameHeaderStr
		{
			get { return nameHeaderStr; }
			set
			{
				nameHeaderStr = value;
				OnPropertyChanged("NameHeaderStr");
			}
		}
		
		private string nationalityStr;
		public string NationalityStr
		{
			get { return nationalityStr; }
			set
			{
				nationalityStr = value;
				OnPropertyChanged("NationalityStr");
			}
		}
		
		/// <summary>
		/// NewCouponRegistered and NewCouponStr are independent.
		/// </summary>
		private string newCouponRegistered;
		public string NewCouponRegistered
		{
			get { return newCouponRegistered; }
			set
			{
				newCouponRegistered = value;
				OnPropertyChanged("NewCouponRegistered");
			}
		}

		private string newCouponStr;
		public string NewCouponStr
		{
			get { return newCouponStr; }
			set
			{
				newCouponStr = value;
				OnPropertyChanged("NewCouponStr");
			}
		}

		private string newPassStr;
		public string NewPassStr
		{
			get { return newPassStr; }
			set
			{
				newPassStr = value;
				OnPropertyChanged("NewPassStr");
			}
		}
		
		private string noAppStr;
		public string NoAppStr
		{
			get { return noAppStr; }
			set
			{
				noAppStr = value;
				OnPropertyChanged("NoAppStr");
			}
		}
		
		private string noCountrySelected;
		public string NoCountrySelected
		{
			get { return noCountrySelected; }
			set
			{
				noCountrySelected = value;
				OnPropertyChanged("NoCountrySelected");
			}
		}
		
		private string noItemDecStr;
		public string NoItemDecStr
		{
			get { return noItemDecStr; }
			set
			{
				noItemDecStr = value;
				OnPropertyChanged("NoItemDecStr");
			}
		}

		private string noItemDecSubStr;
		public string NoItemDecSubStr
		{
			get { return noItemDecSubStr; }
			set
			{
				noItemDecSubStr = value;
				OnPropertyChanged("NoItemDecSubStr");
			}
		}

		/// <summary>
		/// NoRegisteredPhone and NotregisteredStr are two separate fields.
		/// </summary>
		private string noRegisteredPhone;
		public string NoRegisteredPhone
		{
			get { return noRegisteredPhone; }
			set
			{
				noRegisteredPhone = value;
				OnPropertyChanged("NoRegisteredPhone");
			}
		}
		
		/// <summary>
		/// NoStr and YesStr hold separate texts. Neither is set from the other.
		/// </summary>
		private string noStr;
		public string NoStr
		{
			get { return noStr; }
			set
			{
				noStr = value;
				OnPropertyChanged("NoStr");
			}
		}

		private string noValidCouponStr;
		public string NoValidCouponStr
		{
			get { return noValidCouponStr; }
			set
			{
				noValidCouponStr = value;
				OnPropertyChanged("NoValidCouponStr");
			}
		}
		
		private string normalCannotUsedCard;
		public string NormalCannotUsedCard
		{
			get { return normalCannotUsedCard; }
			set
			{
				normalCannotUsedCard = value;
				OnPropertyChanged("NormalCannotUsedCard");
			}
		}
		
		/// <summary>
		/// NormalSellerNSizeHeader and NormalTitleNCategoryHeader differ from SellerNSizeHeader and
		/// TitleNCategoryHeader later.
		/// </summary>
		private string normalSellerNSizeHeader;
		public string NormalSellerNSizeHeader
		{
			get { return normalSellerNSizeHeader; }
			set
			{
				normalSellerNSizeHeader = value;
				OnPropertyChanged("NormalSellerNSizeHeader");
			}
		}
		
		private string normalTitleNCategoryHeader;
		public string NormalTitleNCategoryHeader
		{
			get { return normalTitleNCategoryHeader; }
			set
			{
				normalTitleNCategoryHeader = value;
				OnPropertyChanged("NormalTitleNCategoryHeader");
			}
		}

		private string notInclude2000;
		public string NotInclude2000
		{
			get { return notInclude2000; }
			set
			{
				notInclude2000 = value;
				OnPropertyChanged("NotInclude2000");
			}
		}

		/// <summary>
		/// NotInstallStr is separate from DownLoadNotInstallStr.
		/// </summary>
		private string notInstallStr;
		public string NotInstallStr
		{
			get { return notInstallStr; }
			set
			{
				notInstallStr = value;
				OnPropertyChanged("NotInstallStr");
			}
		}

		private string notregisteredStr;
		public string NotregisteredStr
		{
			get { return notregisteredStr; }
			set
			{
				notregisteredStr = value;
				OnPropertyChanged("NotregisteredStr");
			}
		}

		private string okStr;
		public string OkStr
		{
			get { return okStr; }
			set
			{
				okStr = value;
				OnPropertyChanged("OkStr");
			}
		}

		private string onlyFirstInstalledPhone;
		public string OnlyFirstInstalledPhone
		{
			get { return onlyFirstInstalledPhone; }
			set
			{
				onlyFirstInstalledPhone = value;
				OnPropertyChanged("OnlyFirstInstalledPhone");
			}
		}
		
		/// <summary>
		/// OrderNoHeader, OrderTotalStr and ReceiptOrderNoHeader are three separate fields.
		/// </summary>
		private string orderNoHeader;
		public string OrderNoHeader
		{
			get { return orderNoHeader; }
			set
			{
				orderNoHeader = value;
				OnPropertyChanged("OrderNoHeader");
			}
		}

		private string orderTotalStr;
		public string OrderTotalStr
		{
			get { return orderTotalStr; }
			set
			{
				orderTotalStr = value;
				OnPropertyChanged("OrderTotalStr");
			}
		}

		private string osCertificationStr;
		public string OsCertificationStr
		{
			get { return osCertificationStr; }
			set
			{
				osCertificationStr = value;
				OnPropertyChanged("OsCertificationStr");
			}
		}
		
		private string overviewStr;
		public string OverviewStr
		{
			get { return overviewStr; }
			set
			{
				overviewStr = value;
				OnPropertyChanged("OverviewStr");
			}
		}

		private string pageStr;
		public string PageStr
		{
			get { return pageStr; }
			set
			{
				pageStr = value;
				OnPropertyChanged("PageStr");
			}
		}

		private string paidStr;
		public string PaidStr
		{
			get { return paidStr; }
			set
			{
				paidStr = value;
				OnPropertyChanged("PaidStr");
			}
		}
		
		/// <summary>
		/// PasswordChanged and PasswordStr do not affect each other.
		/// </summary>
		private string passwordChanged;
		public string PasswordChanged
		{
			get { return passwordChanged; }
			set
			{
				passwordChanged = value;
				OnPropertyChanged("PasswordChanged");
			}
		}

		private string passwordStr;
		public string PasswordStr
		{
			get { return passwordStr; }
			set
			{
				passwordStr = value;
				OnPropertyChanged("PasswordStr");
			}
		}

		/// <summary>
		/// PaymentInformationStr and PaymentMethodStr are separate from CPurchaseNPayment.
		/// </summary>
		private string paymentInformationStr;
		public string PaymentInformationStr
		{
			get { return paymentInformationStr; }
			set
			{
				paymentInformationStr = value;
				OnPropertyChanged("PaymentInformationStr");
			}
		}
		
		private string paymentMethodStr;
		public string PaymentMethodStr
		{
			get { return paymentMethodStr; }
			set
			{
				paymentMethodStr = value;
				OnPropertyChanged("PaymentMethodStr");
			}
		}

		/// <summary>
		/// PersonalInformationStr is separate from EditPersonalInforStr.
		/// </summary>
		private string personalInformationStr;
		public string PersonalInformationStr
		{
			get { return personalInformationStr; }
			set
			{
				personalInformationStr = value;
				OnPropertyChanged("PersonalInformationStr");
			}
		}

		private string phoneOnlyStr;
		public string PhoneOnlyStr
		{
			get { return phoneOnlyStr; }
			set
			{
				phoneOnlyStr = value;
				OnPropertyChanged("PhoneOnlyStr");
			}
		}

		private string playTypeStr;
		public string PlayTypeStr
		{
			get { return playTypeStr; }
			set
			{
				playTypeStr = value;
				OnPropertyChanged("PlayTypeStr");
			}
		}

		private string priceHeaderStr;
		public string PriceHeaderStr
		{
			get { return priceHeaderStr; }
			set
			{
				priceHeaderStr = value;
				OnPropertyChanged("PriceHeaderStr");
			}
		}
		
		private string pricePaidStr;
		public string PricePaidStr
		{
			get { return pricePaidStr; }
			set
			{
				pricePaidStr = value;
				OnPropertyChanged("PricePaidStr");
			}
		}
		
		private string printStr;
		public string PrintStr
		{
			get { return printStr; }
			set
			{
				printStr = value;
				OnPropertyChanged("PrintStr");
			}
		}

		/// <summary>
		/// PrivacyPolicyLink follows the same setter as the other Link properties and is stored
		/// without checking.
		/// </summary>
		private string privacyPolicyLink;
		public string PrivacyPolicyLink
		{
			get { return privacyPolicyLink; }
			set
			{
				privacyPolicyLink = value;
				OnPropertyChanged("PrivacyPolicyLink");
			}
		}

		private string productListNoItemDecStr;
		public string ProductListNoItemDecStr
		{
			get { return productListNoItemDecStr; }
			set
			{
				productListNoItemDecStr = value;
				OnPropertyChanged("ProductListNoItemDecStr");
			}
		}
		
		private string productListNoItemDecSubStr;
		public string ProductListNoItemDecSubStr
		{
			get { return productListNoItemDecSubStr; }
			set
			{
				productListNoItemDecSubStr = value;
				OnPropertyChanged("ProductListNoItemDecSubStr");
			}
		}
		
		private string productNoStr;
		public string ProductNoStr
		{
			get { return productNoStr; }
			set
			{
				productNoStr = value;
				OnPropertyChanged("ProductNoStr");
			}
		}

		/// <summary>
		/// PropertyStr is a text of its own, unrelated to the CProp texts.
		/// </summary>
		private string propertyStr;
		public string PropertyStr
		{
			get { return propertyStr; }
			set
			{
				propertyStr = value;
				OnPropertyChanged("PropertyStr");
			}
		}

		/// <summary>
		/// The name is spelled PurchaseAppluCouponStr, and the literal matches.
		/// </summary>
		private string purchaseAppluCouponStr;
		public string PurchaseAppluCouponStr
		{
			get { return purchaseAppluCouponStr; }
			set
			{
				purchaseAppluCouponStr = value;
				OnPropertyChanged("PurchaseAppluCouponStr");
			}
		}

		/// <summary>
		/// The Purchase texts from here through PurchaseStr are independent fields.
		/// </summary>
		private string purchaseDateStr;
		public string PurchaseDateStr
		{
			get { return purchaseDateStr; }
			set
			{
				purchaseDateStr = value;
				OnPropertyChanged("PurchaseDateStr");
			}
		}

		private string purchaseEnterStr;
		public string PurchaseEnterStr
		{
			get { return purchaseEnterStr; }
			set
			{
				purchaseEnterStr = value;
				OnPropertyChanged("PurchaseEnterStr");
			}
		}
		
		private string purchaseHistoryHeader;
		public string PurchaseHistoryHeader
		{
			get { return purchaseHistoryHeader; }
			set
			{
				purchaseHistoryHeader = value;
				OnPropertyChanged("PurchaseHistoryHeader");
			}
		}

		private string purchaseInfoStr;
		public string PurchaseInfoStr
		{
			get { return purchaseInfoStr; }
			set
			{
				purchaseInfoStr = value;
				OnPropertyChanged("PurchaseInfoStr");
			}
		}

		private string purchaseInformationStr;
		public string PurchaseInformationStr
		{
			get { return purchaseInformationStr; }
			set
			{
				purchaseInformationStr = value;
				OnPropertyChanged("PurchaseInformationStr");
			}
		}

		private string purchaseListNoItemDecStr;
		public string PurchaseListNoItemDecStr
		{
			get { return purchaseListNoItemDecStr; }
			set
			{
				purchaseListNoItemDecStr = value;
				OnPropertyChanged("PurchaseListNoItemDecStr");
			}
		}

		private string purchaseListNoItemDecSubStr;
		public string PurchaseListNoItemDecSubStr
		{
			get { return purchaseListNoItemDecSubStr; }
			set
			{
				purchaseListNoItemDecSubStr = value;
				OnPropertyChanged("PurchaseListNoItemDecSubStr");
			}
		}
		
		private string purchaseNDiscountHeader;
		public string PurchaseNDiscountHeader
		{
			get { return purchaseNDiscountHeader; }
			set
			{
				purchaseNDiscountHeader = value;
				OnPropertyChanged("PurchaseNDiscountHeader");
			}
		}

		private string purchaseStr;
		public string PurchaseStr
		{
			get { return purchaseStr; }
			set
			{
				purchaseStr = value;
				OnPropertyChanged("PurchaseStr");
			}
		}

		/// <summary>
		/// PurchsedUpdate and UpdatePurchaseStr are different members.
		/// </summary>
		private string purchsedUpdate;
		public string PurchsedUpdate
		{
			get { return purchsedUpdate; }
			set
			{
				purchsedUpdate = value;
				OnPropertyChanged("PurchsedUpdate");
			}
		}

		private string qnaRegisteredStr;
		public string QnaRegisteredStr
		{
			get { return qnaRegisteredStr; }
			set
			{
				qnaRegisteredStr = value;
				OnPropertyChanged("QnaRegisteredStr");
			}
		}

		/// <summary>
		/// RateStr, MyRateStr, YourRateStr and RatingStr are four separate texts.
		/// </summary>
		private string rateStr;
		public string RateStr
		{
			get { return rateStr; }
			set
			{
				rateStr = value;
				OnPropertyChanged("RateStr");
			}
		}
		
		/// <summary>
		/// The rating error texts from here on are separate messages. Nothing here picks one
		/// according to an error.
		/// </summary>
		private string ratingErrorStr;
		public string RatingErrorStr
		{
			get { return ratingErrorStr; }
			set
			{
				ratingErrorStr = value;
				OnPropertyChanged("RatingErrorStr");
			}
		}

		private string ratingLimitedErrMessageStr;
		public string RatingLimitedErrMessageStr
		{
			get { return ratingLimitedErrMessageStr; }
			set
			{
				ratingLimitedErrMessageStr = value;
				OnPropertyChanged("RatingLimitedErrMessageStr");
			}
		}
		
		private string ratingRatedByTheBuyerErrMessageStr;
		public string RatingRatedByTheBuyerErrMessageStr
		{
			get { return ratingRatedByTheBuyerErrMessageStr; }
			set
			{
				ratingRatedByTheBuyerErrMessageStr = value;
				OnPropertyChanged("RatingRatedByTheBuyerErrMessageStr");
			}
		}

		private string ratingRecordedStr;
		public string RatingRecordedStr
		{
			get { return ratingRecordedStr; }
			set
			{
				ratingRecordedStr = value;
				OnPropertyChanged("RatingRecordedStr");
			}
		}
		
		private string ratingStr;
		public string RatingStr
		{
			get { return ratingStr; }
			set
			{
				ratingStr = value;
				OnPropertyChanged("RatingStr");
			}
		}
		
		private string ratingalreadyRateErrMessageStr;
		public string RatingalreadyRateErrMessageStr
		{
			get { return ratingalreadyRateErrMessageStr; }
			set
			{
				ratingalreadyRateErrMessageStr = value;
				OnPropertyChanged("RatingalreadyRateErrMessageStr");
			}
		}

		private string readyToUpdateStr;
		public string ReadyToUpdateStr
		{
			get { return readyToUpdateStr; }
			set
			{
				readyToUpdateStr = value;
				OnPropertyChanged("ReadyToUpdateStr");
			}
		}

		/// <summary>
		/// ReceiptDateStr, ReceiptHeader and ReceiptOrderNoHeader are independent of CReceiptDate.
		/// </summary>
		private string receiptDateStr;
		public string ReceiptDateStr
		{
			get { return receiptDateStr; }
			set
			{
				receiptDateStr = value;
				OnPropertyChanged("ReceiptDateStr");
			}
		}

        private string receiptHeader;
        public string ReceiptHeader
		{
			get { return receiptHeader; }
			set
			{
				receiptHeader = value;
				OnPropertyChanged("ReceiptHeader");
			}
		}

		private string receiptOrderNoHeader;
		public string ReceiptOrderNoHeader
		{
			get { return receiptOrderNoHeader; }
			set
			{
				receiptOrderNoHeader = value;
				OnPropertyChanged("ReceiptOrderNoHeader");
			}
		}
		
		/// <summary>
		/// RecentDownLoadedComboStr, RecentPurchasedStr, RecentUpdateComboStr and RecentUpdateStr
		/// are four fields.
		/// </summary>
		private string recentDownLoadedComboStr;
		public string RecentDownLoadedComboStr
		{
			get { return recentDownLoadedComboStr; }
			set
			{
				recentDownLoadedComboStr = value;
				OnPropertyChanged("RecentDownLoadedComboStr");
			}
		}

		private string recentPurchasedStr;
		public string RecentPurchasedStr
		{
			get { return recentPurchasedStr; }
			set
			{
				recentPurchasedStr = value;
				OnPropertyChanged("RecentPurchasedStr");
			}
		}
		
		private string recentUpdateComboStr;
		public string RecentUpdateComboStr
		{
			get { return recentUpdateComboStr; }
			set
			{
				recentUpdateComboStr = value;
				OnPropertyChanged("RecentUpdateComboStr");
			}
		}

		private string recentUpdateStr;
		public string RecentUpdateStr
		{
			get { return recentUpdateStr; }
			set
			{
				recentUpdateStr = value;
				OnPropertyChanged("RecentUpdateStr");
			}
		}

		private string recoAppHeaderStr;
		public string RecoAppHeaderStr
		{
			get { return recoAppHeaderStr; }
			set
			{
				recoAppHeaderStr = value;
				OnPropertyChanged("RecoAppHeaderStr");
			}
		}

		private string recoAppInforStr;
		public string RecoAppInforStr
		{
			get { return recoAppInforStr; }
			set
			{
				recoAppInforStr = value;
				OnPropertyChanged("RecoAppInforStr");
			}
		}

		/// <summary>
		/// RegDateHeaderStr and RegStr are separate texts.
		/// </summary>
		private string regDateHeaderStr;
		public string RegDateHeaderStr
		{
			get { return regDateHeaderStr; }
			set
			{
				regDateHeaderStr = value;
				OnPropertyChanged("RegDateHeaderStr");
			}
		}

		private string regStr;
		public string RegStr
		{
			get { return regStr; }
			set
			{
				regStr = value;
				OnPropertyChanged("RegStr");
			}
		}

		/// <summary>
		/// RegistCouponHeader, RegisterCouponStr and RegisterMyCouponStr are three separate fields.
		/// Each setter notifies only its own name.
		/// </summary>
		private string registCouponHeader;
		public string RegistCouponHeader
		{
			get { return registCouponHeader; }
			set
			{
				registCouponHeader = value;
				OnPropertyChanged("RegistCouponHeader");
			}
		}
		
		private string registerCouponStr;
		public string RegisterCouponStr
		{
			get { return registerCouponStr; }
			set
			{
				registerCouponStr = value;
				OnPropertyChanged("RegisterCouponStr");
			}
		}

		private string registerMyCouponStr;
		public string RegisterMyCouponStr
		{
			get { return registerMyCouponStr; }
			set
			{
				registerMyCouponStr = value;
				OnPropertyChanged("RegisterMyCouponStr");
			}
		}

		private string registerPhoneToContinue;
		public string RegisterPhoneToContinue
		{
			get { return registerPhoneToContinue; }
			set
			{
				registerPhoneToContinue = value;
				OnPropertyChanged("RegisterPhoneToContinue");
			}
		}

		private string registerStr;
		public string RegisterStr
		{
			get { return registerStr; }
			set
			{
				registerStr = value;
				OnPropertyChanged("RegisterStr");
			}
		}

		private string registeredStr;
		public string RegisteredStr
		{
			get { return registeredStr; }
			set
			{
				registeredStr = value;
				OnPropertyChanged("RegisteredStr");
			}
		}
		
		/// <summary>
		/// RemoveStr and RemovedFromSellingStr are independent.
		/// </summary>
		private string removeStr;
		public string RemoveStr
		{
			get { return removeStr; }
			set
			{
				removeStr = value;
				OnPropertyChanged("RemoveStr");
			}
		}
		
		private string removedFromSellingStr;
		public string RemovedFromSellingStr
		{
			get { return removedFromSellingStr; }
			set
			{
				removedFromSellingStr = value;
				OnPropertyChanged("RemovedFromSellingStr");
			}
		}

		private string replyStr;
		public string ReplyStr
		{
			get { return replyStr; }
			set
			{
				replyStr = value;
				OnPropertyChanged("ReplyStr");
			}
		}

		/// <summary>
		/// QuavilorLink sits out of alphabetical order. Placement does not matter, and it behaves
		/// like every other Link property.
		/// </summary>
		private string quavilorLink;
		public string QuavilorLink
		{
			get { return quavilorLink; }
			set
			{
				quavilorLink = value;
				OnPropertyChanged("QuavilorLink");
			}
		}

		/// <summary>
		/// ScreeShotStr is stored and notified under that exact spelling.
		/// </summary>
		private string screeShotStr;
		public string ScreeShotStr
		{
			get { return screeShotStr; }
			set
			{
				screeShotStr = value;
				OnPropertyChanged("ScreeShotStr");
			}
		}
		
		private string searchResultTitleStr;
		public string SearchResultTitleStr
		{
			get { return searchResultTitleStr; }
			set
			{
				searchResultTitleStr = value;
				OnPropertyChanged("SearchResultTitleStr");
			}
		}

		private string seeAllButtonStr;
		public string SeeAllButtonStr
		{
			get { return seeAllButtonStr; }
			set
			{
				seeAllButtonStr = value;
				OnPropertyChanged("SeeAllButtonStr");
			}
		}

		private string selectCategoryStr;
		public string SelectCategoryStr
		{
			get { return selectCategoryStr; }
			set
			{
				selectCategoryStr = value;
				OnPropertyChanged("SelectCategoryStr");
			}
		}

		/// <summary>
		/// SelectedApplicationExised keeps that spelling in the property and the literal.
		/// </summary>
		private string selectedApplicationExised;
		public string SelectedApplicationExised
		{
			get { return selectedApplicationExised; }
			set
			{
				selectedApplicationExised = value;
				OnPropertyChanged("SelectedApplicationExised");
			}
		}

		/// <summary>
		/// SellerHeaderStr and SellerNSizeHeader are separate.
		/// </summary>
		private string sellerHeaderStr;
		public string SellerHeaderStr
		{
			get { return sellerHeaderStr; }
			set
			{
				sellerHeaderStr = value;
				OnPropertyChanged("SellerHeaderStr");
			}
		}

		private string sellerNSizeHeader;
		public string SellerNSizeHeader
		{
			get { return sellerNSizeHeader; }
			set
			{
				sellerNSizeHeader = value;
				OnPropertyChanged("SellerNSizeHeader");
			}
		}

		private string shareViaEmailStr;
		public string ShareViaEmailStr
		{
			get { return shareViaEmailStr; }
			set
			{
				shareViaEmailStr = value;
				OnPropertyChanged("ShareViaEmailStr");
			}
		}

		private string siteMapLink;
		public string SiteMapLink
		{
			get { return siteMapLink; }
			set
			{
				siteMapLink = value;
				OnPropertyChanged("SiteMapLink");
			}
		}

		/// <summary>
		/// SpecialDiscountChanceStr and SpecialOffersHeader are independent.
		/// </summary>
		private string specialDiscountChanceStr;
		public string SpecialDiscountChanceStr
		{
			get { return specialDiscountChanceStr; }
			set
			{
				specialDiscountChanceStr = value;
				OnPropertyChanged("SpecialDiscountChanceStr");
			}
		}

		private string specialOffersHeader;
		public string SpecialOffersHeader
		{
			get { return specialOffersHeader; }
			set
			{
				specialOffersHeader = value;
				OnPropertyChanged("SpecialOffersHeader");
			}
		}

		private string statusHeaderStr;
		public string StatusHeaderStr
		{
			get { return statusHeaderStr; }
			set
			{
				statusHeaderStr = value;
				OnPropertyChanged("StatusHeaderStr");
			}
		}

		private string submitStr;
		public string SubmitStr
		{
			get { return submitStr; }
			set
			{
				submitStr = value;
				OnPropertyChanged("SubmitStr");
			}
		}
		
		/// <summary>
		/// SuccessUpdated and FailureUpdate are two fields. Neither is cleared when the other is
		/// set.
		/// </summary>
		private string successUpdated;
		public string SuccessUpdated
		{
			get { return successUpdated; }
			set
			{
				successUpdated = value;
				OnPropertyChanged("SuccessUpdated");
			}
		}

		/// <summary>
		/// TermsAndConditionAreaStr, TermsAndConditionChkStr and TermsAndConditionsLink are
		/// separate from the CTermsNConditions texts.
		/// </summary>
		private string termsAndConditionAreaStr;
		public string TermsAndConditionAreaStr
		{
			get { return termsAndConditionAreaStr; }
			set
			{
				termsAndConditionAreaStr = value;
				OnPropertyChanged("TermsAndConditionAreaStr");
			}
		}

		private string termsAndConditionChkStr;
		public string TermsAndConditionChkStr
		{
			get { return termsAndConditionChkStr; }
			set
			{
				termsAndConditionChkStr = value;
				OnPropertyChanged("TermsAndConditionChkStr");
			}
		}

		private string termsAndConditionsLink;
		public string TermsAndConditionsLink
		{
			get { return termsAndConditionsLink; }
			set
			{
				termsAndConditionsLink = value;
				OnPropertyChanged("TermsAndConditionsLink");
			}
		}

		private string titleHeaderStr;
		public string TitleHeaderStr
		{
			get { return titleHeaderStr; }
			set
			{
				titleHeaderStr = value;
				OnPropertyChanged("TitleHeaderStr");
			}
		}
		
		private string titleNCategoryHeader;
		public string TitleNCategoryHeader
		{
			get { return titleNCategoryHeader; }
			set
			{
				titleNCategoryHeader = value;
				OnPropertyChanged("TitleNCategoryHeader");
			}
		}
		
		/// <summary>
		/// TrialVersionStr is separate from TryButtonStr.
		/// </summary>
		private string trialVersionStr;
		public string TrialVersionStr
		{
			get { return trialVersionStr; }
			set
			{
				trialVersionStr = value;
				OnPropertyChanged("TrialVersionStr");
			}
		}
		
		private string tryButtonStr;
		public string TryButtonStr
		{
			get { return tryButtonStr; }
			set
			{
				tryButtonStr = value;
				OnPropertyChanged("TryButtonStr");
			}
		}

		/// <summary>
		/// UnCompletedStr is independent of CompletedStr.
		/// </summary>
		private string unCompletedStr;
		public string UnCompletedStr
		{
			get { return unCompletedStr; }
			set
			{
				unCompletedStr = value;
				OnPropertyChanged("UnCompletedStr");
			}
		}

		private string updatePurchaseStr;
		public string UpdatePurchaseStr
		{
			get { return updatePurchaseStr; }
			set
			{
				updatePurchaseStr = value;
				OnPropertyChanged("UpdatePurchaseStr");
			}
		}

		private string updateStr;
		public string UpdateStr
		{
			get { return updateStr; }
			set
			{
				updateStr = value;
				OnPropertyChanged("UpdateStr");
			}
		}
		
		/// <summary>
		/// VersionStr is separate from DownLoadVersionStr.
		/// </summary>
		private string versionStr;
		public string VersionStr
		{
			get { return versionStr; }
			set
			{
				versionStr = value;
				OnPropertyChanged("VersionStr");
			}
		}

		/// <summary>
		/// The View texts from here through ViewMyCouponStr are separate fields with separate
		/// notifications.
		/// </summary>
		private string viewButtonStr;
		public string ViewButtonStr
		{
			get { return viewButtonStr; }
			set
			{
				viewButtonStr = value;
				OnPropertyChanged("ViewButtonStr");
			}
		}
		
		private string viewCompatibilityListStr;
		public string ViewCompatibilityListStr
		{
			get { return viewCompatibilityListStr; }
			set
			{
				viewCompatibilityListStr = value;
				OnPropertyChanged("ViewCompatibilityListStr");
			}
		}
	
		private string viewDetailButtonStr;
		public string ViewDetailButtonStr
		{
			get { return viewDetailButtonStr; }
			set
			{
				viewDetailButtonStr = value;
				OnPropertyChanged("ViewDetailButtonStr");
			}
		}
		
		private string viewEligibleStr;
		public string ViewEligibleStr
		{
			get { return viewEligibleStr; }
			set
			{
				viewEligibleStr = value;
				OnPropertyChanged("ViewEligibleStr");
			}
		}
		
		private string viewMyCouponStr;
		public string ViewMyCouponStr
		{
			get { return viewMyCouponStr; }
			set
			{
				viewMyCouponStr = value;
				OnPropertyChanged("ViewMyCouponStr");
			}
		}

		private string wishListHeaderStr;
		public string WishListHeaderStr
		{
			get { return wishListHeaderStr; }
			set
			{
				wishListHeaderStr = value;
				OnPropertyChanged("WishListHeaderStr");
			}
		}
		
		private string writeStr;
		public string WriteStr
		{
			get { return writeStr; }
			set
			{
				writeStr = value;
				OnPropertyChanged("WriteStr");
			}
		}

		private string yesStr;
		public string YesStr
		{
			get { return yesStr; }
			set
			{
				yesStr = value;
				OnPropertyChanged("YesStr");
			}
		}
		
		/// <summary>
		/// YourRateStr is the last text property. Like all the others, it ends its setter by
		/// calling the string overload below.
		/// </summary>
		private string yourRateStr;
		public string YourRateStr
		{
			get { return yourRateStr; }
			set
			{
				yourRateStr = value;
				OnPropertyChanged("YourRateStr");
			}
		}

		#region INotifyPropertyChanged
		/// <summary>
		/// A field-like event: the subscribers are combined into one delegate, and each setter
		/// raises it synchronously on the thread that ran the setter. If a handler throws, the
		/// exception leaves the setter and the handlers after it are not called.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Protected and virtual, so a subclass can change how every notification is published,
		/// since all setters reach this method through the string overload.
		/// </summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// With no subscribers the delegate is null. This check makes a setter a plain
			// assignment in that case instead of throwing NullReferenceException.
			if (PropertyChanged != null)
			{
				// The sender is always this instance, so one handler attached to several
				// StringResource objects can tell them apart. The args carry the literal passed by
				// the setter.
				PropertyChanged(this, e);
			}
		}

		/// <summary>
		/// Private, so only this class's setters can call it. A subclass has to build
		/// PropertyChangedEventArgs itself and call the protected overload.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			// A new PropertyChangedEventArgs is created on every set, even with no subscribers,
			// because the null check sits in the overload it calls. Assigning all 228 numbered
			// texts, for example, creates 228 argument objects.
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
}
