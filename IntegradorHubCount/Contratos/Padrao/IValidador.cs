/*
 * Validates a DTO by writing into the IResultado it is given, returning nothing.
 */
using IntegradorHubCount.Contratos.TratamentoResultados;

namespace IntegradorHubCount.Contratos.Padrao;

public interface IValidador<TDto, TResult>
{
    void Validar(TDto dto, IResultado<TResult> resultado);
}
