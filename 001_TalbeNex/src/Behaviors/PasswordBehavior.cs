/*
 * Updates a CustomPasswordEntry on each text change. IsValid comes from Utilities.IsValidPassword,
 * and five Contains flags each record the result of a separate Utilities check, so each rule is
 * tracked on its own. No input is reverted; any text is accepted.
 */
using TalbeNex.CustomControl;
using Xamarin.Forms;
using WSClient.Common;

namespace TalbeNex.Behaviors
{
    public class PasswordBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        static void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            // Attach only to a CustomPasswordEntry, or this cast throws.
            CustomPasswordEntry CustomPasswordEntry = (CustomPasswordEntry)sender;
            if (!string.IsNullOrWhiteSpace(args.NewTextValue))
            {
                // IsValid comes from one overall check; the flags set below do not feed into it.
                CustomPasswordEntry.IsValid = Utilities.IsValidPassword(args.NewTextValue);

                CustomPasswordEntry.ContainsMinimumCaracter = Utilities.ContainsMinimumEight(args.NewTextValue);
                CustomPasswordEntry.ContainsLowerCase = Utilities.ContainsLowerCase(args.NewTextValue);
                CustomPasswordEntry.ContainsNumber = Utilities.ContainsNumber(args.NewTextValue);
                CustomPasswordEntry.ContainsUpperCase = Utilities.ContainsUpperCase(args.NewTextValue);
                CustomPasswordEntry.ContainsSpecialCharacter = Utilities.ContainsSpecialCharacter(args.NewTextValue);
            }
            else
            {
                // Blank text, including whitespace only, clears every flag, and IsValid then
                // depends only on IsRequired.
                CustomPasswordEntry.IsValid = !CustomPasswordEntry.IsRequired;
                CustomPasswordEntry.ContainsMinimumCaracter = false;
                CustomPasswordEntry.ContainsLowerCase = false;
                CustomPasswordEntry.ContainsNumber = false;
                CustomPasswordEntry.ContainsUpperCase = false;
                CustomPasswordEntry.ContainsSpecialCharacter = false;
            }
        }
    }
}
