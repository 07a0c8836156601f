/*
 * API answer for an action that reports only success or failure.
 */
namespace LanvaTix.Customer.Web.Shared.Models.Api
{
    public class ActionResultModel
    {
        public bool IsSuccess { get; set; }
    }
}
