/*
 * Keeps a CustomEntry numeric and sets its IsValid on each text change. Disabled entries always
 * count as valid, and non-numeric input is reverted to the previous text. Otherwise the same
 * MinLength and IsRequired rules decide validity.
 */
using TalbeNex.CustomControl;
using Xamarin.Forms;
using WSClient.Common;

namespace TalbeNex.Behaviors
{
    public class NumericBehavior : Behavior<Entry>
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
            CustomEntry CustomEntry = (CustomEntry)sender;
            // A disabled entry skips every check, so a disabled, required and empty field still
            // counts as valid.
            if (!CustomEntry.IsEnabled)
            {
                CustomEntry.IsValid = true;
                return;
            }
            if (!string.IsNullOrWhiteSpace(args.NewTextValue))
            {
                // When Utilities.IsNumber rejects the text, restoring OldTextValue raises
                // TextChanged again for the restored text.
                if(!Utilities.IsNumber(args.NewTextValue))
                    CustomEntry.Text = args.OldTextValue;
                CustomEntry.IsValid = (args.NewTextValue.Length >= CustomEntry.MinLength);
            }
            else
            {
                CustomEntry.IsValid = !CustomEntry.IsRequired;
            }
        }
    }
}
