/*
 * Validates an embedding-link request. A null DTO yields one failure and stops. Otherwise four
 * fields are checked without stopping early, so every problem in the DTO is reported together.
 */
using IntegradorHubCount.Contratos.Padrao;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Dto.Padrao;
using IntegradorHubCount.Entidades.Padrao;
using IntegradorHubCount.Utilitarios;
using IntegradorHubCount.Utilitarios.Enums;

namespace IntegradorHubCount.Validadores.Padrao
{
    public class ValidadorDtoEmbbeding : IValidador<DtoEmbbeding, RespostaDashboard>
    {
        public void Validar(DtoEmbbeding dtoEmbbeding, IResultado<RespostaDashboard> resultado)
        {
            if (!ValidacoesComuns.NaoEhNuloOuVazio(dtoEmbbeding))
            {
                resultado.AdicionarFalha("DtoEmbbeding", "Dados do Embbeding não informados.", ENivelResultado.Erro);
                return;
            }

            ValidacoesComuns.ValidarCampoObrigatorio(dtoEmbbeding, x => x.Token, resultado);
            // The required-field message comes from the property's [Required] attribute when it
            // has one, otherwise it is "<display name> é obrigatório.".
            ValidacoesComuns.ValidarCampoObrigatorio(dtoEmbbeding, x => x.CnpjEmpresa, resultado,
                valor => ValidacoesComuns.EhCpfOuCnpj(valor?.ToString()),
                "CNPJ da empresa é inválido.");
            ValidacoesComuns.ValidarCampoObrigatorio(dtoEmbbeding, x => x.CnpjEscritorioContabil, resultado,
                valor => ValidacoesComuns.EhCpfOuCnpj(valor?.ToString()),
                "CNPJ do escritório contábil é inválido.");
            // Only presence is checked for the link type. For a value that is neither a string nor
            // a collection, any non-null value counts as present.
            ValidacoesComuns.ValidarCampoObrigatorio(dtoEmbbeding, x => x.TipoLink, resultado);
        }
    }
}
