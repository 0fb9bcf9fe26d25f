/*
 * Catalog entry with an identifier, a description and its enable and validate flags.
 */
using System;

namespace WSClient.Model {
    public class Catalog {
        public long Id { get; set; }
        public String Description { get; set; }
        public CatalogFlag Flags { get; set; }

        public Catalog() {

        }

    }
}
