/*
 * Gives view models a property-change helper: AtribuirCampo stores a new value and raises
 * PropertyChanged only when it differs, with the property name taken from the calling member.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace valmeTra.src.valmeTra.Core.ViewModel
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool AtribuirCampo<T>(ref T campo, T valor, [CallerMemberName] string nomePropriedade = null)
        {
            // Uses the type's default equality, so for reference types without an overridden
            // Equals only a different instance counts as a change.
            if (EqualityComparer<T>.Default.Equals(campo, valor))
            {
                return false;
            }

            campo = valor;

            NotificarPropriedadeAlterada(nomePropriedade);

            return true;
        }

        /// <summary>
        /// It can also be called directly to announce a derived property; with no argument it
        /// reports the caller's name.
        /// </summary>
        protected void NotificarPropriedadeAlterada([CallerMemberName] string nomePropriedade = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nomePropriedade));
        }
    }
}
