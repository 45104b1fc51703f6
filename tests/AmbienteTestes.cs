using System;
using System.Globalization;
using System.IO;
using LinqToDB;
using LinqToDB.Configuration;
using LinqToDB.Data;
using LinqToDB.DataProvider.SQLite;
using Mivorio.Empresarial.BD.Tabelas;
using Mivorio.Empresarial.BD.Tabelas.GerenciadorEmpresa;
using Mivorio.Empresarial.BD.Tabelas.HubCount;
using Stubs.HubCount;

namespace Mivorio.Testes
{
    /// <summary>
    /// One HubCount stand-in for the whole run; HUBCOUNT_URL points the library at it.
    /// </summary>
    internal static class AmbienteTestes
    {
        public static readonly ServidorHubCount HubCount = Iniciar();

        public static void UsarCulturaBrasileira() =>
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("pt-BR");

        /// <summary>
        /// A new SQLite database file with the tables of the mapped rows that valmeTra reads.
        /// </summary>
        public static LinqToDbConnectionOptions NovoBancoSqlite()
        {
            var opcoes = new LinqToDbConnectionOptions(new DataOptions()
                .UseSQLite($"Data Source={Path.GetTempFileName()}", SQLiteProvider.Microsoft));
            using var banco = new DataConnection(opcoes.Opcoes);
            banco.CreateTable<ConfiguracaoHubcount>();
            banco.CreateTable<Usuario>();
            banco.CreateTable<Empresa>();
            banco.CreateTable<Filial>();
            banco.CreateTable<Entidade>();
            banco.CreateTable<Cidade>();
            banco.CreateTable<Estado>();
            return opcoes;
        }

        private static ServidorHubCount Iniciar()
        {
            var servidor = new ServidorHubCount();
            Environment.SetEnvironmentVariable("HUBCOUNT_URL", servidor.UrlApi);
            return servidor;
        }
    }
}
