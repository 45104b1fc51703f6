using System.ComponentModel.DataAnnotations;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Entidades.Padrao;
using IntegradorHubCount.Validadores.Padrao;
using Newtonsoft.Json;

namespace IntegradorHubCount.Dto.Padrao;

/// <summary>
/// Dados da Conta e Empresa.
/// </summary>
public class DtoConta
{
    /// <summary>
    /// Dados da Conta
    /// </summary>
    [JsonProperty("accountData")]
    [Required(ErrorMessage = "Dados da Conta são obrigatórios.")]
    [Display(Name = "Dados da Conta")]
    public DadosConta DadosConta { get; set; }

    /// <summary>
    /// Dados da Empresa
    /// </summary>
    [JsonProperty("companyData")]
    [Required(ErrorMessage = "Dados da Empresa são obrigatórios.")]
    [Display(Name = "Dados da Empresa")]
    public DadosEmpresa DadosEmpresa { get; set; }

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
    public void Validar(IResultado<RespostaConta> resultado) => new ValidadorDtoConta().Validar(this, resultado);
}

/// <summary>
/// Dados da Conta.
/// </summary>
public class DadosConta
{
    /// <summary>
    /// Bairro
    /// </summary>
    [JsonProperty("neighborhood")]
    [Required(ErrorMessage = "Bairro é obrigatório.")]
    [Display(Name = "Bairro")]
    public string Bairro { get; set; }

    /// <summary>
    /// Celular
    /// </summary>
    [JsonProperty("cellphone")]
    [Display(Name = "Celular")]
    public string? Celular { get; set; }

    /// <summary>
    /// CEP
    /// </summary>
    [JsonProperty("CEP")]
    [Required(ErrorMessage = "CEP é obrigatório.")]
    [Display(Name = "CEP")]
    public string CEP { get; set; }

    /// <summary>
    /// Cidade
    /// </summary>
    [JsonProperty("city")]
    [Required(ErrorMessage = "Cidade é obrigatória.")]
    [Display(Name = "Cidade")]
    public string Cidade { get; set; }

    /// <summary>
    /// Complemento
    /// </summary>
    [JsonProperty("complement")]
    [Display(Name = "Complemento")]
    public string? Complemento { get; set; }

    /// <summary>
    /// CPF ou CNPJ do Locatário
    /// </summary>
    [JsonProperty("tenantCpfOrCNPJ")]
    [Required(ErrorMessage = "CPF/CNPJ do Locatário é obrigatório.")]
    [Display(Name = "CPF/CNPJ do Locatário")]
    public string CpfCnpjLocatario { get; set; }

    /// <summary>
    /// Email
    /// </summary>
    [JsonProperty("email")]
    [Required(ErrorMessage = "E-mail é obrigatório.")]
    [Display(Name = "E-mail")]
    public string Email { get; set; }

    /// <summary>
    /// Nome da Conta
    /// </summary>
    [JsonProperty("accountName")]
    [Required(ErrorMessage = "Nome da Conta é obrigatório.")]
    [Display(Name = "Nome da Conta")]
    public string NomeConta { get; set; }

    /// <summary>
    /// Nome Fantasia
    /// </summary>
    [JsonProperty("tenantName")]
    [Required(ErrorMessage = "Nome Fantasia é obrigatório.")]
    [Display(Name = "Nome Fantasia")]
    public string NomeFantasia { get; set; }

    /// <summary>
    /// Nome do Usuário
    /// </summary>
    [JsonProperty("userName")]
    [Required(ErrorMessage = "Nome do Usuário é obrigatório.")]
    [Display(Name = "Nome do Usuário")]
    public string NomeUsuario { get; set; }

    /// <summary>
    /// Número
    /// </summary>
    [JsonProperty("number")]
    [Required(ErrorMessage = "Número é obrigatório.")]
    [Display(Name = "Número")]
    public string Numero { get; set; }

    /// <summary>
    /// Razão Social
    /// </summary>
    [JsonProperty("tenantFullName")]
    [Required(ErrorMessage = "Razão Social é obrigatória.")]
    [Display(Name = "Razão Social")]
    public string RazaoSocial { get; set; }

    /// <summary>
    /// Rua
    /// </summary>
    [JsonProperty("street")]
    [Required(ErrorMessage = "Rua é obrigatória.")]
    [Display(Name = "Rua")]
    public string Rua { get; set; }

    /// <summary>
    /// Sigla Estado
    /// </summary>
    [JsonProperty("stateAcronym")]
    [Required(ErrorMessage = "UF é obrigatória.")]
    [Display(Name = "UF")]
    public string SiglaEstado { get; set; }

    /// <summary>
    /// Sobrenome do Usuário
    /// </summary>
    [JsonProperty("userSurName")]
    [Required(ErrorMessage = "Sobrenome do Usuário é obrigatório.")]
    [Display(Name = "Sobrenome do Usuário")]
    public string SobrenomeUsuario { get; set; }

    /// <summary>
    /// Telefone
    /// </summary>
    [JsonProperty("phone")]
    [Display(Name = "Telefone")]
    public string? Telefone { get; set; }
}

/// <summary>
/// Dados da Empresa.
/// </summary>
public class DadosEmpresa
{
    /// <summary>
    /// CNPJ da Empresa
    /// </summary>
    [JsonProperty("companyCNPJ")]
    [Required(ErrorMessage = "CNPJ da Empresa é obrigatório.")]
    [Display(Name = "CNPJ da Empresa")]
    public string CnpjEmpresa { get; set; }

    /// <summary>
    /// Nome da Empresa
    /// </summary>
    [JsonProperty("companyName")]
    [Required(ErrorMessage = "Nome da Empresa é obrigatório.")]
    [Display(Name = "Nome da Empresa")]
    public string NomeEmpresa { get; set; }
}
