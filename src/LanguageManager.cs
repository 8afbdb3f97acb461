/// <summary>
/// Translates text keys. Each GetLanguage overload looks up a LanguageConfig by key and uses
/// reflection to read the property named after the current language, falling back to the English
/// property; with neither, the key itself is the text. Arguments are then formatted in, and literal
/// backslash-n pairs become line breaks. FilterUILable runs every label under a transform, inactive
/// ones included, through this lookup with the label's current text as the key.
/// </summary>
public class LanguageManager
    {
        /// <summary>
        /// Process-wide setting read on every lookup; it defaults to Chinese.
        /// </summary>
        public static UnityEngine.SystemLanguage currLanguage = UnityEngine.SystemLanguage.Chinese;

        public static string GetLanguage(object key, params object[] args)
        {
            // The object overload uses key.ToString(), so a null key throws here.
            LanguageConfig config = LanguageConfig.Get(key.ToString());
            if (config != null)
            {
                System.Type configType = config.GetType();
                System.Reflection.PropertyInfo property = configType.GetProperty(GetPropertyName(currLanguage));
                if (property == null)
                {
                    property = configType.GetProperty(UnityEngine.SystemLanguage.English.ToString());
                }
                if (property != null)
                {
                    key = (string)property.GetValue(config, null);
                }
            }
            // Formatting also applies to an untranslated key, and it is skipped when there are no
            // arguments, so braces in plain text are left alone.
            if (args != null && args.Length > 0)
            {
                key = string.Format(key.ToString(), args);
            }
            return ProgressNewLine(key.ToString());
        }

        public static string GetLanguage(string key, params object[] args)
        {
            LanguageConfig config = LanguageConfig.Get(key);
            if (config != null)
            {
                System.Type configType = config.GetType();
                System.Reflection.PropertyInfo property = configType.GetProperty(GetPropertyName(currLanguage));
                if (property == null)
                {
                    property = configType.GetProperty(UnityEngine.SystemLanguage.English.ToString());
                }
                if (property != null)
                {
                    key = (string)property.GetValue(config, null);
                }
            }
            if (args != null && args.Length > 0)
            {
                key = string.Format(key, args);
            }
            return ProgressNewLine(key);
        }

        private static string GetPropertyName(UnityEngine.SystemLanguage language)
        {
            // Traditional Chinese reads the TChinese property, and simplified Chinese reads the
            // same property as Chinese.
            if (language == UnityEngine.SystemLanguage.ChineseTraditional)
            {
                return "TChinese";
            }
            if (language == UnityEngine.SystemLanguage.ChineseSimplified)
            {
                return UnityEngine.SystemLanguage.Chinese.ToString();
            }
            return language.ToString();
        }

        /// <summary>
        /// Turns each backslash followed by n into one newline: the four characters a, backslash,
        /// n, b become a, newline, b. A lone backslash at the very end is kept.
        /// </summary>
        public static string ProgressNewLine(string text)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            int length = text.Length;
            for (int i = 0; i < length; i++)
            {
                char current = text[i];
                if (current == '\\' && i < length - 1 && text[i + 1] == 'n')
                {
                    current = '\n';
                    i++;
                }
                builder.Append(current);
            }
            return builder.ToString();
        }

        public static void FilterUILable(UnityEngine.Transform parent)
        {
            foreach (UILabel label in parent.GetComponentsInChildren<UILabel>(true))
            {
                if (label != null)
                {
                    // A label whose text matches no config entry keeps its text, apart from the
                    // newline conversion.
                    label.text = GetLanguage(label.text, new object[0]);
                }
            }
        }
    }
