/*
 * Creates or updates the company's account on the integration platform. The constructor requires
 * every dependency. ProcessarIntegracaoCliente reads company and branch data through the query
 * service, builds the account DTO with the decrypted company document and the connection token,
 * then hands it to the integrator. Dispose releases the integrator held by the instance.
 */
using IntegradorHubCount.Contratos;
using IntegradorHubCount.Contratos.TratamentoResultados;
using IntegradorHubCount.Dto.ConstrutoresPadrao;
using IntegradorHubCount.Entidades.Padrao;
using Mivorio.Empresarial.Bibliotecas.Interfaces;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using System;
using System.Threading.Tasks;

namespace valmeTra.src.valmeTra.Core.Servicos
{
    public class ServicoIntegracaoConta : IServicoIntegracaoConta, IDisposable
    {
        private readonly ICriptografiaServico _criptografiaServico;
        private readonly IDadosConexao _dadosConexao;
        private readonly IIntegradorHubCountLoad _integrador;
        private readonly IServicoQueryIntegracao _servicoQueryIntegracao;
        private bool _disposed;

        public ServicoIntegracaoConta(IIntegradorHubCountLoad integrador, IDadosConexao dadosConexao, ICriptografiaServico criptografiaServico, IServicoQueryIntegracao servicoQueryIntegracao)
        {
            // Null dependencies throw ArgumentNullException here, so a missing registration fails
            // when the service is built rather than on its first call.
            _integrador = integrador ?? throw new ArgumentNullException(nameof(integrador));
            _dadosConexao = dadosConexao ?? throw new ArgumentNullException(nameof(dadosConexao));
            _criptografiaServico = criptografiaServico ?? throw new ArgumentNullException(nameof(criptografiaServico));
            _servicoQueryIntegracao = servicoQueryIntegracao ?? throw new ArgumentNullException(nameof(servicoQueryIntegracao));
        }

        public void Dispose()
        {
            // Repeated Dispose calls return at once, so the integrator is disposed at most once.
            if (_disposed)
            {
                return;
            }

            _integrador?.Dispose();

            GC.SuppressFinalize(this);

            _disposed = true;
        }

        /// <summary>
        /// Creates or updates the company's account on the platform and returns the result
        /// unchanged, so failures come back to the caller instead of being thrown.
        /// </summary>
        public async Task<IResultado<RespostaConta>> ProcessarIntegracaoCliente()
        {
            // The branch supplies the tenant document and state code through its Entidades
            // navigation, while the company supplies the name and the stored document.
            var (empresa, filialEmpresa) = await _servicoQueryIntegracao.BuscarDadosDeCpfCnpjEmpresaEFilial();

            // Only the company document is decrypted; the branch document is used unformatted, as
            // stored.
            var dtoConta = new ConstrutorDtoConta()
               .DefinirCpfCnpjLocatario(filialEmpresa.Entidades.NumeroCPFCNPJSemFormatacao)
               .DefinirSiglaEstado(filialEmpresa.Entidades.Cidades.Estados.Uf)
               .DefinirNomeEmpresa(empresa.Nome)
               .DefinirCnpjEmpresa(_criptografiaServico.Decifra(empresa.CnpjCpf))
               .DefinirToken(_dadosConexao.TokenvalmeTra)
               .Construir();

            return await _integrador.CriarAtualizarContaHubCount(dtoConta);
        }
    }
}
