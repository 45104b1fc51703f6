namespace Mivorio.Empresarial.Bibliotecas.Interfaces
{
    /// <summary>
    /// Reads the ciphered values kept in the settings and in the ERP's rows.
    /// </summary>
    public interface ICriptografiaServico
    {
        string Decifra(string valorCifrado);
    }
}
