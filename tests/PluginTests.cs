using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BriroLix;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Localizing;
using Xunit;

// The stand-ins keep static state, so every test stays in this one class and runs in turn.
public class PluginTests
{
    private readonly StringWriter log = new StringWriter();

    // Wakes the real plugin as the start does, with its DLL placed in a new folder holding the given TSV.
    private string Wake(string tsv)
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        if (tsv != null) File.WriteAllText(Path.Combine(dir, "brirolix.tsv"), tsv);
        Plugin plugin = new Plugin();
        plugin.Info.Location = Path.Combine(dir, "BriroLix.dll");
        Console.SetOut(log);
        typeof(Plugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
        return Path.Combine(dir, "untranslated_ru.txt");
    }

    private static CardInfo Card(string name, string english, string description)
    {
        return new CardInfo { name = name, DisplayedNameEnglish = english, description = description };
    }

    private static string Russian(string english)
    {
        return LocalizationManager.Localize(english, Language.Russian);
    }

    [Fact]
    public void LoadsUsableLinesAndSkipsTheRest()
    {
        // Only the last two lines count. The # line, the empty line, the line without a tab, the
        // blank original and the blank translation are all dropped. Escaped \n and \t are decoded
        // and the translation is trimmed.
        Wake("# Comment\tКомментарий\n\nNo tab\n\tTab first\n  \tBlank original\nEmpty translation\t  \n"
             + "Two\\nlines\t  Две\\tстроки  \nSingle\tОдна\n");

        Assert.Equal("Две\tстроки", Russian("Two\nlines"));
        Assert.Equal("Одна", Russian("Single"));
        Assert.Equal("# Comment", Russian("# Comment"));
        Assert.Equal(" ", Russian(" "));
        Assert.Equal("Empty translation", Russian("Empty translation"));
        Assert.Contains("[Info] Loaded 2 Russian strings", log.ToString());
    }

    [Fact]
    public void WithoutTranslationFileLogsErrorAndWritesNoReport()
    {
        string report = Wake(null);
        CardManager.BuildCardList(new List<CardInfo> { Card("Weltemex Fox", "Fox", "Sly.") });

        Assert.Contains("[Error] Translation file not found", log.ToString());
        Assert.False(File.Exists(report));
    }

    [Fact]
    public void ReportsEachMissingTextOnceOnFirstListOnly()
    {
        // The key matches "Dire Wolf" despite case and quotes. Only two lines reach the report:
        // the shared description, listed once with its newline escaped, and the Cat name. The null
        // card, the Bot's digits and punctuation, and the card outside Weltemex add nothing.
        string report = Wake("dire \"WOLF\"\tЛютоволк\n");
        List<CardInfo> cards = new List<CardInfo>
        {
            Card("Weltemex Wolf", "Dire Wolf", "Bites\nhard."),
            null,
            Card("BeastWeltemex Cat", "Cat", "Bites\nhard."),
            Card("TechWeltemex Bot", "123", "!!"),
            Card("Other Card", "Other", "Not ours.")
        };

        Assert.Same(cards, CardManager.BuildCardList(cards));
        Assert.Equal(new[] { "Weltemex Wolf\tdescription\tBites\\nhard.", "BeastWeltemex Cat\tname\tCat" },
                     File.ReadAllLines(report));

        // Once the report is deleted, a second build writes nothing, so reporting happens on the
        // first list only.
        File.Delete(report);
        Assert.Same(cards, CardManager.BuildCardList(cards));
        Assert.False(File.Exists(report));
    }

    [Fact]
    public void DeletesOlderReportOnceAllIsTranslated()
    {
        // An empty description needs no entry, so with Alpha translated the stale report is
        // removed.
        string report = Wake("Alpha\tАльфа\n");
        File.WriteAllText(report, "old");
        CardManager.BuildCardList(new List<CardInfo> { Card("Weltemex Alpha", "Alpha", "") });

        Assert.False(File.Exists(report));
    }
}
