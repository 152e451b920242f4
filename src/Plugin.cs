/*
 * Registers Russian translations for a card mod from a tab-separated file beside the plugin, then
 * checks the modded card list once for names and descriptions that lack one. Awake reads each
 * line, unescapes it, passes the pair to the localization manager keyed by the English text, and
 * stores a normalized form of that text in knownKeys. It then hooks the card list event. On the
 * first non-null list, ReportUntranslated normalizes each Bestiary card's text the same way,
 * compares it with knownKeys, and writes or deletes a report file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BepInEx;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Localizing;
using UnityEngine;

namespace BriroLix
{
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    [BepInDependency(ApiGuid)]
    [BepInDependency(BestiaryGuid, BepInDependency.DependencyFlags.SoftDependency)]
    public class Plugin : BaseUnityPlugin
    {
        public const string PluginGuid = "ru.localization.weltemexsbestiary";
        public const string PluginName = "Weltemex's Bestiary RU";
        public const string PluginVersion = "1.0.0";

        private const string ApiGuid = "cyantist.inscryption.api";
        private const string BestiaryGuid = "weltemexscustominscryptioncards";
        private const string TranslationFileName = "brirolix.tsv";
        private const string ReportFileName = "untranslated_ru.txt";

        /// <summary>
        /// Holds the FormatKey form of every loaded original, so Awake and CollectMissing must
        /// normalize text identically for lookups to match.
        /// </summary>
        private readonly HashSet<string> knownKeys = new HashSet<string>();
        private string pluginDir;
        /// <summary>
        /// Set on the first non-null list, so the report is built only once per session even if the
        /// event fires again.
        /// </summary>
        private bool reportWritten;

        private void Awake()
        {
            pluginDir = Path.GetDirectoryName(Info.Location);

            string tsvPath = Path.Combine(pluginDir, TranslationFileName);
            if (!File.Exists(tsvPath))
            {
                Logger.LogError("Translation file not found: " + tsvPath);
                return;
            }

            int count = 0;
            string[] lines = File.ReadAllLines(tsvPath, Encoding.UTF8);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                if (line.Length == 0 || line[0] == '#') continue;

                int tab = line.IndexOf('\t');
                // A tab at index 0 means an empty original, and -1 means no tab; both lines are
                // skipped. Everything after the first tab is the translation, so it may contain
                // further tabs.
                if (tab <= 0) continue;

                string original = Unescape(line.Substring(0, tab));
                // Only the translation is trimmed here; the original is registered with its
                // surrounding spaces kept.
                string translation = Unescape(line.Substring(tab + 1)).Trim();

                if (original.Trim().Length == 0 || translation.Length == 0) continue;

                LocalizationManager.Translate(PluginGuid, original, original, translation, Language.Russian);
                knownKeys.Add(FormatKey(original));
                count++;
            }

            Logger.LogInfo("Loaded " + count + " Russian strings for Weltemex's Bestiary.");
            // Awake returns before this line when the file is missing, so in that case no report
            // is ever produced.
            CardManager.ModifyCardList += ReportUntranslated;
        }

        private List<CardInfo> ReportUntranslated(List<CardInfo> cards)
        {
            // The list is always returned unchanged; this hook only reads it.
            if (reportWritten || cards == null) return cards;
            reportWritten = true;

            try
            {
                List<string> missing = new List<string>();
                HashSet<string> seen = new HashSet<string>();

                for (int i = 0; i < cards.Count; i++)
                {
                    CardInfo card = cards[i];
                    if (card == null || !IsBestiaryCard(card.name)) continue;

                    CollectMissing(card.name, "name", card.DisplayedNameEnglish, missing, seen);
                    CollectMissing(card.name, "description", card.description, missing, seen);
                }

                string reportPath = Path.Combine(pluginDir, ReportFileName);
                if (missing.Count == 0)
                {
                    // Deletes a report left over from an earlier run once nothing is missing.
                    if (File.Exists(reportPath)) File.Delete(reportPath);
                    Logger.LogInfo("All Bestiary card names and descriptions have a translation.");
                }
                else
                {
                    // UTF8Encoding(false) writes the file without a byte order mark.
                    File.WriteAllLines(reportPath, missing.ToArray(), new UTF8Encoding(false));
                    Logger.LogWarning(missing.Count + " Bestiary strings have no translation, see " + reportPath);
                }
            }
            catch (Exception e)
            {
                Logger.LogWarning("Could not check translation coverage: " + e.Message);
            }

            return cards;
        }

        private void CollectMissing(string cardName, string field, string text,
                                    List<string> missing, HashSet<string> seen)
        {
            // Text with no letters at all, such as only digits or punctuation, is not reported.
            if (string.IsNullOrEmpty(text) || !HasLetter(text)) return;

            string key = FormatKey(text);
            // seen.Add returns false for a key already listed, so text shared by several cards
            // appears once.
            if (knownKeys.Contains(key) || !seen.Add(key)) return;

            // Each report line is card name, field and text separated by tabs, with newlines
            // escaped so each entry stays on one line.
            missing.Add(cardName + "\t" + field + "\t" + text.Replace("\n", "\\n"));
        }

        /// <summary>
        /// Each prefix ends in a space and is matched ordinally, so case must match exactly.
        /// </summary>
        private static readonly string[] BestiaryCardPrefixes = new string[]
        {
            "BeastWeltemex ", "TechWeltemex ", "DeadWeltemex ",
            "WizardWeltemex ", "Weltemex "
        };

        private static bool IsBestiaryCard(string name)
        {
            if (string.IsNullOrEmpty(name)) return false;
            for (int i = 0; i < BestiaryCardPrefixes.Length; i++)
            {
                if (name.StartsWith(BestiaryCardPrefixes[i], StringComparison.Ordinal)) return true;
            }
            return false;
        }

        private static bool HasLetter(string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                if (char.IsLetter(text[i])) return true;
            }
            return false;
        }

        private static string FormatKey(string text)
        {
            // Example: "Big Bad\n\"Wolf\"" becomes "bigbadwolf", so differences in spaces, line
            // breaks, quotes and case are ignored.
            return text.Replace("\n", "").Replace(" ", "").Replace("\"", "").ToLowerInvariant();
        }

        private static string Unescape(string text)
        {
            return text.Replace("\\n", "\n").Replace("\\t", "\t");
        }
    }
}
