/*
 * Runs ProcessarNotaFiscalOutrasNotasAsync for one StatusIntegracao entry passed in; the task
 * returns no value.
 */
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using System.Threading.Tasks;

namespace valmeTra.src.valmeTra.Core.Domain.Interfaces
{
    public interface IServicoNotaFiscalOutras {
        Task ProcessarNotaFiscalOutrasNotasAsync(StatusIntegracao status);
    }
}
