using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using valmeTra.src.valmeTra.Aplicacao.Comandos;
using valmeTra.src.valmeTra.Core.Domain.Enums;

namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns
{
    public class StatusIntegracao : INotifyPropertyChanged, IDisposable
    {
        private CancellationTokenSource _cancellationTokenSource;

        private bool _disposed;

        private ObservableCollection<string> _erros;

        private EStatusIntegracao _estado;

        private string _nomeConfiguracaoIntegracao;

        private int _quantidadeRegistrosProcessados;

        private int _totalRegistrosAProcessar;

        public StatusIntegracao(string nomeConfiguracaoIntegracao)
        {
            _nomeConfiguracaoIntegracao = nomeConfiguracaoIntegracao ?? throw new ArgumentNullException(nameof(nomeConfiguracaoIntegracao));
            _estado = EStatusIntegracao.Carregando;
            _erros = new ObservableCollection<string>();
            _cancellationTokenSource = new CancellationTokenSource();
            ComandoCancelar = FabricaDeComandos.Criar(() => { Cancelar(); return Task.CompletedTask; });
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand ComandoCancelar { get; }

        public CancellationToken Token => _cancellationTokenSource.Token;

        public ObservableCollection<string> Erros
        {
            get => _erros;
            set => AtribuirCampo(ref _erros, value);
        }

        public EStatusIntegracao Estado
        {
            get => _estado;
            set => AtribuirCampo(ref _estado, value);
        }

        public string NomeConfiguracaoIntegracao
        {
            get => _nomeConfiguracaoIntegracao;
            set => AtribuirCampo(ref _nomeConfiguracaoIntegracao, value);
        }

        public int QuantidadeRegistrosProcessados
        {
            get => _quantidadeRegistrosProcessados;
            set => AtribuirCampo(ref _quantidadeRegistrosProcessados, value);
        }

        public int TotalRegistrosAProcessar
        {
            get => _totalRegistrosAProcessar;
            set => AtribuirCampo(ref _totalRegistrosAProcessar, value);
        }

        public StatusIntegracao Cancelar()
        {
            if (_estado == EStatusIntegracao.Carregando && !_cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource.Cancel();
                Estado = EStatusIntegracao.Cancelado;
                Erros.Clear();
                Erros.Add("Integração cancelada pelo usuário.");
            }

            return this;
        }

        public StatusIntegracao Concluir()
        {
            Estado = EStatusIntegracao.Concluido;
            Erros.Clear();
            return this;
        }

        public StatusIntegracao DefinirTotalRegistrosAProcessar(int valor)
        {
            TotalRegistrosAProcessar = valor;
            return this;
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _disposed = true;
            }
        }

        public StatusIntegracao Falha(IEnumerable<string> erros)
        {
            Estado = EStatusIntegracao.Erro;
            Erros.Clear();

            foreach (var erro in erros ?? new List<string> { "Erro desconhecido na integração." })
                Erros.Add(erro);

            return this;
        }

        public StatusIntegracao Falha(string erro)
        {
            Estado = EStatusIntegracao.Erro;
            Erros.Clear();
            Erros.Add(erro ?? "Erro desconhecido na integração.");
            return this;
        }

        public StatusIntegracao IncrementarQuantidadeRegistrosProcessados(int valor = 1)
        {
            // Pages run in parallel, so the count is added atomically.
            Interlocked.Add(ref _quantidadeRegistrosProcessados, valor);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(QuantidadeRegistrosProcessados)));
            return this;
        }

        private void AtribuirCampo<T>(ref T campo, T valor, [CallerMemberName] string nomePropriedade = null)
        {
            if (EqualityComparer<T>.Default.Equals(campo, valor)) return;
            campo = valor;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nomePropriedade));
        }
    }
}
