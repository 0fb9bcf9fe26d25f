/*
 * Keeps the Flags value as a string beside eighteen booleans. The class neither parses the string
 * nor sets any boolean from it, so each value is read exactly as it was set. It is reached through
 * CustomerCampaign.OperativeFlagsDTO.
 */
namespace WSClient.Model
{
	public class OperativeFlagsDTO
    {
        public string Flags { get; set; }
        /// <summary>
        /// The five LoginInCustomersArea booleans are independent, so more than one, or none, may
        /// be true at once.
        /// </summary>
        public bool UseNameAsLoginInCustomersArea { get; set; }
        public bool UseCardAsLoginInCustomersArea { get; set; }
        public bool UseMailAsLoginInCustomersArea { get; set; }
        public bool UseIdentityCardAsLoginInCustomersArea { get; set; }
        public bool UseCustomerSearchByDNI { get; set; }
        public bool UseCustomerSearchByCard { get; set; }
        public bool UseCustomerSearchByBirthdate { get; set; }
        public bool UseCustomerSearchByCustomerID { get; set; }
        public bool UsePartialDeliverPrizes { get; set; }
        public bool UseCentralizedIssueCards { get; set; }
        public bool UseCustomerIDAsLoginInCustomersArea { get; set; }
        public bool ShowMinimumInfoinCustomerSearch { get; set; }
        public bool AskTicketInfoInSale { get; set; }
        public bool AskBirthdateInReplaceCard { get; set; }
        public bool AskDNIInReplaceCard { get; set; }
        public bool ShowNetMovements { get; set; }
        public bool UseManualAmountInsteadProducts { get; set; }
        public bool UseMultipleExchange { get; set; }
    }
}
