/*
 * Provides change notification for view models: a property setter calls SetProperty, which stores
 * the value and raises PropertyChanged with the caller's member name, but only when object.Equals
 * says the value changed; same-instance lists therefore never notify.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JaltaRix.Rebrand.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (object.Equals(storage, value))
                return false;

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
