/*
 * One cart line: a prize and its quantity, with a bindable line total and quantity limits. Setting
 * Quantity recomputes Total, makes the shared Cart recount and save itself, then recalculates
 * MaxValue, so Prize must be set before Quantity.
 */
using System.Collections.Generic;
using System.Linq;
using WSClient.CustomerArea.Response;
using Xamarin.Forms;

namespace TalbeNex.Models
{
    public class PrizeCart : BaseNotificationChangedModel
    {
        private int quantity;
        private long maxValue;
        private double _total;

        public PrizeRO Prize { get; set; }

        public int Quantity
        {
            get { return quantity; }
            set
            {
                quantity = value;
                Total = quantity * Prize.PointsTotal;

                Cart.Current.UpdateItemsCounting();

                UpdateMaxValue();
            }
        }

        public long MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
                OnPropertyChanged(nameof(MaxValue));
            }
        }

        private void UpdateMaxValue()
        {

            // Ceiling for the whole line: the points quotient plus the current quantity, capped by
            // Stock and by MaxExchange, where 0 means no cap; e.g. 500 points, 100 each, quantity
            // 2, stock 4 give min(7, 4) = 4.
            int maxInPoints = (int)(Prize.AvailablePoints / Prize.PointsTotal + Quantity);
            int maxExchange = (Prize.MaxExchange == 0 ? int.MaxValue : Prize.MaxExchange);
            MaxValue = new List<long>()
            {
                maxInPoints,Prize.Stock, maxExchange
            }.Min();
        }

        public long MaxAvailable
        {
            get
            {
                // How many more can be added: e.g. 500 points, 100 each, stock 4, quantity 1 and
                // no exchange cap give min(5, 3) = 3.
                double maxInPoints = Prize.AvailablePoints / Prize.PointsTotal;
                int maxExchange = (Prize.MaxExchange == 0 ? int.MaxValue : Prize.MaxExchange - Quantity);
                return new List<long>()
                {
                    (long)maxInPoints,Prize.Stock - Quantity, maxExchange
                }.Min();
            }
        }
        public double Total
        {
            get => _total;
            set
            {
                _total = value;
                OnPropertyChanged(nameof(Total));
            }
        }
    }
}
