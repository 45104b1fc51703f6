/*
 * Imports accounting entries by splitting the record count into pages and running page tasks in
 * parallel under a SemaphoreSlim. ProcessarLancamentoContabilAsync counts the records, reads the
 * entry URL from configuration and then waits for every page. A StatusIntegracao passed in carries
 * the cancellation token and receives the final Concluir, Cancelar or Falha. The overrides supply
 * this entity's queries and the mapping that turns each entry's account, entity, branch, history
 * and user JSON into typed objects.
 */
using Autofac;
using IntegradorHubCount.Contratos;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using Mivorio.Empresarial.Utilitarios;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace valmeTra.src.valmeTra.Core.Servicos.ServicosIntegracoes
{
    public class ServicoLancamentoContabil : ServicoIntegracoesBase<LancamentoContabilDto>, IServicoLancamentoContabil
    {
        #region Declaracoes

        /// <summary>
        /// Used only to read DescricaoUrlLancamentoContabil at the start of each run.
        /// </summary>
        private readonly IConfiguracaoModel _configuracaoModel;
        private readonly IServicoQueryIntegracao _servicoQueryIntegracao;

        #endregion

        #region Construtor

        public ServicoLancamentoContabil(ILifetimeScope repositorio,
            IIntegradorHubCountLoad integrador,
            IServicoQueryIntegracao servicoQueryIntegracao,
            IConfiguracaoModel configuracaoModel) : base(repositorio, integrador)
        {
            // Null arguments throw ArgumentNullException, so the fields can be used without checks
            // later.
            _configuracaoModel = configuracaoModel ?? throw new ArgumentNullException(nameof(configuracaoModel));
            _servicoQueryIntegracao = servicoQueryIntegracao ?? throw new ArgumentNullException(nameof(servicoQueryIntegracao));
        }

        #endregion

        #region Metodos Publicos

        public async Task ProcessarLancamentoContabilAsync(StatusIntegracao status)
        {
            try
            {
                // Any OperationCanceledException from the count goes to Cancelar; other exceptions
                // go to Falha.
                var totalRegistros = await ConsultarTotalRegistros(status);

                // An empty result set is treated as success and no semaphore or page task is
                // created.
                if (totalRegistros <= 0)
                {
                    status.Concluir();
                    return;
                }

                var url = _configuracaoModel.BuscarConfiguracao().DescricaoUrlLancamentoContabil;
                // Rounds up so a final partial page is still read: 999 records with a page size of
                // 500 give 999 / 500.0 = 1.998, so 2 pages.
                var totalPaginas = (int)Math.Ceiling((double)totalRegistros / _tamanhoPorConsultaPadrao);

                using (var semaforo = new SemaphoreSlim(_tamanhoSemaphore))
                {
                    var tarefas = new List<Task>();

                    // When the wait is cancelled, pages already started are awaited first; if one
                    // of them failed, that failure is thrown and reported through Falha.
                    for (int pagina = 1; pagina <= totalPaginas; pagina++)
                    {
                        // The loop waits for a free slot before starting each page, which keeps at
                        // most _tamanhoSemaphore pages in flight. A cancelled token ends up in
                        // Cancelar.
                        // A cancelled wait first lets the pages already started end, so none
                        // releases the semaphore after it is disposed.
                        try { await semaforo.WaitAsync(status.Token); }
                        catch (OperationCanceledException) { await Task.WhenAll(tarefas); throw; }
                        // Each task receives its page number, the shared URL, the semaphore and
                        // the run's status.
                        tarefas.Add(ProcessarPaginaAsync(pagina, url, semaforo, status));
                    }

                    // A failed page outranks a cancelled one here: any failure surfaces as that
                    // exception and reaches Falha.
                    await Task.WhenAll(tarefas);
                }

                // Marks the run concluded only after all pages finished without an exception.
                status.Concluir();
            }
            catch (OperationCanceledException)
            {
                status.Cancelar();
            }
            catch (Exception ex)
            {
                // The message combines the configured integration name with the exception text; no
                // other exception detail is kept.
                status.Falha($"Erro ao processar {status.NomeConfiguracaoIntegracao}: {ex.Message}");
            }
        }

        #endregion

        #region Metodos Protegidos

        /// <summary>
        /// Pairs each raw JSON field with an action that fills the typed property of the same name.
        /// The JSON is read from the captured lancamentoContabil, not from the action's argument,
        /// which only receives the result.
        /// </summary>
        protected override List<(string dadosImportacaoDto, Action<LancamentoContabilDto> action)> ObterMapeamentos(LancamentoContabilDto lancamentoContabil)
        {
            return
            [
                ( lancamentoContabil.DadosContaCredito, c => c.ContaCredito = lancamentoContabil.DadosContaCredito.DesserializarJson<LancamentoContabilDadosSimplesDto>()),
                (lancamentoContabil.DadosContaDebito, c => c.ContaDebito = lancamentoContabil.DadosContaDebito.DesserializarJson<LancamentoContabilDadosSimplesDto>()),
                (lancamentoContabil.DadosEntidade, c => c.Entidade = lancamentoContabil.DadosEntidade.DesserializarJson<LancamentoContabilDadosSimplesDto>()),
                (lancamentoContabil.DadosFilial, c => c.Filial = lancamentoContabil.DadosFilial.DesserializarJson<LancamentoContabilDadosSimplesDto>()),
                (lancamentoContabil.DadosHistorico, c => c.Historico = lancamentoContabil.DadosHistorico.DesserializarJson<LancamentoContabilDadosSimplesDto>()),
                (lancamentoContabil.DadosUsuario, c => c.Usuario = lancamentoContabil.DadosUsuario.DesserializarJson<LancamentoContabilDadosSimplesDto>())
            ];
        }

        protected override string RetornarQuery()
        {
            return _servicoQueryIntegracao.RetornarQueryLancamentoContabil();
        }

        /// <summary>
        /// The counting query is supplied to the base class here, alongside the data query from
        /// RetornarQuery.
        /// </summary>
        protected override string RetornarQueryContagem()
        {
            return _servicoQueryIntegracao.RetornarQueryContagemLancamentoContabil();
        }

        #endregion
    }
}
