/*
 * Catalog record with its flag set, an external transfer provider id, an exchange unit, a list of
 * category weights, and lower and upper points limits.
 */
using System;
using System.Collections.Generic;

namespace WSClient.Model {
    public class CatalogET {
        public int Id { get; set; }
        public String Description { get; set; }
        public CatalogETFlag Flags { get; set; }
        public int ExternalTransferProviderId { get; set; }
        public String ExchangeUnit { get; set; }
        /// <summary>
        /// Null until assigned, because the empty constructor creates no list.
        /// </summary>
        public List<CategoryWeight> CategoryList { get; set; }
        public double LowerPointsLimit { get; set; }
        public double UpperPointsLimit { get; set; }

        public CatalogET() {

        }

    }
}
