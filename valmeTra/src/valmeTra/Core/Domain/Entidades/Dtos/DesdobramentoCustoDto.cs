/*
 * Defines one cost-split line. It links a posting, identified by CodigoLancamento, CodigoOrigem
 * and CodigoSequencia, to a cost center, employee, management account, branch, work site, vehicle
 * and user. As in the other records, each lookup has a Dados string twin. ShouldSerializeDados
 * methods that return false keep those strings out of serialized output, so only the typed objects
 * are written.
 */
namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    using System;

    /// <summary>
    /// The employee carries the same document and location fields as a customer or supplier.
    /// </summary>
    public class DesdobramentoCustoColaboradorDto
    {
        public int Codigo { get; set; }
        public int CodigoCidade { get; set; }
        public int CodigoEstado { get; set; }
        public string CpfCnpj { get; set; }
        public string InscricaoEstadual { get; set; }
        public string Nome { get; set; }
        public string NomeCidade { get; set; }
        public string NomeUf { get; set; }
    }

    public class DesdobramentoCustoDadosSimplesDto
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
    }

    public class DesdobramentoCustoDto
    {
        public DesdobramentoCustoDadosSimplesDto CentroCusto { get; set; }
        public int CodigoLancamento { get; set; }
        public int CodigoOrigem { get; set; }
        public int CodigoSequencia { get; set; }
        public DesdobramentoCustoColaboradorDto Colaborador { get; set; }
        public DesdobramentoCustoDadosSimplesDto ContaGerencial { get; set; }
        public string DadosCentroCusto { get; set; }
        public string DadosColaborador { get; set; }
        public string DadosContaGerencial { get; set; }
        public string DadosFilial { get; set; }
        public string DadosObra { get; set; }
        public string DadosUsuario { get; set; }
        public string DadosVeiculo { get; set; }
        public DateTime DataCompetencia { get; set; }
        public DateTime DataEmissao { get; set; }
        public DateTime DataLancamento { get; set; }
        /// <summary>
        /// Unlike the other three dates, DataPagamento is nullable, so a missing payment date reads
        /// as null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? DataPagamento { get; set; }
        public DesdobramentoCustoDadosSimplesDto Filial { get; set; }
        public string NomeOrigem { get; set; }
        public DesdobramentoCustoDadosSimplesDto Obra { get; set; }
        public string Observacao { get; set; }
        /// <summary>
        /// Percentual is nullable and separate from ValorCusto. Nothing here derives one from the
        /// other, so a line may arrive with only the amount.
        /// </summary>
        public decimal? Percentual { get; set; }
        public DesdobramentoCustoDadosSimplesDto Usuario { get; set; }
        public decimal ValorCusto { get; set; }
        public DesdobramentoCustoDadosSimplesDto Veiculo { get; set; }

        /// <summary>
        /// This always returns false, like the six methods after it, so the raw Dados strings are
        /// never written out.
        /// </summary>
        public bool ShouldSerializeDadosCentroCusto() => false;

        public bool ShouldSerializeDadosColaborador() => false;

        public bool ShouldSerializeDadosContaGerencial() => false;

        public bool ShouldSerializeDadosFilial() => false;

        public bool ShouldSerializeDadosObra() => false;

        public bool ShouldSerializeDadosUsuario() => false;

        public bool ShouldSerializeDadosVeiculo() => false;
    }
}
