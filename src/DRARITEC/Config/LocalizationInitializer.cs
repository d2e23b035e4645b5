/*
 * Chooses the UI language at Awake from Unity's system language, refined by the country and
 * language codes of the Android default java.util.Locale, and writes it to Localization.language.
 * An Unknown system language may become Hindi or Malay, a Filipino locale overrides everything,
 * both Chinese names map to the simplified label, and Portuguese is kept only for Brazil. Anything
 * not in Localization.knownLanguages falls back to English. Every helper queries the locale
 * through AndroidJavaClass, so this relies on the Android Java bridge.
 */
using UnityEngine;
using System.Linq;

namespace DRARITEC.Config
{
    public class LocalizationInitializer : MonoBehaviour
    {
        bool IsBrazil()
        {
            AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
            string country = defaultLocale.Call<string>("getCountry");

            return country == "BR";
        }

        bool IsHindi()
        {
            AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
            string country = defaultLocale.Call<string>("getCountry");
            string language = defaultLocale.Call<string>("getLanguage");

            // Both codes must match, so only a hi_IN locale counts; an en_IN locale does not.
            return country == "IN" && language == "hi";
        }

        bool IsMalay()
        {
            AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
            string country = defaultLocale.Call<string>("getCountry");
            string language = defaultLocale.Call<string>("getLanguage");

            return country == "MY" && language == "ms";
        }

        bool NoSimplifiedChinese()
        {
            // Country used to be SG or MY but... sometimes it is something else and there is no Simplified Chinese language,
            // so english better.
            return false;
        }
        
        bool IsFilipino()
        {
            AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
            string country = defaultLocale.Call<string>("getCountry");
            string language = defaultLocale.Call<string>("getLanguage");

            return country == "PH" && language == "fil";
        }

        //Определение языка под андроид
        public void Awake()
        {
            // The SystemLanguage enum name, such as Portuguese or ChineseSimplified, is the
            // starting candidate and is compared as a string below.
            string language = Application.systemLanguage.ToString();
            print("Current system language is " + language);

            AndroidJavaClass localeClass = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject defaultLocale = localeClass.CallStatic<AndroidJavaObject>("getDefault");
            
            Debug.Log("Country: " + defaultLocale.Call<string>("getCountry"));
            Debug.Log("Language: " + defaultLocale.Call<string>("getLanguage"));

            // When the system language is Unknown, the locale decides: hi_IN becomes Hindi, ms_MY
            // becomes Malay, and anything else stays Unknown and falls back to English later.
            if (language == "Unknown")
            {
                if (IsHindi()) language = "Hindi";
                else if (IsMalay()) language = "Malay";
            }

            // This is checked whatever the system language is, so fil_PH replaces any choice made
            // above.
            if (IsFilipino())
            {
                language = "Filipino";
            }

            // Both Chinese names map to the label with a space and parentheses; because
            // NoSimplifiedChinese returns false, English is never chosen here.
            if (language == "Chinese" || language == "ChineseSimplified")
            {
                if (NoSimplifiedChinese()) language = "English";
                else language = "Chinese (Simplified)";
            }
            
            // A Portuguese system language with a non-BR country, such as pt_PT, becomes English.
            if (language == "Portuguese" && !IsBrazil()) language = "English";
            // Only names found in knownLanguages are applied; for example, an Unknown that no
            // locale rule matched ends up as English.
            if (Localization.knownLanguages.Any(l => l == language))
            {
                Localization.language = language;
            }
            else
            {
                Localization.language = "English";
            }
        }
    }
}
