/*
 * Boolean switches for a CatalogET: enabling, CRM use, period use, no exchanges, validation, and
 * visibility on terminals, customer areas and admin.
 */
namespace WSClient.Model {
    public class CatalogETFlag {
        public bool Enable { get; set; }
        public bool UseCRM { get; set; }
        public bool UsePeriod { get; set; }
        public bool NoExchanges { get; set; }
        public bool Validate { get; set; }
        public bool VisibleTerminals { get; set; }
        public bool VisibleCustomerAreas { get; set; }
        public bool VisibleAdmin { get; set; }

        public CatalogETFlag() {
        }
    }
}
