// Stand-in for SimpleJSON (the small JSON library the game reads its data tables with): JSON.Parse.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        // Parses the text into a tree of JSONNode. Empty text gives an empty (missing) node.
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
            {
                return new JSONNode();
            }
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
            {
                return new JSONNode(doc.RootElement.Clone());
            }
        }
    }
}
