using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Mivorio.Empresarial.BD.Tabelas.HubCount;
using IntegradorHubCount.Entidades.Padrao;
using valmeTra.src.valmeTra.Aplicacao.Comandos;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using valmeTra.src.valmeTra.Core.ViewModel;

namespace valmeTra.src.valmeTra.Aplicacao.ViewModels
{
    public class ConfiguracaoModel : ViewModelBase, IConfiguracaoModel, INotifyPropertyChanged
    {
        private static readonly PropertyInfo[] _cachePropriedades = typeof(ConfiguracaoModel).GetProperties()
            .Where(p => p.CanRead && p.GetMethod.IsPublic)
            .ToArray();

        private readonly IServicoConfiguracao _servicoConfiguracao;

        private ConfiguracaoHubcount _configuracao;

        private bool _isCarregandoConfiguracao;

        public ConfiguracaoModel(IServicoConfiguracao servicoConfiguracao)
        {
            _servicoConfiguracao = servicoConfiguracao ?? throw new ArgumentNullException(nameof(servicoConfiguracao));
            ComandoAbrirNavegador = FabricaDeComandos.Criar(() => { AbrirNavegador(); return Task.CompletedTask; });
        }

        public ICommand ComandoAbrirNavegador { get; }

        public bool ContaPagar
        {
            get => _configuracao?.BoolContaPagar ?? false;
            set
            {
                if (_configuracao != null) { _configuracao.BoolContaPagar = value; NotificarPropriedadeAlterada(); }
            }
        }

        public bool ContaReceber
        {
            get => _configuracao?.BoolContaReceber ?? false;
            set
            {
                if (_configuracao != null) { _configuracao.BoolContaReceber = value; NotificarPropriedadeAlterada(); }
            }
        }

        public bool DesdobramentoCusto
        {
            get => _configuracao?.BoolDesdobramentoCusto ?? false;
            set
            {
                if (_configuracao != null) { _configuracao.BoolDesdobramentoCusto = value; NotificarPropriedadeAlterada(); }
            }
        }

        public bool IsCarregandoConfiguracao
        {
            get => _isCarregandoConfiguracao;
            set { _isCarregandoConfiguracao = value; NotificarPropriedadeAlterada(); }
        }

        public bool LancamentoContabil
        {
            get => _configuracao?.BoolLancamentoContabil ?? false;
            set
            {
                if (_configuracao != null) { _configuracao.BoolLancamentoContabil = value; NotificarPropriedadeAlterada(); }
            }
        }

        public bool NotaFiscalEntrada
        {
            get => _configuracao?.BoolNotaFiscalEntrada ?? false;
            set
            {
                if (_configuracao != null) { _configuracao.BoolNotaFiscalEntrada = value; NotificarPropriedadeAlterada(); }
            }
        }

        public bool NotaFiscalOutrasNotas
        {
            get => _configuracao?.BoolNotaFiscalOutrasNotas ?? false;
            set
            {
                if (_configuracao != null) { _configuracao.BoolNotaFiscalOutrasNotas = value; NotificarPropriedadeAlterada(); }
            }
        }

        public bool NotaFiscalVenda
        {
            get => _configuracao?.BoolNotaFiscalVenda ?? false;
            set
            {
                if (_configuracao != null) { _configuracao.BoolNotaFiscalVenda = value; NotificarPropriedadeAlterada(); }
            }
        }

        public string UrlDashboard
        {
            get => _configuracao?.DescricaoUrlDashboard ?? string.Empty;
            set
            {
                if (_configuracao != null) { _configuracao.DescricaoUrlDashboard = value; NotificarPropriedadeAlterada(); }
            }
        }

        public void AbrirNavegador()
        {
            if (!string.IsNullOrWhiteSpace(_configuracao?.DescricaoUrlDashboard))
            {
                try
                {
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = _configuracao.DescricaoUrlDashboard,
                        UseShellExecute = true
                    });
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"Erro ao abrir o navegador: {ex.Message}", "Erro", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        public void AtualizarLinkDashboard(string linkDashboard)
        {
            if (_configuracao == null || string.IsNullOrWhiteSpace(linkDashboard)) return;
            _configuracao.DescricaoUrlDashboard = linkDashboard;
            _configuracao.DataAtualizacao = DateTime.Now;
        }

        public void AtualizarUrlsIntegracao(RespostaConta dadosIntegracao)
        {
            if (_configuracao == null) return;
            if (!dadosIntegracao.Sucesso) return;
            _configuracao.DescricaoUrlContaPagar = dadosIntegracao.Resultado.UrlWebhookContasAPagar;
            _configuracao.DescricaoUrlContaReceber = dadosIntegracao.Resultado.UrlWebhookContasAReceber;
            _configuracao.DescricaoUrlDesdobramentoCusto = dadosIntegracao.Resultado.UrlWebhookDesdobramentoCustos;
            _configuracao.DescricaoUrlNotaFiscalEntrada = dadosIntegracao.Resultado.UrlWebhookNotasEntrada;
            _configuracao.DescricaoUrlNotaFiscalOutrasNotas = dadosIntegracao.Resultado.UrlWebhookNotasOutras;
            _configuracao.DescricaoUrlNotaFiscalVenda = dadosIntegracao.Resultado.UrlWebhookNotasVendas;
            _configuracao.DataAtualizacao = DateTime.Now;
        }

        public ConfiguracaoHubcount BuscarConfiguracao() => _configuracao;

        public async Task CarregarConfiguracaoAsync()
        {
            IsCarregandoConfiguracao = true;
            try
            {
                _configuracao = await _servicoConfiguracao.CarregarConfiguracaoAsync();
                NotificarAlteracaoPropriedades();
            }
            finally { IsCarregandoConfiguracao = false; }
        }

        public async Task SalvarAsync()
        {
            if (_configuracao == null) return;
            await _servicoConfiguracao.SalvarConfiguracaoAsync(_configuracao);
            NotificarAlteracaoPropriedades();
        }

        private void NotificarAlteracaoPropriedades()
        {
            foreach (var prop in _cachePropriedades)
                NotificarPropriedadeAlterada(prop.Name);
        }
    }
}
