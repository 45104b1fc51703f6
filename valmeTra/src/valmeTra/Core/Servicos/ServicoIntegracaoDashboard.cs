/*
 * Sends dashboard data and requests a dashboard link through the injected integrator, building
 * both requests from the same company and branch lookup. Each call queries the company and branch
 * and decrypts the company's stored CNPJ/CPF. It adds the branch entity's unformatted CPF/CNPJ and
 * the connection token, then hands the built DTO to the integrator. Dispose releases only the
 * integrator.
 */
using IntegradorHubCount.Contratos;
using IntegradorHubCount.Dto.ConstrutoresPadrao;
using IntegradorHubCount.Utilitarios.Enums;
using Mivorio.Empresarial.Bibliotecas.Interfaces;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using System;
using System.Threading.Tasks;

namespace valmeTra.src.valmeTra.Core.Servicos
{
    public class ServicoIntegracaoDashboard : IServicoIntegracaoDashboard, IDisposable
    {
        private readonly ICriptografiaServico _criptografiaServico;
        private readonly IDadosConexao _dadosConexao;
        private readonly IIntegradorHubCountLoad _integrador;
        private readonly IServicoQueryIntegracao _servicoQueryIntegracao;
        private bool _disposed;

        public ServicoIntegracaoDashboard(IIntegradorHubCountLoad integrador, IDadosConexao dadosConexao, ICriptografiaServico criptografiaServico, IServicoQueryIntegracao servicoQueryIntegracao)
        {
            _integrador = integrador ?? throw new ArgumentNullException(nameof(integrador));
            _dadosConexao = dadosConexao ?? throw new ArgumentNullException(nameof(dadosConexao));
            _criptografiaServico = criptografiaServico ?? throw new ArgumentNullException(nameof(criptografiaServico));
            _servicoQueryIntegracao = servicoQueryIntegracao ?? throw new ArgumentNullException(nameof(servicoQueryIntegracao));
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _integrador?.Dispose();

            // SuppressFinalize runs on the first Dispose only, before the flag is set.
            GC.SuppressFinalize(this);

            _disposed = true;
        }

        public async Task<bool> ProcessarAtualizacaoDashboard()
        {
            // The branch's unformatted number is sent as the tenant document, and the decrypted
            // company document identifies the company.
            var (empresa, filialEmpresa) = await _servicoQueryIntegracao.BuscarDadosDeCpfCnpjEmpresaEFilial();

            var dtoDashboard = new ConstrutorDtoDashboard()
              .DefinirCpfCnpjLocatario(filialEmpresa.Entidades.NumeroCPFCNPJSemFormatacao)
              .DefinirCnpjEmpresa(_criptografiaServico.Decifra(empresa.CnpjCpf))
              .DefinirToken(_dadosConexao.TokenvalmeTra)
              .Construir();

            var resultado = await _integrador.ProcessarDadosDashboardHubCount(dtoDashboard);

            return resultado.Sucesso;
        }

        public async Task<string> GerarLinkDashboard()
        {
            var (empresa, filialEmpresa) = await _servicoQueryIntegracao.BuscarDadosDeCpfCnpjEmpresaEFilial();

            // In this link request the same branch number is sent as the accounting office CNPJ,
            // and the link type is fixed to HubCountBI.
            var dtoDashboard = new ConstrutorDtoEmbbeding()
              .DefinirCnpjEmpresa(_criptografiaServico.Decifra(empresa.CnpjCpf))
              .DefinirCnpjEscritorioContabil(filialEmpresa.Entidades.NumeroCPFCNPJSemFormatacao)
              .DefinirToken(_dadosConexao.TokenvalmeTra)
              .DefinirTipoLink(ETipoLink.HubCountBI)
              .Construir();

            var resultado = await _integrador.GerarLinkMagico(dtoDashboard);

            // Returns null both when the call fails and when it succeeds with no result value, so
            // callers must handle null.
            return resultado.Sucesso ? resultado.Valor.Resultado?.ToString() : null;
        }
    }
}
