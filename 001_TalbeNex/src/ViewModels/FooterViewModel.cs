/*
 * Keeps a single shared instance that holds the colors of five footer icons, so every footer bound
 * to it shows the same highlight state. Because the constructor is private, Shared is the only
 * instance, and it is created by the static field initializer. Each color setter raises
 * PropertyChanged on every assignment, without comparing the new value to the old one.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalbeNex.ViewModels
{
    public partial class FooterViewModel:BaseViewModel
    {
        /// <summary>
        /// Created by the static initializer when the type is first used, and no other code can
        /// construct a second instance.
        /// </summary>
        private static FooterViewModel _shared = new FooterViewModel();
        public static FooterViewModel Shared
        {
            get { return _shared; }
        }

        /// <summary>
        /// These fields keep the Color struct's default value until a setter assigns them.
        /// </summary>
        private Color _homeColor, prizeColor, kartColor, newsColor, heartColor;


        public Color HomeColor
        {
            get
            {
                return _homeColor;
            }
            set
            {
                _homeColor = value;
                OnPropertyChanged(nameof(HomeColor));
            }
        }

        public Color PrizeColor
        {
            get
            {
                return prizeColor;
            }
            set
            {
                prizeColor = value;
                OnPropertyChanged(nameof(PrizeColor));
            }
        }

        public Color KartColor
        {
            get
            {
                return kartColor;
            }
            set
            {
                kartColor = value;
                OnPropertyChanged(nameof(KartColor));
            }
        }

        public Color NewsColor
        {
            get
            {
                return newsColor;
            }
            set
            {
                newsColor = value;
                OnPropertyChanged(nameof(NewsColor));
            }
        }

        public Color HeartColor
        {
            get
            {
                return heartColor;
            }
            set
            {
                heartColor = value;
                OnPropertyChanged(nameof(HeartColor));
            }
        }


        /// <summary>
        /// Private, so the instance in _shared is the only one that exists.
        /// </summary>
        private FooterViewModel()
        {

        }
    }
}
