/*
 * Provides commands that pass a phone number or mail address to the platform launcher, with the
 * prefix "tel:+" or "mailto:".
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace TalbeNex.ViewModels
{
    public class ContactViewModel:BaseViewModel
    {
        public ICommand MakeCallCommand { get; }
        public ICommand MailCommand { get; }





        public ContactViewModel()
        {
            // A parameter of "123" opens "tel:+123"; unlike the mail command, this lambda does not
            // await the launch.
            MakeCallCommand = new Command<string>(s => Launcher.OpenAsync("tel:+" + s));
            MailCommand = new Command<string>(async s => await Launcher.OpenAsync("mailto:" + s));
        }
    }
}
