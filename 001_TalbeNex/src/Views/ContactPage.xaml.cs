/*
 * Builds the contact screen from a view model created with the page and a fixed contact template.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPage : ContentPage
    {
        private ViewModels.ContactViewModel ViewModel = new ViewModels.ContactViewModel();

        public ContactPage ()
        {
            InitializeComponent ();
            BindingContext = this.ViewModel;
            // The named content element comes from the XAML and is only assigned after
            // InitializeComponent runs.
            this.content.Content = new Templates.Contact.Peru();
        }
    }
}
