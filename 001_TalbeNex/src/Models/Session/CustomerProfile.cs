/*
 * Bindable customer profile shared through Instance: every setter except Level's raises a
 * property-change notification carrying its property name. Two overloads of SetInfoFromCustomer
 * copy either a login result or a full customer record into it, deriving the campaign label and
 * the level along the way. CleanCustomer resets the displayed values, and three display properties
 * return fixed image names and the application's Primary colour.
 */
using WSClient.Model;
using Color = Xamarin.Forms.Color;

namespace TalbeNex.Models.Session
{
    public class CustomerProfile : BaseNotificationChangedModel
    {
        private long id;

        private string _name;

        private string _surnaname;

        private int _points;

        private string expirationCampaign;

        private double referredPoints;

        private int redeemProdutcs;

        private int expirationPoints;

        public static CustomerProfile Instance { get; } = new CustomerProfile();

        public long Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Surname
        {
            get => _surnaname;
            set
            {
                _surnaname = value;
                OnPropertyChanged("Surname");
            }
        }

        /// <summary>
        /// Raises no change notification, so bound views do not refresh when the level changes.
        /// </summary>
        public int? Level { get; set; }

        public int Points
        {
            get => _points;
            set
            {
                _points = value;
                OnPropertyChanged("Points");
            }
        }

        public string ExpirationCampaign
        {
            get => expirationCampaign;
            set 
            {
                expirationCampaign = value;
                OnPropertyChanged("ExpirationCampaign");
            }
        }

        public double ReferredPoints
        {
            get => referredPoints;
            set
            {
                referredPoints = value;
                OnPropertyChanged("ReferredPoints");
            }
        }

        public int RedeemProdutcs
        {
            get => redeemProdutcs;
            set
            {
                redeemProdutcs = value;
                OnPropertyChanged("RedeemProdutcs");
            }
        }

        public int ExpirationPoints
        {
            get => expirationPoints;
            set
            {
                expirationPoints = value;
                OnPropertyChanged("ExpirationPoints");
            }
        }

        public void SetInfoFromCustomer(CustomerLogin customer)
        {
            // The login result carries the id as a string; long.Parse throws if it is not numeric.
            Id = long.Parse(customer.Id);
            Name = customer.Name;
            Surname = customer.Surname;
            // The cast truncates a fractional balance, for example 12.7 becomes 12.
            Points = (int)customer.BalancePoints;
            // Ids of five or more characters become "C" plus everything after the first four
            // characters, so "ABCD07" yields "C07"; shorter ids yield an empty string.
            ExpirationCampaign = customer.CustomerInformationToExpired.PeriodoForeignId.Length >= 5 ? "C"+ customer.CustomerInformationToExpired.PeriodoForeignId.Substring(4, customer.CustomerInformationToExpired.PeriodoForeignId.Length - 4) : "";
            ReferredPoints = customer.PointsMLMCharged;
            RedeemProdutcs = customer.TotalExchangedPrizes;
            ExpirationPoints = (int)customer.PointsToExpire;

            // The level field is found by comparing ids as strings; if there is no such field,
            // Level keeps its previous value.
            CustomerLoginDynamicFields dynamicField = customer.CustomerDynamicFields.Find(it => it.Id == Configuration.Config.Shared.LevelDynamicId.ToString());
            if (dynamicField != null)
            {
                int value = 0;
                // A value that does not parse as an integer leaves Level unchanged instead of
                // clearing it.
                Level = int.TryParse(dynamicField.Value, out value) ? (int?)value : Level;
            }
        }

        public void SetInfoFromCustomer(Customer customer)
        {
            // Unlike the login overload, the id here is already numeric and the dynamic field ids
            // are compared without conversion to string.
            Id = customer.Id;
            Name = customer.Name;
            Surname = customer.Surname;
            Points = (int)customer.BalancePoints;
            ExpirationCampaign = customer.CustomerInformationToExpired.PeriodoForeignId.Length >= 5 ? "C" + customer.CustomerInformationToExpired.PeriodoForeignId.Substring(4, customer.CustomerInformationToExpired.PeriodoForeignId.Length - 4) : "";
            ReferredPoints = customer.PointsMLMCharged;
            RedeemProdutcs = customer.TotalExchangedPrizes;
            ExpirationPoints = (int)customer.PointsToExpire;

            PersonalInfoDynamicField dynamicField = customer.DynamicFields.Find(it => it.Id == Configuration.Config.Shared.LevelDynamicId);
            if (dynamicField != null)
            {
                int value = 0;
                Level = int.TryParse(dynamicField.Value, out value) ? (int?)value : Level;
            }
        }

        public string ProfileLevel
        {
            // Returns the same image name whatever the Level is.
            get => "icon_nRosa_user";
        }

        public string LevelCircle
        {
            get => "icon_nRosa_txt";
        }

        public Color LevelColor
        {
            get
            {
                string name = "Primary";
                // The "Primary" resource must exist, because unboxing a missing (null) value to
                // Color throws.
                Xamarin.Forms.Application.Current.Resources.TryGetValue(name, out object value);
                return (Color)value;
            }
        }

        /// <summary>
        /// Resets the displayed fields and the level; Id, ReferredPoints and RedeemProdutcs keep
        /// their values until the next customer's are set.
        /// </summary>
        public void CleanCustomer()
        {
            Name = null;
            Surname = null;
            Points = 0;
            ExpirationPoints = 0;
            ExpirationCampaign = null;
            Level = null;
        }
    }
}
