namespace LanvaTix.Customer.Web.Shared.Models.Create
{
    /// <summary>
    /// Progress of the steps a save-progress modal shows. Each Css getter gives "" before the step
    /// starts, "in-progress" while it runs (spinner) and "done" once it has finished (tick).
    /// </summary>
    public class MintSteps
    {
        public bool IsWaitingOnWalletConfirmation { get; set; }
        public bool IsWaitingOnWalletConfirmationDone { get; set; }
        public bool IsSavingData { get; set; }
        public bool IsSavingDataDone { get; set; }
        public bool IsCompletingMint { get; set; }
        public bool IsCompletingMintDone { get; set; }

        public string IsWaitingOnWalletConfirmationCss => StepCss(IsWaitingOnWalletConfirmation, IsWaitingOnWalletConfirmationDone);
        public string IsSavingDataCss => StepCss(IsSavingData, IsSavingDataDone);

        private static string StepCss(bool isStarted, bool isDone)
        {
            if (isDone)
            {
                return "done";
            }
            return isStarted ? "in-progress" : string.Empty;
        }
    }
}
