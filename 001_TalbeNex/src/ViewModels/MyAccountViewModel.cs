/*
 * Backs the account screen: it fills read-only profile fields from the customer JSON stored at
 * login and lets the user change and save the email address. Update validates the email, fetches
 * the current customer record from the profile service, sets the new email on it and sends it
 * back, then shows a success or error page.
 */
using System;
using TalbeNex.Services;
using Xamarin.Forms;
using System.Collections.Generic;
using WSClient.Model;
using System.Text.RegularExpressions;
using TalbeNex.Utility;
using Newtonsoft.Json;
using TalbeNex.Views;

namespace TalbeNex.ViewModels
{
    public class MyAccountViewModel : BaseViewModel
    {
        private readonly IProfileService profileService;
        private string email;
        private bool terms;
        public string NumberClient { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string DateOfBirth { get; set; }
        public string MobileNumber { get; set; }
        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }
        public bool Terms
        {
            get { return terms; }
            set { SetProperty(ref terms, value); }
        }
        public Command PrivacyCommand { get; }
        public Command UpdateCommand { get; }

        public MyAccountViewModel()
        {
            profileService = DependencyService.Get<IProfileService>();
            PrivacyCommand = new Command(async () =>
            {
                PrivacyPage page = new PrivacyPage(false);
                await Shell.Current.Navigation.PushModalAsync(page);
            });
            UpdateCommand = new Command(Update);
            FillProfile();
        }
        private void FillProfile()
        {
            // Reads the "Customer" entry that LoginViewModel saves after a successful login.
            CustomerLogin customer = JsonConvert.DeserializeObject<CustomerLogin>(LocalSave.Get("Customer"));
            NumberClient = customer.IdentityCard;
            Name = customer.Name;
            LastName = customer.Surname;
            // Numbers shorter than 10 characters, or none at all, show as an empty string instead
            // of being formatted.
            MobileNumber = customer.MobileContactData != null && customer.MobileContactData.Length >= 10 ? FormatMobile(customer.MobileContactData) : "";
            // Spaced format, so a birthdate of 7 February 1990 shows as "07 / 02 / 1990".
            DateOfBirth = customer.Birthdate.HasValue ? customer.Birthdate.Value.ToString("dd / MM / yyyy") : "";
            Email = customer.MailContactData;
            Terms = customer.Privacy.UsedForPromotions;

        }
        private async void Update()
        {
            // An invalid email stops here with an error page, before IsBusy is set or the service
            // is called.
            if(!Validate())
            {
                ErrorPage error = new ErrorPage("Campo no válido", $"El correo etectrónico no es válido,\ningrese uno correcto", "Cerrar");
                await Application.Current.MainPage.Navigation.PushModalAsync(error);
                return;
            }
            IsBusy = true;
            // Changes go onto a freshly fetched record, so only the email is altered and the other
            // fields keep the service's values; a null customer shows the service message and
            // stops.
            WSClient.CustomerArea.Response.GetCustomerRP customerResponse = await profileService.GetCustomer();
            if (customerResponse.Customer == null)
            {
                IsBusy = false;
                await Application.Current.MainPage.Navigation.PushModalAsync(new ErrorPage("Error", customerResponse.Message, "Cerrar"));
                return;
            }
            customerResponse.Customer.MailContactData = Email;
            WSClient.CustomerArea.Response.ModifyCustomerRP response = await profileService.ModifyEmailContactInfo(customerResponse.Customer);
            if (response.AnswerCode != 0)
            {
                ErrorPage error = new ErrorPage("Error", response.Message, "Cerrar");
                await Application.Current.MainPage.Navigation.PushModalAsync(error);
            }else
            {
                SuccessfulPage page = new SuccessfulPage("Cambios guardados exitosamente", "", "Cerrar");
                await Application.Current.MainPage.Navigation.PushModalAsync(page);
            }
            // IsBusy is cleared only after the result page has been pushed.
            IsBusy = false;
        }
        private bool Validate()
        {
            bool validEmail = Email != null && Email.Trim() != "";
            if(validEmail)
            {
                var regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
                var match = regex.Match(email);
                validEmail &= match.Success;
            }         
            return validEmail;
        }
        private string FormatDate(string date)
        {
            var months = new List<string>{"Enero","Febrero","Marzo","Abril","Mayo","Junio","Julio",
                "Agosto", "Septiembre","Octubre","Noviembre","Diciembre"};
            var item = date.Split('-');
            // Expects "day-month-year" with a numeric month: "05-03-1990" becomes "05-Marzo-1990".
            return $"{item[0]}-{months[(int.Parse(item[1]) - 1)]}-{item[2]}";
        }
        private string FormatMobile(string mobile)
        {
            // Exactly 10 characters are kept; longer values drop their first two characters, so
            // "521234567890" becomes "1234567890".
            mobile = (mobile.Length == 10)?mobile:mobile.Remove(0,2);
            // The custom pattern groups the digits as "12 3456 7890" for 1234567890.
            return long.Parse(mobile).ToString("00 0000 0000");
        }
    }
}
