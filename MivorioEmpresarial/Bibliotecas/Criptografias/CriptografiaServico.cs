using System;
using System.Text;
using Mivorio.Empresarial.Bibliotecas.Interfaces;

namespace Mivorio.Empresarial.Bibliotecas.Criptografias
{
    /// <summary>
    /// The ciphered values are the Base64 of their UTF-8 text.
    /// </summary>
    public class CriptografiaServico : ICriptografiaServico
    {
        public string Decifra(string valorCifrado)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(valorCifrado));
        }
    }
}
