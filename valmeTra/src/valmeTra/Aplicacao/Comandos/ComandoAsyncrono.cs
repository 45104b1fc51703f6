/*
 * Adapts an async delegate to ICommand. Execute awaits the delegate while a busy flag keeps
 * CanExecute false, and raises CanExecuteChanged at start and finish so bound controls query it
 * again.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace valmeTra.src.valmeTra.Aplicacao.Comandos
{
    public class ComandoAsyncrono : ICommand
    {
        private readonly Func<bool> _canExecute;
        private readonly Func<Task> _execute;
        /// <summary>
        /// True from the start of Execute until the delegate's task ends, so a second overlapping
        /// run is refused.
        /// </summary>
        private bool _isExecuting;

        public ComandoAsyncrono(Func<Task> execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // A null predicate counts as true, so only the busy flag decides.
            return !_isExecuting && (_canExecute?.Invoke() ?? true);
        }

        public async void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                return;

            _isExecuting = true;
            RaiseCanExecuteChanged();

            try
            {
                await _execute();
            }
            finally
            {
                // Runs even when the delegate throws, so the command does not stay disabled after
                // a failure.
                _isExecuting = false;
                RaiseCanExecuteChanged();
            }
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
