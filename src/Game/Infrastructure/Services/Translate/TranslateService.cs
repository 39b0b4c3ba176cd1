/*
 * Serves localized strings from a CSV in which each row is an id followed by one column per
 * language index. The current index is stored in the saved settings, so every change is written
 * through SaveLoadService and is still there after a restart. Init parses the CSV, publishes this
 * object through the static Instance that TranslateComponent reads, and on the first run picks a
 * language from the system setting. LanguageChanged tells listeners to read their text again.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using yutokun;


namespace Game.Infrastructure.Services.Translate
{
    public class TranslateService
    {
        /// <summary>
        /// Filled by Init; cell 0 of each row is the id.
        /// </summary>
        List<List<string>> _parsedTranslate;
        private string _rawText;

        /// <summary>
        /// Looked up through UserData on every access, so it follows the new object after Load or
        /// Reset replaces UserData.
        /// </summary>
        private SettingGameData _settingGameData => _saveLoadService.UserData.SettingGameData;

        public static TranslateService Instance; 
        public Action LanguageChanged;
        private readonly SaveLoadService _saveLoadService;

        public TranslateService(TextAsset rawText, SaveLoadService saveLoadService)
        {
            _saveLoadService = saveLoadService;
            _rawText = rawText.text;
        }

        public void Init()
        {
            _parsedTranslate = CSVParser.LoadFromString(_rawText, Delimiter.Comma);
            Instance = this;
            InitCurrentLanguage();
        }

        /// <summary>
        /// Maps a system language to its column order. Any language not listed falls back to 1,
        /// English. GetLanguageByIndex is the inverse mapping for 0–16.
        /// </summary>
        public static int GetLanguageIndex(SystemLanguage language)
        {
            switch (language)
            {
                case SystemLanguage.Russian:
                    return 0;
                case SystemLanguage.English:
                    return 1;
                case SystemLanguage.Chinese:
                    return 2;
                case SystemLanguage.German:
                    return 3;
                case SystemLanguage.French:
                    return 4;
                case SystemLanguage.Unknown:
                    return 5;
                case SystemLanguage.Indonesian:
                    return 6;
                case SystemLanguage.Italian:
                    return 7;
                case SystemLanguage.Japanese:
                    return 8;
                case SystemLanguage.Korean:
                    return 9;
                case SystemLanguage.Polish:
                    return 10;
                case SystemLanguage.Portuguese:
                    return 11;
                case SystemLanguage.Spanish:
                    return 12;
                case SystemLanguage.Thai:
                    return 13;
                case SystemLanguage.Turkish:
                    return 14;
                case SystemLanguage.Ukrainian:
                    return 15;
                case SystemLanguage.Vietnamese:
                    return 16;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Matches the highest index used by both mappings.
        /// </summary>
        public int GetMaxLanguageIndex()
        {
            return 16;
        }

        public static SystemLanguage GetLanguageByIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return SystemLanguage.Russian;
                case 1:
                    return SystemLanguage.English;
                case 2:
                    return SystemLanguage.Chinese;
                case 3:
                    return SystemLanguage.German;
                case 4:
                    return SystemLanguage.French;
                case 5:
                    return SystemLanguage.Unknown;
                case 6:
                    return SystemLanguage.Indonesian;
                case 7:
                    return SystemLanguage.Italian;
                case 8:
                    return SystemLanguage.Japanese;
                case 9:
                    return SystemLanguage.Korean;
                case 10:
                    return SystemLanguage.Polish;
                case 11:
                    return SystemLanguage.Portuguese;
                case 12:
                    return SystemLanguage.Spanish;
                case 13:
                    return SystemLanguage.Thai;
                case 14:
                    return SystemLanguage.Turkish;
                case 15:
                    return SystemLanguage.Ukrainian;
                case 16:
                    return SystemLanguage.Vietnamese;
                default:
                    return SystemLanguage.English;
            }
        }

        /// <summary>
        /// An empty id returns a placeholder. Otherwise it returns cell index + 1 of the row whose
        /// first cell equals the id; for example, index 1 reads the third cell. If no row matches,
        /// Find returns null and the indexing throws.
        /// </summary>
        public string GetTranslate(string id)
        {
            if (id == "")
            {
                return "Bla-bla";
            }

            string translate = _parsedTranslate.Find((a) => { return a[0] == id; })[GetCurrentLanguageIndex() + 1];

            return translate;
        }

        /// <summary>
        /// Fills each '*' in turn with the next value, e.g. "Level * of *" with ("2", "5") gives
        /// "Level 2 of 5". Values left over after the last '*' change nothing.
        /// </summary>
        public string GetTranslate(string id, params string[] values)
        {
            List<string> parsedTranslate = _parsedTranslate.Find((a) => { return a[0] == id; });
            string text;

            // The row is looked up before this check, but its result is read only when the id is
            // non-empty.
            if (id == "")
            {
                text = "bla-bla-bla * * *";
            }
            else
            {
                text = parsedTranslate[GetCurrentLanguageIndex() + 1];
            }

            // Replace with a count of 1 changes only the leftmost '*' that is left, which is what
            // makes the values fill the placeholders in order.
            Regex regex = new Regex(@"\*");
            foreach (string s in values)
            {
                text = regex.Replace(text, s, 1);
            }

            return text;
        }

        public void InitCurrentLanguage()
        {
            // -1 is the default in SettingGameData and means no language was ever chosen; a choice
            // that is already stored is kept.
            if (_settingGameData.CurrentLanguageIndex == -1)
            {
                int index = GetLanguageIndex(Application.systemLanguage);
                _settingGameData.CurrentLanguageIndex = index;
                _saveLoadService.Save();
                LanguageChanged?.Invoke();
            }
        }

        public int GetCurrentLanguageIndex()
        {
            return _settingGameData.CurrentLanguageIndex;
        }

        /// <summary>
        /// Stores the index with no range check, saves immediately, and notifies listeners.
        /// </summary>
        public void SetCurrentLanguage(int index)
        {
            _settingGameData.CurrentLanguageIndex = index;
            _saveLoadService.Save();
            LanguageChanged?.Invoke();
        }

        public void SetCurrentLanguage(SystemLanguage language)
        {
            int index = GetLanguageIndex(language);

            SetCurrentLanguage(index);
        }
    }
}
