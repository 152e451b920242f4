// Stand-in for the game's modding API: the card list hook and the translation store.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DiskCardGame;

namespace InscryptionAPI.Card
{
    public static class CardManager
    {
        public static event Func<List<CardInfo>, List<CardInfo>> ModifyCardList;

        // Hands the game's card list through each handler in turn and returns what comes back.
        public static List<CardInfo> BuildCardList(List<CardInfo> cards)
        {
            if (ModifyCardList == null) return cards;
            foreach (Func<List<CardInfo>, List<CardInfo>> handler in ModifyCardList.GetInvocationList())
                cards = handler(cards);
            return cards;
        }
    }
}

namespace InscryptionAPI.Localizing
{
    public static class LocalizationManager
    {
        private static readonly Dictionary<string, string> translations = new Dictionary<string, string>();

        public static void Translate(string pluginGuid, string id, string englishText, string translatedText, Language language)
        {
            translations[Key(englishText, language)] = translatedText;
        }

        // The text the game shows for an English text: its translation, else the English text.
        public static string Localize(string englishText, Language language)
        {
            return translations.TryGetValue(Key(englishText, language), out string text) ? text : englishText;
        }

        // Newlines, spaces and double quotes are dropped and case is ignored.
        private static string Key(string text, Language language)
        {
            return language + ":" + Regex.Replace(text, "[\n \"]", "").ToLowerInvariant();
        }
    }
}
