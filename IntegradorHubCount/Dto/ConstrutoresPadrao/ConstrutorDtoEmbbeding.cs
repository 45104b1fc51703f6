/*
 * Fluent builder for a DtoEmbbeding, the input type of magic-link generation. Its setters write
 * the company CNPJ, CnpjEscritorioContabil, the link type and the token, each returning the
 * builder. Construir hands back the one instance they filled.
 */
using IntegradorHubCount.Dto.Padrao;
using IntegradorHubCount.Utilitarios.Enums;

namespace IntegradorHubCount.Dto.ConstrutoresPadrao;

public class ConstrutorDtoEmbbeding
{
    private readonly DtoEmbbeding _dtoEmbbeding;

    public ConstrutorDtoEmbbeding()
    {
        _dtoEmbbeding = new DtoEmbbeding();
    }

    /// <summary>
    /// Not a copy: later setters on this builder still change the returned DTO.
    /// </summary>
    public DtoEmbbeding Construir()
    {
        return _dtoEmbbeding;
    }

    public ConstrutorDtoEmbbeding DefinirCnpjEmpresa(string cnpjEmpresa)
    {
        _dtoEmbbeding.CnpjEmpresa = cnpjEmpresa;

        return this;
    }

    public ConstrutorDtoEmbbeding DefinirCnpjEscritorioContabil(string cnpjEscritorioContabil)
    {
        _dtoEmbbeding.CnpjEscritorioContabil = cnpjEscritorioContabil;

        return this;
    }

    /// <summary>
    /// An ETipoLink value sets which report view the link opens; MivorioOrganizacional has the
    /// explicit value 5, not 3.
    /// </summary>
    public ConstrutorDtoEmbbeding DefinirTipoLink(ETipoLink tipoLink)
    {
        // The value is stored without checking that it is a defined member, so a cast value such
        // as (ETipoLink)3 is kept as is.
        _dtoEmbbeding.TipoLink = tipoLink;

        return this;
    }

    public ConstrutorDtoEmbbeding DefinirToken(string token)
    {
        _dtoEmbbeding.Token = token;

        return this;
    }
}
