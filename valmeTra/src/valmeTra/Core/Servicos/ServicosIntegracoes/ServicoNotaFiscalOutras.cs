/*
 * Counts the pending records tied to an integration status, splits them into pages and runs the
 * pages concurrently under a semaphore. It records on the status object whether the run finished,
 * was cancelled or failed. The run reads the record count first, then the configured URL, then
 * starts one task per page. The paging sizes, the count and the per-page work come from
 * ServicoIntegracoesBase. The class also gives the base class its queries and a table of actions.
 * Each action turns a JSON string column of a NotaFiscalOutrasDto into a typed object, including
 * item and installment lists that hold JSON of their own.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using IntegradorHubCount.Contratos;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using Mivorio.Empresarial.Utilitarios;

namespace valmeTra.src.valmeTra.Core.Servicos.ServicosIntegracoes
{
    /// <summary>
    /// Inherits the page size, the concurrency limit, the record count and the per-page processing
    /// from the base class. The members declared here add the page loop, the query sources and the
    /// JSON mappings.
    /// </summary>
    public class ServicoNotaFiscalOutras :
        ServicoIntegracoesBase<NotaFiscalOutrasDto>,
        IServicoNotaFiscalOutras
    {
        /// <summary>
        /// Read once per run to get the endpoint URL for every page.
        /// </summary>
        private readonly IConfiguracaoModel _configuracaoModel;
        /// <summary>
        /// Supplies the listing and count query strings returned by the two query overrides.
        /// </summary>
        private readonly IServicoQueryIntegracao _servicoQueryIntegracao;

        /// <summary>
        /// The scope and the integrator go straight to the base class. The two services kept here
        /// are checked for null, so a missing dependency fails at construction rather than during a
        /// run.
        /// </summary>
        public ServicoNotaFiscalOutras(ILifetimeScope repositorio, IIntegradorHubCountLoad integrador, IServicoQueryIntegracao servicoQueryIntegracao, IConfiguracaoModel configuracaoModel)
            : base(repositorio, integrador)
        {
            _configuracaoModel = configuracaoModel ?? throw new ArgumentNullException(nameof(configuracaoModel));
            _servicoQueryIntegracao = servicoQueryIntegracao ?? throw new ArgumentNullException(nameof(servicoQueryIntegracao));
        }

        /// <summary>
        /// The status is both input and output: its Token drives cancellation, and Concluir,
        /// Cancelar or Falha record the outcome. Every exception is caught here, so callers learn
        /// the result only through the status and never through a thrown exception.
        /// </summary>
        public async Task ProcessarNotaFiscalOutrasNotasAsync(StatusIntegracao status)
        {
            try
            {
                int quantidadeRegistros = await ConsultarTotalRegistros(status);

                // With no records (or a non-positive count), the run is marked complete before the
                // configuration is read or a semaphore is created.
                if (quantidadeRegistros <= 0)
                {
                    status.Concluir();
                    return;
                }

                string url = _configuracaoModel
                                            .BuscarConfiguracao()
                                            .DescricaoUrlNotaFiscalOutrasNotas;

                // The cast to double avoids integer division, so a partial last page is still
                // counted. For example, 250 records with a page size of 100 gives 2.5, rounded up
                // to 3 pages, numbered 1 to 3 by the loop below.
                int totalPaginas = (int)Math.Ceiling(
                    (double)quantidadeRegistros /
                    _tamanhoPorConsultaPadrao);

                using (var semaforo = new SemaphoreSlim(_tamanhoSemaphore))
                {
                    var tarefas = new List<Task>();

                    for (int pagina = 1; pagina <= totalPaginas; pagina++)
                    {
                        // The slot is taken before the page task starts, so no more than
                        // _tamanhoSemaphore pages run at once. The semaphore goes to the page task
                        // with that slot. If the token is cancelled while waiting,
                        // OperationCanceledException ends the loop and the run is marked as
                        // cancelled.
                        // A cancelled wait first lets the pages already started end, so none
                        // releases the semaphore after it is disposed.
                        try { await semaforo.WaitAsync(status.Token); }
                        catch (OperationCanceledException) { await Task.WhenAll(tarefas); throw; }

                        tarefas.Add(
                            ProcessarPaginaAsync(
                                pagina,
                                url,
                                semaforo,
                                status));
                    }

                    // This await stays inside the using block, so the semaphore is disposed only
                    // after every page task has ended. If any page throws, the awaited WhenAll
                    // rethrows an exception, and the outer catches turn it into a cancellation or
                    // a failure.
                    await Task.WhenAll(tarefas);
                }

                // Reached only when every page finished without an exception.
                status.Concluir();
            }
            catch (OperationCanceledException)
            {
                status.Cancelar();
            }
            catch (Exception ex)
            {
                // Only the exception message is kept in the status text, prefixed with the
                // integration's configuration name.
                status.Falha(
                    $"Erro ao processar {status.NomeConfiguracaoIntegracao}: {ex.Message}");
            }
        }

        /// <summary>
        /// Each tuple pairs a raw JSON string with an action that fills the matching typed
        /// property. The lambdas read the strings from the captured nota, not from their parameter,
        /// so they always deserialize this note's columns into whatever instance they are applied
        /// to. Items and installments delegate to helpers because their elements carry nested JSON
        /// of their own.
        /// </summary>
        protected override List<(string dadosImportacaoDto, Action<NotaFiscalOutrasDto> action)> ObterMapeamentos(NotaFiscalOutrasDto nota)
        {
            return new List<(string, Action<NotaFiscalOutrasDto>)>()
            {
                (nota.DadosCarteira, x => x.Carteira = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosCarteira)),
                (nota.DadosEntidade, x => x.Entidade = UtilitarioJson.DesserializarJson<NotaFiscalOutrasEntidadeDto>(nota.DadosEntidade)),
                (nota.DadosFilial, x => x.Filial = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosFilial)),
                (nota.DadosFormaPagamento, x => x.FormaPagamento = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosFormaPagamento)),
                (nota.DadosFrete, x => x.Frete = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosFrete)),
                (nota.DadosIntermediador, x => x.Intermediador = UtilitarioJson.DesserializarJson<NotaFiscalOutrasEntidadeDto>(nota.DadosIntermediador)),
                (nota.DadosItens, n => MapearItens(n, nota.DadosItens)),
                (nota.DadosParcelas, n => MapearParcelas(n, nota.DadosParcelas)),
                (nota.DadosMedidasVolume, x => x.MedidasVolume = UtilitarioJson.DesserializarJson<NotaFiscalOutrasMedidasVolumeDto>(nota.DadosMedidasVolume)),
                (nota.DadosMensagem, x => x.Mensagem = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosMensagem)),
                (nota.DadosObra, x => x.Obra = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosObra)),
                (nota.DadosSerie, x => x.Serie = UtilitarioJson.DesserializarJson<NotaFiscalOutrasSerieDto>(nota.DadosSerie)),
                (nota.DadosSintegra, x => x.Sintegra = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosSintegra)),
                (nota.DadosStatus, x => x.Status = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosStatus)),
                (nota.DadosTabelaContabil, x => x.TabelaContabil = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosTabelaContabil)),
                (nota.DadosTipoDocumento, x => x.TipoDocumento = UtilitarioJson.DesserializarJson<NotaFiscalOutrasTipoDocumentoDto>(nota.DadosTipoDocumento)),
                (nota.DadosTomadorFrete, x => x.TomadorFrete = UtilitarioJson.DesserializarJson<NotaFiscalOutrasEntidadeDto>(nota.DadosTomadorFrete)),
                (nota.DadosTransportador, x => x.Transportador = UtilitarioJson.DesserializarJson<NotaFiscalOutrasEntidadeDto>(nota.DadosTransportador)),
                (nota.DadosUnidadeProdutiva, x => x.UnidadeProdutiva = UtilitarioJson.DesserializarJson<NotaFiscalOutrasUnidadeProdutivaDto>(nota.DadosUnidadeProdutiva)),
                (nota.DadosUsuario, x => x.Usuario = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosUsuario)),
                (nota.DadosValores, x => x.Valores = UtilitarioJson.DesserializarJson<NotaFiscalOutrasValoresNotaDto>(nota.DadosValores)),
                (nota.DadosVeiculo, x => x.Veiculo = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosVeiculo)),
                (nota.DadosObra, x => x.Obra = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosObra)),
                (nota.DadosTabelaContabil, x => x.TabelaContabil = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosTabelaContabil)),
                (nota.DadosUsuario, x => x.Usuario = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosUsuario)),
                (nota.DadosCarteira, x => x.Carteira = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosCarteira)),
                (nota.DadosUsuario, x => x.Usuario = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosUsuario)),
                (nota.DadosCarteira, x => x.Carteira = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosCarteira)),
                (nota.DadosFormaPagamento, x => x.FormaPagamento = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosFormaPagamento)),
                (nota.DadosUsuario, x => x.Usuario = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(nota.DadosUsuario)),
            };
        }

        /// <summary>
        /// Override that returns the listing query for this integration, taken from the query
        /// service.
        /// </summary>
        protected override string RetornarQuery()
        {
            return _servicoQueryIntegracao.RetornarQueryNotaFiscalOutras();
        }

        /// <summary>
        /// Override that returns the counting query for this integration, taken from the query
        /// service.
        /// </summary>
        protected override string RetornarQueryContagem()
        {
            return _servicoQueryIntegracao.RetornarQueryContagemNotaFiscalOutras();
        }

        /// <summary>
        /// Replaces nota.Itens with the list deserialized from the given string. It then
        /// deserializes each item's own JSON columns into its typed properties, such as stock
        /// locations, lot, material, nature, work, accounting table, technician, user and seller.
        /// </summary>
        private void MapearItens(NotaFiscalOutrasDto nota, string dadosItens)
        {
            nota.Itens = UtilitarioJson
                .DesserializarJson<List<NotaFiscalOutrasItemDto>>(dadosItens);

            // A null list result leaves nota.Itens null and skips the per-item mapping.
            if (nota.Itens != null)
            {
                foreach (var item in nota.Itens)
                {
                    item.Almoxarifado = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(item.DadosAlmoxarifado);

                    item.AlmoxarifadoDestino = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(item.DadosAlmoxarifadoDestino);
                                        
                    item.Lote = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(item.DadosLote);

                    item.Material = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(item.DadosMaterial);

                    item.Natureza = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(item.DadosNatureza);

                    item.Obra = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(item.DadosObra);

                    item.TabelaContabil = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(item.DadosTabelaContabil);

                    item.Tecnico = UtilitarioJson.DesserializarJson<NotaFiscalOutrasEntidadeDto>(item.DadosTecnico);

                    item.Usuario = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(item.DadosUsuario);

                    item.Vendedor = UtilitarioJson.DesserializarJson<NotaFiscalOutrasEntidadeDto>(item.DadosVendedor);
                }
            }
        }

        /// <summary>
        /// Replaces nota.Parcelas with the list deserialized from the given string, then maps each
        /// installment's nested JSON: wallet, payment method, currency and user.
        /// </summary>
        private void MapearParcelas(
            NotaFiscalOutrasDto nota,
            string dadosParcelas)
        {
            nota.Parcelas = UtilitarioJson
                .DesserializarJson<List<NotaFiscalOutrasParcelaDto>>(dadosParcelas);

            if (nota.Parcelas != null)
            {
                foreach (var parcela in nota.Parcelas)
                {
                    parcela.Carteira = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(parcela.DadosCarteira);
                    parcela.FormaPagamento = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(parcela.DadosFormaPagamento);
                    parcela.Moeda = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(parcela.DadosMoeda);
                    parcela.Usuario = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(parcela.DadosUsuario);

                    // Pagamento is read as it stands after the installment list is deserialized.
                    // Only each payment's wallet and user strings are mapped here, and a null
                    // Pagamento skips that step.
                    if (parcela.Pagamento != null)
                    {
                        foreach (var pagamento in parcela.Pagamento)
                        {
                            pagamento.Carteira = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(pagamento.DadosCarteira);
                            pagamento.Usuario = UtilitarioJson.DesserializarJson<NotaFiscalOutrasDadosSimplesDto>(pagamento.DadosUsuario);
                        }
                    }
                }
            }
        }
    }
}
