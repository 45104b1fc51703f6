/*
 * Builds the Autofac container. ModuloBase registers the IApiRest, then three services are each
 * bound to their contract with one instance per lifetime scope, so repeated resolves within one
 * scope share an object.
 */
using Autofac;
using IntegradorHubCount.Contratos.Padrao;
using IntegradorHubCount.Servicos.Padrao;

namespace IntegradorHubCount.InjecaoDependencia
{
    public class CarregadorAutoFac
    {
        public IContainer Carregar()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule(new ModuloBase());
            builder.RegisterType<ServicoConta>().As<IServicoConta>().InstancePerLifetimeScope();
            builder.RegisterType<ServicoDashboard>().As<IServicoDashboard>().InstancePerLifetimeScope();
            builder.RegisterType<ServicoIntegracao>().As<IServicoIntegracao>().InstancePerLifetimeScope();
            return builder.Build();
        }
    }
}
