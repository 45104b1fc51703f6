/*
 * Reads outgoing sales invoice records page by page, runs up to _tamanhoSemaphore pages at once,
 * and reports the result through the StatusIntegracao passed in: concluded, cancelled or failed. A
 * count query runs first, and the page count comes from that total and _tamanhoPorConsultaPadrao.
 * Each record carries raw JSON strings in its Dados* fields. ObterMapeamentos pairs each string
 * with an action that deserializes it into the matching typed property. MapearItens,
 * MapearParcelas and MapearServicos do the same for the nested lists. The overrides give the base
 * class its record and count queries from IServicoQueryIntegracao and this mapping list.
 */
using System;
using System.Collections.Generic;
using IntegradorHubCount.Contratos;
using IntegradorHubCount.Entidades;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos;
using Autofac;
using System.Threading.Tasks;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using System.Threading;
using Mivorio.Empresarial.Utilitarios;

namespace valmeTra.src.valmeTra.Core.Servicos.ServicosIntegracoes
{
    public class ServicoNotaFiscalSaida : ServicoIntegracoesBase<NotaFiscalSaidaDto>, IServicoNotaFiscalSaida
    {
        private readonly IConfiguracaoModel _configuracaoModel;
        private readonly IServicoQueryIntegracao _servicoQueryIntegracao;

        public ServicoNotaFiscalSaida(ILifetimeScope repositorio, IIntegradorHubCountLoad integrador, IServicoQueryIntegracao servicoQueryIntegracao, IConfiguracaoModel configuracaoModel)
            : base(repositorio, integrador)
        {
            // Both dependencies are checked when the object is built, so a missing registration
            // fails here and not in the middle of a run.
            _configuracaoModel = configuracaoModel ?? throw new ArgumentNullException(nameof(configuracaoModel));
            _servicoQueryIntegracao = servicoQueryIntegracao ?? throw new ArgumentNullException(nameof(servicoQueryIntegracao));
        }

