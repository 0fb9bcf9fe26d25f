/*
 * Backs the modal that offers affordable wish-list prizes, which PrizesCatalogViewModel fills
 * before pushing it. Each add puts one unit of the held prize into the cart. Closing goes to the
 * cart page if anything was added, and back otherwise.
 */
using System.Windows.Input;
using TalbeNex.Extension;
using TalbeNex.Models;
using Xamarin.Forms;

namespace TalbeNex.ViewModels
{
    public class WishListModalViewModel : BaseViewModel
    {
        private bool PrizeAdded { get; set; }
        public RangeObservableCollection<PrizeRO> WishList { get; set; } = new RangeObservableCollection<PrizeRO>();

        public ICommand CloseCommand { get; }
        public ICommand AddToCartCommand { get; }

        public WishListModalViewModel()
        {
            this.CloseCommand = new Command(CloseModal);
            this.AddToCartCommand = new Command<PrizeRO>((param) => AddToCartClicked(param));

        }

        /// <summary>
        /// Looks the prize up by Id in the shared prize list and adds a quantity of 1. PrizeAdded
        /// then decides where CloseModal goes.
        /// </summary>
        public void AddToCartClicked(PrizeRO param)
        {
            PrizeRO prize = PrizesHolder.Shared.Prizes.Find(it => it.Id == param.Id);
            PrizeCart prizeCart = new PrizeCart();
            prizeCart.Prize = prize;
            prizeCart.Quantity = 1;
            Cart.Current.Add(prizeCart);
            PrizeAdded = true;
        }
        private async void CloseModal()
        {
            if (PrizeAdded)
            {
                // The absolute route replaces the navigation stack with the cart page; ".." only
                // pops the modal.
                await Shell.Current.GoToAsync("//PrizeCartPage");
            }
            else
            {
                await Shell.Current.GoToAsync("..");               
            }
           
        }
    }
}
