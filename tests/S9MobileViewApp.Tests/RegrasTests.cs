using System.Linq;
using S9MobileViewApp.Collections;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Model;
using Xunit;

namespace S9MobileViewApp.Tests
{
    public class RegrasTests
    {
        [Fact]
        public void AgrupamentoMantemOrdemDeChegadaDosGrupos()
        {
            var lista = new GroupingObservableCollection<string, Movimento>(m => m.Nome_Filial);
            lista.Add(new Movimento { Nome_Filial = "Centro", Sequencia = 1 });
            lista.Add(new Movimento { Nome_Filial = "Norte", Sequencia = 2 });
            lista.Add(new Movimento { Nome_Filial = "Centro", Sequencia = 3 });

            Assert.Equal(new[] { "Centro", "Norte" }, lista.Select(g => g.Key));
            Assert.Equal(new[] { 1, 3 }, lista[0].Select(m => m.Sequencia));
        }

        [Fact]
        public void ConversoresComparamPeloTextoEAusenciaDeParametroSignificaValorPresente()
        {
            Assert.Equal(true, new ConverterSeIgual().Convert(0, null, "0", null));
            Assert.Equal(false, new ConverterSeDiferente().Convert(null, null, null, null));
            Assert.Equal(true, new ConverterSeDiferente().Convert(System.DateTime.Now, null, null, null));
            var compara = new ConverterComparaValor { ValorTrue = "True", ValorFalse = "False" };
            Assert.Equal("True", compara.Convert("R", null, "R", null));
            Assert.Equal("False", compara.Convert("P", null, "R", null));
        }
    }
}
