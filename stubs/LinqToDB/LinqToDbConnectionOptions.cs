// Stand-in for linq2db 3's LinqToDbConnectionOptionsBuilder and LinqToDbConnectionOptions, which
// the program's files use: linq2db 3 is not served here, so these hand on to linq2db 6's
// DataOptions.
using LinqToDB.DataProvider.SqlServer;

namespace LinqToDB.Configuration
{
    public class LinqToDbConnectionOptions
    {
        public LinqToDbConnectionOptions(DataOptions opcoes)
        {
            Opcoes = opcoes;
        }

        public DataOptions Opcoes { get; }
    }

    public class LinqToDbConnectionOptionsBuilder
    {
        private DataOptions _opcoes = new DataOptions();

        public LinqToDbConnectionOptionsBuilder UseSqlServer(string connectionString)
        {
            _opcoes = _opcoes.UseSqlServer(connectionString, SqlServerVersion.AutoDetect, SqlServerProvider.SystemDataSqlClient);
            return this;
        }

        public LinqToDbConnectionOptions Build() => new LinqToDbConnectionOptions(_opcoes);
    }
}
