/*
 * Fluent builder that fills one DtoConta a field at a time. Each Definir method writes one value
 * and returns the same builder, so calls chain in any order before Construir. Most setters write
 * into DadosConta. The company CNPJ and company name go into DadosEmpresa, and the token goes onto
 * the DTO itself.
 */
using IntegradorHubCount.Dto.Padrao;

namespace IntegradorHubCount.Dto.ConstrutoresPadrao;

public class ConstrutorDtoConta
{
    /// <summary>
    /// The only DTO this builder changes; every setter and Construir work on this same instance.
    /// </summary>
    private readonly DtoConta _dtoConta;

    public ConstrutorDtoConta()
    {
        // Both nested parts are created here, before any setter runs, so setters can assign their
        // members without null checks.
        _dtoConta = new DtoConta
        {
            DadosConta   = new DadosConta(),
            DadosEmpresa = new DadosEmpresa()
        };
    }

    /// <summary>
    /// Returns the builder's own instance, not a copy. Calling Construir twice gives the same
    /// object, and a later Definir call on this builder still changes a DTO already handed out.
    /// </summary>
    public DtoConta Construir()
    {
        return _dtoConta;
    }

    /// <summary>
    /// Every setter stores its argument as given, including null or empty strings; nothing is
    /// validated here.
    /// </summary>
    public ConstrutorDtoConta DefinirBairro(string bairro)
    {
        _dtoConta.DadosConta.Bairro = bairro;

        return this;
    }

    public ConstrutorDtoConta DefinirCelular(string celular)
    {
        _dtoConta.DadosConta.Celular = celular;

        return this;
    }
    public ConstrutorDtoConta DefinirCEP(string cep)
    {
        _dtoConta.DadosConta.CEP = cep;

        return this;
    }
    public ConstrutorDtoConta DefinirCidade(string cidade)
    {
        _dtoConta.DadosConta.Cidade = cidade;

        return this;
    }
    /// <summary>
    /// Unlike most setters, this one writes to DadosEmpresa rather than DadosConta, as does
    /// DefinirNomeEmpresa.
    /// </summary>
    public ConstrutorDtoConta DefinirCnpjEmpresa(string cnpjEmpresa)
    {
        _dtoConta.DadosEmpresa.CnpjEmpresa = cnpjEmpresa;

        return this;
    }
    public ConstrutorDtoConta DefinirComplemento(string complemento)
    {
        _dtoConta.DadosConta.Complemento = complemento;

        return this;
    }
    public ConstrutorDtoConta DefinirCpfCnpjLocatario(string cpfCnpjLocatario)
    {
        _dtoConta.DadosConta.CpfCnpjLocatario = cpfCnpjLocatario;

        return this;
    }
    public ConstrutorDtoConta DefinirEmail(string email)
    {
        _dtoConta.DadosConta.Email = email;

        return this;
    }

    public ConstrutorDtoConta DefinirNomeConta(string nomeConta)
    {
        _dtoConta.DadosConta.NomeConta = nomeConta;

        return this;
    }

    public ConstrutorDtoConta DefinirNomeEmpresa(string nomeEmpresa)
    {
        _dtoConta.DadosEmpresa.NomeEmpresa = nomeEmpresa;

        return this;
    }
    public ConstrutorDtoConta DefinirNomeFantasia(string nomeFantasia)
    {
        _dtoConta.DadosConta.NomeFantasia = nomeFantasia;

        return this;
    }
    public ConstrutorDtoConta DefinirNomeUsuario(string nomeUsuario)
    {
        _dtoConta.DadosConta.NomeUsuario = nomeUsuario;

        return this;
    }
    public ConstrutorDtoConta DefinirNumero(string numero)
    {
        _dtoConta.DadosConta.Numero = numero;

        return this;
    }
    public ConstrutorDtoConta DefinirRazaoSocial(string razaoSocial)
    {
        _dtoConta.DadosConta.RazaoSocial = razaoSocial;

        return this;
    }
    public ConstrutorDtoConta DefinirRua(string rua)
    {
        _dtoConta.DadosConta.Rua = rua;

        return this;
    }
    public ConstrutorDtoConta DefinirSiglaEstado(string siglaEstado)
    {
        _dtoConta.DadosConta.SiglaEstado = siglaEstado;

        return this;
    }
    public ConstrutorDtoConta DefinirSobrenomeUsuario(string sobrenomeUsuario)
    {
        _dtoConta.DadosConta.SobrenomeUsuario = sobrenomeUsuario;

        return this;
    }
    public ConstrutorDtoConta DefinirTelefone(string telefone)
    {
        _dtoConta.DadosConta.Telefone = telefone;

        return this;
    }
    /// <summary>
    /// The token goes on the top-level DtoConta, not on either nested part.
    /// </summary>
    public ConstrutorDtoConta DefinirToken(string token)
    {
        _dtoConta.Token = token;

        return this;
    }
}
