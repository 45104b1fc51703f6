using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Mivorio.Empresarial.BD;
using Mivorio.Empresarial.Utilitarios;
using IntegradorHubCount.Contratos;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;


namespace valmeTra.src.valmeTra.Core.Servicos.ServicosIntegracoes
{
    /// <summary>
    /// Classe base para serviços de integração que gerencia o processamento de dados em lotes paralelos.
    /// </summary>
    public abstract class ServicoIntegracoesBase<T> : IDisposable where T : class
    {
        #region DeclaracaoVariaveis
        private readonly ILifetimeScope _escopoRoot;
        private readonly IIntegradorHubCountLoad _integrador;
        private bool _disposed;
        public readonly int _tamanhoPorConsultaPadrao = 5000;
        public readonly int _tamanhoSemaphore = 5;
        #endregion

        #region ConstrutorDeclaracao
        protected ServicoIntegracoesBase(ILifetimeScope repositorio, IIntegradorHubCountLoad integrador)
        {
            _integrador = integrador ?? throw new ArgumentNullException(nameof(integrador));
            _escopoRoot = repositorio ?? throw new ArgumentNullException(nameof(repositorio));
        }
        #endregion

        #region ConsultarTotalRegistros
        /// <summary>
        /// Executa a query de contagem e retorna o número total de registros.
        /// </summary>
        public async Task<int> ConsultarTotalRegistros(StatusIntegracao status)
        {
            var total = await UsarRepositorioAsync(async escopo =>
                (await escopo.ExecutarComandoAsync<int>(RetornarQueryContagem(), status.Token)).FirstOrDefault());

            status.DefinirTotalRegistrosAProcessar(total);
            // A negative count is treated as zero for the caller, but the status has already
            // received the raw value on the line above.
            return total < 0 ? 0 : total;
        }
        #endregion

        #region DisposeProcesso
        public void Dispose()
        {
            // Repeated calls do nothing once the first call has disposed the integrator.
            if (_disposed) return;
            ((IDisposable)_integrador)?.Dispose();
            GC.SuppressFinalize(this);
            _disposed = true;
        }
        #endregion

        #region ExecutarConsultaAsync
        /// <summary>
        /// Executa a consulta paginada no banco de dados.
        /// </summary>
        public async Task<List<T>> ExecutarConsultaAsync(int pagina, int tamanhoPagina = 0, CancellationToken cancellationToken = default)
        {
            // Page numbers start at 1; values below 1 read the first page, and a page size below 1
            // falls back to the default of 5000.
            if (pagina < 1) pagina = 1;
            if (tamanhoPagina < 1) tamanhoPagina = _tamanhoPorConsultaPadrao;

            // For example, page 3 with 5000 rows per page skips 10000 rows.
            var offset = (pagina - 1) * tamanhoPagina;
            // The OFFSET/FETCH suffix is appended directly, so RetornarQuery must return a query
            // it can follow, including an ORDER BY clause, or paging will fail.
            var queryPaginada = $"{RetornarQuery()} OFFSET {offset} ROWS FETCH NEXT {tamanhoPagina} ROWS ONLY";

            var dados = await UsarRepositorioAsync(escopo =>
                escopo.ExecutarComandoAsync<T>(queryPaginada, cancellationToken));
            return dados;
        }
        #endregion

        #region ProcessarDesserializacoesAsync
        /// <summary>
        /// Processa os mapeamentos/desserializações para cada item da lista.
        /// </summary>
        public async Task ProcessarDesserializacoesAsync(List<T> resultados, StatusIntegracao status)
        {
            await Task.Run(() =>
            {
                foreach (var conta in resultados)
                {
                    // Blank fields are skipped, so their typed properties keep their current value
                    // rather than being deserialized from empty text.
                    foreach (var (_, action) in ObterMapeamentos(conta).Where(m => !string.IsNullOrWhiteSpace(m.dadosImportacaoDto)))
                    {
                        action(conta);
                    }
                    // Progress is counted per record once its mappings are done, including records
                    // where every field was blank.
                    status.IncrementarQuantidadeRegistrosProcessados(1);
                }
            }, status.Token);
        }
        #endregion

        #region ProcessarPaginaAsync
        /// <summary>
        /// Executa o ciclo completo (Consulta -> Mapeamento -> Envio) de uma página.
        /// </summary>
        public async Task ProcessarPaginaAsync(
            int pagina,
            string urlProcessamento,
            SemaphoreSlim semaforo,
            StatusIntegracao status)
        {
            try
            {
                var registros = await ExecutarConsultaAsync(pagina, cancellationToken: status.Token);

                // An empty page sends nothing, which can happen if rows were removed after the
                // count was taken.
                if (registros == null || registros.Count == 0) return;

                await ProcessarDesserializacoesAsync(registros, status);
                // Serialization runs after the mappings so the JSON sent includes the expanded
                // structured properties.
                var json = UtilitarioJson.SerializarParaJson(registros);

                if (!string.IsNullOrWhiteSpace(json))
                {
                    await _integrador.ProcessarDadosHubCount(json, urlProcessamento, status.Token);
                }
            }
            finally
            {
                // Always releases the slot taken by the caller, even after an exception or
                // cancellation, so the paging loop cannot block forever.
                semaforo.Release();
            }
        }
        #endregion

        #region UsarRepositorio
        /// <summary>
        /// Abstração para resolver e usar o repositório/DbContext isolado por tarefa paralela.
        /// </summary>
        private async Task<TResult> UsarRepositorioAsync<TResult>(Func<IBancoContexto, Task<TResult>> acao)
        {
            // Each call opens its own lifetime scope, so pages running in parallel never share a
            // database context; the scope is disposed when the action finishes.
            using var escopo = _escopoRoot.BeginLifetimeScope();
            var repositorio = escopo.Resolve<IBancoContexto>();
            return await acao(repositorio);
        }
        #endregion

        /// <summary>
        /// Obtém o mapeamento específico desta integração.
        /// </summary>
        protected abstract List<(string dadosImportacaoDto, Action<T> action)> ObterMapeamentos(T conta);

        /// <summary>
        /// Retorna a query de seleção de dados que será paginada.
        /// </summary>
        protected abstract string RetornarQuery();

        /// <summary>
        /// Retorna a query de contagem total de registros disponíveis.
        /// </summary>
        protected abstract string RetornarQueryContagem();
    }
}
