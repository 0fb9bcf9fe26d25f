/*
 * Base class for bindable models: subclasses call OnPropertyChanged from their setters so
 * INotifyPropertyChanged listeners see the new values.
 */
using System.ComponentModel;

namespace TalbeNex.Models
{
    public class BaseNotificationChangedModel : INotifyPropertyChanged
    {
        public BaseNotificationChangedModel()
        {
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
