namespace LanvaTix.Customer.Web.Shared.Models.Create
{
    /// <summary>
    /// The create/edit collection form: step 1 the chain, step 3 the details.
    /// </summary>
    public class CreateCollectionModel
    {
        public int CurrentStep { get; set; }
        public CreateCollectionStep1Model Step1 { get; set; } = new CreateCollectionStep1Model();
        public CreateCollectionStep3Model Step3 { get; set; } = new CreateCollectionStep3Model();

        /// <summary>
        /// Set by the server on edit: false while the collection holds NFTs.
        /// </summary>
        public bool IsCanDelete { get; set; }

        /// <summary>
        /// Set by the server on edit: the collection URL as loaded.
        /// </summary>
        public string OriginalUrl { get; set; } = string.Empty;
    }
}
