/*
 * Picks the localized OK label and "store cannot run" message for the user's region and writes
 * them into the shared static string resources. The culture code becomes a region, the region's
 * two-letter code becomes a store nation code, and that nation code becomes a GALSAREN key that
 * selects one hard-coded pair of texts. Any step that yields nothing, and any key not listed,
 * falls back to the English pair, so both strings are set after every call that does not throw.
 */
using System;
using System.Globalization;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Controllers.APIBridgeSvc.ReqResArgs;
using Kies.Plugin.AStore.Controllers.APIBridgeSvc;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Controllers.Commons
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	// ResourceConstant
	internal sealed class LanguageResources
	{
		/// <summary>
		/// Sets the OK label and the "store cannot run" text for the region of cultureCode, using
		/// the GALSAREN that region's nation code maps to. Region codes or MCCs that are not listed get
		/// the English texts.
		/// </summary>
		public static void SetString(string cultureCode)
		{
			// The CultureInfo constructor throws CultureNotFoundException for an unknown culture
			// name, and nothing here catches it, so callers must pass a valid code.
			CultureInfo ci = new CultureInfo(cultureCode);
			// The region comes from the culture's LCID, so for "de-DE" the lookup below uses the
			// region name "DE".
			RegionInfo ri = new RegionInfo(ci.LCID);

			string astoreNationCode = GalsarenConverter.KiesRegionCodeToAStoreNationCode(ri.TwoLetterISORegionName);
			// A region the converter does not map skips the switch entirely and gets the English
			// pair at once.
			if (String.IsNullOrEmpty(astoreNationCode))
			{
				StringResource.OkStr = "OK";
				StringResource.AQuavilorApps298 = "A-Store cannot be run. Please try again later.";
				return;
			}

			// StringResource
			string selGALSAREN = GalsarenConverter.KiesRegionCodeToAStoreNationCode(ri.TwoLetterISORegionName);
			if (!String.IsNullOrEmpty(selGALSAREN))
			{
				// A null GALSAREN becomes empty and falls to the default English case.
				string tmpGalsaren = GalsarenConverter.AStoreNationCodeToGALSAREN(selGALSAREN) ?? string.Empty;
				// Each listed key sets OkStr first and then the message, and returns at once so
				// the English fallback below cannot overwrite them. Keys that share a language may
				// still differ: the Spanish text for "214" is not the one used for "334" and
				// "722".
				switch (tmpGalsaren)
				{
                    // Australia
                    case "505": StringResource.OkStr = "OK";
                        // Here "505", and below "302", set exactly the English pair the fallback
                        // would set; they differ from the default only by returning early.
                        StringResource.AQuavilorApps298 = "A-Store cannot be run. Please try again later.";
                        return;
                    
                    // Canada
                    case "302": StringResource.OkStr = "OK";
                        StringResource.AQuavilorApps298 = "A-Store cannot be run. Please try again later.";
                        return;

					// Germany
					case "262": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "A-Store kann nicht ausgeführt werden. Versuchen Sie es später erneut.";
						return;

					// Russian Federation
					case "250": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "Не удалось загрузить A-Store. Попробуйте позже.";
						return;

					// Turkey
					case "286": StringResource.OkStr = "Tamam";
						// Turkish is one of the few keys that also translates the OK label, along
						// with the Spanish, Chinese, Korean, Thai and Hindi ones; the rest keep
						// "OK".
						StringResource.AQuavilorApps298 = "A-Store çalıştırılamıyor. Lütfen daha sonra tekrar deneyin.";
						return;

					// Spain
					case "214": StringResource.OkStr = "Aceptar";
						StringResource.AQuavilorApps298 = "No se puede ejecutar A-Store. Vuelve a intentarlo más tarde.";
						return;

					// Netherlands
					case "204": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "A-Store niet beschikbaar. Probeer later opnieuw.";
						return;

					// Sweden
					case "240": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "A-Store kan inte köras. Försök igen senare.";
						return;

					// Poland
					case "260": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "Nie można uruchomić A-Store. Spróbuj ponownie za chwilę.";
						return;

					// Brazil
					case "724": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "Não é possível executar a A-Store. Tente novamente mais tarde.";
						return;

					// Mexico
					case "334": StringResource.OkStr = "Aceptar";
						StringResource.AQuavilorApps298 = "No se puede ejecutar A-Store. Inténtalo nuevamente más tarde.";
						return;

                    // Argentina
                    case "722": StringResource.OkStr = "Aceptar";
                        StringResource.AQuavilorApps298 = "No se puede ejecutar A-Store. Inténtalo nuevamente más tarde.";
                        return;

					// Hong Kong.
					case "454": StringResource.OkStr = "確定";
						// "454" and "466" both use traditional-script Chinese with slightly
						// different wording, while "460" uses the simplified-script message.
						StringResource.AQuavilorApps298 = "A-Store 無法執行。 請稍候重試。";
						return;

					// FRANCE
					case "208": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "A-Store ne peut pas être exécuté. Veuillez réessayer plus tard.";
						return;

					// ITALY
					case "222": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "Impossibile eseguire A-Store. Riprovare più tardi.";
						return;

					// China
					case "460": StringResource.OkStr = "确定";
						StringResource.AQuavilorApps298 = "A-Store 无法运行。 请稍后重试。";
						return;

					// ROK
					case "450": StringResource.OkStr = "확인";
						StringResource.AQuavilorApps298 = "A-Store를 실행할 수 없습니다. 잠시 후 다시 실행하세요.";
						return;

					// Taiwan
					case "466": StringResource.OkStr = "確定";
						StringResource.AQuavilorApps298 = "A-Store 無法執行。 請稍後再試。";
						return;

					// Denmark
					case "238": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "A-Store kan ikke køre. Prøv igen senere.";
						return;

					// Finland
					case "244": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "A-Store-ohjelmaa ei voi ajaa. Yritä myöhemmin uudelleen.";
						return;

					// Indonesia
					case "510": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "A-Store tidak dapat dijalankan. Silakan mencoba lagi nanti.";
						return;

					// Malaysia
					case "502": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "A-Store tidak boleh dijalankan. Sila cuba lagi kemudian.";
						return;

					// Norway
					case "242": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "A-Store kan ikke kjøres. Vennligst prøv igjen senere.";
						return;

					// Portugal
					case "268": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "Não é possível executar a A-Store. Tente novamente mais tarde.";
						return;

					// Thailand
					case "520": StringResource.OkStr = "ตกลง";
						StringResource.AQuavilorApps298 = "ไม่สามารถเรียกใช้ A-Store โปรดลองอีกครั้งในภายหลัง";
						return;

					// Ukraine
					case "255": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "Не вдалося запустити A-Store. Спробуйте ще раз пізніше.";
						return;

					// Vietnam
					case "452": StringResource.OkStr = "OK";
						StringResource.AQuavilorApps298 = "A-Store không thể chạy được. Vui lòng thử lại sau.";
						return;

					// India
					case "404": StringResource.OkStr = "ठीक";
						StringResource.AQuavilorApps298 = "A-Store  चलाया नहीं जा सकता। कृपया बाद में पुनः प्रयास करें।";
						return;

                    // United Kindom
                    case "234":
                    // "234" has no text of its own and shares the default path, so it ends with
                    // the English pair set below.
                    default:
						break;
				}
			}

			// Reached from the default case and whenever the nested check above fails; the values
			// match the early return at the top.
			StringResource.OkStr = "OK";
			StringResource.AQuavilorApps298 = "A-Store cannot be run. Please try again later.";
		}
	}
}
