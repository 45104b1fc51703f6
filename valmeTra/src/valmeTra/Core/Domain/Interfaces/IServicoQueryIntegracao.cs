/*
 * Supplies query strings in seven pairs, one count query and one data query each for ContaPagar,
 * ContaReceber, DesdobramentoCusto, LancamentoContabil, NotaFiscalEntrada, NotaFiscalOutras and
 * NotaFiscalSaida. It also has one async lookup that returns an Empresa and a Filial together as a
 * tuple.
 */
using Mivorio.Empresarial.BD.Tabelas;
using System.Threading.Tasks;

namespace valmeTra.src.valmeTra.Core.Domain.Interfaces
{
    public interface IServicoQueryIntegracao
    {
        Task<(Empresa, Filial)> BuscarDadosDeCpfCnpjEmpresaEFilial();
        string RetornarQueryContagemContaPagar();
        string RetornarQueryContagemContaReceber();
        string RetornarQueryContagemDesdobramentoCusto();
        string RetornarQueryContagemLancamentoContabil();
        string RetornarQueryContagemNotaFiscalEntrada();
        string RetornarQueryContagemNotaFiscalOutras();
        string RetornarQueryContagemNotaFiscalSaida();
        string RetornarQueryContaPagar();
        string RetornarQueryContaReceber();
        string RetornarQueryDesdobramentoCusto();
        string RetornarQueryLancamentoContabil();
        string RetornarQueryNotaFiscalEntrada();
        string RetornarQueryNotaFiscalOutras();
        string RetornarQueryNotaFiscalSaida();
    }


}
