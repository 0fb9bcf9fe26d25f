/*
 * Flat data holder for one customer card: contact data and credentials, charged and used amounts
 * of points and credits, their totals, and the category and campaign it belongs to. Point amounts
 * are doubles, while credit amounts are integers.
 */
using System;

namespace WSClient.Model {
    public class Card {
        public long CustomerID { get; set; }
        public String Name { get; set; }
        public String MobileContactData { get; set; }
        public String MailContactData { get; set; }
        public String Password { get; set; }
        public double PointsCharged{ get; set; }
        public double PointsUsed { get; set; }
        public int CreditsCharged { get; set; }
        public int CreditsUsed { get; set; }
        public Int16 Status { get; set; }
        public String UserName { get; set; }
        public string Surname { get; set; }
        public String FidelyCode { get; set; }
        public String CardNumber { get; set; }
        /// <summary>
        /// Stored as given; nothing in this class computes it from PointsCharged and PointsUsed.
        /// </summary>
        public double TotalPoints { get; set; }
        public int TotalCredits { get; set; }
        public int Money4PointsCharged { get; set; }
        public String CategoryName { get; set; }
        public String CampaignName { get; set; }
        public long CampaignID { get; set; }

        public Card() {
        }

    }
}
