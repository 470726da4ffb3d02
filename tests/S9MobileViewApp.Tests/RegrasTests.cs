/*
 * Checks three app pieces directly, without the phone: the grouping collection's order, the
 * Combobox keeping a bound selection when its list is replaced, and the converters' comparisons.
 */
using System.Linq;
using S9MobileViewApp.Collections;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Model;
using S9MobileViewApp.Pages;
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

            // Groups follow the order in which their keys first arrive, and each group keeps its
            // items in insertion order, so Centro holds sequences 1 and 3.
            Assert.Equal(new[] { "Centro", "Norte" }, lista.Select(g => g.Key));
            Assert.Equal(new[] { 1, 3 }, lista[0].Select(m => m.Sequencia));
        }

        class Escolha { public Filiais Filial { get; set; } }

        [Fact]
        public void ComboboxMantemAEscolhaQuandoAListaNovaAContem()
        {
            var escolha = new Escolha { Filial = new Filiais { Ordem = 2 } };
            // The bound Filial is a separate object with only Ordem set, yet the combo finds '2 -
            // Centro', so the match is not by reference.
            var combo = new Combobox { BindingContext = escolha };
            combo.SetBinding(Combobox.SelectedItemProperty, new Xamarin.Forms.Binding("Filial"));
            combo.ItemsSource = new[] { Filiais.Todas, new Filiais { Codigo = 2, Nome = "Centro", Ordem = 2 } };
            Assert.Equal("2 - Centro", combo.Items[combo.SelectedIndex]);

            // The new list moves Centro from index 1 to 2. The selection must follow it, and the
            // two-way binding must not clear the bound value.
            combo.ItemsSource = new[] { Filiais.Todas, new Filiais { Codigo = 1, Nome = "Matriz", Ordem = 1 }, new Filiais { Codigo = 2, Nome = "Centro", Ordem = 2 } };
            Assert.Equal(2, escolha.Filial?.Ordem);
            Assert.Equal("2 - Centro", combo.Items[combo.SelectedIndex]);
        }

        [Fact]
        public void ConversoresComparamPeloTextoEAusenciaDeParametroSignificaValorPresente()
        {
            // The int 0 equals the text '0', so values are compared as text. With no parameter, as
            // below, the result is whether a value is present.
            Assert.Equal(true, new ConverterSeIgual().Convert(0, null, "0", null));
            Assert.Equal(false, new ConverterSeDiferente().Convert(null, null, null, null));
            Assert.Equal(true, new ConverterSeDiferente().Convert(System.DateTime.Now, null, null, null));
            var compara = new ConverterComparaValor { ValorTrue = "True", ValorFalse = "False" };
            Assert.Equal("True", compara.Convert("R", null, "R", null));
            Assert.Equal("False", compara.Convert("P", null, "R", null));
        }
    }
}
