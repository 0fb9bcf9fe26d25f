/*
 * Two boolean switches for a Catalog: enabled and validate.
 */
namespace WSClient.Model {
    public class CatalogFlag {
        public bool Enable { get; set; }
        public bool Validate { get; set; }

        public CatalogFlag() {

        }

    }
}
