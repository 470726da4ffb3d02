using System;
using Xamarin.Forms;
using S9MobileViewApp.Pages.Base;
using Xamarin.Forms.Xaml;
using S9MobileViewApp.Model;
using S9MobileViewApp.View.Base;
using S9MobileViewApp.Services;
using S9MobileViewApp.Converters;

namespace S9MobileViewApp.Pages
{
	public partial class ContasQuitadasPage : ContentPage
	{
		/// <summary>
		/// Builds the row template for one settled account; the returned cell has no BindingContext
		/// yet, so every bound property is resolved against the row's item when the list binds it.
		/// </summary>
		private static object CreateContaQuitadaCell()
		{
			ViewCell cell = new ViewCell();

			Grid gridCelula = new Grid();
			gridCelula.Margin = new Thickness(5, 0);
			gridCelula.RowDefinitions.Add(new RowDefinition());
			// The second row is a fixed 1-unit strip that holds only the separator; the first row
			// takes the rest of the height.
			gridCelula.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
			// The Auto column sizes to the 2-unit colour bar; content goes in column 1.
			gridCelula.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			gridCelula.ColumnDefinitions.Add(new ColumnDefinition());

			Grid barraCor = new Grid();
			barraCor.SetBinding(VisualElement.BackgroundColorProperty, "Tipo_Conta_Cores");
			barraCor.WidthRequest = 2d;
			// The -5 left margin cancels the row grid's 5-unit side margin, so the bar sits flush
			// with the cell edge, and the -8 bottom stretches it down past the row to meet the
			// separator.
			barraCor.Margin = new Thickness(-5, 0, 0, -8);
			gridCelula.Children.Add(barraCor);

			Grid gridConteudo = new Grid();
			// The 9-unit top offset pushes the text down inside the cell; the colour bar is not
			// offset and runs the full row height.
			gridConteudo.Margin = new Thickness(0, 9, 0, 0);
			Grid.SetColumn(gridConteudo, 1);
			gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			StackLayout stackDescricao = new StackLayout();
			stackDescricao.Orientation = StackOrientation.Horizontal;
			stackDescricao.HorizontalOptions = LayoutOptions.Start;
			stackDescricao.Margin = new Thickness(0, 0, 0, 0);
			stackDescricao.VerticalOptions = LayoutOptions.Start;

			Label labelDescricao = new Label();
			labelDescricao.SetBinding(Label.TextProperty, "Descricao");
			labelDescricao.VerticalTextAlignment = TextAlignment.Start;
			labelDescricao.TextColor = Color.FromRgb(51, 51, 51);
			labelDescricao.HorizontalTextAlignment = TextAlignment.Start;
			labelDescricao.LineBreakMode = LineBreakMode.WordWrap;
			labelDescricao.VerticalOptions = LayoutOptions.Center;
			labelDescricao.HorizontalOptions = LayoutOptions.Start;
			labelDescricao.FontSize = 12;
			stackDescricao.Children.Add(labelDescricao);
			gridConteudo.Children.Add(stackDescricao);

			Grid gridDetalhes = new Grid();
			Grid.SetRow(gridDetalhes, 1);
			gridDetalhes.Margin = new Thickness(0, 0, 0, 0);
			gridDetalhes.ColumnDefinitions.Add(new ColumnDefinition());
			gridDetalhes.ColumnDefinitions.Add(new ColumnDefinition());

			StackLayout stackNome = new StackLayout();
			stackNome.Orientation = StackOrientation.Horizontal;
			Grid.SetColumn(stackNome, 0);
			stackNome.HorizontalOptions = LayoutOptions.Start;

			Label labelNome = new Label();
			labelNome.SetBinding(Label.TextProperty, "Nome_Cli_For");
			labelNome.VerticalTextAlignment = TextAlignment.Center;
			labelNome.TextColor = Color.FromRgb(51, 105, 30);
			labelNome.HorizontalTextAlignment = TextAlignment.Start;
			labelNome.FontSize = 12;
			stackNome.Children.Add(labelNome);
			gridDetalhes.Children.Add(stackNome);

