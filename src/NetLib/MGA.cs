namespace NetLib
{
    /// <summary>
    /// Start-up of the network library; VoteClient.ClientInit calls Init once before it makes the
    /// NetClient. The library keeps no global state, so there is nothing more to prepare.
    /// </summary>
    public static class MGA
    {
        public static void Init()
        {
        }
    }
}
