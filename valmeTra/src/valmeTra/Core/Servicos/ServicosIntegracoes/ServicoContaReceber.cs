/*
 * Imports receivable accounts page by page. It counts the pending records, splits them into pages,
 * and runs the pages at the same time under a semaphore. Every page reports to the one shared
 * StatusIntegracao. The inherited ProcessarPaginaAsync does the work for each page; this class
 * supplies the receivable queries and the JSON-to-property mappings. The status object works as
 * input and output: its Token stops the run, and the run ends by calling Concluir, Cancelar or
 * Falha on it.
 */
namespace valmeTra.src.valmeTra.Core.Servicos.ServicosIntegracoes
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Autofac;
    using IntegradorHubCount.Contratos;
    using global::valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
    using global::valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos;
    using global::valmeTra.src.valmeTra.Core.Domain.Interfaces;
    using Mivorio.Empresarial.Utilitarios;

    public class ServicoContaReceber : ServicoIntegracoesBase<ContaReceberDto>, IServicoContaReceber
    {
        private readonly IConfiguracaoModel _configuracaoModel;
        private readonly IServicoQueryIntegracao _servicoQueryIntegracao;

        /// <summary>
        /// Only the two dependencies kept here are null-checked. The scope and the integrator go
        /// straight to the base constructor.
        /// </summary>
        public ServicoContaReceber(
            ILifetimeScope repositorio,
            IIntegradorHubCountLoad integrador,
            IServicoQueryIntegracao servicoQueryIntegracao,
            IConfiguracaoModel configuracaoModel) : base(repositorio, integrador)
        {
            _configuracaoModel = configuracaoModel ?? throw new ArgumentNullException(nameof(configuracaoModel));
            _servicoQueryIntegracao = servicoQueryIntegracao ?? throw new ArgumentNullException(nameof(servicoQueryIntegracao));
        }

        /// <summary>
        /// Cancellation and every other exception are caught and turned into status calls. Callers
        /// therefore read the outcome from status, not from the returned task.
        /// </summary>
        public async Task ProcessarContaReceberAsync(StatusIntegracao status)
        {
            try
            {
                var quantidadeRegistros = await ConsultarTotalRegistros(status);

                // A count of zero or less ends the run as concluded before the configuration is
                // read, so an empty source needs no URL.
                if (quantidadeRegistros <= 0)
                {
                    status.Concluir();
                    return;
                }

                // The URL is read once and shared by every page of this run.
                var url = _configuracaoModel.BuscarConfiguracao().DescricaoUrlContaReceber;
                // The cast to double avoids integer division. For example, 2,450 records with a
                // page size of 1,000 gives 2.45, which rounds up to 3 pages.
                var totalPaginas = (int)Math.Ceiling((double)quantidadeRegistros / _tamanhoPorConsultaPadrao);

                // The using block disposes the semaphore only after every started page has been
                // awaited.
                using (var semaforo = new SemaphoreSlim(_tamanhoSemaphore))
                {
                    var tarefas = new List<Task>();

                    for (var pagina = 1; pagina <= totalPaginas; pagina++)
                    {
                        // Waiting here before starting each page is what caps concurrency. Each
                        // ProcessarPaginaAsync call is passed the semaphore and must release it,
                        // or the loop blocks for good once every slot is taken.
                        // A cancelled wait first lets the pages already started end, so none
                        // releases the semaphore after it is disposed.
                        try { await semaforo.WaitAsync(status.Token); }
                        catch (OperationCanceledException) { await Task.WhenAll(tarefas); throw; }
                        // The task is stored, not awaited, so the loop goes on to wait for the
                        // next slot while this page runs.
                        tarefas.Add(ProcessarPaginaAsync(pagina, url, semaforo, status));
                    }

                    // If any page faults or is cancelled, this await throws. That skips Concluir
                    // below and sends control to the matching catch.
                    await Task.WhenAll(tarefas);
                }

                status.Concluir();
            }
            catch (OperationCanceledException)
            {
                // This catch must stay ahead of the general one. OperationCanceledException
                // derives from Exception and would otherwise be reported as a failure.
                status.Cancelar();
            }
            catch (Exception ex)
            {
                // Only the caught exception's message is kept, prefixed with the integration name.
                // For a page failure, it is the first exception that WhenAll surfaces.
                status.Falha($"Erro ao processar {status.NomeConfiguracaoIntegracao}: {ex.Message}");
            }
        }

        /// <summary>
        /// Pairs each raw JSON string with an action that parses it into its typed property, with
        /// one entry for each of the fifteen Dados properties of ContaReceberDto. The actions read
        /// the strings from the captured conta, not from their argument. They give the intended
        /// result only when applied to that same conta.
        /// </summary>
        protected override List<(string dadosImportacaoDto, Action<ContaReceberDto> action)> ObterMapeamentos(ContaReceberDto conta) =>
        new List<(string DadosJson, Action<ContaReceberDto> Mapear)>
        {
            (conta.DadosParcelas, (c) => c.Parcelas = UtilitarioJson.DesserializarJson<List<ContaReceberParcelaDto>>(conta.DadosParcelas)),
            (conta.DadosCliente, (c) => c.Cliente = UtilitarioJson.DesserializarJson<ContaReceberClienteDto>(conta.DadosCliente)),
            (conta.DadosAvalista, (c) => c.Avalista = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosAvalista)),
            (conta.DadosCarteira, (c) => c.Carteira = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosCarteira)),
            (conta.DadosContaCredito, (c) => c.ContaCredito = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosContaCredito)),
            (conta.DadosContaDebito, (c) => c.ContaDebito = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosContaDebito)),
            (conta.DadosContaGerencial, (c) => c.ContaGerencial = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosContaGerencial)),
            (conta.DadosFilial, (c) => c.Filial = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosFilial)),
            (conta.DadosFormaPagamento, (c) => c.FormaPagamento = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosFormaPagamento)),
            (conta.DadosHistorico, (c) => c.Historico = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosHistorico)),
            (conta.DadosMoeda, (c) => c.Moeda = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosMoeda)),
            (conta.DadosPortador, (c) => c.Portador = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosPortador)),
            (conta.DadosTabelaContabil, (c) => c.TabelaContabil = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosTabelaContabil)),
            (conta.DadosUsuario, (c) => c.Usuario = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosUsuario)),
            (conta.DadosVendedor, (c) => c.Vendedor = UtilitarioJson.DesserializarJson<ContaReceberDadosSimplesDto>(conta.DadosVendedor))
        };

        /// <summary>
        /// Both query texts come from the injected query service. This class only picks the
        /// receivable ones for the base class overrides.
        /// </summary>
        protected override string RetornarQuery() => _servicoQueryIntegracao.RetornarQueryContaReceber();

        protected override string RetornarQueryContagem() => _servicoQueryIntegracao.RetornarQueryContagemContaReceber();
    }
}
