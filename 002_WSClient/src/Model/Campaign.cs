/*
 * Data holder for a campaign's identity, description, logo paths, labels for points and credits,
 * and three integer counts, plus a nested CompleteCustomerFields value.
 */
using System;

namespace WSClient.Model {
    public class Campaign {
        public long Id { get; set; }
        public int Code { get; set; }
        public String Name { get; set; }
        public String Description { get; set; }
        public String DirLogo { get; set; }
        public String PathImageAbsolute { get; set; }
        public String PointsTag { get; set; }
        public String CreditsTag { get; set; }
        public int AmountLastMovement { get; set; }
        public int AmountDaysExpiration { get; set; }
        public int AmountPrizes { get; set; }
        /// <summary>
        /// This is a public field rather than a property like its neighbours, and it stays null
        /// until a caller assigns it.
        /// </summary>
        public CompleteCustomerFields CompleteCustomerFields;

        public Campaign() {
        }

    }
}
