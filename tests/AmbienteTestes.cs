using System;
using System.Globalization;
using Stubs.HubCount;

namespace Mivorio.Testes
{
    /// <summary>
    /// One HubCount stand-in for the whole run; HUBCOUNT_URL points the library at it.
    /// </summary>
    internal static class AmbienteTestes
    {
        public static readonly ServidorHubCount HubCount = Iniciar();

        public static void UsarCulturaBrasileira() =>
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("pt-BR");

        private static ServidorHubCount Iniciar()
        {
            var servidor = new ServidorHubCount();
            Environment.SetEnvironmentVariable("HUBCOUNT_URL", servidor.UrlApi);
            return servidor;
        }
    }
}
