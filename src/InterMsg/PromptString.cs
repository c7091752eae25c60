namespace InterMsg
{
    /// <summary>Fixed texts of the network client: the chat channel tags stored with each chat line, and the shop name.</summary>
    public static class PromptString
    {
        public const string cChatMap = "map", cChatHorn = "horn", cChatWorld = "world", cChatPrivate = "private",
            cChatGuild = "guild", cChatGroup = "group", cChatNormal = "normal";
        public const string cVcoinShop = "元宝商城";
    }
}
