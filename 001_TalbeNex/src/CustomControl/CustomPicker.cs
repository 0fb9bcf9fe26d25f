/*
 * Picker with an IsValid flag that raises a change notification on each set.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalbeNex.CustomControl
{
    [Preserve (AllMembers = true)]
    public class CustomPicker : Picker
    {
        /// <summary>
        /// Starts false, so a new picker reads as invalid.
        /// </summary>
        private bool isValid = false;

        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                isValid = value;
                OnPropertyChanged("IsValid");
            }
        }
    }
}
