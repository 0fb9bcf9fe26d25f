/*
 * Holds the prize filter choices bound to a filter view and pushes them to the prizes screen.
 * Apply copies the three backing fields into PrizesViewModel's static filter and reapplies it to
 * the shared prize list. Clean sets the view's values and the static filter back to null and then
 * reapplies the filter. Both methods read PrizesViewModel.Current, so a prizes view model has to
 * be current before they run.
 */
using System.Windows.Input;
using TalbeNex.Models;
using Xamarin.Forms;

namespace TalbeNex.ViewModels
{
    public class FilterViewModel:BaseViewModel
    {
        private string typePrize;
        public string TypePrize
        {
            get { return typePrize; }
            set
            {
                // Unlike SetProperty, these setters raise PropertyChanged on every assignment,
                // even when the value stays the same.
                typePrize = value;
                OnPropertyChanged(nameof(TypePrize));
            }
        }

        private string order;
        public string Order
        {
            get { return order; }
            set
            {
                order = value;
                OnPropertyChanged(nameof(Order));
            }

        }

        private string orderPoints;
        public string OrderPoints
        {
            get { return orderPoints; }
            set
            {
                orderPoints = value;
                OnPropertyChanged(nameof(OrderPoints));
            }
        }


        public ICommand ApplyCommand { get; }
        public ICommand CleanCommand { get; set; }


        public FilterViewModel()
        {
            ApplyCommand = new Command(Apply);
            CleanCommand = new Command(Clean);
        }

        private void Apply()
        {

            // This reads the backing fields, which hold whatever the view last assigned through
            // the properties.
            PrizesViewModel.StaticFilter.PrizeType = typePrize;
            PrizesViewModel.StaticFilter.Order = order;
            PrizesViewModel.StaticFilter.OrderPoints = orderPoints;

            // The second argument is false here and true in Clean; both calls filter the same
            // shared prize list.
            PrizesViewModel.Current.ApplyFilter(PrizesHolder.Shared.Prizes,false);

        }

        /// <summary>
        /// Goes through the properties, so PropertyChanged is raised and bound pickers show the
        /// cleared values.
        /// </summary>
        private void Clean()
        {
            TypePrize = null;
            Order = null;
            OrderPoints = null;

            PrizesViewModel.StaticFilter.PrizeType = null;
            PrizesViewModel.StaticFilter.Order = null;
            PrizesViewModel.StaticFilter.OrderPoints = null;

            PrizesViewModel.Current.ApplyFilter(PrizesHolder.Shared.Prizes,true);
        }
    }
}