        /// <summary>
        /// Every outcome, including errors, ends in one call on status (Concluir, Cancelar or
        /// Falha), so callers read the result from status and not from an exception.
        /// </summary>
        public async Task ProcessarNotaFiscalVendaAsync(StatusIntegracao status)
        {
            try
            {
                var totalRegistros = await ConsultarTotalRegistros(status);

                // A zero or negative count concludes the run at once, without reading the
                // configuration or creating the semaphore.
                if (totalRegistros <= 0)
                {
                    status.Concluir();
                    return;
                }

                // The configured URL is read once and passed unchanged to every page.
                var url = _configuracaoModel.BuscarConfiguracao().DescricaoUrlNotaFiscalVenda;
                // The cast to double avoids integer division. For example, 2500 records with a
                // page size of 1000 give Ceiling(2.5) = 3 pages, while integer division would give
                // 2 and drop the last 500 records.
                var totalPaginas = (int)Math.Ceiling((double)totalRegistros / _tamanhoPorConsultaPadrao);
                // The using block disposes the semaphore only after WhenAll below has awaited
                // every page.
                using (var semaforo = new SemaphoreSlim(_tamanhoSemaphore))
                {
                    var tarefas = new List<Task>();

                    for (int pagina = 1; pagina <= totalPaginas; pagina++)
                    {
                        // Waiting before starting each page keeps at most _tamanhoSemaphore pages
                        // in flight; ProcessarPaginaAsync gets the semaphore and must release it
                        // when its page ends, or this loop stalls. A cancelled token throws here
                        // and lands in the OperationCanceledException handler.
                        // A cancelled wait first lets the pages already started end, so none
                        // releases the semaphore after it is disposed.
                        try { await semaforo.WaitAsync(status.Token); }
                        catch (OperationCanceledException) { await Task.WhenAll(tarefas); throw; }
                        // The page task is started but not awaited, so pages run at the same time.
                        // Page numbers run from 1 to totalPaginas inclusive.
                        tarefas.Add(ProcessarPaginaAsync(pagina, url, semaforo, status));
                    }

                    // If any page throws, WhenAll rethrows after all pages have ended.
                    // Cancellation then reaches the first catch, and any other error reaches the
                    // general one.
                    await Task.WhenAll(tarefas);
                }
                // Concluir is reached only after every page task has finished without an
                // exception.
                status.Concluir();
            }
            catch (OperationCanceledException)
            {
                // This handler must stay above the general Exception one, because
                // OperationCanceledException derives from Exception and would otherwise be
                // reported as a failure.
                status.Cancelar();
            }
            catch (Exception ex)
            {
                // Only ex.Message goes into the failure text, so the stack trace and inner
                // exceptions are not kept in status.
                status.Falha($"Erro ao processar {status.NomeConfiguracaoIntegracao}: {ex.Message}");
            }
        }
        /// <summary>
        /// Each tuple pairs a JSON string with the action that fills the typed property. The
        /// lambdas read the string from the captured nota but assign to their parameter n, so they
        /// fill whichever instance they are invoked with. Items, parcels and services call helper
        /// methods, because their lists hold their own nested JSON.
        /// </summary>
        protected override List<(string dadosImportacaoDto, Action<NotaFiscalSaidaDto> action)> ObterMapeamentos(NotaFiscalSaidaDto nota)
        {
            return new List<(string dadosJson, Action<NotaFiscalSaidaDto> mapearPara)>
            {
                (nota.DadosCarteira, n => n.Carteira = nota.DadosCarteira.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>()),
                (nota.DadosCidadePrestacaoServico, n => n.CidadePrestacaoServico = nota.DadosCidadePrestacaoServico.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>()),
                (nota.DadosCliente, n => n.Cliente = nota.DadosCliente.DesserializarJson<NotaFiscalSaidaEntidadeDto>()),
                (nota.DadosConfiguracoes, n => n.Configuracoes = nota.DadosConfiguracoes.DesserializarJson<NotaFiscalSaidaConfiguracoesDto>()),
                (nota.DadosFilial, n => n.Filial = nota.DadosFilial.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>()),
                (nota.DadosFormaPagamento, n => n.FormaPagamento = nota.DadosFormaPagamento.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>()),
                (nota.DadosFrete, n => n.Frete = nota.DadosFrete.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>()),
                (nota.DadosIndicadorVenda, n => n.IndicadorVenda = nota.DadosIndicadorVenda.DesserializarJson<NotaFiscalSaidaEntidadeDto>()),
                (nota.DadosIntermediador, n => n.Intermediador = nota.DadosIntermediador.DesserializarJson<NotaFiscalSaidaEntidadeDto>()),
                (nota.DadosIntermediadorPagamento, n => n.IntermediadorPagamento = nota.DadosIntermediadorPagamento.DesserializarJson<NotaFiscalSaidaEntidadeDto>()),
                (nota.DadosIntermediadorServico, n => n.IntermediadorServico = nota.DadosIntermediadorServico.DesserializarJson<NotaFiscalSaidaEntidadeDto>()),
                (nota.DadosItens, n => MapearItens(n, nota.DadosItens)),
                (nota.DadosMedidasVolume, n => n.MedidasVolume = nota.DadosMedidasVolume.DesserializarJson<NotaFiscalSaidaMedidasVolumeDto>()),
                (nota.DadosMensagem, n => n.Mensagem = nota.DadosMensagem.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>()),
                (nota.DadosMoeda, n => n.Moeda = nota.DadosMoeda.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>()),
                (nota.DadosObra, n => n.Obra = nota.DadosObra.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>()),
                (nota.DadosParcelas, n => MapearParcelas(n, nota.DadosParcelas)),
                (nota.DadosSerie, n => n.Serie = nota.DadosSerie.DesserializarJson<NotaFiscalSaidaSerieDto>()),
                (nota.DadosServicos, n => MapearServicos(n, nota.DadosServicos)),
                (nota.DadosStatus, n => n.Status = nota.DadosStatus.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>()),
                (nota.DadosTabelaContabil, n => n.TabelaContabil = nota.DadosTabelaContabil.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>()),
                (nota.DadosTabelaPreco, n => n.TabelaPreco = nota.DadosTabelaPreco.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>()),
                (nota.DadosTomador, n => n.Tomador = nota.DadosTomador.DesserializarJson<NotaFiscalSaidaEntidadeDto>()),
                (nota.DadosTransportador, n => n.Transportador = nota.DadosTransportador.DesserializarJson<NotaFiscalSaidaEntidadeDto>()),
                (nota.DadosTransportadorRedespacho, n => n.TransportadorRedespacho = nota.DadosTransportadorRedespacho.DesserializarJson<NotaFiscalSaidaEntidadeDto>()),
                (nota.DadosUnidadeProdutiva, n => n.UnidadeProdutiva = nota.DadosUnidadeProdutiva.DesserializarJson<NotaFiscalSaidaUnidadeProdutivaDto>()),
                (nota.DadosUsuario, n => n.Usuario = nota.DadosUsuario.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>()),
                (nota.DadosValores, n => n.Valores = nota.DadosValores.DesserializarJson<NotaFiscalSaidaValoresNotaDto>()),
                (nota.DadosVeiculo, n => n.Veiculo = nota.DadosVeiculo.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>())
            };
        }
        /// <summary>
        /// Record query for this integration, taken as-is from the query service.
        /// </summary>
        protected override string RetornarQuery() =>
            _servicoQueryIntegracao.RetornarQueryNotaFiscalSaida();

