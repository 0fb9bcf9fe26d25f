/*
 * Groups prizes under a named classification with an Order for sorting; CompareTo sorts ascending,
 * e.g. Order 1 against 3 returns -1, and equal orders return 0.
 */
using System;
using System.Collections.ObjectModel;

namespace TalbeNex.Models
{
    public class ClassificationPrize : IComparable<ClassificationPrize>
    {
        public short Order { get; set; }
        public String Name { get; set; }
        public ObservableCollection<PrizeRO> Prizes { get; set; } = new ObservableCollection<PrizeRO>();
        public ClassificationPrize()
        {
        }

        public int CompareTo(ClassificationPrize other)
        {
            if (Order < other.Order)
                return -1;
            else
            {
                if (Order == other.Order)
                    return 0;

                return 1;
            }
        }
    }
}
