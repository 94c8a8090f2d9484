// Stand-in for the BestHTTP plug-in's JSON helper (BestHTTP.JSON.Json), handed on to System.Text.Json.
namespace BestHTTP.JSON
{
    public static class Json
    {
        public static object Decode(string json)
        {
            return global::MiniJSON.JsonTree.Read(json);
        }

        public static string Encode(object json)
        {
            return global::MiniJSON.JsonTree.Write(json);
        }
    }
}
