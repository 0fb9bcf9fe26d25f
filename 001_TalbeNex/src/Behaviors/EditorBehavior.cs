/*
 * Validates a CustomEditor on each text change. Text that Utilities.IsLettersAndNumbers rejects is
 * put back to the previous value. IsValid records whether the length reaches MinLength, or for
 * blank text whether the field is optional.
 */
using TalbeNex.CustomControl;
using Xamarin.Forms;
using WSClient.Common;

namespace TalbeNex.Behaviors
{
    public class EditorBehavior : Behavior<Editor>
    {
        protected override void OnAttachedTo(Editor bindable)
        {
            bindable.TextChanged += OnEditorTextChanged;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(Editor bindable)
        {
            bindable.TextChanged -= OnEditorTextChanged;
            base.OnDetachingFrom(bindable);
        }

        static void OnEditorTextChanged(object sender, TextChangedEventArgs args)
        {
            // Attach only to a CustomEditor; a plain Editor makes this cast throw.
            CustomEditor CustomEditor = (CustomEditor)sender;
            if (!string.IsNullOrWhiteSpace(args.NewTextValue))
            {
                // Setting Text back to OldTextValue raises TextChanged again, so this handler runs
                // once more for the restored text.
                if (!Utilities.IsLettersAndNumbers(args.NewTextValue))
                    CustomEditor.Text = args.OldTextValue;
                CustomEditor.IsValid = (args.NewTextValue.Length >= CustomEditor.MinLength);
            }
            else
            {
                CustomEditor.IsValid = !CustomEditor.IsRequired;
            }
        }
    }
}
