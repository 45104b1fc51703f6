using System.ComponentModel.DataAnnotations;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Entidades.Padrao;
using IntegradorHubCount.Validadores.Padrao;
using Newtonsoft.Json;

namespace IntegradorHubCount.Dto.Padrao;

/// <summary>
/// Dados do Dashboard.
/// </summary>
public class DtoDashboard
{
    /// <summary>
    /// CNPJ da Empresa
    /// </summary>
    [JsonProperty("companyCNPJ")]
    [Required(ErrorMessage = "CNPJ da Empresa é obrigatório.")]
    [Display(Name = "CNPJ da Empresa")]
    public string CnpjEmpresa { get; set; }

    /// <summary>
    /// CPF ou CNPJ do Locatário
    /// </summary>
    [JsonProperty("tenantCpfOrCNPJ")]
    [Required(ErrorMessage = "CPF/CNPJ do Locatário é obrigatório.")]
    [Display(Name = "CPF/CNPJ do Locatário")]
    public string CpfCnpjLocatario { get; set; }

    /// <summary>
    /// Token de Acesso
    /// </summary>
    [JsonProperty("token")]
    [Required(ErrorMessage = "Token de Acesso é obrigatório.")]
    [Display(Name = "Token de Acesso")]
    public string Token { get; set; }

    /// <summary>
    /// Valida o DTO.
    /// </summary>
    /// <param name="resultado">O resultado da validação.</param>
    public void Validar(IResultado<RespostaDashboard> resultado) => new ValidadorDtoDashboard().Validar(this, resultado);
}
