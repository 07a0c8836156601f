/*
 * API answer to saving a collection, reporting success or failure only.
 */
namespace LanvaTix.Customer.Web.Shared.Models.Api.Nfts
{
    public class CollectionSaveResultModel
    {
        public bool IsSuccess { get; set; }
    }
}