			StackLayout stackValores = new StackLayout();
			stackValores.Orientation = StackOrientation.Vertical;
			Grid.SetColumn(stackValores, 1);
			stackValores.HorizontalOptions = LayoutOptions.End;
			stackValores.Margin = new Thickness(0, 0, 0, 0);
			stackValores.VerticalOptions = LayoutOptions.End;

			Label labelTipoConta = new Label();
			labelTipoConta.SetBinding(Label.TextProperty, "Tipo_Conta_Formatada");
			labelTipoConta.VerticalTextAlignment = TextAlignment.Center;
			// Text colour and the side bar share Tipo_Conta_Cores, so a type's label and bar
			// always match.
			labelTipoConta.SetBinding(Label.TextColorProperty, "Tipo_Conta_Cores");
			labelTipoConta.HorizontalTextAlignment = TextAlignment.End;
			labelTipoConta.LineBreakMode = LineBreakMode.WordWrap;
			labelTipoConta.VerticalOptions = LayoutOptions.Center;
			labelTipoConta.HorizontalOptions = LayoutOptions.End;
			labelTipoConta.FontSize = 12;
			// The type label is shown only for receivables: Pagar_Receber is compared with the
			// parameter "R", and ValorTrue/ValorFalse are the strings "True" and "False" that the
			// IsVisible binding receives.
			ConverterComparaValor comparaValor = new ConverterComparaValor();
			comparaValor.ValorTrue = "True";
			comparaValor.ValorFalse = "False";
			Binding bindingReceber = new Binding();
			bindingReceber.Path = "Pagar_Receber";
			bindingReceber.ConverterParameter = "R";
			bindingReceber.Converter = comparaValor;
			labelTipoConta.SetBinding(VisualElement.IsVisibleProperty, bindingReceber);
			stackValores.Children.Add(labelTipoConta);

			StackLayout stackValor = new StackLayout();
			stackValor.Orientation = StackOrientation.Horizontal;
			stackValor.HorizontalOptions = LayoutOptions.End;
			stackValor.Margin = new Thickness(0, 0, 0, 0);
			stackValor.VerticalOptions = LayoutOptions.End;

			Label labelMoeda = new Label();
			// The currency symbol is fixed text, so Valor_Quitado_Formatado is expected to carry
			// only the number.
			labelMoeda.Text = "R$";
			labelMoeda.VerticalTextAlignment = TextAlignment.Center;
			labelMoeda.TextColor = Color.FromRgb(51, 105, 30);
			labelMoeda.HorizontalTextAlignment = TextAlignment.Center;
			labelMoeda.FontSize = 12;
			stackValor.Children.Add(labelMoeda);

			Label labelValor = new Label();
			labelValor.SetBinding(Label.TextProperty, "Valor_Quitado_Formatado");
			labelValor.VerticalTextAlignment = TextAlignment.Center;
			labelValor.TextColor = Color.FromRgb(139, 195, 74);
			labelValor.HorizontalTextAlignment = TextAlignment.Start;
			labelValor.LineBreakMode = LineBreakMode.WordWrap;
			labelValor.VerticalOptions = LayoutOptions.Center;
			labelValor.HorizontalOptions = LayoutOptions.Start;
			labelValor.FontSize = 12;
			stackValor.Children.Add(labelValor);

			stackValores.Children.Add(stackValor);
			gridDetalhes.Children.Add(stackValores);
			gridConteudo.Children.Add(gridDetalhes);
			gridCelula.Children.Add(gridConteudo);

			Grid separador = new Grid();
			separador.HeightRequest = 1d;
			separador.BackgroundColor = Color.FromRgb(255, 255, 255);
			Grid.SetRow(separador, 1);
			Grid.SetColumn(separador, 0);
			// Spanning both columns with -5 side margins makes the separator run the full cell
			// width, across the bar column and past the row padding on each side.
			Grid.SetColumnSpan(separador, 2);
			separador.Margin = new Thickness(-5, 0, -5, 0);
			gridCelula.Children.Add(separador);

			cell.View = gridCelula;
			return cell;
		}
	}
}
