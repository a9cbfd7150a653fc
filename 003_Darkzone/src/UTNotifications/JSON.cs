/*
 * Static wrapper that passes a JSON string to JSONNode.Parse and returns the result.
 */
namespace UTNotifications
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
