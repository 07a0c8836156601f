namespace LanvaTix.Customer.Web.Shared.Models.Api
{
    /// <summary>
    /// A stored upload: its file name and the URL it is served at.
    /// </summary>
    public class UploadResultModel
    {
        public string Name { get; set; } = string.Empty;
        public string Url { get; set; } = string.Empty;
    }
}
