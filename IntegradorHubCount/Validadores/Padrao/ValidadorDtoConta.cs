/*
 * Checks an account request in two stages, adding each problem to the result instead of stopping
 * at the first. A null DTO gives a single failure. Otherwise token, account data and company data
 * are required. Only when the result still reports success are the nested fields checked, so the
 * nested objects are known to be present.
 */
using IntegradorHubCount.Contratos.Padrao;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Dto.Padrao;
using IntegradorHubCount.Entidades.Padrao;
using IntegradorHubCount.Utilitarios;
using IntegradorHubCount.Utilitarios.Enums;

namespace IntegradorHubCount.Validadores.Padrao
{
    public class ValidadorDtoConta : IValidador<DtoConta, RespostaConta>
    {
        public void Validar(DtoConta dtoConta, IResultado<RespostaConta> resultado)
        {
            if (!ValidacoesComuns.NaoEhNuloOuVazio(dtoConta))
            {
                resultado.AdicionarFalha("DtoConta", "Dados da conta não informados.", ENivelResultado.Erro);
                return;
            }

            ValidacoesComuns.ValidarCampoObrigatorio(dtoConta, x => x.Token, resultado);
            ValidacoesComuns.ValidarCampoObrigatorio(dtoConta, x => x.DadosConta, resultado);
            ValidacoesComuns.ValidarCampoObrigatorio(dtoConta, x => x.DadosEmpresa, resultado);

            if (resultado.Sucesso)
            {
                ValidarDadosConta(dtoConta.DadosConta, resultado);
                ValidarDadosEmpresa(dtoConta.DadosEmpresa, resultado);
            }
        }

        private void ValidarDadosConta(DadosConta dadosConta, IResultado<RespostaConta> resultado)
        {
            // The value must be non-empty and, once formatting is stripped, form a valid 11-digit
            // CPF or 14-digit CNPJ. "123" fails with the message below, and an empty value fails
            // with the required-field message.
            ValidacoesComuns.ValidarCampoObrigatorio(
                dadosConta,
                x => x.CpfCnpjLocatario,
                resultado,
                valor => ValidacoesComuns.EhCpfOuCnpj(valor?.ToString()),
                "CPF/CNPJ do locatário é inválido.");

            // The state code must be two letters from the fixed list, compared without regard to
            // case, so "sp" passes and "XX" fails.
            ValidacoesComuns.ValidarCampoObrigatorio(
                dadosConta,
                x => x.SiglaEstado,
                resultado,
                valor => ValidacoesComuns.EhSiglaEstadoValida(valor?.ToString()),
                "UF é inválida.");
        }

        private void ValidarDadosEmpresa(DadosEmpresa dadosEmpresa, IResultado<RespostaConta> resultado)
        {
            ValidacoesComuns.ValidarCampoObrigatorio(
                dadosEmpresa,
                x => x.CnpjEmpresa,
                resultado,
                valor => ValidacoesComuns.EhCpfOuCnpj(valor?.ToString()),
                "CNPJ da empresa é inválido.");

            ValidacoesComuns.ValidarCampoObrigatorio(
                dadosEmpresa,
                x => x.NomeEmpresa,
                resultado);
        }
    }
}
