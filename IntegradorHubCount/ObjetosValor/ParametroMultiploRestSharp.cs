/*
 * Holds one name, value and RestSharp parameter kind, with the kind defaulting to request body;
 * private setters keep all three fixed after construction.
 */
using RestSharp;

namespace IntegradorHubCount.ObjetosValor
{
    public class ParametroMultiploRestSharp
    {
        public ParametroMultiploRestSharp(string nome, string valor, ParameterType tipoParametro = ParameterType.RequestBody)
        {
            Chave = nome;
            Valor = valor;
            TipoParametro = tipoParametro;
        }

        public string Chave { get; private set; }

        public ParameterType TipoParametro { get; private set; }

        public string Valor { get; private set; }
    }
}
