using System;
using System.ComponentModel;
using LinqToDB.Mapping;

namespace Mivorio.Empresarial.BD.Tabelas.HubCount
{
    /// <summary>
    /// One record per company (ConfiguracaoHubcount.sql creates the table). Each Bool* carries as
    /// its Description the name of the integration it switches on.
    /// </summary>
    [Table("TBL_HUBCOUNT_CONFIGURACAO")]
    public class ConfiguracaoHubcount
    {
        [PrimaryKey, Column("CD_EMPRESA")]
        public int CodigoEmpresa { get; set; }

        [Column("CD_FILIAL")]
        public int CodigoFilial { get; set; }

        [Column("CD_USUARIO")]
        public int CodigoUsuario { get; set; }

        [Column("DT_ATUALIZACAO")]
        public DateTime DataAtualizacao { get; set; }

        [Column("DS_URL_DASHBOARD")]
        public string DescricaoUrlDashboard { get; set; }

        [Description("Contas a Pagar"), Column("X_CONTA_PAGAR")]
        public bool BoolContaPagar { get; set; }

        [Description("Contas a Receber"), Column("X_CONTA_RECEBER")]
        public bool BoolContaReceber { get; set; }

        [Description("Desdobramento de Custo"), Column("X_DESDOBRAMENTO_CUSTO")]
        public bool BoolDesdobramentoCusto { get; set; }

        [Description("Lançamento Contábil"), Column("X_LANCAMENTO_CONTABIL")]
        public bool BoolLancamentoContabil { get; set; }

        [Description("Nota Fiscal Entrada"), Column("X_NOTA_FISCAL_ENTRADA")]
        public bool BoolNotaFiscalEntrada { get; set; }

        [Description("Nota Fiscal Venda"), Column("X_NOTA_FISCAL_VENDA")]
        public bool BoolNotaFiscalVenda { get; set; }

        [Description("Outras Notas Fiscais"), Column("X_NOTA_FISCAL_OUTRAS")]
        public bool BoolNotaFiscalOutrasNotas { get; set; }

        [Column("DS_URL_CONTA_PAGAR")]
        public string DescricaoUrlContaPagar { get; set; }

        [Column("DS_URL_CONTA_RECEBER")]
        public string DescricaoUrlContaReceber { get; set; }

        [Column("DS_URL_DESDOBRAMENTO_CUSTO")]
        public string DescricaoUrlDesdobramentoCusto { get; set; }

        [Column("DS_URL_LANCAMENTO_CONTABIL")]
        public string DescricaoUrlLancamentoContabil { get; set; }

        [Column("DS_URL_NOTA_FISCAL_ENTRADA")]
        public string DescricaoUrlNotaFiscalEntrada { get; set; }

        [Column("DS_URL_NOTA_FISCAL_VENDA")]
        public string DescricaoUrlNotaFiscalVenda { get; set; }

        [Column("DS_URL_NOTA_FISCAL_OUTRAS")]
        public string DescricaoUrlNotaFiscalOutrasNotas { get; set; }
    }
}
