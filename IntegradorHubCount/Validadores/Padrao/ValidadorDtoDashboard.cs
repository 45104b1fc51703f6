/*
 * Validates a dashboard request. A null DTO yields one failure and stops. Otherwise token, company
 * document and tenant document are checked independently, so one call can add up to three
 * failures.
 */
using IntegradorHubCount.Contratos.Padrao;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Dto.Padrao;
using IntegradorHubCount.Entidades.Padrao;
using IntegradorHubCount.Utilitarios;
using IntegradorHubCount.Utilitarios.Enums;

namespace IntegradorHubCount.Validadores.Padrao
{
    public class ValidadorDtoDashboard : IValidador<DtoDashboard, RespostaDashboard>
    {
        public void Validar(DtoDashboard dtoDashboard, IResultado<RespostaDashboard> resultado)
        {
            if (!ValidacoesComuns.NaoEhNuloOuVazio(dtoDashboard))
            {
                resultado.AdicionarFalha("DtoEmbbeding", "Dados do Dashboard não informados.", ENivelResultado.Erro);
                return;
            }
            ValidacoesComuns.ValidarCampoObrigatorio(dtoDashboard, x => x.Token, resultado);
            // Either a CPF or a CNPJ passes here, since the check only routes on 11 or 14 digits
            // once formatting is removed.
            ValidacoesComuns.ValidarCampoObrigatorio(dtoDashboard, x => x.CnpjEmpresa, resultado,
                valor => ValidacoesComuns.EhCpfOuCnpj(valor?.ToString()),
                "CNPJ da empresa é inválido.");
            ValidacoesComuns.ValidarCampoObrigatorio(dtoDashboard, x => x.CpfCnpjLocatario, resultado,
                valor => ValidacoesComuns.EhCpfOuCnpj(valor?.ToString()),
                "CNPJ do escritório contábil é inválido.");
        }
    }
}
