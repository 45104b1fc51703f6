/*
 * Builds ComandoAsyncrono instances as ICommand, with or without a CanExecute predicate; without
 * one, a command can run whenever it is not already running.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace valmeTra.src.valmeTra.Aplicacao.Comandos
{
    public static class FabricaDeComandos
    {
        public static ICommand Criar(Func<Task> execute)
        {
            return new ComandoAsyncrono(execute);
        }

        public static ICommand Criar(Func<Task> execute, Func<bool> canExecute)
        {
            return new ComandoAsyncrono(execute, canExecute);
        }
    }
}
