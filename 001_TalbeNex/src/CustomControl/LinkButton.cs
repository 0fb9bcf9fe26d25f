/*
 * Flat, link-styled button: transparent background and border, text in the app's Secondary color,
 * and half opacity while pressed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalbeNex.CustomControl
{
    [Preserve (AllMembers = true)]
    public class LinkButton : Button
    {
        public LinkButton()
        {
            BackgroundColor = Color.Transparent;
            BorderColor = Color.Transparent;
            // Application.Current must exist and hold a Color under Secondary, or the cast below
            // fails.
            Application.Current.Resources.TryGetValue("Secondary", out object secondaryObjectColor);
            TextColor = (Color)secondaryObjectColor;

			VisualStateGroup visualStateGroup = new VisualStateGroup { Name = "ButtonStates" };

			VisualState vsNormal = new VisualState { Name = "Normal" };
			VisualState vsPressed = new VisualState { Name = "Pressed" };

			vsNormal.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1 });
			// While pressed, opacity drops to half.
			vsPressed.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });

			visualStateGroup.States.Add(vsNormal);
			visualStateGroup.States.Add(vsPressed);

			// The button's visual state manager switches between these states as it is pressed and
			// released.
			VisualStateManager.GetVisualStateGroups(this).Add(visualStateGroup);
		}
    }
}
