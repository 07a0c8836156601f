namespace LanvaTix.Customer.Web.Shared.Models.Api
{
    /// <summary>
    /// An answer carrying one value: a text (Single) or a yes/no (SingleBool).
    /// </summary>
    public class SingleResultModel
    {
        public bool IsSuccess { get; set; }
        public string? Single { get; set; }
        public bool SingleBool { get; set; }
    }
}
