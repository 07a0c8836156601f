using LanvaTix.Customer.Web.Shared.Enums;

namespace LanvaTix.Customer.Web.Shared.Models.Create
{
    public class CreateCollectionStep1Model
    {
        public Blockchain Blockchain { get; set; }

        /// <summary>
        /// null until the user picks single chain (false) or multi-chain (true).
        /// </summary>
        public bool? IsMultiChain { get; set; }
    }
}
