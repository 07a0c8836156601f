namespace LanvaTix.Customer.Web.Client.Razor.Globals.Enums
{
    /// <summary>
    /// What a share button shares.
    /// </summary>
    public enum ShareType
    {
        Nft,
        Collection,
        User
    }
}
