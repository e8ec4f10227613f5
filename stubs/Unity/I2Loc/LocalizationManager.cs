// Stand-in for I2 Localization (I2.Loc): answers terms from the I2Languages data file in Resources, else the term itself.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// The current language and the translations of terms. Translations come from the TextAsset "I2Languages"
    /// in Resources when there is one: a JSON object with one object per language name, mapping each term
    /// to its translation, e.g. {"English": {"Menu/Play": "Play"}}. A term with no translation answers itself.
    /// </summary>
    public static class LocalizationManager
    {
        private const string LanguagePrefsKey = "I2 Language";

        private const string DataResourceName = "I2Languages";

        private const string FallbackLanguage = "English";

        private static Dictionary<string, Dictionary<string, string>> languages;

        private static string currentLanguage;

        /// <summary>
        /// The language terms are translated to. Unset, it is the one kept in PlayerPrefs ("I2 Language") if the data
        /// has it, else English if the data has it, else the data's first language, else English.
        /// Setting it keeps it in PlayerPrefs.
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                if (string.IsNullOrEmpty(currentLanguage))
                {
                    currentLanguage = PickStartLanguage();
                }

                return currentLanguage;
            }

            set
            {
                currentLanguage = value;
                PlayerPrefs.SetString(LanguagePrefsKey, value ?? string.Empty);
            }
        }

        /// <summary>
        /// The term's translation to the current language, or the term itself when there is none.
        /// </summary>
        public static string GetTermTranslation(string Term)
        {
            if (string.IsNullOrEmpty(Term))
            {
                return Term;
            }

            Dictionary<string, string> terms;
            string translation;
            if (Languages.TryGetValue(CurrentLanguage, out terms) && terms.TryGetValue(Term, out translation))
            {
                return translation;
            }

            return Term;
        }

        /// <summary>
        /// The asset of that name in Resources, or null.
        /// </summary>
        public static Object FindAsset(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            return Resources.Load(value);
        }

        private static Dictionary<string, Dictionary<string, string>> Languages
        {
            get
            {
                if (languages == null)
                {
                    languages = LoadLanguages();
                }

                return languages;
            }
        }

        private static string PickStartLanguage()
        {
            string saved = PlayerPrefs.GetString(LanguagePrefsKey);
            if (!string.IsNullOrEmpty(saved) && Languages.ContainsKey(saved))
            {
                return saved;
            }

            if (Languages.Count == 0 || Languages.ContainsKey(FallbackLanguage))
            {
                return FallbackLanguage;
            }

            foreach (string name in Languages.Keys)
            {
                return name;
            }

            return FallbackLanguage;
        }

        private static Dictionary<string, Dictionary<string, string>> LoadLanguages()
        {
            Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();
            TextAsset data = Resources.Load<TextAsset>(DataResourceName);
            if (data == null || string.IsNullOrEmpty(data.text))
            {
                return result;
            }

            using (JsonDocument document = JsonDocument.Parse(data.text))
            {
                foreach (JsonProperty language in document.RootElement.EnumerateObject())
                {
                    if (language.Value.ValueKind != JsonValueKind.Object)
                    {
                        continue;
                    }

                    Dictionary<string, string> terms = new Dictionary<string, string>();
                    foreach (JsonProperty term in language.Value.EnumerateObject())
                    {
                        if (term.Value.ValueKind == JsonValueKind.String)
                        {
                            terms[term.Name] = term.Value.GetString();
                        }
                    }

                    result[language.Name] = terms;
                }
            }

            return result;
        }
    }
}
