/*
 * Pulls cost-breakdown records in pages for one integration run and reports the outcome on the
 * StatusIntegracao it receives. ProcessarDesdobramentoCustoAsync gets the record count from the
 * base class, turns it into page numbers and starts one ProcessarPaginaAsync per page against the
 * configured URL. A SemaphoreSlim limits how many pages run at once. The run is closed through
 * Concluir, Cancelar or Falha, and the protected overrides give the base class this entity's query
 * texts and JSON field mappings.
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
    public class ServicoDesdobramentoCusto : ServicoIntegracoesBase<DesdobramentoCustoDto>, IServicoDesdobramentoCusto
    {
        #region Declaracoes

        /// <summary>
        /// Read once per run, just before paging, to get the URL that every page task shares.
        /// </summary>
        private readonly IConfiguracaoModel _configuracaoModel;
        private readonly IServicoQueryIntegracao _servicoQueryIntegracao;

        #endregion

        #region Construtor

        public ServicoDesdobramentoCusto(ILifetimeScope repositorio,
            IIntegradorHubCountLoad integrador,
            IServicoQueryIntegracao servicoQueryIntegracao,
            IConfiguracaoModel configuracaoModel) : base(repositorio, integrador)
        {
            // A missing dependency fails here at construction rather than partway through a run.
            _configuracaoModel = configuracaoModel ?? throw new ArgumentNullException(nameof(configuracaoModel));
            _servicoQueryIntegracao = servicoQueryIntegracao ?? throw new ArgumentNullException(nameof(servicoQueryIntegracao));
        }

        #endregion

        #region Metodos Publicos

        public async Task ProcessarDesdobramentoCustoAsync(StatusIntegracao status)
        {
            try
            {
                // A cancellation thrown by the count lands in Cancelar; any other exception lands
                // in Falha.
                var totalRegistros = await ConsultarTotalRegistros(status);

                // Zero or a negative count closes the run as concluded without reading the
                // configuration or starting any page.
                if (totalRegistros <= 0)
                {
                    status.Concluir();
                    return;
                }

                var url = _configuracaoModel.BuscarConfiguracao().DescricaoUrlDesdobramentoCusto;
                // The cast to double keeps the last partial page: 2501 records with a page size of
                // 1000 give 2501 / 1000.0 = 2.501, rounded up to 3 pages, where integer division
                // would give 2.
                var totalPaginas = (int)Math.Ceiling((double)totalRegistros / _tamanhoPorConsultaPadrao);

                // The using block disposes the semaphore only after the page tasks have been
                // awaited, on both the normal and the cancelled path.
                using (var semaforo = new SemaphoreSlim(_tamanhoSemaphore))
                {
                    var tarefas = new List<Task>();

                    // Pages run from 1 to totalPaginas inclusive. If a started page has failed
                    // when the wait is cancelled, the await in the catch throws that error
                    // instead, so the run ends in Falha.
                    for (int pagina = 1; pagina <= totalPaginas; pagina++)
                    {
                        // This throttles page tasks to the semaphore size. A cancellation here is
                        // reported as cancelled rather than as a failure.
                        // A cancelled wait first lets the pages already started end, so none
                        // releases the semaphore after it is disposed.
                        try { await semaforo.WaitAsync(status.Token); }
                        catch (OperationCanceledException) { await Task.WhenAll(tarefas); throw; }
                        tarefas.Add(ProcessarPaginaAsync(pagina, url, semaforo, status));
                    }

                    // If pages both fail and are cancelled, the rethrown exception is a failure,
                    // so Falha wins over Cancelar.
                    await Task.WhenAll(tarefas);
                }

                // Reached only when every page task finished without throwing.
                status.Concluir();
            }
            catch (OperationCanceledException)
            {
                status.Cancelar();
            }
            catch (Exception ex)
            {
                // Only the exception message is kept, prefixed with the integration's configured
                // name.
                status.Falha($"Erro ao processar {status.NomeConfiguracaoIntegracao}: {ex.Message}");
            }
        }

        #endregion

        #region Metodos Protegidos

        /// <summary>
        /// Each pair holds one raw JSON field and an action that deserializes it into the matching
        /// typed property. The action assigns to its argument but reads the JSON from the
        /// desdobramento captured here, so it always carries this record's data.
        /// </summary>
        protected override List<(string dadosImportacaoDto, Action<DesdobramentoCustoDto> action)> ObterMapeamentos(DesdobramentoCustoDto desdobramento)
        {
            return
            [
                (desdobramento.DadosColaborador, c => c.Colaborador = desdobramento.DadosColaborador.DesserializarJson<DesdobramentoCustoColaboradorDto>()),
                (desdobramento.DadosContaGerencial, c => c.ContaGerencial = desdobramento.DadosContaGerencial.DesserializarJson<DesdobramentoCustoDadosSimplesDto>()),
                (desdobramento.DadosCentroCusto, c => c.CentroCusto = desdobramento.DadosCentroCusto.DesserializarJson<DesdobramentoCustoDadosSimplesDto>()),
                (desdobramento.DadosFilial, c => c.Filial = desdobramento.DadosFilial.DesserializarJson<DesdobramentoCustoDadosSimplesDto>()),
                (desdobramento.DadosObra, c => c.Obra = desdobramento.DadosObra.DesserializarJson<DesdobramentoCustoDadosSimplesDto>()),
                (desdobramento.DadosUsuario, c => c.Usuario = desdobramento.DadosUsuario.DesserializarJson<DesdobramentoCustoDadosSimplesDto>()),
                (desdobramento.DadosVeiculo, c => c.Veiculo = desdobramento.DadosVeiculo.DesserializarJson<DesdobramentoCustoDadosSimplesDto>())
            ];
        }

        protected override string RetornarQuery()
        {
            return _servicoQueryIntegracao.RetornarQueryDesdobramentoCusto();
        }

        /// <summary>
        /// The base class obtains the counting query through this override, and the data query
        /// through RetornarQuery above.
        /// </summary>
        protected override string RetornarQueryContagem()
        {
            return _servicoQueryIntegracao.RetornarQueryContagemDesdobramentoCusto();
        }

        #endregion
    }
}
