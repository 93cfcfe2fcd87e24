/*
 * Localizes two shared UI strings, OkStr and AQuavilorApps298 on StringResource, from a culture
 * code. SetString turns the code into a culture, reads that culture's two-letter region and
 * dispatches to one private helper per region. Each helper overwrites both strings, so the last
 * call wins process-wide. Unknown regions and AU, CA and GB get the English helper. The region
 * alone picks the text, whatever the culture's language.
 */
using System.Globalization;

namespace Kies.Plugin.AStore.Controllers.Commons
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	internal sealed class LanguageResources
	{
		/// <summary>
		/// Example: "pt-BR" gives region BR and __BR. "es-AR" gives AR and __AR. "fr-CA" gives CA
		/// and English text, because only the region is looked at. "en-US" gives US, which has no
		/// case, so the fallback below picks English.
		/// </summary>
		public static void SetString(string cultureCode)
		{
			// An unknown culture code throws CultureNotFoundException here, before any string has
			// been changed, and the exception goes to the caller.
			CultureInfo culture = new CultureInfo(cultureCode);
			// RegionInfo cannot be built from a neutral culture such as "de" with no region part,
			// and throws ArgumentException. So callers must pass a specific culture like "de-DE",
			// or both strings keep their previous values.
			RegionInfo region = new RegionInfo(culture.LCID);
			string regionName = region.TwoLetterISORegionName;
			bool _2letterISORegionNameFound = false;

			// Case-sensitive match on the upper-case ISO code RegionInfo returns. Each listed
			// region sets the flag, so English is applied only once for unmatched regions.
			switch (regionName)
			{
				case "DE": __DE(); _2letterISORegionNameFound = true; break;
				case "RU": __RU(); _2letterISORegionNameFound = true; break;
				case "TR": __TR(); _2letterISORegionNameFound = true; break;
				case "ES": __ES(); _2letterISORegionNameFound = true; break;
				case "NL": __NL(); _2letterISORegionNameFound = true; break;
				case "SE": __SE(); _2letterISORegionNameFound = true; break;
				case "PL": __PL(); _2letterISORegionNameFound = true; break;
				case "BR": __BR(); _2letterISORegionNameFound = true; break;
				case "MX": __MX(); _2letterISORegionNameFound = true; break;
				case "AR": __AR(); _2letterISORegionNameFound = true; break;
				case "HK": __HK(); _2letterISORegionNameFound = true; break;
				case "FR": __FR(); _2letterISORegionNameFound = true; break;
				case "IT": __IT(); _2letterISORegionNameFound = true; break;
				case "CN": __CN(); _2letterISORegionNameFound = true; break;
				case "KR": __KR(); _2letterISORegionNameFound = true; break;
				case "TW": __TW(); _2letterISORegionNameFound = true; break;
				case "DK": __DK(); _2letterISORegionNameFound = true; break;
				case "FI": __FI(); _2letterISORegionNameFound = true; break;
				case "ID": __ID(); _2letterISORegionNameFound = true; break;
				case "MY": __MY(); _2letterISORegionNameFound = true; break;
				case "NO": __NO(); _2letterISORegionNameFound = true; break;
				case "PT": __PT(); _2letterISORegionNameFound = true; break;
				case "TH": __TH(); _2letterISORegionNameFound = true; break;
				case "UA": __UA(); _2letterISORegionNameFound = true; break;
				case "VN": __VN(); _2letterISORegionNameFound = true; break;
				case "IN": __IN(); _2letterISORegionNameFound = true; break;
				case "AE": __AE(); _2letterISORegionNameFound = true; break;
				case "BG": __BG(); _2letterISORegionNameFound = true; break;
				case "CZ": __CZ(); _2letterISORegionNameFound = true; break;
				case "GR": __GR(); _2letterISORegionNameFound = true; break;
				case "HR": __HR(); _2letterISORegionNameFound = true; break;
				case "HU": __HU(); _2letterISORegionNameFound = true; break;
				case "RO": __RO(); _2letterISORegionNameFound = true; break;
				case "SK": __SK(); _2letterISORegionNameFound = true; break;
				case "LT": __LT(); _2letterISORegionNameFound = true; break;               
                // These three fall through to the same English helper, and the default after the
                // switch would give the same result.
                case "AU":
                case "CA":
                case "GB": __EN(); _2letterISORegionNameFound = true; break;
			}

			// Catches every region without a case, so both strings are always assigned when the
			// constructors above succeed.
			if(_2letterISORegionNameFound == false)
            {
				__EN();
			}
		}

		/// <summary>
		/// Each helper below sets exactly the same two properties, the confirm-button label and the
		/// message that the application cannot be run right now. Nothing else changes.
		/// </summary>
		private static void __DE()		// Germany
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Quavilor Apps kann nicht ausgeführt werden. Versuchen Sie es später erneut.";
			return;
		}
		private static void __RU()		// Russia
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Не удалось загрузить Quavilor Apps. Попробуйте позже.";
			return;
		}
		private static void __TR()		// Turkey
		{
			StringResource.OkStr = "Tamam";
			StringResource.AQuavilorApps298 = "Quavilor Apps çalıştırılamıyor. Lütfen daha sonra tekrar deneyin.";
			return;
		}
		private static void __ES()		// Spanish in Spain
		{
			StringResource.OkStr = "Aceptar";
			StringResource.AQuavilorApps298 = "No se puede ejecutar Quavilor Apps. Vuelve a intentarlo más tarde.";
			return;
		}
		private static void __NL()		// Netherlands
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Quavilor Apps niet beschikbaar. Probeer later opnieuw.";
			return;
		}
		private static void __SE()		// Sweden
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Quavilor Apps kan inte köras. Försök igen senare.";
			return;
		}
		private static void __PL()		// Poland
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Nie można uruchomić Quavilor Apps. Spróbuj ponownie za chwilę.";
			return;
		}
		/// <summary>
		/// Uses the same two strings as __PT, so editing one does not update the other.
		/// </summary>
		private static void __BR()		// Brazil
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Não é possível executar a Quavilor Apps. Tente novamente mais tarde.";
			return;
		}
		/// <summary>
		/// Identical to __AR, and differs from __ES in both strings.
		/// </summary>
		private static void __MX()		// Mexico
		{
			StringResource.OkStr = "Aceptar";
			StringResource.AQuavilorApps298 = "No se puede ejecutar Quavilor Apps. Inténtalo nuevamente más tarde.";
			return;
		}
		private static void __AR()		// Argentina
		{
			StringResource.OkStr = "Aceptar";
			StringResource.AQuavilorApps298 = "No se puede ejecutar Quavilor Apps. Inténtalo nuevamente más tarde.";
			return;
		}
		/// <summary>
		/// Hong Kong and Taiwan both use traditional Chinese, but the message wording differs
		/// between the two helpers.
		/// </summary>
		private static void __HK()		// Hong Kong
		{
			StringResource.OkStr = "確定";
			StringResource.AQuavilorApps298 = "Quavilor Apps 無法執行。 請稍候重試。";
			return;
		}
		private static void __FR()		// France
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Quavilor Apps ne peut pas être exécuté. Veuillez réessayer plus tard.";
			return;
		}
		private static void __IT()		// Italy
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Impossibile eseguire Quavilor Apps. Riprovare più tardi.";
			return;
		}
		private static void __CN()		// China
		{
			StringResource.OkStr = "确定";
			StringResource.AQuavilorApps298 = "Quavilor Apps 无法运行。 请稍后重试。";
			return;
		}
		private static void __KR()		// Korea
		{
			StringResource.OkStr = "확인";
			StringResource.AQuavilorApps298 = "Quavilor Apps를 실행할 수 없습니다. 잠시 후 다시 실행하세요.";
			return;
		}
		private static void __TW()		// Taiwan
		{
			StringResource.OkStr = "確定";
			StringResource.AQuavilorApps298 = "Quavilor Apps 無法執行。 請稍後再試。";
			return;
		}
		private static void __DK()		// Denmark
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Quavilor Apps kan ikke køre. Prøv igen senere.";
			return;
		}
		private static void __FI()		// Finland
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Quavilor Apps-ohjelmaa ei voi ajaa. Yritä myöhemmin uudelleen.";
			return;
		}
		private static void __ID()		// Indonesia
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Quavilor Apps tidak dapat dijalankan. Silakan mencoba lagi nanti.";
			return;
		}
		private static void __MY()		// Malaysia
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Quavilor Apps tidak boleh dijalankan. Sila cuba lagi kemudian.";
			return;
		}
		private static void __NO()		// Norway
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Quavilor Apps kan ikke kjøres. Vennligst prøv igjen senere.";
			return;
		}
		private static void __PT()		// Portugal
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Não é possível executar a Quavilor Apps. Tente novamente mais tarde.";
			return;
		}
		private static void __TH()		// Thailand
		{
			StringResource.OkStr = "ตกลง";
			StringResource.AQuavilorApps298 = "ไม่สามารถเรียกใช้ Quavilor Apps โปรดลองอีกครั้งในภายหลัง";
			return;
		}
		private static void __UA()		// Ukraine
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Не вдалося запустити Quavilor Apps. Спробуйте ще раз пізніше.";
			return;
		}
		private static void __VN()		// Vietnam
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Quavilor Apps không thể chạy được. Vui lòng thử lại sau.";
			return;
		}
		private static void __IN()		// India
		{
			StringResource.OkStr = "ठीक";
			StringResource.AQuavilorApps298 = "Quavilor Apps चलाया नहीं जा सकता। कृपया बाद में पुनः प्रयास करें।";
			return;
		}
		private static void __AE()		// United Arab Emirates
		{
			StringResource.OkStr = "موافق";
			StringResource.AQuavilorApps298 = "لا يمكن تشغيل Quavilor Apps. يرجى المحاولة مرة أخرى في وقت لاحق.";
			return;
		}
		/// <summary>
		/// Unlike the other helpers, this message does not include the application name.
		/// </summary>
		private static void __BG()		// Bulgaria
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Магазинът не може да се отвори. Опитайте отново по-късно.";
			return;
		}
		private static void __CZ()		// Czech Republic
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Aplikaci Quavilor Apps nelze spustit. Opakujte akci později.";
			return;
		}
		private static void __GR()		// Greece
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Δεν μπορεί να γίνει εκτέλεση του προγράμματος Quavilor Apps. Παρακαλούμε προσπαθήστε ξανά αργότερα.";
			return;
		}
		private static void __HR()		// Croatia
		{
			StringResource.OkStr = "U REDU";
			StringResource.AQuavilorApps298 = "Nije moguće pokrenuti Quavilor Apps. Pokušajte opet kasnije.";
			return;
		}
		private static void __HU()		// Hungary
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Az Quavilor Apps nem futtatható. Kérjük, próbálja meg később.";
			return;
		}
		private static void __RO()		// Romania
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Quavilor Apps nu poate fi executat. Încercaţi din nou mai târziu.";
			return;
		}
		private static void __SK()		// Slovakia
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Službu Quavilor Apps nemožno spustiť. Skúste to znova neskôr.";
			return;
		}
		private static void __LT()		// Lithuania
		{
			StringResource.OkStr = "Gerai";
			StringResource.AQuavilorApps298 = "„Quavilor Apps“ paleisti negalima. Bandykite vėliau.";
			return;
		}

		/// <summary>
		/// Used both for unmatched regions and for the AU, CA and GB cases, so changing it alters
		/// the text for all of them.
		/// </summary>
		private static void __EN()
		{
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "Quavilor Apps cannot be run. Please try again later.";
			return;
		}
	}
}
