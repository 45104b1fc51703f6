using System.ComponentModel.DataAnnotations;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Entidades.Padrao;
using IntegradorHubCount.Utilitarios.Enums;
using IntegradorHubCount.Validadores.Padrao;
using Newtonsoft.Json;

namespace IntegradorHubCount.Dto.Padrao;

/// <summary>
/// Dados para gerar o Embbeding.
/// </summary>
public class DtoEmbbeding
{
    /// <summary>
    /// CNPJ da Empresa
    /// </summary>
    [Required(ErrorMessage = "CNPJ da Empresa é obrigatório.")]
    [Display(Name = "CNPJ da Empresa")]
    [JsonProperty("companyCnpj")]
    public string CnpjEmpresa { get; set; }

    /// <summary>
    /// CNPJ do Escritório Contábil
    /// </summary>
    [Required(ErrorMessage = "CNPJ do Escritório Contábil é obrigatório.")]
    [Display(Name = "CNPJ do Escritório Contábil")]
    [JsonProperty("companyMasterCnpj")]
    public string CnpjEscritorioContabil { get; set; }

    /// <summary>
    /// Tipo de Link
    /// </summary>
    [Required(ErrorMessage = "Tipo de Link é obrigatório.")]
    [Display(Name = "Tipo de Link")]
    [JsonProperty("linkType")]
    public ETipoLink TipoLink { get; set; }

    /// <summary>
    /// Token de Acesso
    /// </summary>
    [Required(ErrorMessage = "Token de Acesso é obrigatório.")]
    [Display(Name = "Token de Acesso")]
    [JsonProperty("token")]
    public string Token { get; set; }

    /// <summary>
    /// Valida o DTO.
    /// </summary>
    /// <param name="resultado">O resultado da validação.</param>
    public void Validar(IResultado<RespostaDashboard> resultado) => new ValidadorDtoEmbbeding().Validar(this, resultado);
}
