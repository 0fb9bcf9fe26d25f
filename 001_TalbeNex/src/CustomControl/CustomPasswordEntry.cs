/*
 * Adds five password rule flags to CustomEntry, each raising a change notification when set. All
 * start false. No code here reads the text; the caller must compute each flag and set it.
 */
using Xamarin.Forms.Internals;

namespace TalbeNex.CustomControl
{
    [Preserve (AllMembers = true)]
    public class CustomPasswordEntry : CustomEntry
    {
        /// <summary>
        /// Every flag starts false, so each rule reads as unmet until the caller sets it.
        /// </summary>
        private bool containsMinimumCaracter = false;
        private bool containsLowerCase = false;
        private bool containsNumber = false;
        private bool containsUpperCase = false;
        private bool containsSpecialCharacter = false;

        public bool ContainsMinimumCaracter
        {
            get
            {
                return containsMinimumCaracter;
            }
            set
            {
                containsMinimumCaracter = value;
                // nameof keeps the notified name in step with the property if it is renamed.
                OnPropertyChanged(nameof(ContainsMinimumCaracter));
            }
        }
        public bool ContainsLowerCase
        {
            get
            {
                return containsLowerCase;
            }
            set
            {
                containsLowerCase = value;
                OnPropertyChanged(nameof(ContainsLowerCase));
            }
        }
        public bool ContainsNumber
        {
            get
            {
                return containsNumber;
            }
            set
            {
                containsNumber = value;
                OnPropertyChanged(nameof(ContainsNumber));
            }
        }
        public bool ContainsUpperCase
        {
            get
            {
                return containsUpperCase;
            }
            set
            {
                containsUpperCase = value;
                OnPropertyChanged(nameof(ContainsUpperCase));
            }
        }
        public bool ContainsSpecialCharacter
        {
            get
            {
                return containsSpecialCharacter;
            }
            set
            {
                containsSpecialCharacter = value;
                OnPropertyChanged(nameof(ContainsSpecialCharacter));
            }
        }
    }
}
