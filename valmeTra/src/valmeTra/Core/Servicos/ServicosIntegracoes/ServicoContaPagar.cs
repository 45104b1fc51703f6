/*
 * Counts the pending accounts-payable records and sends them to the integrator in pages of
 * _tamanhoPorConsultaPadrao records. Up to _tamanhoSemaphore pages run at once. Each page is
 * queried, its JSON text fields are deserialized, and the page is re-serialized and posted to the
 * configured URL. This method acquires the semaphore slot and ProcessarPaginaAsync releases it.
 * All pages share one status object, which ends in exactly one of Concluir, Cancelar or Falha.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Mivorio.Empresarial.Utilitarios;
using IntegradorHubCount.Contratos;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;


namespace valmeTra.src.valmeTra.Core.Servicos.ServicosIntegracoes
{
    /// <summary>
    /// Serviço responsável por processar contas a pagar.
    /// </summary>
    public class ServicoContaPagar : ServicoIntegracoesBase<ContaPagarDto>, IServicoContaPagar
    {
        private readonly IConfiguracaoModel _configuracaoModel;
        /// <summary>
        /// The select query gets an OFFSET/FETCH suffix from the base class for every page, so it
        /// must accept that suffix and keep a stable row order across the independent page queries.
        /// </summary>
        private readonly IServicoQueryIntegracao _servicoQueryIntegracao;

        #region ConstrutorDeclaracao
        public ServicoContaPagar(ILifetimeScope repositorio, IIntegradorHubCountLoad integrador, IServicoQueryIntegracao servicoQueryIntegracao, IConfiguracaoModel configuracaoModel) :
            base(repositorio, integrador)
        {
            _configuracaoModel = configuracaoModel ?? throw new ArgumentNullException(nameof(configuracaoModel));
            _servicoQueryIntegracao = servicoQueryIntegracao ?? throw new ArgumentNullException(nameof(servicoQueryIntegracao));
        }
        #endregion

        /// <summary>
        /// Processa as contas a pagar.
        /// </summary>
        #region ProcessarContaPagarAsync
        public async Task ProcessarContaPagarAsync(StatusIntegracao status)
        {
            try
            {
                // The base class stores this count in status as the total to process and returns
                // negatives as zero.
                var totalRegistros = await ConsultarTotalRegistros(status);

                // An empty source completes the run without reading configuration or creating the
                // semaphore.
                if (totalRegistros <= 0)
                {
                    status.Concluir();
                    return;
                }

                var url = _configuracaoModel.BuscarConfiguracao().DescricaoUrlContaPagar;
                // The double cast avoids integer division. For example, 12001 / 5000 gives 2.4002,
                // which rounds up to 3 pages, and the third page fetches the remaining 2001 rows;
                // integer division would give 2 pages and lose those rows.
                var totalPaginas = (int)Math.Ceiling((double)totalRegistros / _tamanhoPorConsultaPadrao);

                // The using block disposes the semaphore only after the WhenAll below, once every
                // page has released its slot.
                using (var semaforo = new SemaphoreSlim(_tamanhoSemaphore))
                {
                    var tarefas = new List<Task>();

                    for (var pagina = 1; pagina <= totalPaginas; pagina++)
                    {
                        // Waits for a free slot before starting each page, so at most
                        // _tamanhoSemaphore pages run at once; ProcessarPaginaAsync releases the
                        // slot in its finally block, so a failing page cannot keep its slot.
                        // A cancelled wait first lets the pages already started end, so none
                        // releases the semaphore after it is disposed.
                        try { await semaforo.WaitAsync(status.Token); }
                        catch (OperationCanceledException) { await Task.WhenAll(tarefas); throw; }
                        // The page task is started without being awaited, so the loop moves
                        // straight to the next WaitAsync, which blocks while all slots are taken.
                        tarefas.Add(ProcessarPaginaAsync(pagina, url, semaforo, status));
                    }

                    // If any page faulted, awaiting rethrows its exception here, and the catch
                    // blocks below turn it into Falha or Cancelar.
                    await Task.WhenAll(tarefas);
                }
                // Reached only when the count and every page finished without throwing.
                status.Concluir();
            }
            catch (OperationCanceledException)
            {
                status.Cancelar();
            }
            catch (Exception erro)
            {
                // Errors are recorded in status and not rethrown, so callers learn the outcome
                // only through status.
                status.Falha($"Erro ao processar {status.NomeConfiguracaoIntegracao}: {erro.Message}");
            }
        }
        #endregion

        #region ObterMapeamentos
        /// <summary>
        /// Each pair holds raw JSON text and an action that fills the matching typed property. The
        /// base class skips pairs whose text is null or whitespace, so those properties stay unset.
        /// The lambdas read the captured conta, which is the same instance the base class passes in
        /// as c.
        /// </summary>
        protected override List<(string dadosImportacaoDto, Action<ContaPagarDto> action)> ObterMapeamentos(ContaPagarDto conta) =>
        [
            (conta.DadosCarteira, c => c.Carteira = UtilitarioJson.DesserializarJson<ContaPagarDadosSimplesDto>(conta.DadosCarteira)),
            (conta.DadosContaCredito, c => c.ContaCredito = UtilitarioJson.DesserializarJson<ContaPagarDadosSimplesDto>(conta.DadosContaCredito)),
            (conta.DadosContaDebito, c => c.ContaDebito = UtilitarioJson.DesserializarJson<ContaPagarDadosSimplesDto>(conta.DadosContaDebito)),
            (conta.DadosContaGerencial, c => c.ContaGerencial = UtilitarioJson.DesserializarJson<ContaPagarDadosSimplesDto>(conta.DadosContaGerencial)),
            (conta.DadosFilial, c => c.Filial = UtilitarioJson.DesserializarJson<ContaPagarDadosSimplesDto>(conta.DadosFilial)),
            (conta.DadosFormaPagamento, c => c.FormaPagamento = UtilitarioJson.DesserializarJson<ContaPagarDadosSimplesDto>(conta.DadosFormaPagamento)),
            (conta.DadosHistorico, c => c.Historico = UtilitarioJson.DesserializarJson<ContaPagarDadosSimplesDto>(conta.DadosHistorico)),
            (conta.DadosMoeda, c => c.Moeda = UtilitarioJson.DesserializarJson<ContaPagarDadosSimplesDto>(conta.DadosMoeda)),
            (conta.DadosPortador, c => c.Portador = UtilitarioJson.DesserializarJson<ContaPagarDadosSimplesDto>(conta.DadosPortador)),
            (conta.DadosTabelaContabil, c => c.TabelaContabil = UtilitarioJson.DesserializarJson<ContaPagarDadosSimplesDto>(conta.DadosTabelaContabil)),
            (conta.DadosUsuario, c => c.Usuario = UtilitarioJson.DesserializarJson<ContaPagarDadosSimplesDto>(conta.DadosUsuario)),
            (conta.DadosFornecedor, c => c.Fornecedor = UtilitarioJson.DesserializarJson<ContaPagarFornecedorDto>(conta.DadosFornecedor)),
            (conta.DadosParcelas, c => c.Parcelas = UtilitarioJson.DesserializarJson<List<ContaPagarParcelaDto>>(conta.DadosParcelas))
        ];
        #endregion

        #region RetornarQuery
        protected override string RetornarQuery() => _servicoQueryIntegracao.RetornarQueryContaPagar();
        #endregion

        #region RetornarQueryContagem
        protected override string RetornarQueryContagem() => _servicoQueryIntegracao.RetornarQueryContagemContaPagar();
        #endregion
    }
}
