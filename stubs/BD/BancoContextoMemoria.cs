// Stand-in for SQL Server with the ERP's database, which cannot run here: an IBancoContexto over
// rows that its caller adds per table. The ORM calls work on those rows; ExecutarComandoAsync
// answers a COUNT query with the number of rows held for the table after its FROM, and an export
// query with the rows held for its type, cut by its OFFSET/FETCH suffix. It does not interpret
// filters or FOR JSON: the rows carry the JSON columns as SQL Server returns them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using LinqToDB.Mapping;
using Mivorio.Empresarial.BD;

namespace Stubs.BD
{
    public class BancoContextoMemoria : IBancoContexto
    {
        private static readonly Regex Contagem = new Regex(@"^\s*SELECT\s+COUNT\(.*?\)\s+FROM\s+(\w+)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Pagina = new Regex(@"OFFSET\s+(\d+)\s+ROWS\s+FETCH\s+NEXT\s+(\d+)\s+ROWS\s+ONLY\s*$", RegexOptions.IgnoreCase);

        private readonly Dictionary<string, List<object>> _tabelas;

        /// <param name="tabelas">Rows by table name, shared by every context over the same database.</param>
        public BancoContextoMemoria(Dictionary<string, List<object>> tabelas)
        {
            _tabelas = tabelas;
        }

        public Task<T> BuscarUmRegistroAsync<T>(Expression<Func<T, bool>> predicado, CancellationToken token = default, params Expression<Func<T, object>>[] carregamentos) where T : class
        {
            // The associations are already held by the rows, so the loads need no work here.
            return Task.FromResult(Registros<T>().AsQueryable().FirstOrDefault(predicado));
        }

        public Task<bool> VerificarSeRegistroExisteAsync<T>(Expression<Func<T, bool>> predicado) where T : class
        {
            return Task.FromResult(Registros<T>().AsQueryable().Any(predicado));
        }

        public Task InserirAsync<T>(T registro) where T : class
        {
            lock (_tabelas)
            {
                var tabela = typeof(T).GetCustomAttribute<TableAttribute>()?.Name ?? typeof(T).Name;
                if (!_tabelas.TryGetValue(tabela, out var linhas))
                    _tabelas[tabela] = linhas = new List<object>();
                linhas.Add(registro);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Replaces the row with the same primary key.
        /// </summary>
        public Task AtualizarAsync<T>(T registro) where T : class
        {
            var chaves = typeof(T).GetProperties().Where(p => p.IsDefined(typeof(PrimaryKeyAttribute))).ToList();
            lock (_tabelas)
            {
                foreach (var linhas in _tabelas.Values)
                {
                    int indice = linhas.FindIndex(x => x is T linha && chaves.All(p => Equals(p.GetValue(linha), p.GetValue(registro))));
                    if (indice >= 0)
                        linhas[indice] = registro;
                }
            }
            return Task.CompletedTask;
        }

        public virtual Task<List<T>> ExecutarComandoAsync<T>(string sql, CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            var contagem = Contagem.Match(sql);
            if (contagem.Success)
            {
                int total;
                lock (_tabelas)
                    total = _tabelas.TryGetValue(contagem.Groups[1].Value, out var linhas) ? linhas.Count : 0;
                return Task.FromResult(new List<T> { (T)(object)total });
            }

            var registros = Registros<T>();
            var pagina = Pagina.Match(sql);
            if (pagina.Success)
                registros = registros.Skip(int.Parse(pagina.Groups[1].Value)).Take(int.Parse(pagina.Groups[2].Value)).ToList();
            return Task.FromResult(registros);
        }

        public void Dispose() { }

        private List<T> Registros<T>()
        {
            lock (_tabelas)
                return _tabelas.Values.SelectMany(x => x).OfType<T>().ToList();
        }
    }
}
