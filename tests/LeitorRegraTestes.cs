using System;
using System.Collections.Generic;
using Mivorio.Empresarial.LeitorRegra.Entidades.Atributos;
using Mivorio.Empresarial.LeitorRegra.Servicos;
using Xunit;

namespace Mivorio.Testes
{
    public class LeitorRegraTestes
    {
        public class Item
        {
            [DescricaoCampoRegra(Nome = "Valor")]
            public decimal Valor { get; set; }

            [DescricaoCampoRegra(Nome = "ValorDesconto")]
            public decimal ValorDesconto { get; set; }

            [DescricaoCampoRegra(Nome = "Quantidade")]
            public decimal Quantidade { get; set; }

            [DescricaoCampoRegra(Nome = "Total")]
            public decimal Total { get; set; }

            [DescricaoCampoRegra(Nome = "Regra", CampoRegra = true, ReceberRegra = "Total")]
            public string Regra { get; set; }
        }

        private static Item Calcular(string regra)
        {
            var item = new Item { Valor = 12.5m, ValorDesconto = 2, Quantidade = 4, Regra = regra };
            new RegraMatematicaServico().CalcularRegra<Item>(new List<object> { item });
            return item;
        }

        [Fact]
        public void CalcularRegra_GravaOResultadoDaFormulaNoCampoDestino()
        {
            Assert.Equal(45m, Calcular("(@Valor*@Quantidade)-5").Total);
            Assert.Equal(45m, Calcular("( @Valor * @Quantidade ) - 5\r\n").Total);
            Assert.Equal(18.75m, Calcular("@Valor*1.5").Total);
            Assert.Equal(10.5m, Calcular("@Valor-@ValorDesconto").Total);
        }

        [Fact]
        public void CalcularRegra_NomeSemCampoContaZero()
        {
            Assert.Equal(12.5m, Calcular("@Valor+@Frete").Total);
            Assert.Equal(0m, Calcular("@Frete*2").Total);
        }

        [Fact]
        public void CalcularRegra_FormulaInvalidaLancaErroComONomeDoCampo()
        {
            var erro = Assert.Throws<Exception>(() => Calcular("@Valor*/@Quantidade"));
            Assert.Equal("Erro na Regra de Calculo do campo Total", erro.Message);
            erro = Assert.Throws<Exception>(() => Calcular("@Valor/0"));
            Assert.Equal("Erro na Regra de Calculo do campo Total", erro.Message);
        }
    }
}
