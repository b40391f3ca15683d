// Stand-in for SimpleJSON: the parsing is handed on to System.Text.Json.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        public JsonNode node;
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => new JSONNode { node = JsonNode.Parse(aJSON) };
    }
}
