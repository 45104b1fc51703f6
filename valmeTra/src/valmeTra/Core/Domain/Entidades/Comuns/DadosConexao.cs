using System;
using LinqToDB.Configuration;
using valmeTra.src.valmeTra.Core.Domain.Interfaces;

namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Comuns
{
    public class DadosConexao : IDadosConexao
    {
        public int CodigoEmpresa { get; set; }

        public int CodigoFilial { get; set; }

        public DateTime DataFinalLogin { get; set; }

        public DateTime DataInicialLogin { get; set; }

        public string NomeUsuario { get; set; }

        public LinqToDbConnectionOptions SqlConnectionBuilder { get; set; }

        public string TokenvalmeTra { get; } = "<HUBCOUNT_API_TOKEN>";
    }
}
