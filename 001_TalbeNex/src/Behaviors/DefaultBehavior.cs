/*
 * Checks a CustomEntry's text length on each change and stores the result in its IsValid.
 * Detaching unsubscribes, so a removed behavior stops reacting to edits.
 */
using TalbeNex.CustomControl;
using Xamarin.Forms;

namespace TalbeNex.Behaviors
{
    public class DefaultBehavior : Behavior<Entry>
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
            if (!string.IsNullOrWhiteSpace(args.NewTextValue))
            {
                // With MinLength 3, "ab" is invalid and "abc" valid. Whitespace-only text skips
                // this check and goes to the else branch, whatever its length.
                CustomEntry.IsValid = (args.NewTextValue.Length >= CustomEntry.MinLength);
            }
            else
            {
                CustomEntry.IsValid = !CustomEntry.IsRequired;
            }
        }
    }
}
