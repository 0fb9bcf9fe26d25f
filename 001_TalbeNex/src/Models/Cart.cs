/*
 * Holds the app-wide cart of prizes as one shared instance, with commands that views bind to for
 * adding and removing lines. Every change ends in UpdateItemsCounting, which recomputes the item
 * count, the point total and the checkout flag, pushes the count to the badge service and saves
 * the items as JSON in Preferences under a per-customer key. FillKart reloads that JSON into the
 * shared instance, so the customer profile id must be set before it or SaveInfo runs.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using TalbeNex.Services;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Essentials;
using TalbeNex.Models.Session;

namespace TalbeNex.Models
{
    public class Cart : BaseNotificationChangedModel
    {
        /// <summary>
        /// Eager single instance; the constructor is private, so Current is the only Cart.
        /// </summary>
        static readonly Cart current = new Cart();

        private int _itemsInKart;
        private double _totalPointsInKart;

        public ICommand AddToCartCommand { get; }
        public ICommand RemoveInCartCommand { get; }
        public ICommand IncreateQuantityCommand { get; }

        public ObservableCollection<PrizeCart> Items { get; set; } = new ObservableCollection<PrizeCart>();

        private Cart()
        {
            // Each command takes its item as the command parameter: a PrizeCart to add, a PrizeRO
            // to remove.
            AddToCartCommand = new Command<PrizeCart>(p => Add(p));
            RemoveInCartCommand = new Command<PrizeRO>(p => Remove(p));
        }

        public static Cart Current => current;

        public int ItemsInKart
        {
            get => _itemsInKart;
            set
            {
                _itemsInKart = value;
                OnPropertyChanged(nameof(ItemsInKart));
            }
        }

        public double TotalPointsInKart
        {
            get => _totalPointsInKart;
            set
            {
                _totalPointsInKart = value;
                OnPropertyChanged(nameof(TotalPointsInKart));
            }
        }

        public void Add(PrizeCart prizeCart)
        {
            // Lines are matched by prize id; SingleOrDefault throws if two lines already share
            // that id.
            var prize = Items.SingleOrDefault(it => it.Prize.Id == prizeCart.Prize.Id);

            if (prize != null)
            {
                int index = Items.IndexOf(prize);
                prize.Quantity += prizeCart.Quantity;
                // Writing the same object back at its index raises a replace notification, so
                // bound lists redraw that line.
                Items[index] = prize;
            }
            else {
                Items.Add(prizeCart);
            }

            UpdateItemsCounting();
        }

        public void CleanCart()
        {
            Items.Clear();
            UpdateItemsCounting();
        }

        public void Remove(PrizeRO prize)
        {
            // First throws InvalidOperationException when no line has this prize id.
            var item = Items.Where(it => it.Prize.Id == prize.Id).First();
            Items.Remove(item);

            UpdateItemsCounting();
        }

        public void UpdateItemsCounting()
        {
            ItemsInKart = Items.Sum(it => it.Quantity);
            // Example: lines of 3 × 50 and 1 × 200 points give ItemsInKart 4 and TotalPointsInKart
            // 350.
            TotalPointsInKart = Items.Sum(it => it.Prize.PointsTotal * it.Quantity);
            CanCheckout = ItemsInKart > 0;

            DependencyService.Get<IBadgeService>().SetBadgeValue(ItemsInKart);

            SaveInfo();
        }

        private bool _canCheckout;
        public bool CanCheckout { get => _canCheckout; set { _canCheckout = value; OnPropertyChanged(nameof(CanCheckout)); } }

        public void SaveInfo()
        {
            var key = CustomerProfile.Instance.Id.ToString();
            var text = JsonConvert.SerializeObject(Items);

            // The key differs per customer, e.g. cart-42, so each profile keeps its own saved
            // cart.
            Preferences.Set($"cart-{key}", text);
        }

        public List<PrizeCart> RetrieveInfo()
        {
            var key = CustomerProfile.Instance.Id.ToString();
            var text = Preferences.Get($"cart-{key}", null);

            // Null means nothing was ever saved for this customer, which FillKart treats as an
            // empty cart, so a cart left by the previous customer's session does not show.
            if (text == null)
                return null;

            return JsonConvert.DeserializeObject<List<PrizeCart>>(text);
        }

        public void CleanInfo(string key)
        {
            // Takes only the customer id part of the key; the cart- prefix is added here.
            Preferences.Remove($"cart-{key}");
        }

        public void FillKart()
        {
            var items = RetrieveInfo() ?? new List<PrizeCart>();

            if (items != null)
            {
                Current.Items.Clear();
                foreach (var item in items)
                {
                    Current.Items.Add(item);
                }

                Current.UpdateItemsCounting();
            }
        }
    }
}
