/*
 * Fluent builder for a DtoDashboard. Its three Definir methods set the company CNPJ,
 * CpfCnpjLocatario and the token, each returning the builder for chaining, and Construir returns
 * the DTO they filled.
 */
using IntegradorHubCount.Dto.Padrao;

namespace IntegradorHubCount.Dto.ConstrutoresPadrao;

public class ConstrutorDtoDashboard
{
    private readonly DtoDashboard _dtoDashboard;

    public ConstrutorDtoDashboard()
    {
        _dtoDashboard = new DtoDashboard();
    }

    /// <summary>
    /// Returns the same instance on every call, so setters called later still change it.
    /// </summary>
    public DtoDashboard Construir()
    {
        return _dtoDashboard;
    }

    public ConstrutorDtoDashboard DefinirCnpjEmpresa(string cnpjEmpresa)
    {
        _dtoDashboard.CnpjEmpresa = cnpjEmpresa;

        return this;
    }

    public ConstrutorDtoDashboard DefinirCpfCnpjLocatario(string cpfCnpjLocatario)
    {
        _dtoDashboard.CpfCnpjLocatario = cpfCnpjLocatario;

        return this;
    }

    public ConstrutorDtoDashboard DefinirToken(string token)
    {
        _dtoDashboard.Token = token;

        return this;
    }
}
