/*
 * Declares four integration states, Carregando, Concluido, Erro and Cancelado, with default values
 * 0 to 3.
 */
namespace valmeTra.src.valmeTra.Core.Domain.Enums
{
    public enum EStatusIntegracao
    {
        Carregando,
        Concluido,
        Erro,
        Cancelado,
    }
}
