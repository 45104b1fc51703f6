using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using LinqToDB;
using LinqToDB.Async;
using LinqToDB.Configuration;
using LinqToDB.Data;

namespace Mivorio.Empresarial.BD
{
    public class BancoContexto : DataConnection, IBancoContexto
    {
        public BancoContexto(LinqToDbConnectionOptions opcoes) : base(opcoes.Opcoes) { }

        /// <summary>
        /// Opens and closes a connection, so a wrong server, database or login fails here.
        /// </summary>
        public static void TestarConnectionString(LinqToDbConnectionOptions opcoes)
        {
            using var conexao = new DataConnection(opcoes.Opcoes);
            conexao.OpenDbConnection();
        }

        /// <summary>
        /// The first row that matches, or null, with the associations named in carregamentos.
        /// </summary>
        public Task<T> BuscarUmRegistroAsync<T>(Expression<Func<T, bool>> predicado, CancellationToken token = default, params Expression<Func<T, object>>[] carregamentos) where T : class
        {
            IQueryable<T> consulta = this.GetTable<T>();
            foreach (var carregamento in carregamentos)
                consulta = consulta.LoadWith(carregamento);
            return consulta.FirstOrDefaultAsync(predicado, token);
        }

        public Task<bool> VerificarSeRegistroExisteAsync<T>(Expression<Func<T, bool>> predicado) where T : class
        {
            return this.GetTable<T>().AnyAsync(predicado);
        }

        public Task InserirAsync<T>(T registro) where T : class
        {
            return this.InsertAsync(registro);
        }

        public Task AtualizarAsync<T>(T registro) where T : class
        {
            return this.UpdateAsync(registro);
        }

        public Task<List<T>> ExecutarComandoAsync<T>(string sql, CancellationToken token = default)
        {
            return this.QueryToListAsync<T>(sql, token);
        }
    }
}
