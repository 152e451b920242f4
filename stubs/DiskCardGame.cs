// Stand-in for the game's own code: a card's texts and the game's languages.
namespace DiskCardGame
{
    public class CardInfo
    {
        public string name;
        public string DisplayedNameEnglish;
        public string description;
    }

    public enum Language { Russian }
}
