namespace TalbeNex.Models
{
    /// <summary>
    /// Status codes the wish-list service expects for each prize sent in an update.
    /// </summary>
    public static class WSEnum
    {
        public static class WishListStatus
        {
            public const int Selected = 0;
            public const int Active = 1;
        }
    }
}
