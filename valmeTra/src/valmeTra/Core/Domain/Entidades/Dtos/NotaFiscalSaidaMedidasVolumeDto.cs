namespace valmeTra.src.valmeTra.Core.Domain.Entidades.Dtos
{
    public class NotaFiscalSaidaMedidasVolumeDto
    {
        public string NumeracaoVolumes { get; set; }

        public decimal NumeroPesoBruto { get; set; }

        public decimal? NumeroPesoDestino { get; set; }

        public decimal NumeroPesoLiquido { get; set; }

        public float? NumeroQuantidadeVolume { get; set; }
    }
}
