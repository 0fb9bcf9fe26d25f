/*
 * Validates a PointsEntry as a point amount on each change. Numeric text is checked against
 * MinPointLimit and MaxPointLimit and converted to a whole value to receive. Out-of-range amounts
 * get a pink background, non-numeric text is reverted, and blank text resets the derived fields.
 */
using System;
using TalbeNex.CustomControl;
using Xamarin.Forms;
using WSClient.Common;

namespace TalbeNex.Behaviors
{
    public class PointsBehavior : Behavior<Entry>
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
            PointsEntry PointsEntry = (PointsEntry)sender;
            if (!string.IsNullOrWhiteSpace(args.NewTextValue))
            {
                if (Utilities.IsNumber(args.NewTextValue))
                {
                    double newAmount = Double.Parse(args.NewTextValue);

                    // Both limits are inclusive, so an amount equal to either limit is valid.
                    // IsLess tells too-low amounts apart from too-high ones.
                    PointsEntry.IsValid = newAmount >= PointsEntry.MinPointLimit
                                       && newAmount <= PointsEntry.MaxPointLimit;

                    PointsEntry.IsLess = newAmount < PointsEntry.MinPointLimit;

                    // Example: PvPoints 10, PvUnits 2 and input 125 give 125/10*2 = 25, and 126
                    // gives 25.2, floored to 25. A result of zero or below leaves 0.
                    double valueToReceive = 0,
                            result = (newAmount / PointsEntry.PvPoints) * PointsEntry.PvUnits;
                    if (result > 0)
                        valueToReceive = Math.Floor(result);

                    // C0 formats as currency with no decimals under the current culture.
                    PointsEntry.ValueReceive = valueToReceive.ToString("C0");
                }
                else
                {
                    PointsEntry.Text = args.OldTextValue;
                }
                PointsEntry.BackgroundColor = PointsEntry.IsValid ? default(Color) : Color.LightPink;
            }
            else
            {
                PointsEntry.IsValid = !PointsEntry.IsRequired;
                PointsEntry.ValueReceive = 0.ToString("C0");
                PointsEntry.BackgroundColor = default(Color);
                PointsEntry.IsLess = false;
            }
        }
    }
}
