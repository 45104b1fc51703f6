/*
 * Exposes the library's public entry points by resolving services from an Autofac container,
 * either one passed in or one built by the inherited Carregar. Each service is resolved only on
 * the first use of its method and then reused for this object's life. Every call simply awaits the
 * matching service. Disposing this object disposes the container, including one supplied by the
 * caller.
 */
using Autofac;
using IntegradorHubCount.Contratos;
using IntegradorHubCount.Contratos.Padrao;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Dto.Padrao;
using IntegradorHubCount.Entidades.Padrao;
using IntegradorHubCount.InjecaoDependencia;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IntegradorHubCount
{
    public sealed class IntegradorHubCountLoad : CarregadorAutoFac, IIntegradorHubCountLoad, IDisposable
    {
        private readonly IContainer _container;
        private readonly Lazy<IServicoConta> _servicoConta;
        private readonly Lazy<IServicoDashboard> _servicoDashboard;
        private readonly Lazy<IServicoIntegracao> _servicoIntegracao;
        private bool _disposed;

        public IntegradorHubCountLoad(IContainer container = null)
        {
            // A caller-supplied container must hold registrations for all three service contracts.
            // Nothing is checked here, so a missing registration fails only when its Lazy is first
            // read.
            _container = container ?? this.Carregar();
            _servicoConta = new Lazy<IServicoConta>(() => _container.Resolve<IServicoConta>());
            _servicoDashboard = new Lazy<IServicoDashboard>(() => _container.Resolve<IServicoDashboard>());
            _servicoIntegracao = new Lazy<IServicoIntegracao>(() => _container.Resolve<IServicoIntegracao>());
        }

        public async Task<IResultado<RespostaConta>> CriarAtualizarContaHubCount(
            DtoConta dtoConta, CancellationToken tokenCancelamento = default)
        {
            // A null DTO is replaced with a new empty one before it reaches the service, so the
            // service never receives null.
            return await this._servicoConta.Value.CriarConta(dtoConta ?? new DtoConta(), tokenCancelamento);
        }


        public async Task<IResultado<RespostaDashboard>> GerarLinkMagico(
            DtoEmbbeding dtoEmbbeding, CancellationToken tokenCancelamento = default)
        {
            return await this._servicoDashboard.Value.GerarLinkMagico(dtoEmbbeding ?? new DtoEmbbeding(), tokenCancelamento);
        }

        public async Task<IResultado<RespostaDashboard>> ProcessarDadosDashboardHubCount(
            DtoDashboard dtoDashboard, CancellationToken tokenCancelamento = default)
        {
            return await this._servicoDashboard.Value.ProcessarDadosDashboardHubCount(dtoDashboard ?? new DtoDashboard(), tokenCancelamento);
        }

        /// <summary>
        /// No result is returned; a failed or cancelled send throws, so callers learn of it.
        /// </summary>
        public async Task ProcessarDadosHubCount(object jsonIntegracao, string urlIntegracao, CancellationToken tokenCancelamento = default)
        {
            await this._servicoIntegracao.Value.ProcessarDadosHubCount(jsonIntegracao, urlIntegracao, tokenCancelamento);
        }

        public void Dispose()
        {
            // The flag makes a second Dispose a no-op instead of disposing the container again.
            if (!_disposed)
            {
                _container?.Dispose();
                _disposed = true;
            }
            GC.SuppressFinalize(this);
        }
    }
}
