/*
 * Connection data contract: company and branch codes, a login date range, a user name, a read-only
 * token string and LinqToDB connection options.
 */
using LinqToDB.Configuration;
using System;

namespace valmeTra.src.valmeTra.Core.Domain.Interfaces
{
    public interface IDadosConexao
    {
        int CodigoEmpresa { get; set; }
        int CodigoFilial { get; set; }
        DateTime DataFinalLogin { get; set; }
        DateTime DataInicialLogin { get; set; }
        string NomeUsuario { get; set; }
        string TokenvalmeTra { get; }
        LinqToDbConnectionOptions SqlConnectionBuilder { get; set; }
    }
}
