/*
 * Keeps the Flags value as a string next to twelve booleans. The class neither parses the string
 * nor derives the booleans from it, so whatever sets them decides whether they agree. An unset
 * string is null, while every boolean defaults to false.
 */
namespace WSClient.Model
{
    public class CustomerLoginFlags
    {
        public string Flags { get; set; }
        public bool ActivatedFromPointsCharge { get; set; }
        public bool NameChanged { get; set; }
        public bool FailCardActivation { get; set; }
        public bool MigratedFromFNet1 { get; set; }
        public bool MigratedFromFNet2 { get; set; }
        public bool FatherExtension { get; set; }
        public bool ActivatedOfflineWithoutPoints { get; set; }
        public bool Merged { get; set; }
        public bool Imported { get; set; }
        public bool WonPointsByCompleteAllData { get; set; }
        public bool DecrementCardStockByImport { get; set; }
        public bool NotGivePointsOnActivationFromExternalComponent { get; set; }
    }
}
