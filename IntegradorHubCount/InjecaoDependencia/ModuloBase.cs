using System;
using Autofac;
using IntegradorHubCount.Contratos.Requisicoes;
using IntegradorHubCount.Servicos.Requisicoes;

namespace IntegradorHubCount.InjecaoDependencia
{
    public class ModuloBase : Module
    {
        /// <summary>
        /// Base address for every request made through the container's IApiRest; the setting
        /// HUBCOUNT_URL, when present, takes the place of the address below.
        /// </summary>
        private readonly string _url = Environment.GetEnvironmentVariable("HUBCOUNT_URL") ?? "https://api.hubcount.com.br/api/services/app/mivorio/";

        protected override void Load(ContainerBuilder builder)
        {
            // One ApiRest, and so one RestClient, per lifetime scope.
            builder.Register(x => new ApiRest(_url)).As<IApiRest>().InstancePerLifetimeScope();
        }
    }
}
