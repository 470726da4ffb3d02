/*
 * Holds one product's sales for a month: overall totals, a start date in Data_Inicial, and 31 day
 * slots of summed amount and quantity, suffixed 00 to 30. Slot NN stands for Data_Inicial plus NN
 * days. VendasPorProdutosMesDetalhado reads one slot pair per index to build daily rows. The
 * formatted properties render the totals and the month, and Zerar writes 1 into every total and
 * slot.
 */
using Newtonsoft.Json;
using System;

namespace S9MobileViewApp.Model
{
    /// <summary>
    /// The slots are separate properties, not an array. Adding or renaming one means changing this
    /// class, Zerar and the switch in VendasPorProdutosMesDetalhado together.
    /// </summary>
    public class VendasPorProdutosMes : IModelZeraValoresDemonstracao
    {
        /// <summary>
        /// Serve para identificar que é o mês
        /// </summary>
        public string Mes { get; set; }

        /// <summary>
        /// The overall totals are stored on their own; nothing here derives them from, or checks
        /// them against, the day slots.
        /// </summary>
        public decimal Preco_Final_Somado { get; set; }
        public decimal Quantidade { get; set; }
        public int Qtde_Fracionada_Casas_Decimais { get; set; }

        /// <summary>
        /// Start of slot 00. Daily row dates are this value plus the slot index, and Mes_Resumido
        /// formats it.
        /// </summary>
        public System.DateTime Data_Inicial { get; set; }

        /// <summary>
        /// Quantities are decimal, so a day slot can hold a fractional amount.
        /// </summary>
        public decimal Preco_Final_Somado_00 { get; set; }
        public decimal Quantidade_00 { get; set; }

        public decimal Preco_Final_Somado_01 { get; set; }
        public decimal Quantidade_01 { get; set; }

        public decimal Preco_Final_Somado_02 { get; set; }
        public decimal Quantidade_02 { get; set; }

        public decimal Preco_Final_Somado_03 { get; set; }
        public decimal Quantidade_03 { get; set; }

        public decimal Preco_Final_Somado_04 { get; set; }
        public decimal Quantidade_04 { get; set; }

        public decimal Preco_Final_Somado_05 { get; set; }
        public decimal Quantidade_05 { get; set; }

        public decimal Preco_Final_Somado_06 { get; set; }
        public decimal Quantidade_06 { get; set; }

        public decimal Preco_Final_Somado_07 { get; set; }
        public decimal Quantidade_07 { get; set; }

        public decimal Preco_Final_Somado_08 { get; set; }
        public decimal Quantidade_08 { get; set; }

        public decimal Preco_Final_Somado_09 { get; set; }
        public decimal Quantidade_09 { get; set; }

        public decimal Preco_Final_Somado_10 { get; set; }
        public decimal Quantidade_10 { get; set; }

        public decimal Preco_Final_Somado_11 { get; set; }
        public decimal Quantidade_11 { get; set; }

        public decimal Preco_Final_Somado_12 { get; set; }
        public decimal Quantidade_12 { get; set; }

        public decimal Preco_Final_Somado_13 { get; set; }
        public decimal Quantidade_13 { get; set; }

        public decimal Preco_Final_Somado_14 { get; set; }
        public decimal Quantidade_14 { get; set; }

        public decimal Preco_Final_Somado_15 { get; set; }
        public decimal Quantidade_15 { get; set; }

        public decimal Preco_Final_Somado_16 { get; set; }
        public decimal Quantidade_16 { get; set; }

        public decimal Preco_Final_Somado_17 { get; set; }
        public decimal Quantidade_17 { get; set; }

        public decimal Preco_Final_Somado_18 { get; set; }
        public decimal Quantidade_18 { get; set; }

        public decimal Preco_Final_Somado_19 { get; set; }
        public decimal Quantidade_19 { get; set; }

        public decimal Preco_Final_Somado_20 { get; set; }
        public decimal Quantidade_20 { get; set; }

        public decimal Preco_Final_Somado_21 { get; set; }
        public decimal Quantidade_21 { get; set; }

        public decimal Preco_Final_Somado_22 { get; set; }
        public decimal Quantidade_22 { get; set; }

        public decimal Preco_Final_Somado_23 { get; set; }
        public decimal Quantidade_23 { get; set; }

        public decimal Preco_Final_Somado_24 { get; set; }
        public decimal Quantidade_24 { get; set; }

        public decimal Preco_Final_Somado_25 { get; set; }
        public decimal Quantidade_25 { get; set; }

        public decimal Preco_Final_Somado_26 { get; set; }
        public decimal Quantidade_26 { get; set; }

