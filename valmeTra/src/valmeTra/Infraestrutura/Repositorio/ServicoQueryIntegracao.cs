/*
 * Builds the SQL Server statements for an integration export, and loads the current company and
 * branch through database contexts resolved from Autofac. Each public Retornar method starts a
 * SELECT on one header table aliased CABECALHO and adds that table's own columns. It then splices
 * in text from private helpers, most of them parenthesized correlated subqueries that turn related
 * rows into JSON with FOR JSON PATH. Helpers nest inside one another, so a fragment can refer to
 * CABECALHO, ITEM, SERVICO, PARCELA or PAGAMENTO, aliases that exist only in the query that
 * encloses it. Each count method repeats the FROM and WHERE of one export, and every WHERE takes
 * the date range and company code from the connection data at the moment of the call.
 */
using Autofac;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;
using Mivorio.Empresarial.BD;
using Mivorio.Empresarial.BD.Tabelas;
using System;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace valmeTra.src.valmeTra.Infraestrutura.Repositorio
{
    /// <summary>
    /// Each public method returns a finished statement. The private helpers return fragments that
    /// are spliced into a SELECT list. Most fragments end with a comma, so the last fragment before
    /// FROM must be one that does not.
    /// </summary>
    public class ServicoQueryIntegracao : IServicoQueryIntegracao
    {
        /// <summary>
        /// Supplies the company code, the branch code and the login date range. Its properties are
        /// read each time a statement is built, so a changed value appears in the next string
        /// returned but never in strings already handed out.
        /// </summary>
        private readonly IDadosConexao _dadosConexao;
        /// <summary>
        /// Autofac scope that only BuscarDadosDeCpfCnpjEmpresaEFilial uses. That method opens a
        /// child scope from it on every call, so whatever it resolves belongs to that short-lived
        /// child and not to this longer-lived scope.
        /// </summary>
        private readonly ILifetimeScope _repositorio;

        /// <summary>
        /// Both dependencies are stored as given, with no checks. A null argument is only noticed
        /// later, when a method first dereferences the field.
        /// </summary>
        public ServicoQueryIntegracao(IDadosConexao dadosConexao, ILifetimeScope repositorio)
        {
            _dadosConexao = dadosConexao;
            _repositorio = repositorio;
        }

        /// <summary>
        /// Loads the company and the branch of the current connection at the same time. Either
        /// value is whatever BuscarUmRegistroAsync returns when no row matches.
        /// </summary>
        public async Task<(Empresa, Filial)> BuscarDadosDeCpfCnpjEmpresaEFilial()
        {
            // The scope is disposed when the method returns, which also disposes both contexts. It
            // is only disposed after both awaited queries have finished.
            using var escopoEmpresa = _repositorio.BeginLifetimeScope();

            // The context is resolved twice so the two lookups can run at the same time. This
            // relies on the container handing out a separate instance for each Resolve call within
            // a scope.
            var bancoContextoEmpresa = escopoEmpresa.Resolve<IBancoContexto>();
            var bancoContextoFilial = escopoEmpresa.Resolve<IBancoContexto>();

            // The lambda captures the field rather than a copy of CodigoEmpresa, so the code is
            // read when the lambda is evaluated, not at this line. Neither task is awaited on its
            // own. The single WhenAll below is the one point that waits for both.
            Task<Empresa> empresaTask = bancoContextoEmpresa.BuscarUmRegistroAsync<Empresa>(x => x.Codigo == _dadosConexao.CodigoEmpresa);
            // The branch is loaded with its entity and the entity's city and state. Callers can
            // then read the branch location without another round trip.
            Task<Filial> filialTask = bancoContextoFilial.BuscarUmRegistroAsync<Filial>(x => x.Codigo == _dadosConexao.CodigoFilial, CancellationToken.None,
                x => x.Entidades, x => x.Entidades.Cidades.Estados);

            // WhenAll rethrows if either lookup fails. By the time the .Result reads below run,
            // both tasks have completed, so they do not block.
            await Task.WhenAll(empresaTask, filialTask);

            var empresa = empresaTask.Result;
            var filial = filialTask.Result;

            // The company is first and the branch second, in the order of the declared (Empresa,
            // Filial) return type. A lookup that matched nothing passes its result through
            // unchanged in its slot.
            return (empresa, filial);
        }

        /// <summary>
        /// Counts payables in the same range and company as RetornarQueryContaPagar. CAST to DATE
        /// makes both ends whole days, so 2024-01-01 to 2024-01-31 includes entries stamped
        /// 2024-01-31 23:59.
        /// </summary>
        public string RetornarQueryContagemContaPagar()
        {
            // COUNT(CD_LANCAMENTO) counts the non-NULL values of that column, so two rows sharing
            // one code count as two. For example, with DataInicialLogin 2024-03-01, DataFinalLogin
            // 2024-03-31 and company 7, the last line reads BETWEEN '2024-03-01' AND '2024-03-31'
            // AND CABECALHO.CD_EMPRESA = 7.
            var queryContagemContaPagar = new StringBuilder()
                .AppendLine("SELECT COUNT(CD_LANCAMENTO)")
                .AppendLine("FROM TBL_FINANCEIRO_TITULOS_APAGAR AS CABECALHO")
                .AppendLine($"WHERE CAST(CABECALHO.DT_LANCAMENTO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}' AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}")
                .ToString();
            // Every value is already written into the text, so the caller runs the string as a
            // complete statement. The final AppendLine leaves a trailing line break, which SQL
            // treats as whitespace.
            return queryContagemContaPagar;
        }

        /// <summary>
        /// Counts receivables with the same filter as RetornarQueryContaReceber.
        /// </summary>
        public string RetornarQueryContagemContaReceber()
        {
            // Only the table name differs from the payables count. The alias CABECALHO is kept so
            // the WHERE text is word for word the same as in RetornarQueryContaReceber. If either
            // copy changes, the count no longer equals the number of rows the export returns.
            var queryContagemContaReceber = new StringBuilder()
                .AppendLine("SELECT COUNT(CD_LANCAMENTO)")
                .AppendLine("FROM TBL_FINANCEIRO_TITULOS_ARECEBER AS CABECALHO")
                .AppendLine($"WHERE CAST(CABECALHO.DT_LANCAMENTO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}' AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}")
                .ToString();
            return queryContagemContaReceber;
        }

        /// <summary>
        /// Counts cost allocations with the same filter as RetornarQueryDesdobramentoCusto.
        /// </summary>
        public string RetornarQueryContagemDesdobramentoCusto()
        {
            // The export selects straight from this table with no joins, so each allocation row
            // that passes the filter is one result row there and one unit here. Several lines that
            // share one CD_LANCAMENTO are each counted, because nothing here uses DISTINCT.
            var queryContagemDesdobramentoCusto = new StringBuilder()
                .AppendLine("SELECT COUNT(CD_LANCAMENTO)")
                .AppendLine("FROM TBL_CUSTOS_DESDOBRADOS AS CABECALHO")
                .AppendLine($"WHERE CAST(CABECALHO.DT_LANCAMENTO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}' AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}")
                .ToString();
            return queryContagemDesdobramentoCusto;
        }

        /// <summary>
        /// Counts ledger entries with the same filter as RetornarQueryLancamentoContabil.
        /// </summary>
        public string RetornarQueryContagemLancamentoContabil()
        {
            // Ledger rows are counted under the same date and company test as the ledger export.
            // That export also has no joins in its FROM, so both return the same number of rows.
            var queryContagemLancamentoContabil = new StringBuilder()
                .AppendLine("SELECT COUNT(CD_LANCAMENTO)")
                .AppendLine("FROM TBL_CONTABIL_LANCAMENTOS_CTB AS CABECALHO")
                .AppendLine($"WHERE CAST(CABECALHO.DT_LANCAMENTO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}' AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}")
                .ToString();
            return queryContagemLancamentoContabil;
        }

        /// <summary>
        /// Incoming invoices are filtered by issue date rather than posting date, and only status 2
        /// counts. This must match RetornarQueryNotaFiscalEntrada.
        /// </summary>
        public string RetornarQueryContagemNotaFiscalEntrada()
        {
            // The WHERE is split over three AppendLine calls. The line breaks are only whitespace
            // to SQL, so the three conditions are joined by AND exactly as if written on one line.
            // An invoice issued 2024-03-31 with DT_ENTRADA 2024-04-02 is counted for March,
            // because only DT_EMISSAO is tested.
            var queryContagemNotaFiscalEntrada = new StringBuilder()
                .AppendLine("SELECT COUNT(CD_ENTRADA)")
                .AppendLine("FROM TBL_COMPRAS_NOTAFISCAL_ENTRADA AS CABECALHO")
                .AppendLine($"WHERE CAST(CABECALHO.DT_EMISSAO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}'")
                .AppendLine($"AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}")
                .AppendLine($"AND CABECALHO.CD_STATUS = 2")
                .ToString();
            return queryContagemNotaFiscalEntrada;
        }

        /// <summary>
        /// Filtered by issue date and status 2, like RetornarQueryNotaFiscalOutras.
        /// </summary>
        public string RetornarQueryContagemNotaFiscalOutras()
        {
            // Status is compared with the literal 2, not with a value from the connection data.
            // CD_NOTA is the column counted, which is also the key the export sorts by and the one
            // its items and payments correlate on.
            var queryContagemNotaFiscalOutras = new StringBuilder()
                .AppendLine("SELECT COUNT(CD_NOTA)")
                .AppendLine("FROM TBL_NOTAS_EMITIDAS AS CABECALHO")
                .AppendLine($"WHERE CAST(CABECALHO.DT_EMISSAO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}'")
                .AppendLine($"AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}")
                .AppendLine($"AND CABECALHO.CD_STATUS = 2")
                .ToString();
            return queryContagemNotaFiscalOutras;
        }

        /// <summary>
        /// Filtered by issue date and status 2, like RetornarQueryNotaFiscalSaida.
        /// </summary>
        public string RetornarQueryContagemNotaFiscalSaida()
        {
            // CD_LANCAMENTO is counted here. It is also the column the outgoing invoice export
            // sorts by and the key its items, services and payments correlate on.
            var queryContagemNotaFiscalSaida = new StringBuilder()
                .AppendLine("SELECT COUNT(CD_LANCAMENTO)")
                .AppendLine("FROM TBL_NOTAS_FATURAMENTO AS CABECALHO")
                .AppendLine($"WHERE CAST(CABECALHO.DT_EMISSAO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}'")
                .AppendLine($"AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}")
                .AppendLine($"AND CABECALHO.CD_STATUS = 2")
                .ToString();
            return queryContagemNotaFiscalSaida;
        }

        /// <summary>
        /// Exports one row per payable, with related records nested as JSON columns and the
        /// installments as a JSON array. Rows are ordered by entry code so the output order is
        /// stable between runs.
        /// </summary>
        public string RetornarQueryContaPagar()
        {
            // The column order of the result set follows the order of these AppendLine calls.
            // Moving a fragment moves its column, and the comma rule decides which fragment may be
            // last.
            var queryContaPagar = new StringBuilder();
            queryContaPagar.AppendLine("SELECT");
            // Each alias is the name under which the column appears in the result set. Renaming an
            // alias renames the exported field.
            queryContaPagar.AppendLine("CABECALHO.CD_LANCAMENTO AS CodigoLancamento,");
            queryContaPagar.AppendLine("CABECALHO.DT_LANCAMENTO AS DataLancamento,");
            queryContaPagar.AppendLine("CABECALHO.DT_EMISSAO AS DataEmissao,");
            queryContaPagar.AppendLine("CABECALHO.NR_DOCUMENTO AS NumeroDocumento,");
            queryContaPagar.AppendLine("CABECALHO.NR_CHAVE_NFE AS NumeroChaveNfe,");
            queryContaPagar.AppendLine("CABECALHO.DS_REFERENTE AS NomeReferente,");
            queryContaPagar.AppendLine("CABECALHO.DS_ESPECIE AS NomeEspecie,");
            queryContaPagar.AppendLine("CABECALHO.DS_OBS AS Observacao,");
            // VL_TITULO, VL_TITULO_MOEDA and VL_COTACAO are passed through as stored. No
            // conversion between the local value, the currency value and the rate happens in this
            // query.
            queryContaPagar.AppendLine("CABECALHO.VL_TITULO AS ValorTitulo,");
            queryContaPagar.AppendLine("CABECALHO.VL_TITULO_MOEDA AS ValorTituloMoeda,");
            queryContaPagar.AppendLine("CABECALHO.VL_COTACAO AS ValorCotacao,");
            // Every fragment from here on correlates on the alias CABECALHO, so the FROM below
            // must keep that alias.
            queryContaPagar.AppendLine(RetornarQueryFilial("DadosFilial", "CABECALHO.CD_FILIAL") ?? "");
            queryContaPagar.AppendLine(RetornarQueryUsuario("DadosUsuario", "CABECALHO.CD_USUARIO") ?? "");
            queryContaPagar.AppendLine(RetornarQueryCarteira("DadosCarteira", "CABECALHO.CD_CARTEIRA") ?? "");
            queryContaPagar.AppendLine(RetornarQueryFormaPagamento("DadosFormaPagamento", "CABECALHO.CD_FORMA_PAGAMENTO") ?? "");
            // For a header whose CD_MOEDA is NULL, the equality inside the helper is never true,
            // no row matches, and DadosMoeda is NULL for that payable.
            queryContaPagar.AppendLine(RetornarQueryMoeda("DadosMoeda", "CABECALHO.CD_MOEDA") ?? "");
            // The management account helper filters by the connection's company, and the WHERE
            // below keeps only headers of that same company. For every row this query returns, the
            // two filters therefore name one company.
            queryContaPagar.AppendLine(RetornarContaGerencial("DadosContaGerencial", "CABECALHO.CD_CONTA_GERENCIAL") ?? "");
            queryContaPagar.AppendLine(RetornarQueryTabelaContabil("DadosTabelaContabil", "CABECALHO.CD_TABELA_CONTABIL") ?? "");
            // DadosFornecedor uses the shared entity helper. It carries CpfCnpj, InscricaoEstadual
            // and the city and state fields as well as code and name.
            queryContaPagar.AppendLine(RetornarQueryEntidade("DadosFornecedor", "CABECALHO.CD_FORNECEDOR") ?? "");
            // The same account helper is used for credit and debit. Only the column alias and the
            // lookup column differ.
            queryContaPagar.AppendLine(RetornarQueryContaContabil("DadosContaCredito", "CABECALHO.CD_CONTA_CREDITO") ?? "");
            // Both account lookups compare with CABECALHO.CD_EMPRESA inside the helper. Because of
            // the WHERE below, that always equals the connection's company in this export.
            queryContaPagar.AppendLine(RetornarQueryContaContabil("DadosContaDebito", "CABECALHO.CD_CONTA_DEBITO") ?? "");
            queryContaPagar.AppendLine(RetornarQueryContaContabilHistorico("DadosHistorico", "CABECALHO.CD_HISTORICO") ?? "");
            queryContaPagar.AppendLine(RetornarQueryFinanceiroPortador("DadosPortador", "CABECALHO.CD_PORTADOR") ?? "");
            // The installments fragment has no trailing comma, so it must stay the last item
            // before FROM.
            queryContaPagar.AppendLine(RetornarQueryParcelasContaAPagar() ?? "");
            // One row comes back for each payable header that passes the WHERE. Related data
            // cannot multiply rows, because every relation is a scalar subquery in the SELECT list
            // and none is a join in this FROM.
            queryContaPagar.AppendLine("FROM TBL_FINANCEIRO_TITULOS_APAGAR AS CABECALHO");
            // The dates are formatted as yyyy-MM-dd literals, which SQL Server reads the same way
            // whatever the session language.
            queryContaPagar.AppendLine($"WHERE CAST(CABECALHO.DT_LANCAMENTO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}' AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}");
            // The ORDER BY sorts only the outer rows. The order of objects inside each
            // DadosParcelas array is not set by it, since the installment subquery has no ORDER BY
            // of its own.
            queryContaPagar.AppendLine("ORDER BY CABECALHO.CD_LANCAMENTO");

            return queryContaPagar.ToString();
        }

        /// <summary>
        /// Exports one row per receivable. The shape matches the payables export, plus seller,
        /// guarantor and contract columns.
        /// </summary>
        public string RetornarQueryContaReceber()
        {
            // The assembly is the same as in RetornarQueryContaPagar, but the fragments come in a
            // different order. Columns that share a name across the two exports therefore sit in
            // different positions.
            var queryContaReceber = new StringBuilder();
            queryContaReceber.AppendLine("SELECT");
            queryContaReceber.AppendLine("CABECALHO.CD_LANCAMENTO AS CodigoLancamento,");
            queryContaReceber.AppendLine("CABECALHO.DS_ESPECIE AS NomeEspecie,");
            queryContaReceber.AppendLine("CABECALHO.DS_REFERENTE AS NomeReferente,");
            queryContaReceber.AppendLine("CABECALHO.DS_OBS AS Observacao,");
            queryContaReceber.AppendLine("CABECALHO.NR_DOCUMENTO AS NumeroDocumento,");
            queryContaReceber.AppendLine("CABECALHO.NR_CHAVE_NFE AS NumeroChaveNfe,");
            // NR_CONTRATO here and DT_COMPETENCIA below are selected only in this one of the two
            // title exports. The payables query selects neither.
            queryContaReceber.AppendLine("CABECALHO.NR_CONTRATO AS NumeroContrato,");
            queryContaReceber.AppendLine("CABECALHO.DT_LANCAMENTO AS DataLancamento,");
            queryContaReceber.AppendLine("CABECALHO.DT_EMISSAO AS DataEmissao,");
            queryContaReceber.AppendLine("CABECALHO.DT_COMPETENCIA AS DataCompetencia,");
            queryContaReceber.AppendLine("CABECALHO.VL_TITULO_MOEDA AS ValorTituloMoeda,");
            queryContaReceber.AppendLine("CABECALHO.VL_COTACAO AS ValorCotacao,");
            queryContaReceber.AppendLine("CABECALHO.VL_TITULO AS ValorTitulo,");
            queryContaReceber.AppendLine(RetornarQueryUsuario("DadosUsuario", "CABECALHO.CD_USUARIO") ?? "");
            queryContaReceber.AppendLine(RetornarQueryFilial("DadosFilial", "CABECALHO.CD_FILIAL") ?? "");
            queryContaReceber.AppendLine(RetornarQueryCarteira("DadosCarteira", "CABECALHO.CD_CARTEIRA") ?? "");
            queryContaReceber.AppendLine(RetornarQueryFormaPagamento("DadosFormaPagamento", "CABECALHO.CD_FORMA_PAGAMENTO") ?? "");
            queryContaReceber.AppendLine(RetornarQueryFinanceiroPortador("DadosPortador", "CABECALHO.CD_PORTADOR") ?? "");
            queryContaReceber.AppendLine(RetornarQueryMoeda("DadosMoeda", "CABECALHO.CD_MOEDA") ?? "");
            queryContaReceber.AppendLine(RetornarContaGerencial("DadosContaGerencial", "CABECALHO.CD_CONTA_GERENCIAL") ?? "");
            // Debit comes before credit here, the reverse of the payables export. Only the column
            // position differs. Both sides use the same helper and the same company rule.
            queryContaReceber.AppendLine(RetornarQueryContaContabil("DadosContaDebito", "CABECALHO.CD_CONTA_DEBITO") ?? "");
            queryContaReceber.AppendLine(RetornarQueryContaContabil("DadosContaCredito", "CABECALHO.CD_CONTA_CREDITO") ?? "");
            queryContaReceber.AppendLine(RetornarQueryContaContabilHistorico("DadosHistorico", "CABECALHO.CD_HISTORICO") ?? "");
            queryContaReceber.AppendLine(RetornarQueryTabelaContabil("DadosTabelaContabil", "CABECALHO.CD_TABELA_CONTABIL") ?? "");
            // The customer, seller and guarantor all come from the entity table. Each one reads a
            // different header column.
            queryContaReceber.AppendLine(RetornarQueryEntidade("DadosCliente", "CABECALHO.CD_CLIENTE") ?? "");
            // Each of the three entity columns is its own subquery against the entity table. A
            // header with CD_VENDEDOR or CD_AVALISTA NULL gets NULL in that column, while
            // DadosCliente still resolves from CD_CLIENTE.
            queryContaReceber.AppendLine(RetornarQueryEntidade("DadosVendedor", "CABECALHO.CD_VENDEDOR") ?? "");
            queryContaReceber.AppendLine(RetornarQueryEntidade("DadosAvalista", "CABECALHO.CD_AVALISTA") ?? "");
            // This fragment has no trailing comma and must remain last before FROM.
            queryContaReceber.AppendLine(RetornarQueryParcelasContaAReceber() ?? "");
            queryContaReceber.AppendLine("FROM TBL_FINANCEIRO_TITULOS_ARECEBER AS CABECALHO");
            queryContaReceber.AppendLine($"WHERE CAST(CABECALHO.DT_LANCAMENTO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}' AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}");
            queryContaReceber.AppendLine("ORDER BY CABECALHO.CD_LANCAMENTO");

            return queryContaReceber.ToString();
        }

        /// <summary>
        /// Exports cost allocation lines. CD_ORIGEM is returned both as a raw code and as a label.
        /// </summary>
        public string RetornarQueryDesdobramentoCusto()
        {
            // No fragment in this export returns a JSON array. Every nested value is one object or
            // NULL, so each allocation line stays one flat row.
            var queryDesdobramentoCusto = new StringBuilder();
            queryDesdobramentoCusto.AppendLine("SELECT");
            queryDesdobramentoCusto.AppendLine("CABECALHO.CD_LANCAMENTO AS CodigoLancamento,");
            queryDesdobramentoCusto.AppendLine("CABECALHO.DT_EMISSAO AS DataEmissao,");
            queryDesdobramentoCusto.AppendLine("CABECALHO.VL_CUSTO AS ValorCusto,");
            queryDesdobramentoCusto.AppendLine("CABECALHO.CD_ITEM AS CodigoSequencia,");
            queryDesdobramentoCusto.AppendLine("CABECALHO.DT_LANCAMENTO AS DataLancamento,");
            queryDesdobramentoCusto.AppendLine("CABECALHO.DT_COMPETENCIA AS DataCompetencia,");
            queryDesdobramentoCusto.AppendLine("CABECALHO.DT_PAGAMENTO AS DataPagamento,");
            queryDesdobramentoCusto.AppendLine("CABECALHO.NR_PERCENTUAL AS Percentual,");
            queryDesdobramentoCusto.AppendLine("CABECALHO.DS_OBS AS Observacao,");
            // The raw code is kept next to the label that RetornarQueryOrigens adds at the end.
            // CD_ORIGEM 3 gives CodigoOrigem 3 and NomeOrigem 'Títulos a Pagar'. An unlisted 42
            // gives CodigoOrigem 42 and NomeOrigem 'Origem Desconhecida'.
            queryDesdobramentoCusto.AppendLine("CABECALHO.CD_ORIGEM AS CodigoOrigem,");
            queryDesdobramentoCusto.AppendLine(RetornarQueryFilial("DadosFilial", "CABECALHO.CD_FILIAL") ?? "");
            queryDesdobramentoCusto.AppendLine(RetornarQueryUsuario("DadosUsuario", "CABECALHO.CD_USUARIO") ?? "");
            queryDesdobramentoCusto.AppendLine(RetornarContaGerencial("DadosContaGerencial", "CABECALHO.CD_CONTA_GERENCIAL") ?? "");
            // The cost centre helper filters by the connection's company rather than by the row.
            // Under the WHERE below, that is the same company as every header returned.
            queryDesdobramentoCusto.AppendLine(RetornarQueryCentroCusto("DadosCentroCusto", "CABECALHO.CD_CENTRO_CUSTO") ?? "");
            // The vehicle and project lookups have no company condition. They match by code alone.
            queryDesdobramentoCusto.AppendLine(RetornarQueryVeiculo("DadosVeiculo", "CABECALHO.CD_VEICULO") ?? "");
            queryDesdobramentoCusto.AppendLine(RetornarQueryObra("DadosObra", "CABECALHO.CD_OBRA") ?? "");
            // The entity on an allocation is exported under the name DadosColaborador.
            queryDesdobramentoCusto.AppendLine(RetornarQueryEntidade("DadosColaborador", "CABECALHO.CD_ENTIDADE") ?? "");
            // The origin label ends without a comma, so it must be the final column.
            queryDesdobramentoCusto.AppendLine(RetornarQueryOrigens("NomeOrigem", "CABECALHO.CD_ORIGEM") ?? "");
            queryDesdobramentoCusto.AppendLine("FROM TBL_CUSTOS_DESDOBRADOS AS CABECALHO");
            queryDesdobramentoCusto.AppendLine($"WHERE CAST(CABECALHO.DT_LANCAMENTO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}' AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}");
            queryDesdobramentoCusto.AppendLine("ORDER BY CABECALHO.CD_LANCAMENTO");

            return queryDesdobramentoCusto.ToString();
        }

        /// <summary>
        /// Exports ledger entries with the debit and credit accounts resolved within the entry's
        /// own company.
        /// </summary>
        public string RetornarQueryLancamentoContabil()
        {
            // CodigoOrigem and the NomeOrigem label at the end are both read from
            // CABECALHO.CD_ORIGEM, so in every row they describe the same value.
            var queryLancamentoContabil = new StringBuilder();
            queryLancamentoContabil.AppendLine("SELECT");
            queryLancamentoContabil.AppendLine("CABECALHO.CD_LANCAMENTO AS CodigoLancamento,");
            queryLancamentoContabil.AppendLine("CABECALHO.CD_ORIGEM AS CodigoOrigem,");
            queryLancamentoContabil.AppendLine("CABECALHO.NR_DOCUMENTO AS NumeroDocumento,");
            queryLancamentoContabil.AppendLine("CABECALHO.DT_LANCAMENTO AS DataLancamento,");
            queryLancamentoContabil.AppendLine("CABECALHO.VL_LANCAMENTO AS ValorLancamento,");
            queryLancamentoContabil.AppendLine("CABECALHO.DS_COMPLEMENTO AS Complemento,");
            queryLancamentoContabil.AppendLine(RetornarQueryFilial("DadosFilial", "CABECALHO.CD_FILIAL") ?? "");
            queryLancamentoContabil.AppendLine(RetornarQueryUsuario("DadosUsuario", "CABECALHO.CD_USUARIO") ?? "");
            queryLancamentoContabil.AppendLine(RetornarQueryContaContabil("DadosContaDebito", "CABECALHO.CD_CONTA_DEBITO") ?? "");
            queryLancamentoContabil.AppendLine(RetornarQueryContaContabil("DadosContaCredito", "CABECALHO.CD_CONTA_CREDITO") ?? "");
            queryLancamentoContabil.AppendLine(RetornarQueryContaContabilHistorico("DadosHistorico", "CABECALHO.CD_HISTORICO") ?? "");
            queryLancamentoContabil.AppendLine(RetornarQueryEntidade("DadosEntidade", "CABECALHO.CD_ENTIDADE") ?? "");
            // The origin label closes the column list, because it has no trailing comma.
            queryLancamentoContabil.AppendLine(RetornarQueryOrigens("NomeOrigem", "CABECALHO.CD_ORIGEM") ?? "");
            queryLancamentoContabil.AppendLine("FROM TBL_CONTABIL_LANCAMENTOS_CTB AS CABECALHO");
            queryLancamentoContabil.AppendLine($"WHERE CAST(CABECALHO.DT_LANCAMENTO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}' AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}");
            queryLancamentoContabil.AppendLine("ORDER BY CABECALHO.CD_LANCAMENTO");

            return queryLancamentoContabil.ToString();
        }

        /// <summary>
        /// Exports incoming invoices with status 2 issued in the range, with their installments as
        /// a JSON array.
        /// </summary>
        public string RetornarQueryNotaFiscalEntrada()
        {
            // CD_ENTRADA is exported under the name CodigoLancamento, the same key name the
            // financial exports use. The ORDER BY still refers to the physical column CD_ENTRADA.
            var queryNotaFiscalEntrada = new StringBuilder();
            queryNotaFiscalEntrada.AppendLine("SELECT");
            queryNotaFiscalEntrada.AppendLine("CABECALHO.CD_ENTRADA AS CodigoLancamento,");
            queryNotaFiscalEntrada.AppendLine("CABECALHO.NR_DOCUMENTO AS NumeroDocumento,");
            queryNotaFiscalEntrada.AppendLine("CABECALHO.DS_ESPECIE AS NomeEspecie,");
            queryNotaFiscalEntrada.AppendLine("CABECALHO.DS_SERIE AS NomeSerie,");
            queryNotaFiscalEntrada.AppendLine("CABECALHO.DS_SUBSERIE AS NomeSubSerie,");
            // Three dates are exported, but only DT_EMISSAO decides whether an invoice falls in
            // the range. DT_ENTRADA and DT_RECEBIMENTO_NF are carried as data only.
            queryNotaFiscalEntrada.AppendLine("CABECALHO.DT_ENTRADA AS DataEntrada,");
            queryNotaFiscalEntrada.AppendLine("CABECALHO.DT_EMISSAO AS DataEmissao,");
            queryNotaFiscalEntrada.AppendLine("CABECALHO.DT_RECEBIMENTO_NF AS DataRecebimento,");
            queryNotaFiscalEntrada.AppendLine(RetornarQueryEntidade("DadosFornecedor", "CABECALHO.CD_FORNECEDOR") ?? "");
            queryNotaFiscalEntrada.AppendLine(RetornarQueryFormaPagamento("DadosFormaPagamento", "CABECALHO.CD_FORMA_PAGAMENTO") ?? "");
            queryNotaFiscalEntrada.AppendLine(RetornarQueryCarteira("DadosCarteira", "CABECALHO.CD_CARTEIRA") ?? "");
            queryNotaFiscalEntrada.AppendLine(RetornarQueryFilial("DadosFilial", "CABECALHO.CD_FILIAL") ?? "");
            queryNotaFiscalEntrada.AppendLine(RetornarQueryUsuario("DadosUsuario", "CABECALHO.CD_USUARIO") ?? "");
            // The status lookup reads CABECALHO.CD_STATUS, which the WHERE clause below fixes at
            // 2.
            queryNotaFiscalEntrada.AppendLine(RetornarQueryStatus() ?? "");
            // The sintegra fragment takes no arguments. It reads CABECALHO.CD_SINTEGRA directly,
            // so it only fits header tables that have that column.
            queryNotaFiscalEntrada.AppendLine(RetornarQuerySintegra() ?? "");
            // This is the freight destination supplier. It is looked up through the same entity
            // helper as the main supplier.
            queryNotaFiscalEntrada.AppendLine(RetornarQueryEntidade("DadosFornecedorDestino", "CABECALHO.CD_FORNECEDOR_DESTINO_FRETE") ?? "");
            // Origin and destination both go through the city helper, which returns code and name
            // and no state. The entity lookups differ, since they also carry the state.
            queryNotaFiscalEntrada.AppendLine(RetornarQueryCidadePrestacaoServico("DadosCidadeOrigem", "CABECALHO.CD_CIDADE_ORIGEM") ?? "");
            queryNotaFiscalEntrada.AppendLine(RetornarQueryCidadePrestacaoServico("DadosCidadeDestino", "CABECALHO.CD_CIDADE_DESTINO") ?? "");
            // The installments fragment has no trailing comma and must stay last.
            queryNotaFiscalEntrada.AppendLine(RetornarQueryParcelasNotaFiscalEntrada() ?? "");
            queryNotaFiscalEntrada.AppendLine("FROM TBL_COMPRAS_NOTAFISCAL_ENTRADA AS CABECALHO");
            // An invoice must match all three conditions: issue date in range, the connection's
            // company and status 2. An invoice in another status inside the range is left out of
            // this export and out of its count.
            queryNotaFiscalEntrada.AppendLine($"WHERE CAST(CABECALHO.DT_EMISSAO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}'");
            queryNotaFiscalEntrada.AppendLine($"AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}");
            queryNotaFiscalEntrada.AppendLine($"AND CABECALHO.CD_STATUS = 2");
            queryNotaFiscalEntrada.AppendLine("ORDER BY CABECALHO.CD_ENTRADA");

            return queryNotaFiscalEntrada.ToString();
        }

        /// <summary>
        /// Exports the other issued invoices. Flags and coded fields are turned into text labels in
        /// the query itself.
        /// </summary>
        public string RetornarQueryNotaFiscalOutras()
        {
            // CD_NOTA is the header key. The items and payment subqueries below correlate on
            // CABECALHO.CD_NOTA, so the alias CABECALHO must stay on TBL_NOTAS_EMITIDAS.
            var queryNotaFiscalOutras = new StringBuilder();
            queryNotaFiscalOutras.AppendLine("SELECT");
            queryNotaFiscalOutras.AppendLine("CABECALHO.CD_NOTA AS CodigoLancamento,");
            queryNotaFiscalOutras.AppendLine("CABECALHO.NR_DOCUMENTO AS NumeroDocumento,");
            queryNotaFiscalOutras.AppendLine("CABECALHO.DT_EMISSAO AS DataEmissao,");
            queryNotaFiscalOutras.AppendLine("CABECALHO.DT_LANCAMENTO AS DataLancamento,");
            // Only the value 1 reads as 'Sim'. Zero, NULL or any other value reads as 'Não'.
            queryNotaFiscalOutras.AppendLine("CASE CABECALHO.X_INTEGRADO_EDOC WHEN 1 THEN 'Sim' ELSE 'Não' END AS IntegradoEdoc,");
            queryNotaFiscalOutras.AppendLine("CABECALHO.DS_ESPECIE AS NomeEspecie,");
            queryNotaFiscalOutras.AppendLine("CABECALHO.DS_MARCA AS NomeMarca,");
            // The rule is the same as for IntegradoEdoc. A stored 2 also reads 'Não', because only
            // 1 matches the WHEN.
            queryNotaFiscalOutras.AppendLine("CASE CABECALHO.X_INTERMEDIADOR_MARKETPLACE WHEN 1 THEN 'Sim' ELSE 'Não' END AS IntermediarioMarketplace,");
            queryNotaFiscalOutras.AppendLine("CABECALHO.DS_OBS AS Complemento,");
            // Codes not listed, including NULL, fall through to 'Tipo Não Informado'.
            queryNotaFiscalOutras.AppendLine("CASE CABECALHO.NR_TIPO_NFE");
            // Codes 2 and 4 have no WHEN branch. Like NULL, they produce 'Tipo Não Informado'.
            queryNotaFiscalOutras.AppendLine("WHEN 1 THEN 'Normal'");
            queryNotaFiscalOutras.AppendLine("WHEN 3 THEN 'Contingência- SCAN'");
            queryNotaFiscalOutras.AppendLine("WHEN 5 THEN 'Contingência - FS DA'");
            queryNotaFiscalOutras.AppendLine("WHEN 6 THEN 'Contingência - SVC-AN'");
            queryNotaFiscalOutras.AppendLine("WHEN 7 THEN 'Contingência - SVC-RS'");
            queryNotaFiscalOutras.AppendLine("ELSE 'Tipo Não Informado'");
            // NumeroTipoNfe receives the text label from the CASE. The raw NR_TIPO_NFE code is not
            // selected on its own in this export.
            queryNotaFiscalOutras.AppendLine("END AS NumeroTipoNfe,");
            // Codes not listed, including NULL, fall through to 'Finalidade Não Informada'.
            queryNotaFiscalOutras.AppendLine("CASE CABECALHO.NR_FINALIDADE_NFE");
            queryNotaFiscalOutras.AppendLine("WHEN 1 THEN 'Normal'");
            queryNotaFiscalOutras.AppendLine("WHEN 2 THEN 'Complementar'");
            queryNotaFiscalOutras.AppendLine("WHEN 3 THEN 'Ajustes'");
            queryNotaFiscalOutras.AppendLine("WHEN 4 THEN 'Devolução de Mercadoria'");
            queryNotaFiscalOutras.AppendLine("ELSE 'Finalidade Não Informada'");
            queryNotaFiscalOutras.AppendLine("END AS NomeFinalidadeNfe,");
            // The productive unit, document type, freight, message and volume fragments take no
            // arguments and read fixed CABECALHO columns. Each of those columns must therefore
            // exist on TBL_NOTAS_EMITIDAS.
            queryNotaFiscalOutras.AppendLine(RetornarQueryUnidadeProdutiva() ?? "");
            // The series key here is CD_SERIE_NF, while the outgoing invoice export passes
            // CD_SERIE. The helper takes the column as text, so each header table supplies its
            // own.
            queryNotaFiscalOutras.AppendLine(RetornarQuerySerie("DadosSerie", "CABECALHO.CD_SERIE_NF") ?? "");
            // The document type object carries both a code and text labels for the operation and
            // return type. Those labels are computed inside the helper.
            queryNotaFiscalOutras.AppendLine(RetornarQueryTipoDocumento() ?? "");
            queryNotaFiscalOutras.AppendLine(RetornarQueryEntidade("DadosEntidade", "CABECALHO.CD_ENTIDADE") ?? "");
            queryNotaFiscalOutras.AppendLine(RetornarQueryFilial("DadosFilial", "CABECALHO.CD_FILIAL") ?? "");
            queryNotaFiscalOutras.AppendLine(RetornarQueryUsuario("DadosUsuario", "CABECALHO.CD_USUARIO") ?? "");
            queryNotaFiscalOutras.AppendLine(RetornarQueryFormaPagamento("DadosFormaPagamento", "CABECALHO.CD_FORMA_PAGAMENTO") ?? "");
            queryNotaFiscalOutras.AppendLine(RetornarQueryCarteira("DadosCarteira", "CABECALHO.CD_CARTEIRA") ?? "");
            queryNotaFiscalOutras.AppendLine(RetornarQueryStatus() ?? "");
            queryNotaFiscalOutras.AppendLine(RetornarQuerySintegra() ?? "");
            // The accounting table lookup compares with CABECALHO.CD_EMPRESA. The WHERE below
            // fixes that to the connection's company for every returned row.
            queryNotaFiscalOutras.AppendLine(RetornarQueryTabelaContabil("DadosTabelaContabil", "CABECALHO.CD_TABELA_CONTABIL") ?? "");
            queryNotaFiscalOutras.AppendLine(RetornarQueryObra("DadosObra", "CABECALHO.CD_OBRA") ?? "");
            // Freight, and the volume object after it, are fixed-name fragments. They produce the
            // columns DadosFrete and DadosMedidasVolume whatever header they sit in.
            queryNotaFiscalOutras.AppendLine(RetornarQueryFrete() ?? "");
            queryNotaFiscalOutras.AppendLine(RetornarQueryMedidasVolume() ?? "");
            // Freight payer, intermediary and carrier are three more independent entity lookups.
            // Each is NULL on its own when its code is NULL or unknown.
            queryNotaFiscalOutras.AppendLine(RetornarQueryEntidade("DadosTomadorFrete", "CABECALHO.CD_TOMADOR_FRETE") ?? "");
            queryNotaFiscalOutras.AppendLine(RetornarQueryEntidade("DadosIntermediador", "CABECALHO.CD_ENTIDADE_INTERMEDIADOR") ?? "");
            queryNotaFiscalOutras.AppendLine(RetornarQueryEntidade("DadosTransportador", "CABECALHO.CD_TRANSPORTADOR") ?? "");
            // DadosMensagem correlates on CABECALHO.CD_MENSAGEM. A header with no message code
            // gets NULL in this column.
            queryNotaFiscalOutras.AppendLine(RetornarQueryMensagem() ?? "");
            queryNotaFiscalOutras.AppendLine(RetornarQueryVeiculo("DadosVeiculo", "CABECALHO.CD_VEICULO") ?? "");
            // Items and payments become JSON arrays. The values block is a single object.
            queryNotaFiscalOutras.AppendLine(RetornarQueryNotaFiscalOutrasItens() ?? "");
            // DadosParcelas here holds an array of payment methods. Each one contains its own
            // Pagamento array of installments, so installments sit two levels deep in the JSON.
            queryNotaFiscalOutras.AppendLine(RetornarQueryParcelasNotaFiscalOutras() ?? "");
            // The values block has no trailing comma, so it must be the last column.
            queryNotaFiscalOutras.AppendLine(RetornarQueryValoresNotaFiscalOutras() ?? "");
            queryNotaFiscalOutras.AppendLine("FROM TBL_NOTAS_EMITIDAS AS CABECALHO");
            queryNotaFiscalOutras.AppendLine($"WHERE CAST(CABECALHO.DT_EMISSAO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}'");
            queryNotaFiscalOutras.AppendLine($"AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}");
            queryNotaFiscalOutras.AppendLine($"AND CABECALHO.CD_STATUS = 2");
            // The sort is by the header key only, so invoices come out in code order, not by issue
            // date.
            queryNotaFiscalOutras.AppendLine("ORDER BY CABECALHO.CD_NOTA");

            return queryNotaFiscalOutras.ToString();
        }

        /// <summary>
        /// Exports outgoing invoices. The plain header columns come from RetornarQueryCabecalho,
        /// followed by nested lookups, items, services, payments and totals.
        /// </summary>
        public string RetornarQueryNotaFiscalSaida()
        {
            // The fragment order fixes the column order in the result. The three arrays and the
            // totals object come last, after every single-object lookup.
            var queryNotaFiscalSaida = new StringBuilder();
            queryNotaFiscalSaida.AppendLine("SELECT");
            // RetornarQueryCabecalho returns bare columns, each with a trailing comma, and needs
            // no wrapping parentheses.
            queryNotaFiscalSaida.AppendLine(RetornarQueryCabecalho() ?? "");
            // Each of the eight entity lookups below is its own correlated subquery with two inner
            // joins, and each runs for every invoice row. Any one of them is NULL when its header
            // code is NULL.
            queryNotaFiscalSaida.AppendLine(RetornarQueryEntidade("DadosTransportadorRedespacho", "CABECALHO.CD_TRANSPORTADOR_REDESPACHO") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryEntidade("DadosTransportador", "CABECALHO.CD_TRANSPORTADOR") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryEntidade("DadosIndicadorVenda", "CABECALHO.CD_VENDEDOR_INDICADOR") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryEntidade("DadosTomador", "CABECALHO.CD_TOMADOR_FRETE") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryEntidade("DadosIntermediadorServico", "CABECALHO.CD_INTERMEDIARIO_SERVICO") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryEntidade("DadosIntermediadorPagamento", "CABECALHO.CD_INTERMEDIADOR_PAGAMENTO") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryEntidade("DadosIntermediador", "CABECALHO.CD_ENTIDADE_INTERMEDIADOR") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryEntidade("DadosCliente", "CABECALHO.CD_CLIENTE") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryUnidadeProdutiva() ?? "");
            // The service city is looked up from CD_MUNICIPIO_SERVICO, a different header column
            // from the origin and destination city columns of incoming invoices.
            queryNotaFiscalSaida.AppendLine(RetornarQueryCidadePrestacaoServico("DadosCidadePrestacaoServico", "CABECALHO.CD_MUNICIPIO_SERVICO") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryStatus() ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryVeiculo("DadosVeiculo", "CABECALHO.CD_VEICULO") ?? "");
            // The price table lookup takes no arguments. It correlates on both
            // CABECALHO.CD_TABELA_PRECO and CABECALHO.CD_EMPRESA.
            queryNotaFiscalSaida.AppendLine(RetornarQueryTabelaPreco() ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryTabelaContabil("DadosTabelaContabil", "CABECALHO.CD_TABELA_CONTABIL") ?? "");
            // The series key for outgoing invoices is CABECALHO.CD_SERIE. The series object is
            // NULL when that series has no matching sintegra row.
            queryNotaFiscalSaida.AppendLine(RetornarQuerySerie("DadosSerie", "CABECALHO.CD_SERIE") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryMensagem() ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryObra("DadosObra", "CABECALHO.CD_OBRA") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryMoeda("DadosMoeda", "CABECALHO.CD_MOEDA") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryFrete() ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryFormaPagamento("DadosFormaPagamento", "CABECALHO.CD_FORMA_PAGAMENTO") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryCarteira("DadosCarteira", "CABECALHO.CD_CARTEIRA") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryFilial("DadosFilial", "CABECALHO.CD_FILIAL") ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryUsuario("DadosUsuario", "CABECALHO.CD_USUARIO") ?? "");
            // The volume object always yields an object per invoice, because its SELECT has no
            // FROM. That object may be empty when every field is NULL.
            queryNotaFiscalSaida.AppendLine(RetornarQueryMedidasVolume() ?? "");
            // The configuration block selects header columns without a FROM. It turns the header
            // fields into one JSON object for each invoice.
            queryNotaFiscalSaida.AppendLine(RetornarQueryConfiguracoes() ?? "");
            // Items and services are separate arrays from two tables, both correlated on
            // CABECALHO.CD_LANCAMENTO. An invoice with only services has DadosItens NULL and a
            // filled DadosServicos.
            queryNotaFiscalSaida.AppendLine(RetornarQueryItens() ?? "");
            queryNotaFiscalSaida.AppendLine(RetornarQueryServicos() ?? "");
            // The payments array needs its trailing comma, because the totals block still follows
            // it.
            queryNotaFiscalSaida.AppendLine(RetornarQueryParcelasNotaFiscalSaida() ?? "");
            // The totals block has no trailing comma and must stay last before FROM.
            queryNotaFiscalSaida.AppendLine(RetornarQueryValoresNotaFiscalSaida() ?? "");
            queryNotaFiscalSaida.AppendLine("FROM TBL_NOTAS_FATURAMENTO AS CABECALHO");
            queryNotaFiscalSaida.AppendLine($"WHERE CAST(CABECALHO.DT_EMISSAO AS DATE) BETWEEN '{_dadosConexao.DataInicialLogin:yyyy-MM-dd}' AND '{_dadosConexao.DataFinalLogin:yyyy-MM-dd}'");
            queryNotaFiscalSaida.AppendLine($"AND CABECALHO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}");
            queryNotaFiscalSaida.AppendLine($"AND CABECALHO.CD_STATUS = 2");
            // The sort uses CD_LANCAMENTO, the same key that CodigoLancamento exposes through
            // RetornarQueryCabecalho.
            queryNotaFiscalSaida.AppendLine("ORDER BY CABECALHO.CD_LANCAMENTO");

            return queryNotaFiscalSaida.ToString();
        }

        /// <summary>
        /// Management account lookup, limited to the connection's company rather than the header's
        /// company. WITHOUT_ARRAY_WRAPPER returns a single object, or NULL when nothing matches.
        /// </summary>
        private string RetornarContaGerencial(string nomeDadosRetorno, string parametroPesquisa)
        {
            // The search column is spliced in as text. With parametroPesquisa
            // "CABECALHO.CD_CONTA_GERENCIAL" and company 7, the WHERE reads
            // CONTA_GERENCIAL.CD_CONTA_GERENCIAL = CABECALHO.CD_CONTA_GERENCIAL AND
            // CONTA_GERENCIAL.CD_EMPRESA = 7. nomeDadosRetorno is written unquoted, so it must be
            // a plain identifier.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT ")
                .AppendLine("CONTA_GERENCIAL.CD_CONTA_GERENCIAL AS Codigo,")
                .AppendLine("CONTA_GERENCIAL.DS_CONTA_GERENCIAL AS Nome")
                .AppendLine("FROM TBL_CONTABIL_PLANO_CONTAS_GERENCIAL AS CONTA_GERENCIAL ")
                .AppendLine($"WHERE CONTA_GERENCIAL.CD_CONTA_GERENCIAL = {parametroPesquisa} AND CONTA_GERENCIAL.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            // The text opens with "(" and ends with ") AS name," and a line break. It can be
            // appended wherever a select item is followed by more items. The lookups below share
            // this shape.
            return query;
        }

        /// <summary>
        /// Storeroom lookup by code, with no company filter.
        /// </summary>
        private string RetornarQueryAlmoxarifado(string nomeDadosRetorno, string parametroPesquisa)
        {
            // This helper is only called inside item subqueries, with an ITEM column as the key.
            // Its inner alias ALMOXARIFADO must differ from every outer alias, or the correlated
            // column would bind to the inner table.
            var query = new StringBuilder()
               .AppendLine("(")
               .AppendLine("SELECT ")
               .AppendLine("ALMOXARIFADO.CD_ALMOXARIFADO AS Codigo,")
               .AppendLine("ALMOXARIFADO.DS_ALMOXARIFADO AS Nome")
               .AppendLine("FROM TBL_MATERIAIS_ALMOXARIFADO AS ALMOXARIFADO ")
               .AppendLine($"WHERE ALMOXARIFADO.CD_ALMOXARIFADO = {parametroPesquisa}")
               .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
               .AppendLine($") AS {nomeDadosRetorno},")
               .ToString();

            return query;
        }

        /// <summary>
        /// Plain header columns for outgoing invoices, to be placed directly after SELECT. Every
        /// line ends with a comma because more columns always follow.
        /// </summary>
        private string RetornarQueryCabecalho()
        {
            // There are no parentheses, no subquery and no alias parameter here. The text is raw
            // select items that read CABECALHO, so it must follow SELECT in a query over a header
            // aliased CABECALHO that has all these columns.
            var query = new StringBuilder()
                .AppendLine("CABECALHO.CD_LANCAMENTO AS CodigoLancamento,")
                .AppendLine("CABECALHO.NR_CHAVE_NFE AS NumeroChaveNfe,")
                .AppendLine("CABECALHO.NR_DOCUMENTO AS NumeroDocumento,")
                .AppendLine("CABECALHO.NR_ITENS AS NumeroItens,")
                .AppendLine("CABECALHO.NR_PROTOCOLO_NFE AS NumeroProtocoloNfe,")
                .AppendLine("CABECALHO.NR_TIPO_NFE AS CodigoTipoNfe,")
                .AppendLine("CABECALHO.NR_ITEM_ENDERECO_ENTREGA_NF AS CodigoEnderecoEntrega,")
                .AppendLine("CABECALHO.NR_ITEM_ENDERECO_RETIRADA_NF AS CodigoLocalRetirada,")
                .AppendLine("CABECALHO.CD_ORDEM_SERVICO AS NumeroOrdemServico,")
                .AppendLine("CABECALHO.NR_ORDEM_CARREGAMENTO AS NumeroOrdemCarregamento,")
                .AppendLine("CABECALHO.NR_ORDEM_COMPRA AS NumeroOrdemCompra,")
                .AppendLine("CABECALHO.DS_ESPECIE AS NomeEspecie,")
                .AppendLine("CABECALHO.DS_LACRES AS NumeroLacres,")
                .AppendLine("CABECALHO.DS_LOCAL_EMBARQUE_EXPORTACAO AS NomeLocalEmbarqueExportacao,")
                .AppendLine("CABECALHO.DS_MARCA AS NomeMarca,")
                .AppendLine("CABECALHO.DS_OBS AS Complemento,")
                .AppendLine("CABECALHO.DS_UF_EMBARQUE_EXPORTACAO AS NomeEstadoEmbarqueExportacao,")
                .AppendLine("CABECALHO.DT_COMPETENCIA AS DataCompetencia,")
                .AppendLine("CABECALHO.DT_EMISSAO AS DataEmissao,")
                .AppendLine("CABECALHO.DT_SAIDA AS DataSaida,")
                .AppendLine("CABECALHO.HR_SAIDA AS HoraSaida,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Portfolio lookup by code. It returns NULL when the code is NULL or unknown.
        /// </summary>
        private string RetornarQueryCarteira(string nomeDadosRetorno, string parametroPesquisa)
        {
            // This helper is called with CABECALHO columns for headers, PARCELA columns inside
            // installment arrays and PAGAMENTO columns inside payment arrays. The inner alias
            // CARTEIRA collides with none of them.
            var query = new StringBuilder()
              .AppendLine("(")
              .AppendLine("SELECT ")
              .AppendLine("CARTEIRA.CD_CARTEIRA AS Codigo,")
              .AppendLine("CARTEIRA.DS_CARTEIRA AS Nome")
              .AppendLine("FROM TBL_FINANCEIRO_CARTEIRA AS CARTEIRA")
              .AppendLine($"WHERE CARTEIRA.CD_CARTEIRA = {parametroPesquisa}")
              .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
              .AppendLine($") AS {nomeDadosRetorno},")
              .ToString();

            return query;
        }

        /// <summary>
        /// Cost centre lookup, limited to the connection's company.
        /// </summary>
        private string RetornarQueryCentroCusto(string nomeDadosRetorno, string parametroPesquisa)
        {
            // It is called from the allocation export at header level and from services with
            // SERVICO.CD_CENTRO_CUSTO. In both cases the company comes from the connection data,
            // not from the row.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT ")
                .AppendLine("CENTRO_CUSTO.CD_CENTRO_CUSTO AS Codigo,")
                .AppendLine("CENTRO_CUSTO.DS_CENTRO_CUSTO AS Nome")
                .AppendLine("FROM TBL_CUSTOS_CENTRO_CUSTOS AS CENTRO_CUSTO ")
                .AppendLine($"WHERE CENTRO_CUSTO.CD_CENTRO_CUSTO = {parametroPesquisa} AND CENTRO_CUSTO.CD_EMPRESA = {_dadosConexao.CodigoEmpresa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }

        /// <summary>
        /// City lookup by code. It is used for service, origin and destination cities.
        /// </summary>
        private string RetornarQueryCidadePrestacaoServico(string nomeDadosRetorno, string parametroPesquisa)
        {
            // Only code and name are returned. Unlike the entity helper, this one does not join
            // the state table, so no state appears in these city objects.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("CIDADE.CD_CIDADE AS Codigo,")
                .AppendLine("CIDADE.DS_CIDADE AS Nome")
                .AppendLine("FROM TBL_ENDERECO_CIDADES AS CIDADE")
                .AppendLine($"WHERE CIDADE.CD_CIDADE = {parametroPesquisa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }

        /// <summary>
        /// Builds one JSON object from header fields alone. Because there is no FROM clause, it
        /// yields exactly one object per header row.
        /// </summary>
        private string RetornarQueryConfiguracoes()
        {
            // With NR_IND_PRES 1 and NR_DESTINO_OPERACAO 2, the object holds
            // NumeroIndicadorPresenca 1, NomeIndicadorPresenca 'Operação presencial',
            // NumeroDestinoOperacao 2 and DestinoOperacaoDescricao 'Operação Interestadual'. A
            // NULL code falls to 'Desconhecido', while the numeric property is left out, because
            // FOR JSON omits NULL values.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("CASE CABECALHO.X_INTERMEDIADOR_MARKETPLACE WHEN 1 THEN 'Sim' ELSE 'Não' END AS IntermediarioMarketplace,")
                .AppendLine("CASE CABECALHO.X_INTEGRADO_EDOC WHEN 1 THEN 'Sim' ELSE 'Não' END AS IntegradoEdoc,")
                .AppendLine("CABECALHO.NR_IND_PRES AS NumeroIndicadorPresenca,")
                .AppendLine("CASE CABECALHO.NR_IND_PRES")
                .AppendLine("WHEN 0 THEN 'Não se aplica'")
                .AppendLine("WHEN 1 THEN 'Operação presencial'")
                .AppendLine("WHEN 2 THEN 'Operação não presencial, pela Internet'")
                .AppendLine("WHEN 3 THEN 'Operação não presencial, Teleatendimento'")
                .AppendLine("WHEN 4 THEN 'NFC-e em operação com entrega a domicílio'")
                .AppendLine("WHEN 5 THEN 'Operação presencial, fora do estabelecimento'")
                .AppendLine("WHEN 9 THEN 'Operação não presencial, outros'")
                .AppendLine("ELSE 'Desconhecido'")
                .AppendLine("END AS NomeIndicadorPresenca,")
                .AppendLine("CABECALHO.NR_DESTINO_OPERACAO AS NumeroDestinoOperacao,")
                .AppendLine("CASE CABECALHO.NR_DESTINO_OPERACAO")
                .AppendLine("WHEN 0 THEN 'Não Configurado'")
                .AppendLine("WHEN 1 THEN 'Operação Interna'")
                .AppendLine("WHEN 2 THEN 'Operação Interestadual'")
                .AppendLine("WHEN 3 THEN 'Operação com Exterior'")
                .AppendLine("ELSE 'Desconhecido'")
                .AppendLine("END AS DestinoOperacaoDescricao")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosConfiguracoes,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Chart-of-accounts lookup, limited to the header's own company. This means the outer
        /// query must expose CABECALHO.CD_EMPRESA.
        /// </summary>
        private string RetornarQueryContaContabil(string nomeDadosRetorno, string campoPesquisa)
        {
            // The inner alias CONTA_CONTABIL_CREDITO is used whichever side is looked up. The
            // output name comes only from nomeDadosRetorno. For example, ("DadosContaDebito",
            // "CABECALHO.CD_CONTA_DEBITO") matches CD_CONTA = CABECALHO.CD_CONTA_DEBITO within the
            // header's company.
            var query = new StringBuilder()
               .AppendLine("(")
               .AppendLine("SELECT")
               .AppendLine("CONTA_CONTABIL_CREDITO.CD_CONTA AS Codigo,")
               .AppendLine("CONTA_CONTABIL_CREDITO.DS_CONTA AS Nome")
               .AppendLine("FROM TBL_CONTABIL_PLANO_CONTAS AS CONTA_CONTABIL_CREDITO")
               .AppendLine($"WHERE CONTA_CONTABIL_CREDITO.CD_CONTA = {campoPesquisa} AND CONTA_CONTABIL_CREDITO.CD_EMPRESA = CABECALHO.CD_EMPRESA")
               .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
               .AppendLine($") AS {nomeDadosRetorno},")
               .ToString();

            return query;
        }

        /// <summary>
        /// History lookup by code, with no company filter.
        /// </summary>
        private string RetornarQueryContaContabilHistorico(string nomeDadosRetorno, string campoPesquisa)
        {
            // There is no company condition, so a history code is matched by code alone. This
            // differs from the account lookup it usually sits next to.
            var query = new StringBuilder()
               .AppendLine("(")
               .AppendLine("SELECT")
               .AppendLine("CONTA_CONTABIL_HISTORICO.CD_HISTORICO AS Codigo,")
               .AppendLine("CONTA_CONTABIL_HISTORICO.DS_HISTORICO AS Nome")
               .AppendLine("FROM TBL_CONTABIL_HISTORICO AS CONTA_CONTABIL_HISTORICO")
               .AppendLine($"WHERE CONTA_CONTABIL_HISTORICO.CD_HISTORICO = {campoPesquisa}")
               .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
               .AppendLine($") AS {nomeDadosRetorno},")
               .ToString();

            return query;
        }

        /// <summary>
        /// Entity lookup with its city and state. The inner joins mean an entity with no matching
        /// city or state comes back as NULL, just like a missing entity.
        /// </summary>
        private string RetornarQueryEntidade(string nomeDadosRetorno, string campoPesquisa)
        {
            // This helper is called with CABECALHO, ITEM and SERVICO columns. Nome holds
            // DS_FANTASIA. For ("DadosCliente", "CABECALHO.CD_CLIENTE") the column DadosCliente
            // holds one object with code, name, CpfCnpj, InscricaoEstadual, city and state fields.
            // A NULL NR_IE is left out of that object.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("ENTIDADE.CD_ENTIDADE AS Codigo,")
                .AppendLine("ENTIDADE.DS_FANTASIA AS Nome,")
                .AppendLine("ENTIDADE.NR_CPFCNPJ AS CpfCnpj,")
                .AppendLine("ENTIDADE.NR_IE AS InscricaoEstadual,")
                .AppendLine("ENTIDADE_CIDADE.CD_CIDADE AS CodigoCidade,")
                .AppendLine("ENTIDADE_CIDADE.DS_CIDADE AS NomeCidade,")
                .AppendLine("ENTIDADE_ESTADO.CD_ESTADO AS CodigoEstado,")
                .AppendLine("ENTIDADE_ESTADO.DS_UF AS NomeUf")
                .AppendLine("FROM TBL_ENTIDADES AS ENTIDADE")
                .AppendLine("INNER JOIN TBL_ENDERECO_CIDADES AS ENTIDADE_CIDADE ON ENTIDADE.CD_CIDADE = ENTIDADE_CIDADE.CD_CIDADE")
                .AppendLine("INNER JOIN TBL_ENDERECO_ESTADOS AS ENTIDADE_ESTADO ON ENTIDADE_CIDADE.CD_ESTADO = ENTIDADE_ESTADO.CD_ESTADO")
                .AppendLine($"WHERE ENTIDADE.CD_ENTIDADE = {campoPesquisa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }

        /// <summary>
        /// Branch lookup by code.
        /// </summary>
        private string RetornarQueryFilial(string nomeDadosRetorno, string parametroPesquisa)
        {
            // The branch is matched by code alone, and the header's company is not compared. When
            // CD_FILIAL is NULL, the equality is never true, nothing matches and the column is
            // NULL.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT ")
                .AppendLine("FILIAL.CD_FILIAL AS Codigo,")
                .AppendLine("FILIAL.DS_FILIAL AS Nome")
                .AppendLine("FROM TBL_EMPRESAS_FILIAIS AS FILIAL ")
                .AppendLine($"WHERE FILIAL.CD_FILIAL = {parametroPesquisa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }

        /// <summary>
        /// Bearer lookup by code.
        /// </summary>
        private string RetornarQueryFinanceiroPortador(string nomeDadosRetorno, string campoPesquisa)
        {
            // The bearer is matched by code alone, with no company condition.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("PORTADOR.CD_PORTADOR AS Codigo,")
                .AppendLine("PORTADOR.DS_PORTADOR AS Nome")
                .AppendLine("FROM TBL_FINANCEIRO_PORTADOR AS PORTADOR")
                .AppendLine($"WHERE PORTADOR.CD_PORTADOR = {campoPesquisa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }

        /// <summary>
        /// Payment method lookup. It is used on headers and also on payment rows through the
        /// PAGAMENTO alias.
        /// </summary>
        private string RetornarQueryFormaPagamento(string nomeDadosRetorno, string parametroPesquisa)
        {
            // Inside the payment arrays, the key is PAGAMENTO.CD_FORMA_PAGAMENTO. Each payment
            // element therefore gets its own method object, separate from the header-level one.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("FORMA_PAGAMENTO.CD_FORMA_PAGAMENTO AS Codigo,")
                .AppendLine("FORMA_PAGAMENTO.DS_FORMA_PAGAMENTO AS Nome")
                .AppendLine("FROM TBL_FINANCEIRO_FORMAS_PAGAMENTO AS FORMA_PAGAMENTO")
                .AppendLine($"WHERE FORMA_PAGAMENTO.CD_FORMA_PAGAMENTO = {parametroPesquisa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }

        /// <summary>
        /// Freight type of the header. It requires the outer alias CABECALHO.
        /// </summary>
        private string RetornarQueryFrete()
        {
            // Both the output name DadosFrete and the key CABECALHO.CD_FRETE are fixed. Unlike the
            // parameterized lookups, it cannot be pointed at another column.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("FRETE.CD_FRETE AS Codigo,")
                .AppendLine("FRETE.DS_FRETE AS Nome")
                .AppendLine("FROM TBL_FRETES AS FRETE")
                .AppendLine("WHERE FRETE.CD_FRETE = CABECALHO.CD_FRETE")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosFrete,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Outgoing invoice items as a JSON array. FOR JSON PATH without a wrapper gives NULL, not
        /// [], when an invoice has no items. Nested fragments here correlate on ITEM.
        /// </summary>
        private string RetornarQueryItens()
        {
            // The nested lookups read ITEM columns, but the accounting table lookup still reads
            // CABECALHO.CD_EMPRESA two levels out, which SQL Server resolves against the enclosing
            // header row. Nested FOR JSON output is embedded as JSON objects in each item, not as
            // escaped strings. The array has no ORDER BY, so item order is not fixed.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT ")
                .AppendLine("ITEM.CD_LANCAMENTO AS Codigo,")
                .AppendLine("ITEM.CD_ITEM AS CodigoSequencialItem,")
                .AppendLine(RetornarQueryMaterial("DadosMaterial", "ITEM.CD_MATERIAL") ?? "")
                .AppendLine(RetornarQueryNatureza("DadosNatureza", "ITEM.CD_CME") ?? "")
                .AppendLine(RetornarQueryEntidade("DadosVendedor", "ITEM.CD_VENDEDOR") ?? "")
                .AppendLine(RetornarQueryTabelaContabil("DadosTabelaContabil", "ITEM.CD_TABELA_CONTABIL") ?? "")
                .AppendLine("ITEM.NR_QUANTIDADE AS NumeroQuantidade,")
                .AppendLine("ITEM.VL_UNITARIO_MOEDA AS ValorUnitarioMoeda,")
                .AppendLine("ITEM.VL_UNITARIO AS ValorUnitario,")
                .AppendLine("ITEM.VL_TOTAL AS ValorTotal,")
                .AppendLine("ITEM.VL_TOTAL_MOEDA AS ValorTotalMoeda,")
                .AppendLine("ITEM.Al_ICMS AS AliquotaIcms,")
                .AppendLine("ITEM.Al_ICMS_SUBST AS AliquotaIcmsSt,")
                .AppendLine("ITEM.AL_MARGEM_SUBST AS AliquotaMargemSt,")
                .AppendLine("ITEM.AL_IPI AS AliquotaIpi,")
                .AppendLine("ITEM.PR_REDUCAO AS PercentualReducao,")
                .AppendLine("ITEM.PR_REDUCAO_ST AS PercentualReducaoSt,")
                .AppendLine("ITEM.PR_COMISSAO AS PercentualComissao,")
                .AppendLine("ITEM.VL_DESCONTO_ITEM AS ValorDesconto,")
                .AppendLine("ITEM.PR_DESCONTO AS PercentualDesconto,")
                .AppendLine(RetornarQueryLote() ?? "")
                .AppendLine(RetornarQueryAlmoxarifado("DadosAlmoxarifado", "ITEM.CD_ALMOXARIFADO") ?? "")
                .AppendLine(RetornarQueryObra("DadosObra", "ITEM.CD_OBRA") ?? "")
                .AppendLine(RetornarQueryUsuario("DadosUsuario", "ITEM.CD_USUARIO") ?? "")
                .AppendLine("ITEM.DS_INFO_ADICIONAL_NFE AS Complemento")
                .AppendLine("FROM TBL_NOTAS_FATURAMENTO_ITENS AS ITEM")
                .AppendLine("WHERE ITEM.CD_LANCAMENTO = CABECALHO.CD_LANCAMENTO")
                .AppendLine("FOR JSON PATH")
                .AppendLine(") AS DadosItens,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Lot lookup correlated on ITEM.CD_LOTE. Callers must alias their item table ITEM.
        /// </summary>
        private string RetornarQueryLote()
        {
            // An item whose CD_LOTE is NULL matches no lot. It then has no DadosLote property at
            // all, because FOR JSON leaves NULL values out of the object.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT ")
                .AppendLine("LOTE.CD_LOTE AS Codigo,")
                .AppendLine("LOTE.DS_LOTE AS Nome")
                .AppendLine("FROM TBL_LOTES AS LOTE ")
                .AppendLine("WHERE LOTE.CD_LOTE = ITEM.CD_LOTE")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosLote,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Material lookup. Service rows reuse it with CD_SERVICO as the key.
        /// </summary>
        private string RetornarQueryMaterial(string nomeDadosRetorno, string parametroPesquisa)
        {
            // It is called with ITEM.CD_MATERIAL for goods and SERVICO.CD_SERVICO for services. A
            // service code with no row in TBL_MATERIAIS gives NULL, and the enclosing FOR JSON
            // omits that property.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT ")
                .AppendLine("MATERIAL.CD_MATERIAL AS Codigo,")
                .AppendLine("MATERIAL.DS_MATERIAL AS Nome")
                .AppendLine("FROM TBL_MATERIAIS AS MATERIAL ")
                .AppendLine($"WHERE MATERIAL.CD_MATERIAL = {parametroPesquisa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }

        /// <summary>
        /// Weight and volume fields of the header as one object. It has no FROM, so there is always
        /// one object per header.
        /// </summary>
        private string RetornarQueryMedidasVolume()
        {
            // If all five header fields are NULL, the single row still produces an object, but an
            // empty one, {}. NULL properties are omitted, yet the row itself is always present.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("CABECALHO.DS_NUMERACAO_VOLUMES AS NumeracaoVolumes,")
                .AppendLine("CABECALHO.NR_PESO_BRUTO AS NumeroPesoBruto,")
                .AppendLine("CABECALHO.NR_PESO_DESTINO AS NumeroPesoDestino,")
                .AppendLine("CABECALHO.NR_PESO_LIQUIDO AS NumeroPesoLiquido,")
                .AppendLine("CABECALHO.NR_QUANTIDADE AS NumeroQuantidadeVolume")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosMedidasVolume,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Message lookup correlated on CABECALHO.CD_MENSAGEM.
        /// </summary>
        private string RetornarQueryMensagem()
        {
            // The output name DadosMensagem is fixed. It is NULL when CABECALHO.CD_MENSAGEM is
            // NULL or matches no message.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("MENSAGEM.CD_MENSAGEM AS Codigo,")
                .AppendLine("MENSAGEM.DS_MENSAGEM AS Nome")
                .AppendLine("FROM TBL_MENSAGENS AS MENSAGEM")
                .AppendLine("WHERE MENSAGEM.CD_MENSAGEM = CABECALHO.CD_MENSAGEM")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosMensagem,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Currency lookup by code, used on headers and on payment rows. There is no company
        /// condition, and a NULL or unknown code gives NULL.
        /// </summary>
        private string RetornarQueryMoeda(string nomeDadosRetorno, string parametroPesquisa)
        {
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("MOEDA.CD_MOEDA AS Codigo,")
                .AppendLine("MOEDA.DS_MOEDA AS Nome")
                .AppendLine("FROM TBL_FINANCEIRO_MOEDAS AS MOEDA")
                .AppendLine($"WHERE MOEDA.CD_MOEDA = {parametroPesquisa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }

        /// <summary>
        /// Nature lookup on the CME table, matched by code.
        /// </summary>
        private string RetornarQueryNatureza(string nomeDadosRetorno, string parametroPesquisa)
        {
            // The key is compared with CD_CME. The helper is called from the item and service
            // arrays with the row's own CD_CME column.
            var query = new StringBuilder()
               .AppendLine("(")
               .AppendLine("SELECT ")
               .AppendLine("NATUREZA.CD_CME AS Codigo,")
               .AppendLine("NATUREZA.DS_CME AS Nome")
               .AppendLine("FROM TBL_CME AS NATUREZA ")
               .AppendLine($"WHERE NATUREZA.CD_CME = {parametroPesquisa}")
               .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
               .AppendLine($") AS {nomeDadosRetorno},")
               .ToString();

            return query;
        }

        /// <summary>
        /// Items of the other issued invoices as a JSON array. This gives NULL when there are no
        /// items. Nested fragments correlate on ITEM.
        /// </summary>
        private string RetornarQueryNotaFiscalOutrasItens()
        {
            // Items are matched by ITEM.CD_NOTA = CABECALHO.CD_NOTA, one array element per item
            // row. Complemento has no comma because FROM follows it inside this subquery. The two
            // storeroom lookups use the same helper with different item columns, and there is no
            // ORDER BY.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("ITEM.CD_NOTA AS CodigoLancamento,")
                .AppendLine("ITEM.NR_QUANTIDADE AS NumeroQuantidade,")
                .AppendLine("ITEM.VL_UNITARIO AS ValorUnitario,")
                .AppendLine("ITEM.VL_TOTAL AS ValorTotal,")
                .AppendLine("ITEM.AL_ICMS AS AliquotaIcms,")
                .AppendLine("ITEM.AL_ICMS_SUBST AS AliquotaIcmsSt,")
                .AppendLine("ITEM.AL_ICMS_ST_RETIDO AS AliquotaIcmsStRetido,")
                .AppendLine("ITEM.VL_ICMS_SUBST_RETIDO AS AliquotaIcmsRetido,")
                .AppendLine("ITEM.AL_IPI AS AliquotaIpi,")
                .AppendLine("ITEM.AL_FUNRURAL AS AliquotaFunrural,")
                .AppendLine("ITEM.AL_SENAR AS AliquotaSenar,")
                .AppendLine("ITEM.PR_REDUCAO AS PercentualReducao,")
                .AppendLine("ITEM.VL_IOF AS ValorIof,")
                .AppendLine("ITEM.VL_DESCONTO_ITEM AS ValorDesconto,")
                .AppendLine("ITEM.PR_DESCONTO AS PercentualDesconto,")
                .AppendLine("ITEM.CD_ITEM AS CodigoSequencial,")
                .AppendLine(RetornarQueryMaterial("DadosMaterial", "ITEM.CD_MATERIAL") ?? "")
                .AppendLine(RetornarQueryNatureza("DadosNatureza", "ITEM.CD_CME") ?? "")
                .AppendLine(RetornarQueryEntidade("DadosVendedor", "ITEM.CD_VENDEDOR") ?? "")
                .AppendLine(RetornarQueryEntidade("DadosTecnico", "ITEM.CD_TECNICO") ?? "")
                .AppendLine(RetornarQueryTabelaContabil("DadosTabelaContabil", "ITEM.CD_TABELA_CONTABIL") ?? "")
                .AppendLine(RetornarQueryLote() ?? "")
                .AppendLine(RetornarQueryAlmoxarifado("DadosAlmoxarifado", "ITEM.CD_ALMOXARIFADO") ?? "")
                .AppendLine(RetornarQueryAlmoxarifado("DadosAlmoxarifadoDestino", "ITEM.CD_ALMOFARIDAO_DESTINO") ?? "")
                .AppendLine(RetornarQueryObra("DadosObra", "ITEM.CD_OBRA") ?? "")
                .AppendLine(RetornarQueryUsuario("DadosUsuario", "ITEM.CD_USUARIO") ?? "")
                .AppendLine("ITEM.DS_INFO_ADICIONAL_NFE AS Complemento")
                .AppendLine("FROM TBL_NOTAS_EMITIDAS_ITENS AS ITEM")
                .AppendLine("WHERE ITEM.CD_NOTA = CABECALHO.CD_NOTA")
                .AppendLine("FOR JSON PATH")
                .AppendLine(") AS DadosItens,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Project lookup by code.
        /// </summary>
        private string RetornarQueryObra(string nomeDadosRetorno, string parametroPesquisa)
        {
            // The project is matched by code alone. The helper is used on headers, items and
            // services with the column of the row in hand.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("OBRA.CD_OBRA AS Codigo,")
                .AppendLine("OBRA.DS_OBRA AS Nome")
                .AppendLine("FROM TBL_OBRAS AS OBRA")
                .AppendLine($"WHERE OBRA.CD_OBRA = {parametroPesquisa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }

        /// <summary>
        /// Turns an origin code into a label. The fragment has no parentheses and no trailing
        /// comma, so it must be the last select item. Unlisted codes, including NULL, give 'Origem
        /// Desconhecida'.
        /// </summary>
        private string RetornarQueryOrigens(string nomeDadosRetorno, string parametroPesquisa)
        {
            // For "CABECALHO.CD_ORIGEM" and "NomeOrigem" it produces CASE CABECALHO.CD_ORIGEM WHEN
            // 1 ... END AS NomeOrigem. A value of 99 yields 'Lançamentos Contábeis', and 24 yields
            // 'Origem Desconhecida'.
            var query = new StringBuilder()
                .AppendLine($"CASE {parametroPesquisa}")
                .AppendLine("WHEN 1 THEN 'Notas de Entrada'")
                .AppendLine("WHEN 2 THEN 'Notas de Venda'")
                .AppendLine("WHEN 3 THEN 'Títulos a Pagar'")
                .AppendLine("WHEN 4 THEN 'Títulos a Receber'")
                .AppendLine("WHEN 5 THEN 'Lançamentos Diários'")
                .AppendLine("WHEN 6 THEN 'Transferências'")
                .AppendLine("WHEN 7 THEN 'Outras Notas'")
                .AppendLine("WHEN 8 THEN 'Ordem de Serviço'")
                .AppendLine("WHEN 9 THEN 'CTe'")
                .AppendLine("WHEN 10 THEN 'Baixa Títulos a Pagar'")
                .AppendLine("WHEN 11 THEN 'Baixa Títulos a Receber'")
                .AppendLine("WHEN 12 THEN 'PDV'")
                .AppendLine("WHEN 13 THEN 'Notas de Entrada - Itens'")
                .AppendLine("WHEN 14 THEN 'Títulos a Pagar Parcelas'")
                .AppendLine("WHEN 15 THEN 'Títulos a Receber Parcelas'")
                .AppendLine("WHEN 16 THEN 'Requisição'")
                .AppendLine("WHEN 17 THEN 'Ordem de Produção - Consumo'")
                .AppendLine("WHEN 18 THEN 'Ordem de Serviço Itens'")
                .AppendLine("WHEN 19 THEN 'Ordem de Compra'")
                .AppendLine("WHEN 20 THEN 'Ordem de Compra Itens'")
                .AppendLine("WHEN 21 THEN 'Projeção Financeira'")
                .AppendLine("WHEN 22 THEN 'Veículos - Horas Trabalhadas'")
                .AppendLine("WHEN 23 THEN 'Notas de Venda - Serviços'")
                .AppendLine("WHEN 99 THEN 'Lançamentos Contábeis'")
                .AppendLine("ELSE 'Origem Desconhecida'")
                .AppendLine($"END AS {nomeDadosRetorno}")
                .ToString();

            return query;
        }

        /// <summary>
        /// Installments of one outgoing invoice payment. It must sit inside a query that aliases
        /// the payment table PAGAMENTO. The match uses both the payment code and the entry code.
        /// </summary>
        private string RetornarQueryPagamento()
        {
            // A payment row with CD_LANCAMENTO 120 and CD_PAGAMENTO 1 collects every installment
            // that has both values. Installments of payment 2 on the same invoice go to that
            // payment's own array. With no installments, Pagamento is NULL and is omitted from the
            // payment object.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT ")
                .AppendLine("PARCELA.CD_LANCAMENTO AS CodigoLancamento,")
                .AppendLine("PARCELA.CD_PAGAMENTO AS CodigoPagamento,")
                .AppendLine("PARCELA.DT_VENCIMENTO AS DataVencimento,")
                .AppendLine("PARCELA.NR_PARCELA AS NumeroDaParcela,")
                .AppendLine("PARCELA.PR_COMISSAO_PARCELA AS PercentualComissao,")
                .AppendLine("PARCELA.VL_COMISSAO_PARCELA AS ValorComissao,")
                .AppendLine(RetornarQueryCarteira("DadosCarteira", "PARCELA.CD_CARTEIRA") ?? "")
                .AppendLine(RetornarQueryUsuario("DadosUsuario", "PARCELA.CD_USUARIO") ?? "")
                .AppendLine("PARCELA.VL_PARCELA AS ValorParcela")
                .AppendLine("FROM TBL_NOTAS_FATURAMENTO_PARCELAS AS PARCELA")
                .AppendLine("WHERE PARCELA.CD_PAGAMENTO = PAGAMENTO.CD_PAGAMENTO AND PARCELA.CD_LANCAMENTO = PAGAMENTO.CD_LANCAMENTO")
                .AppendLine("FOR JSON PATH")
                .AppendLine(") AS Pagamento,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Installments of one payment on an other issued invoice. Here PARCELA.CD_NOTA is matched
        /// against PAGAMENTO.CD_LANCAMENTO.
        /// </summary>
        private string RetornarQueryPagamentoNotaFiscalOutras()
        {
            // A payment row with CD_LANCAMENTO 500 and CD_PAGAMENTO 2 collects the installments
            // whose CD_NOTA is 500 and CD_PAGAMENTO is 2. This table has no commission columns,
            // unlike the outgoing invoice version.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT ")
                .AppendLine("PARCELA.CD_NOTA AS CodigoLancamento,")
                .AppendLine("PARCELA.CD_PAGAMENTO AS CodigoPagamento,")
                .AppendLine("PARCELA.DT_VENCIMENTO AS DataVencimento,")
                .AppendLine("PARCELA.NR_PARCELA AS NumeroDaParcela,")
                .AppendLine(RetornarQueryCarteira("DadosCarteira", "PARCELA.CD_CARTEIRA") ?? "")
                .AppendLine(RetornarQueryUsuario("DadosUsuario", "PARCELA.CD_USUARIO") ?? "")
                .AppendLine("PARCELA.VL_PARCELA AS ValorParcela")
                .AppendLine("FROM TBL_NOTAS_EMITIDAS_PARCELAS AS PARCELA")
                .AppendLine("WHERE PARCELA.CD_PAGAMENTO = PAGAMENTO.CD_PAGAMENTO AND PARCELA.CD_NOTA = PAGAMENTO.CD_LANCAMENTO")
                .AppendLine("FOR JSON PATH")
                .AppendLine(") AS Pagamento,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Payable installments as a JSON array. The left joins keep an installment even when its
        /// portfolio or DDA account is missing, leaving those name fields out.
        /// </summary>
        private string RetornarQueryParcelasContaAPagar()
        {
            // VL_SALDO 150 gives 'PENDENTE'. Zero, a negative balance or NULL give 'BAIXADO',
            // because NULL > 0 is not true. Each LEFT JOIN expects its key to be unique in its
            // table, since every extra match would repeat the installment in the array. No ORDER
            // BY is applied.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("PARCELA.NR_PARCELA AS Numero,")
                .AppendLine("PARCELA.VL_PARCELA AS Valor,")
                .AppendLine("PARCELA.VL_PARCELA_MOEDA AS ValorParcelaMoeda,")
                .AppendLine("PARCELA.DT_VENCIMENTO AS DataVencimento,")
                .AppendLine("PARCELA.DT_PAGAMENTO AS DataPagamento,")
                .AppendLine("PARCELA.DS_BORDERO AS Bordero,")
                .AppendLine("PARCELA.DS_OBS AS Observacao,")
                .AppendLine("PARCELA.VL_VALOR_INSS AS ValorInss,")
                .AppendLine("PARCELA.VL_VALOR_OUTRAS_ENTIDADES AS ValorOutras,")
                .AppendLine("PARCELA.DT_ACEITE_BOLETO AS DataAceiteBoleto,")
                .AppendLine("PARCELA.CD_LACRE_CONECTIVIDADE AS CodigoLacre,")
                .AppendLine("PARCELA.CD_DV AS CodigoLacreDigitoVerificador,")
                .AppendLine("PARCELA.DS_CODIGO_BARRA AS CodigoBarra,")
                .AppendLine("PARCELA.DS_LINHA_DIGITAVEL AS LinhaDigitavel,")
                .AppendLine("PARCELA.CD_CARTEIRA AS CodigoCarteira,")
                .AppendLine("CARTEIRA.DS_CARTEIRA AS NomeCarteira,")
                .AppendLine("PARCELA.CD_ID_CONTA_ANALISE_CREDITO_DDA AS CodigoContaCorrente,")
                .AppendLine("CONTA_CORRENTE.DS_GERENTE AS NomeContaCorrente,")
                .AppendLine("CASE WHEN PARCELA.VL_SALDO > 0 THEN 'PENDENTE' ELSE 'BAIXADO' END AS Situacao")
                .AppendLine("FROM TBL_FINANCEIRO_TITULOS_APAGAR_PARCELAS AS PARCELA")
                .AppendLine("LEFT JOIN TBL_FINANCEIRO_CARTEIRA AS CARTEIRA ON PARCELA.CD_CARTEIRA = CARTEIRA.CD_CARTEIRA")
                .AppendLine("LEFT JOIN TBL_ANALISE_CREDITO_CONTAS AS CONTA_CORRENTE ON PARCELA.CD_ID_CONTA_ANALISE_CREDITO_DDA = CONTA_CORRENTE.CD_ID")
                .AppendLine("WHERE PARCELA.CD_LANCAMENTO = CABECALHO.CD_LANCAMENTO")
                .AppendLine("FOR JSON PATH")
                .AppendLine(") AS DadosParcelas")
                .ToString();

            return query;
        }

        /// <summary>
        /// Receivable installments as a JSON array. The status rule is the same as for payables:
        /// only a positive balance is 'PENDENTE'.
        /// </summary>
        private string RetornarQueryParcelasContaAReceber()
        {
            // The portfolio name comes from a LEFT JOIN column, not from RetornarQueryCarteira. It
            // is therefore a flat NomeCarteira beside CodigoCarteira rather than a nested object.
            // With VL_PARCELA 300 and VL_SALDO 120 the installment reads 'PENDENTE'.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("PARCELA.CD_CARTEIRA AS CodigoCarteira,")
                .AppendLine("CARTEIRA.DS_CARTEIRA AS NomeCarteira,")
                .AppendLine("PARCELA.VL_PARCELA_MOEDA AS ValorParcelaMoeda,")
                .AppendLine("PARCELA.DS_BORDERO AS Bordero,")
                .AppendLine("PARCELA.DS_OBS AS Observacao,")
                .AppendLine("PARCELA.NR_PARCELA AS Numero,")
                .AppendLine("PARCELA.VL_PARCELA AS Valor,")
                .AppendLine("PARCELA.DT_VENCIMENTO AS DataVencimento,")
                .AppendLine("CASE WHEN PARCELA.VL_SALDO > 0 THEN 'PENDENTE' ELSE 'BAIXADO' END AS Situacao")
                .AppendLine("FROM TBL_FINANCEIRO_TITULOS_ARECEBER_PARCELAS AS PARCELA")
                .AppendLine("LEFT JOIN TBL_FINANCEIRO_CARTEIRA AS CARTEIRA ON PARCELA.CD_CARTEIRA = CARTEIRA.CD_CARTEIRA")
                .AppendLine("WHERE PARCELA.CD_LANCAMENTO = CABECALHO.CD_LANCAMENTO")
                .AppendLine("FOR JSON PATH")
                .AppendLine(") AS DadosParcelas")
                .ToString();

            return query;
        }

        /// <summary>
        /// Incoming invoice installments, with portfolio and user written inline rather than
        /// through the shared helpers.
        /// </summary>
        private string RetornarQueryParcelasNotaFiscalEntrada()
        {
            // Both inline subqueries correlate on PARCELA columns and sit inside this FOR JSON.
            // DadosCarteira and DadosUsuario therefore appear as nested objects in each
            // installment, the same shape the shared helpers produce.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("PARCELA.CD_ENTRADA AS CodigoLancamento,")
                .AppendLine("PARCELA.NR_PARCELA AS NumeroParcela,")
                .AppendLine("(")
                .AppendLine("SELECT ")
                .AppendLine("CARTEIRA.CD_CARTEIRA AS Codigo,")
                .AppendLine("CARTEIRA.DS_CARTEIRA AS Nome")
                .AppendLine("FROM TBL_FINANCEIRO_CARTEIRA AS CARTEIRA")
                .AppendLine("WHERE CARTEIRA.CD_CARTEIRA = PARCELA.CD_CARTEIRA")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosCarteira,")
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("USUARIO.CD_CODUSUARIO AS Codigo,")
                .AppendLine("USUARIO.DS_USUARIO AS Nome")
                .AppendLine("FROM TBL_USUARIOS AS USUARIO")
                .AppendLine("WHERE USUARIO.CD_CODUSUARIO = PARCELA.CD_USUARIO")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosUsuario,")
                .AppendLine("PARCELA.VL_PARCELA_MOEDA AS ValorParcelaMoeda,")
                .AppendLine("PARCELA.VL_PARCELA AS ValorParcela,")
                .AppendLine("PARCELA.DT_VENCIMENTO AS DataVencimento,")
                .AppendLine("PARCELA.DT_ACEITE_BOLETO AS DataAceiteBoleto,")
                .AppendLine("PARCELA.DS_CODIGO_BARRA AS CodigoBarra,")
                .AppendLine("PARCELA.DS_LINHA_DIGITAVEL AS LinhaDigitavel")
                .AppendLine("FROM TBL_COMPRAS_NOTAFISCAL_ENTRADA_PARCELAS AS PARCELA")
                .AppendLine("WHERE PARCELA.CD_ENTRADA = CABECALHO.CD_ENTRADA")
                .AppendLine("FOR JSON PATH")
                .AppendLine(") AS DadosParcelas")
                .ToString();

            return query;
        }

        /// <summary>
        /// Payment methods of the other issued invoices. Each one nests its own installments
        /// through the PAGAMENTO alias.
        /// </summary>
        private string RetornarQueryParcelasNotaFiscalOutras()
        {
            // An invoice with CD_NOTA 500 and payments 1 and 2 yields two elements, each with its
            // own Pagamento array. NR_TIPO_PAGAMENTO 1 gives 'A Prazo'. Zero, 2 or NULL give 'À
            // Vista'. The trailing comma is needed because the values block follows.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("PAGAMENTO.CD_LANCAMENTO AS CodigoLancamento,")
                .AppendLine("PAGAMENTO.CD_PAGAMENTO AS CodigoPagamento,")
                .AppendLine(RetornarQueryPagamentoNotaFiscalOutras() ?? "")
                .AppendLine(RetornarQueryFormaPagamento("DadosFormaPagamento", "PAGAMENTO.CD_FORMA_PAGAMENTO") ?? "")
                .AppendLine(RetornarQueryCarteira("DadosCarteira", "PAGAMENTO.CD_CARTEIRA") ?? "")
                .AppendLine(RetornarQueryMoeda("DadosMoeda", "PAGAMENTO.CD_MOEDA") ?? "")
                .AppendLine(RetornarQueryUsuario("DadosUsuario", "PAGAMENTO.CD_USUARIO") ?? "")
                .AppendLine("CASE PAGAMENTO.NR_TIPO_PAGAMENTO WHEN 1 THEN 'A Prazo' ELSE 'À Vista' END AS TipoPagamento,")
                .AppendLine("PAGAMENTO.VL_VALOR AS ValorPagamento")
                .AppendLine("FROM TBL_NOTAS_EMITIDAS_FORMAS_PAGAMENTO AS PAGAMENTO")
                .AppendLine("WHERE PAGAMENTO.CD_LANCAMENTO = CABECALHO.CD_NOTA")
                .AppendLine("FOR JSON PATH")
                .AppendLine(") AS DadosParcelas,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Payment methods of outgoing invoices. Each one nests its installments and carries the
        /// change amount.
        /// </summary>
        private string RetornarQueryParcelasNotaFiscalSaida()
        {
            // The structure matches the other-invoice version but is correlated on
            // CABECALHO.CD_LANCAMENTO and adds ValorTroco. The trailing comma after DadosParcelas
            // is needed because RetornarQueryValoresNotaFiscalSaida follows it.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("PAGAMENTO.CD_LANCAMENTO AS CodigoLancamento,")
                .AppendLine("PAGAMENTO.CD_PAGAMENTO AS CodigoPagamento,")
                .AppendLine(RetornarQueryPagamento() ?? "")
                .AppendLine(RetornarQueryFormaPagamento("DadosFormaPagamento", "PAGAMENTO.CD_FORMA_PAGAMENTO") ?? "")
                .AppendLine(RetornarQueryCarteira("DadosCarteira", "PAGAMENTO.CD_CARTEIRA") ?? "")
                .AppendLine(RetornarQueryMoeda("DadosMoeda", "PAGAMENTO.CD_MOEDA") ?? "")
                .AppendLine(RetornarQueryUsuario("DadosUsuario", "PAGAMENTO.CD_USUARIO") ?? "")
                .AppendLine("CASE PAGAMENTO.NR_TIPO_PAGAMENTO WHEN 1 THEN 'A Prazo' ELSE 'À Vista' END AS TipoPagamento,")
                .AppendLine("PAGAMENTO.VL_VALOR AS ValorPagamento,")
                .AppendLine("PAGAMENTO.VL_TROCO AS ValorTroco")
                .AppendLine("FROM TBL_NOTAS_FATURAMENTO_FORMAS_PAGAMENTO AS PAGAMENTO")
                .AppendLine("WHERE PAGAMENTO.CD_LANCAMENTO = CABECALHO.CD_LANCAMENTO")
                .AppendLine("FOR JSON PATH")
                .AppendLine(") AS DadosParcelas,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Series lookup. The inner join to the sintegra table makes a series without a matching
        /// sintegra code come back as NULL.
        /// </summary>
        private string RetornarQuerySerie(string nomeDadosRetorno, string parametroPesquisa)
        {
            // It is called with CABECALHO.CD_SERIE_NF or CABECALHO.CD_SERIE, depending on the
            // header table. Both CD_SINTEGRA and the joined DS_SINTEGRA go into the same object.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("SERIE.CD_SERIE AS Codigo,")
                .AppendLine("SERIE.DS_SERIE AS Nome,")
                .AppendLine("SERIE.DS_ESPECIE_NF AS TipoSerie,")
                .AppendLine("SERIE.CD_SINTEGRA AS CodigoSintegra,")
                .AppendLine("SINTEGRA.DS_SINTEGRA AS NomeSintegra")
                .AppendLine("FROM TBL_EMPRESAS_FILIAIS_SERIE_NOTAS AS SERIE")
                .AppendLine("INNER JOIN TBL_SINTEGRA_DOCUMENTOS AS SINTEGRA ON SERIE.CD_SINTEGRA = SINTEGRA.CD_SINTEGRA")
                .AppendLine($"WHERE SERIE.CD_SERIE = {parametroPesquisa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }

        /// <summary>
        /// Services of an outgoing invoice as a JSON array. The service code doubles as the
        /// material key.
        /// </summary>
        private string RetornarQueryServicos()
        {
            // The management account and cost centre lookups here filter by the connection's
            // company, while the accounting table lookup filters by CABECALHO.CD_EMPRESA. Under
            // the export's WHERE both name the same company. Complemento closes the list before
            // FROM.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT ")
                .AppendLine("SERVICO.CD_LANCAMENTO AS Codigo,")
                .AppendLine("SERVICO.CD_SERVICO AS CodigoServico,")
                .AppendLine(RetornarQueryMaterial("DadosMaterial", "SERVICO.CD_SERVICO") ?? "")
                .AppendLine(RetornarQueryNatureza("DadosNatureza", "SERVICO.CD_CME") ?? "")
                .AppendLine(RetornarQueryEntidade("DadosVendedor", "SERVICO.CD_VENDEDOR") ?? "")
                .AppendLine(RetornarQueryTabelaContabil("DadosTabelaContabil", "SERVICO.CD_TABELA_CONTABIL") ?? "")
                .AppendLine("SERVICO.NR_QUANTIDADE AS NumeroQuantidade,")
                .AppendLine("SERVICO.VL_UNITARIO_MOEDA AS ValorUnitarioMoeda,")
                .AppendLine("SERVICO.VL_UNITARIO AS ValorUnitario,")
                .AppendLine("SERVICO.VL_TOTAL AS ValorTotal,")
                .AppendLine("SERVICO.VL_TOTAL_MOEDA AS ValorTotalMoeda,")
                .AppendLine("SERVICO.AL_ISS AS AliquotaIss,")
                .AppendLine("SERVICO.AL_IRRF AS AliquotaIrrf,")
                .AppendLine("SERVICO.AL_INSS AS AliquotaInss,")
                .AppendLine("SERVICO.AL_CSLL AS AliquotaCsll,")
                .AppendLine("SERVICO.NR_PERCENTUAL_RED_ISS AS PercentualReducaoIss,")
                .AppendLine("SERVICO.PR_COMISSAO AS PercentualComissao,")
                .AppendLine("SERVICO.VL_DESCONTO_ITEM AS ValorDesconto,")
                .AppendLine("SERVICO.PR_DESCONTO_ITEM AS PercentualDesconto,")
                .AppendLine(RetornarContaGerencial("DadosContaGerencial", "SERVICO.CD_CONTA_GERENCIAL") ?? "")
                .AppendLine(RetornarQueryCentroCusto("DadosCentroCusto", "SERVICO.CD_CENTRO_CUSTO") ?? "")
                .AppendLine(RetornarQueryObra("DadosObra", "SERVICO.CD_OBRA") ?? "")
                .AppendLine(RetornarQueryUsuario("DadosUsuario", "SERVICO.CD_USUARIO") ?? "")
                .AppendLine("SERVICO.VL_OUTRAS_RETENCOES AS ValorOutrasReducoes,")
                .AppendLine("SERVICO.VL_REDUCAO_ALIMENTACAO AS ValorAlimentacao,")
                .AppendLine("SERVICO.VL_REDUCAO_TRANSPORTE AS ValorValorTransporte,")
                .AppendLine("SERVICO.VL_REDUCAO_SUBCONTRATADO AS ValorSubContratado,")
                .AppendLine("SERVICO.VL_REDUCAO_ASSISTENCIAMEDICA AS ValorAssistenciaMedica,")
                .AppendLine("SERVICO.VL_REDUCAO_MATERIAIS AS ValorMateriais,")
                .AppendLine("SERVICO.DS_INFO_ADICIONAL_NFE AS Complemento")
                .AppendLine("FROM TBL_NOTAS_FATURAMENTO_SERVICOS AS SERVICO")
                .AppendLine("WHERE SERVICO.CD_LANCAMENTO = CABECALHO.CD_LANCAMENTO")
                .AppendLine("FOR JSON PATH")
                .AppendLine(") AS DadosServicos,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Sintegra document of the header, correlated on CABECALHO.CD_SINTEGRA.
        /// </summary>
        private string RetornarQuerySintegra()
        {
            // The output name DadosSintegra is fixed. It is NULL when CABECALHO.CD_SINTEGRA is
            // NULL or has no row in TBL_SINTEGRA_DOCUMENTOS.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("SINTEGRA.CD_SINTEGRA AS Codigo,")
                .AppendLine("SINTEGRA.DS_SINTEGRA AS Nome")
                .AppendLine("FROM TBL_SINTEGRA_DOCUMENTOS AS SINTEGRA")
                .AppendLine("WHERE SINTEGRA.CD_SINTEGRA = CABECALHO.CD_SINTEGRA")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosSintegra,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Status of the header. Under the current filters this is always the status 2 record.
        /// </summary>
        private string RetornarQueryStatus()
        {
            // The status comes from CABECALHO.CD_STATUS. If TBL_STATUS has no row with that code,
            // DadosStatus is NULL even though the header passed the status filter.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("STATUS.CD_STATUS AS Codigo,")
                .AppendLine("STATUS.DS_STATUS AS Nome")
                .AppendLine("FROM TBL_STATUS AS STATUS")
                .AppendLine("WHERE STATUS.CD_STATUS = CABECALHO.CD_STATUS")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosStatus,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Accounting table lookup, limited to the header's company through CABECALHO.CD_EMPRESA.
        /// </summary>
        private string RetornarQueryTabelaContabil(string nomeDadosRetorno, string parametroPesquisa)
        {
            // It is called with CABECALHO, ITEM and SERVICO columns. In the item and service cases
            // the company condition still reads the enclosing header, two subquery levels out.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("TABELA_CONTABIL.CD_TABELA_CONTABIL AS Codigo,")
                .AppendLine("TABELA_CONTABIL.DS_TABELA_CONTABIL AS Nome")
                .AppendLine("FROM TBL_CONTABIL_TABELA_CONTABIL AS TABELA_CONTABIL")
                .AppendLine($"WHERE TABELA_CONTABIL.CD_TABELA_CONTABIL = {parametroPesquisa} AND TABELA_CONTABIL.CD_EMPRESA = CABECALHO.CD_EMPRESA")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }

        /// <summary>
        /// Price table of the header, limited to the header's company.
        /// </summary>
        private string RetornarQueryTabelaPreco()
        {
            // Only the outgoing invoice export calls it. Both the price table code and the company
            // are taken from the header row.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("TABELA_PRECO.CD_TABELA_PRECO AS Codigo,")
                .AppendLine("TABELA_PRECO.DS_TABELA_PRECO AS Nome")
                .AppendLine("FROM TBL_TABELA_PRECOS AS TABELA_PRECO")
                .AppendLine("WHERE TABELA_PRECO.CD_TABELA_PRECO = CABECALHO.CD_TABELA_PRECO AND TABELA_PRECO.CD_EMPRESA = CABECALHO.CD_EMPRESA")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosTabelaPreco,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Document type with text labels. Operation 1 reads as 'Entrada' and anything else reads
        /// as 'Saida'.
        /// </summary>
        private string RetornarQueryTipoDocumento()
        {
            // CD_TIPO_DEVOLUCAO has no alias, so the JSON property keeps the name
            // CD_TIPO_DEVOLUCAO, next to NomeTipoDevolucao. CD_OPERACAO 1 and CD_TIPO_DEVOLUCAO 2
            // give 'Entrada' and 'Devolução Parcial de Venda'. A value of 8 gives 'Código
            // Inválido'.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT ")
                .AppendLine("TIPO_DOCUMENTO.CD_TIPODOCUMENTO AS Codigo,")
                .AppendLine("TIPO_DOCUMENTO.DS_TIPODOCUMENTO AS Nome,")
                .AppendLine("CASE TIPO_DOCUMENTO.CD_OPERACAO WHEN 1 THEN 'Entrada' ELSE 'Saida' END AS TipoOperacao,")
                .AppendLine("TIPO_DOCUMENTO.CD_TIPO_DEVOLUCAO,")
                .AppendLine("CASE TIPO_DOCUMENTO.CD_TIPO_DEVOLUCAO")
                .AppendLine("WHEN 0 THEN 'Não Informado'")
                .AppendLine("WHEN 1 THEN 'Devolução Total de Venda'")
                .AppendLine("WHEN 2 THEN 'Devolução Parcial de Venda'")
                .AppendLine("WHEN 3 THEN 'Devolução Total de Compra'")
                .AppendLine("WHEN 4 THEN 'Devolução Parcial de Compra'")
                .AppendLine("WHEN 5 THEN 'Devolução Total de Venda e Outras Notas'")
                .AppendLine("WHEN 6 THEN 'Devolução Parcial de Venda e Outras Notas'")
                .AppendLine("WHEN 7 THEN 'Devolução de Cupom Fiscal'")
                .AppendLine("ELSE 'Código Inválido'")
                .AppendLine("END AS NomeTipoDevolucao")
                .AppendLine("FROM TBL_TIPO_DOCUMENTOS AS TIPO_DOCUMENTO")
                .AppendLine("WHERE TIPO_DOCUMENTO.CD_TIPODOCUMENTO = CABECALHO.CD_TIPODOCUMENTO")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosTipoDocumento,")
                .ToString();

            return query;
        }

        /// <summary>
        /// Productive unit with its city and state. The inner joins return NULL when the city or
        /// state is missing.
        /// </summary>
        private string RetornarQueryUnidadeProdutiva()
        {
            // The key is CABECALHO.CD_UNIDADE_PRODUTIVA, matched against CD_ID. The output name
            // DadosUnidadeProdutiva is fixed for both invoice exports that use it.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("UNIDADE_PRODUTIVA.CD_ID AS Codigo,")
                .AppendLine("UNIDADE_PRODUTIVA.DS_DESCRICAO AS Nome,")
                .AppendLine("UNIDADE_PRODUTIVA_CIDADE.CD_CIDADE AS CodigoCidade,")
                .AppendLine("UNIDADE_PRODUTIVA_CIDADE.DS_CIDADE AS NomeCidade,")
                .AppendLine("UNIDADE_PRODUTIVA_ESTADO.CD_ESTADO AS CodigoEstado,")
                .AppendLine("UNIDADE_PRODUTIVA_ESTADO.DS_UF AS NomeUf")
                .AppendLine("FROM TBL_CLIENTES_INSCRICOES_PRODUTOR AS UNIDADE_PRODUTIVA")
                .AppendLine("INNER JOIN TBL_ENDERECO_CIDADES AS UNIDADE_PRODUTIVA_CIDADE ON UNIDADE_PRODUTIVA.CD_CIDADE = UNIDADE_PRODUTIVA_CIDADE.CD_CIDADE")
                .AppendLine("INNER JOIN TBL_ENDERECO_ESTADOS AS UNIDADE_PRODUTIVA_ESTADO ON UNIDADE_PRODUTIVA_CIDADE.CD_ESTADO = UNIDADE_PRODUTIVA_ESTADO.CD_ESTADO")
                .AppendLine("WHERE UNIDADE_PRODUTIVA.CD_ID = CABECALHO.CD_UNIDADE_PRODUTIVA")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosUnidadeProdutiva,")
                .ToString();

            return query;
        }

        /// <summary>
        /// User lookup by CD_CODUSUARIO.
        /// </summary>
        private string RetornarQueryUsuario(string nomeDadosRetorno, string parametroPesquisa)
        {
            // It is called with CABECALHO, ITEM, SERVICO, PARCELA and PAGAMENTO columns. The inner
            // alias USUARIO matches none of these, so every key binds to the caller's row.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("USUARIO.CD_CODUSUARIO AS Codigo,")
                .AppendLine("USUARIO.DS_USUARIO AS Nome")
                .AppendLine("FROM TBL_USUARIOS AS USUARIO")
                .AppendLine($"WHERE USUARIO.CD_CODUSUARIO = {parametroPesquisa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }

        /// <summary>
        /// Totals of the other issued invoices as one object. With no FROM there is a single row,
        /// so the windowed SUM equals that row's value. For example, item discount 10 plus discount
        /// 5 gives 15, and a NULL part counts as 0.
        /// </summary>
        private string RetornarQueryValoresNotaFiscalOutras()
        {
            // Every value except ValorDescontoTotal is copied as stored. A NULL such as a missing
            // VL_SEGURO is omitted from the object rather than shown as 0. Only the discount total
            // applies COALESCE.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("CABECALHO.VL_FRETEAP AS ValorFreteAPagar,")
                .AppendLine("CABECALHO.VL_FRETE AS ValorFrete,")
                .AppendLine("CABECALHO.VL_FRETE_FOB AS ValorFreteFob,")
                .AppendLine("CABECALHO.VL_DESCONTO AS ValorDesconto,")
                .AppendLine("CABECALHO.VL_SEGURO AS ValorSeguro,")
                .AppendLine("CABECALHO.VL_BASE_ICMS AS ValorBaseIcms,")
                .AppendLine("CABECALHO.VL_ICMS AS ValorIcms,")
                .AppendLine("CABECALHO.VL_BASE_ICMS_SUBST AS ValorBaseIcmsSt,")
                .AppendLine("CABECALHO.VL_IPI AS ValorIpi,")
                .AppendLine("CABECALHO.VL_PIS AS ValorPis,")
                .AppendLine("CABECALHO.VL_FCP_ST AS ValorFcpSt,")
                .AppendLine("SUM(COALESCE(CABECALHO.VL_DESCONTO_ITENS, 0) + COALESCE(CABECALHO.VL_DESCONTO, 0)) OVER () AS ValorDescontoTotal,")
                .AppendLine("CABECALHO.VL_ROYALTIE AS ValorRoyaltie,")
                .AppendLine("CABECALHO.VL_FUNRURAL AS ValorFunrural,")
                .AppendLine("CABECALHO.VL_SENAR AS ValorSenar,")
                .AppendLine("CABECALHO.VL_II AS ValorImpostoImportacao,")
                .AppendLine("CABECALHO.VL_PRODUTOS AS ValorProdutos,")
                .AppendLine("CABECALHO.VL_COFINS AS ValorCofins,")
                .AppendLine("CABECALHO.VL_TOTAL AS ValorTotal")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosValores")
                .ToString();

            return query;
        }

        /// <summary>
        /// Totals of outgoing invoices as one object. Each windowed SUM covers only the single
        /// header row.
        /// </summary>
        private string RetornarQueryValoresNotaFiscalSaida()
        {
            // ValorFunrural is the literal 0 for every outgoing invoice. ValorTotalMoeda: VL_TOTAL
            // 1000 with VL_COTACAO 5 gives 200, while a rate of 0 becomes NULL through NULLIF and
            // the property is omitted. ValorTotalAproximadoTributos: 100 + 40 + 35 + NULL gives
            // 175.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("0 AS ValorFunrural,")
                .AppendLine("CABECALHO.PR_DESCONTO_FINANCEIRO AS PercentualDescontoFinanceiro,")
                .AppendLine("CABECALHO.VL_BASE_ICMS AS ValorBaseIcms,")
                .AppendLine("CABECALHO.VL_BASE_ICMS_SUBST AS ValorBaseIcmsSt,")
                .AppendLine("CABECALHO.VL_COTACAO AS ValorCotacaoMoeda,")
                .AppendLine("CABECALHO.VL_DESCONTO AS ValorDesconto,")
                .AppendLine("CABECALHO.VL_DESCONTO_ITENS AS ValorDescontoItens,")
                .AppendLine("CABECALHO.VL_DESCONTO_PIS_COFINS AS ValorDescontoPisCofins,")
                .AppendLine("CABECALHO.VL_DESCONTO_SERVICOS AS ValorDescontoServicos,")
                .AppendLine("CABECALHO.VL_FCP_ST AS ValorFcpSt,")
                .AppendLine("CABECALHO.VL_FRETE AS ValorFrete,")
                .AppendLine("CABECALHO.VL_FRETE_FOB AS ValorFreteFob,")
                .AppendLine("CABECALHO.Vl_ICMS AS ValorIcms,")
                .AppendLine("CABECALHO.Vl_ICMS_SUBST AS ValorIcmsSt,")
                .AppendLine("CABECALHO.VL_IMPOSTO_RETIDO_PRODUTOS AS ValorRetidoProdutos,")
                .AppendLine("CABECALHO.VL_IMPOSTO_RETIDO_SERVICOS AS ValorRetencoes,")
                .AppendLine("CABECALHO.Vl_IPI AS ValorIpi,")
                .AppendLine("CABECALHO.VL_MATERIAIS_CONTRATO AS ValorMateriaisContrato,")
                .AppendLine("CABECALHO.VL_OUTRAS_DEDUCOES AS ValorOutrasDeducoes,")
                .AppendLine("CABECALHO.VL_PRODUTOS AS ValorProdutos,")
                .AppendLine("CABECALHO.VL_SEGURO AS ValorSeguro,")
                .AppendLine("CABECALHO.VL_SERVICOS AS ValorServicos,")
                .AppendLine("CABECALHO.VL_TOTAL AS ValorTotal,")
                .AppendLine("CABECALHO.VL_TRIBUTOS_NF AS ValorTributos,")
                .AppendLine("CABECALHO.VL_TRIBUTOS_NF_ESTADUAL AS ValorTributosEstadual,")
                .AppendLine("CABECALHO.VL_TRIBUTOS_NF_FEDERAL AS ValorTributosFederal,")
                .AppendLine("CABECALHO.VL_TRIBUTOS_NF_MUNICIPAL AS ValorTributosMunicipal,")
                .AppendLine("SUM(COALESCE(CABECALHO.VL_DESCONTO_ITENS, 0) + COALESCE(CABECALHO.VL_DESCONTO_SERVICOS, 0) + COALESCE(CABECALHO.VL_DESCONTO_PIS_COFINS, 0) + COALESCE(CABECALHO.VL_DESCONTO, 0)) OVER () AS ValorDescontoTotal,")
                .AppendLine("SUM(COALESCE(CABECALHO.VL_TOTAL, 0) / NULLIF(CABECALHO.VL_COTACAO, 0)) OVER () AS ValorTotalMoeda,")
                .AppendLine("SUM(COALESCE(CABECALHO.VL_TRIBUTOS_NF, 0) + COALESCE(CABECALHO.VL_TRIBUTOS_NF_FEDERAL, 0) + COALESCE(CABECALHO.VL_TRIBUTOS_NF_ESTADUAL, 0) + COALESCE(CABECALHO.VL_TRIBUTOS_NF_MUNICIPAL, 0)) OVER () AS ValorTotalAproximadoTributos")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine(") AS DadosValores")
                .ToString();

            return query;
        }

        /// <summary>
        /// Vehicle lookup by code.
        /// </summary>
        private string RetornarQueryVeiculo(string nomeDadosRetorno, string parametroPesquisa)
        {
            // The vehicle is matched by code alone, with no company condition. The helper is used
            // on allocation and invoice headers.
            var query = new StringBuilder()
                .AppendLine("(")
                .AppendLine("SELECT")
                .AppendLine("VEICULO.CD_VEICULO AS Codigo,")
                .AppendLine("VEICULO.DS_VEICULO AS Nome")
                .AppendLine("FROM TBL_ENTIDADES_VEICULOS AS VEICULO")
                .AppendLine($"WHERE VEICULO.CD_VEICULO = {parametroPesquisa}")
                .AppendLine("FOR JSON PATH, WITHOUT_ARRAY_WRAPPER")
                .AppendLine($") AS {nomeDadosRetorno},")
                .ToString();

            return query;
        }
    }
}
