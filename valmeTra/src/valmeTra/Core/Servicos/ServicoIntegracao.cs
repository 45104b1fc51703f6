/*
 * Runs the integration routines for a set of status entries concurrently, choosing each routine by
 * the entry's configuration name. The name-to-routine map comes from the caller or, by default,
 * from the processing methods of the seven injected services. ProcessarIntegracaoAsync starts a
 * task for every entry whose name is in the map. It then awaits the tasks in completion order, so
 * a failure surfaces to the caller.
 */
using Mivorio.Empresarial.BD.Tabelas.HubCount;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;

namespace valmeTra.src.valmeTra.Core.Servicos
{
    public class ServicoIntegracao : IServicoIntegracao
    {
        /// <summary>
        /// Keys are matched exactly, with case-sensitive default comparison, against
        /// StatusIntegracao.NomeConfiguracaoIntegracao. An entry whose name has no key is skipped
        /// rather than rejected.
        /// </summary>
        private readonly Dictionary<string, Func<StatusIntegracao, Task>> _processadores;
        private readonly IServicoContaPagar _servicoContaPagar;
        private readonly IServicoContaReceber _servicoContaReceber;
        private readonly IServicoDesdobramentoCusto _servicoDesdobramentoCusto;
        private readonly IServicoLancamentoContabil _servicoLancamentoContabil;
        private readonly IServicoNotaFiscalEntrada _servicoNotaFiscalEntrada;
        private readonly IServicoNotaFiscalOutras _servicoNotaFiscalOutras;
        private readonly IServicoNotaFiscalSaida _servicoNotaFiscalSaida;

        public ServicoIntegracao(IServicoContaPagar servicoContaPagar, IServicoContaReceber servicoContaReceber, IServicoDesdobramentoCusto servicoDesdobramentoCusto, IServicoLancamentoContabil servicoLancamentoContabil, IServicoNotaFiscalEntrada servicoNotaFiscalEntrada, IServicoNotaFiscalSaida servicoNotaFiscalSaida, IServicoNotaFiscalOutras servicoNotaFiscalOutras, Dictionary<string, Func<StatusIntegracao, Task>> processadores = null)
        {
            _servicoContaPagar = servicoContaPagar ?? throw new ArgumentNullException(nameof(servicoContaPagar));
            _servicoContaReceber = servicoContaReceber ?? throw new ArgumentNullException(nameof(servicoContaReceber));
            _servicoDesdobramentoCusto = servicoDesdobramentoCusto ?? throw new ArgumentNullException(nameof(servicoDesdobramentoCusto));
            _servicoLancamentoContabil = servicoLancamentoContabil ?? throw new ArgumentNullException(nameof(servicoLancamentoContabil));
            _servicoNotaFiscalEntrada = servicoNotaFiscalEntrada ?? throw new ArgumentNullException(nameof(servicoNotaFiscalEntrada));
            _servicoNotaFiscalSaida = servicoNotaFiscalSaida ?? throw new ArgumentNullException(nameof(servicoNotaFiscalSaida));
            _servicoNotaFiscalOutras = servicoNotaFiscalOutras ?? throw new ArgumentNullException(nameof(servicoNotaFiscalOutras));

            // A map passed in replaces this default entirely, though all seven services are still
            // required and null-checked.
            _processadores = processadores ?? new Dictionary<string, Func<StatusIntegracao, Task>>
            {
                { "Contas a Pagar", _servicoContaPagar.ProcessarContaPagarAsync },
                { "Contas a Receber", _servicoContaReceber.ProcessarContaReceberAsync },
                { "Desdobramento de Custo", _servicoDesdobramentoCusto.ProcessarDesdobramentoCustoAsync },
                { "Lançamento Contábil", _servicoLancamentoContabil.ProcessarLancamentoContabilAsync },
                { "Nota Fiscal Entrada", _servicoNotaFiscalEntrada.ProcessarNotaFiscalEntradaAsync },
                { "Nota Fiscal Venda", _servicoNotaFiscalSaida.ProcessarNotaFiscalVendaAsync },
                { "Outras Notas Fiscais", _servicoNotaFiscalOutras.ProcessarNotaFiscalOutrasNotasAsync }
            };
        }

        public async Task ProcessarIntegracaoAsync(ConfiguracaoHubcount configuracao, ObservableCollection<StatusIntegracao> statusIntegracao)
        {
            if (configuracao == null)
            {
                throw new ArgumentNullException(nameof(configuracao));
            }

            if (statusIntegracao == null)
            {
                throw new ArgumentNullException(nameof(statusIntegracao));
            }

            // Lista de tarefas para processar integração.
            var tarefas = statusIntegracao.Where(s => _processadores.ContainsKey(s.NomeConfiguracaoIntegracao))
                                          .Select(s => _processadores[s.NomeConfiguracaoIntegracao](s)).ToList();

            // Executa todas as tarefas enquanto houver para processar.
            while (tarefas.Any())
            {
                // WhenAny returns the first finished task even if it faulted or was canceled, and
                // does not throw itself.
                var tarefaConcluida = await Task.WhenAny(tarefas);
                // Removing the finished task keeps the next WhenAny from returning it again, which
                // would otherwise loop forever.
                tarefas.Remove(tarefaConcluida);

                // Aguarda a tarefa concluída para capturar erros.
                await tarefaConcluida;
            }
        }
    }
}