        public decimal Preco_Final_Somado_27 { get; set; }
        public decimal Quantidade_27 { get; set; }

        public decimal Preco_Final_Somado_28 { get; set; }
        public decimal Quantidade_28 { get; set; }

        public decimal Preco_Final_Somado_29 { get; set; }
        public decimal Quantidade_29 { get; set; }

        /// <summary>
        /// Slot 30 is the last, giving 31 slots, enough for a 31-day month that starts on
        /// Data_Inicial.
        /// </summary>
        public decimal Preco_Final_Somado_30 { get; set; }
        public decimal Quantidade_30 { get; set; }


        public string Quantidade_Formatada
        {
            get
            {
                // Shows up to four decimals, dropping trailing zeros and, for whole numbers, the
                // decimal separator. With the current culture's separators, 2.5 shows as 2.5, 3
                // shows as 3, and 1.23456 rounds to 1.2346.
                return Quantidade.ToString("###,###,###,##0.####");
            }
        }
        public string Mes_Resumido
        {
            get
            {
                // In a custom date format, "/" is replaced by the culture's date separator. The
                // result is the two-digit month, that separator, and the four-digit year.
                return Data_Inicial.ToString("MM/yyyy");
            }
        }
        public string Preco_Final_Somado_Formatado
        {
            get
            {
                // Fixed two decimals with culture grouping, so 0 shows as 0.00.
                return Preco_Final_Somado.ToString("###,###,###,##0.00");
            }
        }


        /// <summary>
        /// Writes 1 into the two totals and into all 62 slot values, pairs 00 to 30 in order. Mes,
        /// Data_Inicial and Qtde_Fracionada_Casas_Decimais keep their values.
        /// </summary>
        public void Zerar()
        {
            // The overall totals also become 1, so after Zerar the month total reads 1 while the
            // 31 slots add up to 31.
            Preco_Final_Somado = 1;
            Quantidade = 1;

            Preco_Final_Somado_00 = 1;
            Quantidade_00 = 1;

            Preco_Final_Somado_01 = 1;
            Quantidade_01 = 1;

            Preco_Final_Somado_02 = 1;
            Quantidade_02 = 1;

            Preco_Final_Somado_03 = 1;
            Quantidade_03 = 1;

            Preco_Final_Somado_04 = 1;
            Quantidade_04 = 1;

            Preco_Final_Somado_05 = 1;
            Quantidade_05 = 1;

            Preco_Final_Somado_06 = 1;
            Quantidade_06 = 1;

            Preco_Final_Somado_07 = 1;
            Quantidade_07 = 1;

            Preco_Final_Somado_08 = 1;
            Quantidade_08 = 1;

            Preco_Final_Somado_09 = 1;
            Quantidade_09 = 1;

            Preco_Final_Somado_10 = 1;
            Quantidade_10 = 1;

            Preco_Final_Somado_11 = 1;
            Quantidade_11 = 1;

            Preco_Final_Somado_12 = 1;
            Quantidade_12 = 1;

            Preco_Final_Somado_13 = 1;
            Quantidade_13 = 1;

            Preco_Final_Somado_14 = 1;
            Quantidade_14 = 1;

            Preco_Final_Somado_15 = 1;
            Quantidade_15 = 1;

            Preco_Final_Somado_16 = 1;
            Quantidade_16 = 1;

            Preco_Final_Somado_17 = 1;
            Quantidade_17 = 1;

            Preco_Final_Somado_18 = 1;
            Quantidade_18 = 1;

            Preco_Final_Somado_19 = 1;
            Quantidade_19 = 1;

            Preco_Final_Somado_20 = 1;
            Quantidade_20 = 1;

            Preco_Final_Somado_21 = 1;
            Quantidade_21 = 1;

            Preco_Final_Somado_22 = 1;
            Quantidade_22 = 1;

            Preco_Final_Somado_23 = 1;
            Quantidade_23 = 1;

            Preco_Final_Somado_24 = 1;
            Quantidade_24 = 1;

            Preco_Final_Somado_25 = 1;
            Quantidade_25 = 1;

            Preco_Final_Somado_26 = 1;
            Quantidade_26 = 1;

            Preco_Final_Somado_27 = 1;
            Quantidade_27 = 1;

            Preco_Final_Somado_28 = 1;
            Quantidade_28 = 1;

            Preco_Final_Somado_29 = 1;
            Quantidade_29 = 1;

            // Last pair, slot 30. Any slot added to the class needs its own lines here.
            Preco_Final_Somado_30 = 1;
            Quantidade_30 = 1;
        }
    }
}