        /// <summary>
        /// Count query whose result becomes totalRegistros in ProcessarNotaFiscalVendaAsync.
        /// </summary>
        protected override string RetornarQueryContagem() =>
            _servicoQueryIntegracao.RetornarQueryContagemNotaFiscalSaida();

        /// <summary>
        /// Deserializes the item list into nota.Itens, then turns each item's own JSON fields into
        /// typed objects. If the list comes back null, nota.Itens is null and no item is touched.
        /// </summary>
        private void MapearItens(NotaFiscalSaidaDto nota, string dadosItens)
        {
            nota.Itens = dadosItens.DesserializarJson<List<NotaFiscalSaidaItemNotaDto>>();
            if (nota.Itens is not null)
            {
                foreach (var item in nota.Itens)
                {
                    // These assignments overwrite each property on every item, so whatever
                    // DesserializarJson returns for a field, null included, replaces the earlier
                    // value.
                    item.Almoxarifado = item.DadosAlmoxarifado.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    item.Lote = item.DadosLote.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    item.Material = item.DadosMaterial.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    item.Natureza = item.DadosNatureza.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    item.Obra = item.DadosObra.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    item.TabelaContabil = item.DadosTabelaContabil.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    item.Usuario = item.DadosUsuario.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    item.Vendedor = item.DadosVendedor.DesserializarJson<NotaFiscalSaidaEntidadeDto>();
                }
            }
        }

        /// <summary>
        /// Parcels work like items, with one more level: each parcel's payments also carry JSON
        /// fields of their own.
        /// </summary>
        private void MapearParcelas(NotaFiscalSaidaDto nota, string dadosParcelas)
        {
            nota.Parcelas = dadosParcelas.DesserializarJson<List<NotaFiscalSaidaParcelaDto>>();
            if (nota.Parcelas is not null)
            {
                foreach (var parcela in nota.Parcelas)
                {
                    parcela.Carteira = parcela.DadosCarteira.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    parcela.FormaPagamento = parcela.DadosFormaPagamento.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    parcela.Moeda = parcela.DadosMoeda.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    parcela.Usuario = parcela.DadosUsuario.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    // The Pagamento list itself is never assigned here, so only the parcel list
                    // deserialization can fill it. Parcels without payments skip the inner loop.
                    if (parcela.Pagamento is not null)
                    {
                        foreach (var pagamento in parcela.Pagamento)
                        {
                            // Only the wallet and user fields of a payment are turned into typed
                            // objects.
                            pagamento.Carteira = pagamento.DadosCarteira.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                            pagamento.Usuario = pagamento.DadosUsuario.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deserializes the service list into nota.Servicos, then maps each service's nested JSON
        /// fields in the same way as items. The fields differ: cost centre and management account
        /// are here, while warehouse and lot are not.
        /// </summary>
        private void MapearServicos(NotaFiscalSaidaDto nota, string dadosServicos)
        {
            nota.Servicos = dadosServicos.DesserializarJson<List<NotaFiscalSaidaServicoNotaDto>>();
            if (nota.Servicos is not null)
            {
                foreach (var servico in nota.Servicos)
                {
                    servico.CentroCusto = servico.DadosCentroCusto.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    servico.ContaGerencial = servico.DadosContaGerencial.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    servico.Material = servico.DadosMaterial.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    servico.Natureza = servico.DadosNatureza.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    servico.Obra = servico.DadosObra.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    servico.TabelaContabil = servico.DadosTabelaContabil.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    servico.Usuario = servico.DadosUsuario.DesserializarJson<NotaFiscalSaidaDadosSimplesDto>();
                    // The seller is the only nested field of a service typed as
                    // NotaFiscalSaidaEntidadeDto, as it is for items; all the other nested fields
                    // use NotaFiscalSaidaDadosSimplesDto.
                    servico.Vendedor = servico.DadosVendedor.DesserializarJson<NotaFiscalSaidaEntidadeDto>();
                }
            }
        }
    }
}
