/*
 * A single shared instance lets footer bindings navigate through GoToCommand and watch the
 * selected route name and a busy flag. GoTo sets both properties around trimming the stack and
 * awaiting the Shell route change.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.ComponentModel;
using Xamarin.Forms;

namespace TalbeNex.Templates
{
    public class FooterViewModel : INotifyPropertyChanged
    {
        static public FooterViewModel Shared { get; } = new FooterViewModel();

        string current;
        public string Current
        {
            get
            {
                return current;
            }
            set
            {
                current = value;
                OnPropertyChanged("Current");
            }
        }

        bool isBussy;
        public bool IsBussy
        {
            get
            {
                return isBussy;
            }
            set
            {
                isBussy = value;
                OnPropertyChanged("IsBussy");
            }
        }
        /// <summary>
        /// Being private, this constructor leaves Shared as the only instance.
        /// </summary>
        FooterViewModel()
        {
            GoToCommand = new Command<string>((s) => GoTo(s));
        }

        async void GoTo(string route)
        {
            IsBussy = true;
            var nav = Shell.Current.Navigation;

            var segments = route.Split('/').ToList();
            // Current is the text after the last slash, e.g. "//main/settings" gives "settings".
            Current = segments[segments.Count - 1];

            // i stays Count-1, so the loop runs Count-2 times, each pass removing the page just
            // below the top; a five-page stack keeps only root and top.
            for (int i = nav.NavigationStack.Count - 1, j = 1; j < i; j++)
            {
                nav.RemovePage(nav.NavigationStack[nav.NavigationStack.Count - 2]);
            }
            await Shell.Current.GoToAsync(route);
            // Reset only after GoToAsync completes.
            IsBussy = false;
        }
        public ICommand GoToCommand { get; }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
