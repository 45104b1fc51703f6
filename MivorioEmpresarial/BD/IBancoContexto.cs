using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Mivorio.Empresarial.BD
{
    /// <summary>
    /// Access to the ERP's database: the mapped rows and raw T-SQL.
    /// </summary>
    public interface IBancoContexto : IDisposable
    {
        Task<T> BuscarUmRegistroAsync<T>(Expression<Func<T, bool>> predicado, CancellationToken token = default, params Expression<Func<T, object>>[] carregamentos) where T : class;

        Task<bool> VerificarSeRegistroExisteAsync<T>(Expression<Func<T, bool>> predicado) where T : class;

        Task InserirAsync<T>(T registro) where T : class;

        Task AtualizarAsync<T>(T registro) where T : class;

        Task<List<T>> ExecutarComandoAsync<T>(string sql, CancellationToken token = default);
    }
}
