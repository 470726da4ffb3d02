/*
 * Gives view models change notification: a setter calls SetProperty, which stores the new value
 * and raises PropertyChanged with the calling property's name, while OnPropertyChanged lets a
 * subclass announce a property it set or computed itself.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace S9MobileViewApp
{
    /// <summary>
    /// Raises PropertyChanged when a property set through SetProperty gets a new value.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T campo, T valor, [CallerMemberName] string propriedade = null)
        {
            // An equal value returns false and raises nothing, so setting the same value twice
            // notifies only once.
            if (EqualityComparer<T>.Default.Equals(campo, valor))
                return false;
            campo = valor;
            OnPropertyChanged(propriedade);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propriedade = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propriedade));
        }
    }
}
