/*
 * Holds one product's sales for a week: overall totals, a start day, the quantity's decimal count,
 * and seven day slots suffixed 0 to 6. VendasPorProdutosSemanaDetalhado reads these slots by
 * index. The formatted properties render the totals and the week range, and Zerar writes 1 into
 * every total and slot.
 */
using System;
using Xamarin.Forms;

namespace S9MobileViewApp.Model
{
    public class VendasPorProdutosSemana : IModelZeraValoresDemonstracao
    {
        /// <summary>
        /// Serve para identificar que é a semana
        /// </summary>
        public string Semana { get; set; }

        public decimal Preco_Final_Somado { get; set; }
        public decimal Quantidade { get; set; }
        /// <summary>
        /// Start of slot 0. VendasPorProdutosSemanaDetalhado labels slot 0 as Domingo, so the names
        /// match the dates only when this value is a Sunday.
        /// </summary>
        public DateTime Dia_Inicio { get; set; }
        public int Qtde_Fracionada_Casas_Decimais { get; set; }

        public decimal Preco_Final_Somado_0 { get; set; }
        public decimal Quantidade_0 { get; set; }

        public decimal Preco_Final_Somado_1 { get; set; }
        public decimal Quantidade_1 { get; set; }

        public decimal Preco_Final_Somado_2 { get; set; }
        public decimal Quantidade_2 { get; set; }

        public decimal Preco_Final_Somado_3 { get; set; }
        public decimal Quantidade_3 { get; set; }

        public decimal Preco_Final_Somado_4 { get; set; }
        public decimal Quantidade_4 { get; set; }

        public decimal Preco_Final_Somado_5 { get; set; }
        public decimal Quantidade_5 { get; set; }

        public decimal Preco_Final_Somado_6 { get; set; }
        public decimal Quantidade_6 { get; set; }


        public string Quantidade_Formatada
        {
            get
            {
                // A value of 1 to 4 gives that many fixed decimals; any other value, 0 included,
                // shows a rounded whole number.
                switch (Qtde_Fracionada_Casas_Decimais)
                {
                    case 4:
                        return Quantidade.ToString("###,###,###,##0.0000");
                    case 3:
                        return Quantidade.ToString("###,###,###,##0.000");
                    case 2:
                        return Quantidade.ToString("###,###,###,##0.00");
                    case 1:
                        return Quantidade.ToString("###,###,###,##0.0");
                    default:
                        return Quantidade.ToString("###,###,###,##0");
                }
            }
        }
        public string Preco_Final_Somado_Formatado
        {
            get
            {
                return Preco_Final_Somado.ToString("###,###,###,##0.00");
            }
        }

        public string Semana_Formatada
        {
            get
            {
                // Adding seven days and taking off one second lands on the last second of the
                // sixth day after a midnight start. A start at midnight on 03/03 gives "03/03 -
                // 09/03", with "/" following the culture's date separator.
                return string.Format("{0:dd/MM} - {1:dd/MM}", Dia_Inicio,
                    Dia_Inicio.AddDays(7).AddSeconds(-1));
            }
        }


        /// <summary>
        /// Sets the two totals and all 14 slot values to 1. Semana, Dia_Inicio and
        /// Qtde_Fracionada_Casas_Decimais are untouched.
        /// </summary>
        public void Zerar()
        {
            Preco_Final_Somado = 1;
            Quantidade = 1;

            Quantidade_0 = 1;
            Quantidade_1 = 1;
            Quantidade_2 = 1;
            Quantidade_3 = 1;
            Quantidade_4 = 1;
            Quantidade_5 = 1;
            Quantidade_6 = 1;

            Preco_Final_Somado_0 = 1;
            Preco_Final_Somado_1 = 1;
            Preco_Final_Somado_2 = 1;
            Preco_Final_Somado_3 = 1;
            Preco_Final_Somado_4 = 1;
            Preco_Final_Somado_5 = 1;
            Preco_Final_Somado_6 = 1;
        }
    }
}
