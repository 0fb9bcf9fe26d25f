/*
 * Extends the Xamarin.Forms editor with validation flags that raise property-changed
 * notifications, so bindings see updates, plus a plain minimum-length setting.
 */
using Xamarin.Forms;

namespace TalbeNex.CustomControl
{
    public class CustomEditor : Xamarin.Forms.Editor
    {
        private bool isValid;
        private bool isRequired;

        public bool IsValid
        {
            get { return isValid; }
            set
            {
                this.isValid = value;
                OnPropertyChanged("IsValid");
            }
        }
        public bool IsRequired
        {
            get { return isRequired; }
            set
            {
                this.isRequired = value;
                OnPropertyChanged("IsRequired");
            }
        }
        /// <summary>
        /// MinLength raises no change notification when set.
        /// </summary>
        public int MinLength { get; set; }
    }
}
