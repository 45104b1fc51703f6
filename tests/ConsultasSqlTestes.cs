using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns;
using valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos;
using valmeTra.src.valmeTra.Infraestrutura.Repositorio;
using Xunit;

namespace Mivorio.Testes
{
    /// <summary>
    /// The T-SQL that ServicoQueryIntegracao builds, paged as ServicoIntegracoesBase pages it.
    /// </summary>
    public class ConsultasSqlTestes
    {
        private static readonly ServicoQueryIntegracao Consultas = new ServicoQueryIntegracao(
            new DadosConexao { CodigoEmpresa = 1, DataInicialLogin = new DateTime(2026, 1, 1), DataFinalLogin = new DateTime(2026, 12, 31) }, null);

        private static SelectStatement Analisar(string sql)
        {
            var script = (TSqlScript)new TSql160Parser(true).Parse(new StringReader(sql), out var erros);
            Assert.Empty(erros.Select(x => $"{x.Line}: {x.Message}"));
            return (SelectStatement)Assert.Single(Assert.Single(script.Batches).Statements);
        }

        [Theory]
        [InlineData("ContaPagar", typeof(ContaPagarDto))]
        [InlineData("ContaReceber", typeof(ContaReceberDto))]
        [InlineData("DesdobramentoCusto", typeof(DesdobramentoCustoDto))]
        [InlineData("LancamentoContabil", typeof(LancamentoContabilDto))]
        [InlineData("NotaFiscalEntrada", typeof(NotaFiscalEntradaDto))]
        [InlineData("NotaFiscalOutras", typeof(NotaFiscalOutrasDto))]
        [InlineData("NotaFiscalSaida", typeof(NotaFiscalSaidaDto))]
        public void Consultas_AnalisamECadaColunaTemSuaPropriedadeNoDto(string integracao, Type dto)
        {
            string Consulta(string nome) => (string)typeof(ServicoQueryIntegracao).GetMethod(nome).Invoke(Consultas, null);

            Analisar(Consulta("RetornarQueryContagem" + integracao));
            var exportacao = Analisar($"{Consulta("RetornarQuery" + integracao)} OFFSET 5000 ROWS FETCH NEXT 5000 ROWS ONLY");

            var colunas = ((QuerySpecification)exportacao.QueryExpression).SelectElements.OfType<SelectScalarExpression>()
                .Select(x => x.ColumnName?.Value ?? ((ColumnReferenceExpression)x.Expression).MultiPartIdentifier.Identifiers.Last().Value);
            Assert.All(colunas, coluna => Assert.NotNull(dto.GetProperty(coluna)));
        }

        [Fact]
        public void ConsultaOutrasNotas_AlmoxarifadosDeOrigemEDestinoBuscamColunasDistintas()
        {
            var consulta = Consultas.RetornarQueryNotaFiscalOutras();
            string Coluna(string nome) => Regex.Match(consulta, @"CD_ALMOXARIFADO = (\S+)\s+FOR JSON PATH, WITHOUT_ARRAY_WRAPPER\s+\) AS " + nome + ",").Groups[1].Value;

            Assert.Equal("ITEM.CD_ALMOFARIDAO_DESTINO", Coluna("DadosAlmoxarifadoDestino"));
            Assert.NotEqual(Coluna("DadosAlmoxarifadoDestino"), Coluna("DadosAlmoxarifado"));
        }
    }
}
