/*
 * Imports incoming invoices page by page, with a SemaphoreSlim capping how many page tasks run
 * together. ProcessarNotaFiscalEntradaAsync gets the record count, reads the invoice URL from
 * configuration and then awaits every page. The StatusIntegracao it receives supplies the
 * cancellation token and is closed through Concluir, Cancelar or Falha. ObterMapeamentos gives the
 * base class each JSON field of an invoice with the action that deserializes it, and
 * MapearParcelas handles the instalment list, whose items hold JSON of their own.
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
    public class ServicoNotaFiscalEntrada : ServicoIntegracoesBase<NotaFiscalEntradaDto>, IServicoNotaFiscalEntrada
    {
        #region Declaracoes

        /// <summary>
        /// Read at the start of each run for DescricaoUrlNotaFiscalEntrada only.
        /// </summary>
        private readonly IConfiguracaoModel _configuracaoModel;
        private readonly IServicoQueryIntegracao _servicoQueryIntegracao;

        #endregion

        #region Construtor

        public ServicoNotaFiscalEntrada(ILifetimeScope repositorio,
            IIntegradorHubCountLoad integrador,
            IServicoQueryIntegracao servicoQueryIntegracao,
            IConfiguracaoModel configuracaoModel) : base(repositorio, integrador)
        {
            // Rejecting nulls here means a misconfigured container fails when the service is
            // built.
            _configuracaoModel = configuracaoModel ?? throw new ArgumentNullException(nameof(configuracaoModel));
            _servicoQueryIntegracao = servicoQueryIntegracao ?? throw new ArgumentNullException(nameof(servicoQueryIntegracao));
        }

        #endregion

        #region Metodos Publicos

        public async Task ProcessarNotaFiscalEntradaAsync(StatusIntegracao status)
        {
            try
            {
                // A cancelled count is reported through Cancelar; any other error is reported
                // through Falha.
                var totalRegistros = await ConsultarTotalRegistros(status);

                // With no records the run is concluded immediately and no page is started.
                if (totalRegistros <= 0)
                {
                    status.Concluir();
                    return;
                }

                var url = _configuracaoModel.BuscarConfiguracao().DescricaoUrlNotaFiscalEntrada;
                // Rounds up so a partial page is read: one record with any positive page size
                // gives a ceiling of 1, so 1 page.
                var totalPaginas = (int)Math.Ceiling((double)totalRegistros / _tamanhoPorConsultaPadrao);

                // Disposed after the page tasks are awaited, whether the loop completed or its
                // wait was cancelled.
                using (var semaforo = new SemaphoreSlim(_tamanhoSemaphore))
                {
                    var tarefas = new List<Task>();

                    // Pages are numbered from 1; a page that has already failed makes the
                    // cancelled path end in Falha instead of Cancelar.
                    for (int pagina = 1; pagina <= totalPaginas; pagina++)
                    {
                        // Cancellation while waiting for a slot throws OperationCanceledException,
                        // and that lands in Cancelar rather than Falha.
                        // A cancelled wait first lets the pages already started end, so none
                        // releases the semaphore after it is disposed.
                        try { await semaforo.WaitAsync(status.Token); }
                        catch (OperationCanceledException) { await Task.WhenAll(tarefas); throw; }
                        // The task receives the semaphore together with the run's status, which
                        // carries the token.
                        tarefas.Add(ProcessarPaginaAsync(pagina, url, semaforo, status));
                    }

                    // When pages both fail and are cancelled, the failure is what gets rethrown
                    // and it reaches Falha.
                    await Task.WhenAll(tarefas);
                }

                // Only reached once every page task has finished without throwing.
                status.Concluir();
            }
            catch (OperationCanceledException)
            {
                status.Cancelar();
            }
            catch (Exception ex)
            {
                // Keeps the configured integration name and the exception message only.
                status.Falha($"Erro ao processar {status.NomeConfiguracaoIntegracao}: {ex.Message}");
            }
        }

        #endregion

        #region Metodos Protegidos

        /// <summary>
        /// Eight fields map to the simple DTO, both supplier fields map to the entity DTO, and
        /// instalments go through MapearParcelas. Each action reads JSON from the captured nota and
        /// writes into its argument.
        /// </summary>
        protected override List<(string dadosImportacaoDto, Action<NotaFiscalEntradaDto> action)> ObterMapeamentos(NotaFiscalEntradaDto nota)
        {
            return
            [
                (nota.DadosCarteira, x => x.Carteira = nota.DadosCarteira.DesserializarJson<NotaFiscalEntradaDadosSimplesDto>()),
                (nota.DadosCidadeDestino, x => x.CidadeDestino = nota.DadosCidadeDestino.DesserializarJson<NotaFiscalEntradaDadosSimplesDto>()),
                (nota.DadosCidadeOrigem, x => x.CidadeOrigem = nota.DadosCidadeOrigem.DesserializarJson<NotaFiscalEntradaDadosSimplesDto>()),
                (nota.DadosFilial, x => x.Filial = nota.DadosFilial.DesserializarJson<NotaFiscalEntradaDadosSimplesDto>()),
                (nota.DadosFormaPagamento, x => x.FormaPagamento = nota.DadosFormaPagamento.DesserializarJson<NotaFiscalEntradaDadosSimplesDto>()),
                (nota.DadosSintegra, x => x.Sintegra = nota.DadosSintegra.DesserializarJson<NotaFiscalEntradaDadosSimplesDto>()),
                (nota.DadosStatus, x => x.Status = nota.DadosStatus.DesserializarJson<NotaFiscalEntradaDadosSimplesDto>()),
                (nota.DadosUsuario, x => x.Usuario = nota.DadosUsuario.DesserializarJson<NotaFiscalEntradaDadosSimplesDto>()),

                (nota.DadosFornecedor, x => x.Fornecedor = nota.DadosFornecedor.DesserializarJson<NotaFiscalEntradaEntidadeDto>()),
                (nota.DadosFornecedorDestino, x => x.FornecedorDestino = nota.DadosFornecedorDestino.DesserializarJson<NotaFiscalEntradaEntidadeDto>()),

                (nota.DadosParcelas, n => MapearParcelas(n, nota.DadosParcelas))
            ];
        }

        protected override string RetornarQuery()
        {
            return _servicoQueryIntegracao.RetornarQueryNotaFiscalEntrada();
        }

        /// <summary>
        /// The base class gets the counting query here, and the data query from RetornarQuery.
        /// </summary>
        protected override string RetornarQueryContagem()
        {
            return _servicoQueryIntegracao.RetornarQueryContagemNotaFiscalEntrada();
        }

        #endregion

        #region Metodos Privados

        /// <summary>
        /// Fills nota.Parcelas from the instalment JSON, then deserializes each instalment's own
        /// wallet and user fields.
        /// </summary>
        private void MapearParcelas(NotaFiscalEntradaDto nota, string dadosParcelas)
        {
            nota.Parcelas = dadosParcelas.DesserializarJson<List<NotaFiscalEntradaParcelaDto>>();

            // Deserialization can leave the list null, and this check skips the loop in that case;
            // an empty list simply does no work.
            if (nota.Parcelas != null)
            {
                foreach (var parcela in nota.Parcelas)
                {
                    // Nested fields are only readable after the outer list exists, so they are
                    // filled per instalment after the list assignment above.
                    parcela.Carteira = parcela.DadosCarteira.DesserializarJson<NotaFiscalEntradaDadosSimplesDto>();
                    parcela.Usuario = parcela.DadosUsuario.DesserializarJson<NotaFiscalEntradaDadosSimplesDto>();
                }
            }
        }

        #endregion

    }
}
