// Plays the game's part: wakes the plugin as Unity does, hands it the card list and shows the cards in Russian.
using System.Reflection;
using BriroLix;
using DiskCardGame;
using InscryptionAPI.Card;
using InscryptionAPI.Localizing;

Plugin plugin = new Plugin();
typeof(Plugin).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);

List<CardInfo> cards = new List<CardInfo>();
foreach (string line in File.ReadAllLines(args[0]))
{
    string[] fields = line.Replace("\\n", "\n").Split('\t');
    cards.Add(new CardInfo { name = fields[0], DisplayedNameEnglish = fields[1], description = fields[2] });
}

foreach (CardInfo card in CardManager.BuildCardList(cards))
{
    Console.WriteLine(card.name + ": " + LocalizationManager.Localize(card.DisplayedNameEnglish, Language.Russian));
    Console.WriteLine("  " + LocalizationManager.Localize(card.description, Language.Russian));
}
