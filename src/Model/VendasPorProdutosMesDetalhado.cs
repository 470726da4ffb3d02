/*
 * Builds one daily row for a product from a VendasPorProdutosMes. The constructor takes a day
 * index from 0 to 30, dates the row at Data_Inicial plus that many days, and copies the amount and
 * quantity from the slot pair with the same two-digit suffix. The row then offers a formatted
 * amount, a formatted quantity and a day label built from the date. It follows the same pattern as
 * VendasPorMesDetalhado, but reads the product month's slot names and keeps a decimal quantity.
 */
using System;

namespace S9MobileViewApp.Model
{
    /// <summary>
    /// A caller wanting a whole month creates one instance per index from 0 to 30 against the same
    /// month object. Each instance copies its values, so later changes to the month do not reach
    /// rows already built.
    /// </summary>
    public class VendasPorProdutosMesDetalhado
    {
        public decimal Preco_Final_Somado { get; set; }
        /// <summary>
        /// Decimal, so fractional quantities copied from the slot are kept as they are.
        /// </summary>
        public decimal Quantidade { get; set; }
        /// <summary>
        /// Takes its time of day from Data_Inicial.
        /// </summary>
        public DateTime Dia { get; set; }

        /// <summary>
        /// mes must not be null, since Data_Inicial is read before anything else. dia should lie
        /// between 0 and 30.
        /// </summary>
        public VendasPorProdutosMesDetalhado(int dia, VendasPorProdutosMes mes)
        {
            // Set before and independently of the switch. With Data_Inicial on the 1st, dia 9
            // gives the 10th, and an index past the month's last day yields a date in the next
            // month.
            Dia = mes.Data_Inicial.AddDays(dia);

            // No default branch: an index outside 0 to 30 leaves amount and quantity at 0 and
            // throws nothing, while Dia is still set.
            switch (dia)
            {
                // Index 0 reads the _00 pair, which belongs to the Data_Inicial day.
                case 0:
                    Preco_Final_Somado = mes.Preco_Final_Somado_00;
                    Quantidade = mes.Quantidade_00;
                    break;
                case 1:
                    Preco_Final_Somado = mes.Preco_Final_Somado_01;
                    Quantidade = mes.Quantidade_01;
                    break;
                case 2:
                    Preco_Final_Somado = mes.Preco_Final_Somado_02;
                    Quantidade = mes.Quantidade_02;
                    break;
                case 3:
                    Preco_Final_Somado = mes.Preco_Final_Somado_03;
                    Quantidade = mes.Quantidade_03;
                    break;
                case 4:
                    Preco_Final_Somado = mes.Preco_Final_Somado_04;
                    Quantidade = mes.Quantidade_04;
                    break;
                case 5:
                    Preco_Final_Somado = mes.Preco_Final_Somado_05;
                    Quantidade = mes.Quantidade_05;
                    break;
                case 6:
                    Preco_Final_Somado = mes.Preco_Final_Somado_06;
                    Quantidade = mes.Quantidade_06;
                    break;
                case 7:
                    Preco_Final_Somado = mes.Preco_Final_Somado_07;
                    Quantidade = mes.Quantidade_07;
                    break;
                case 8:
                    Preco_Final_Somado = mes.Preco_Final_Somado_08;
                    Quantidade = mes.Quantidade_08;
                    break;
                case 9:
                    Preco_Final_Somado = mes.Preco_Final_Somado_09;
                    Quantidade = mes.Quantidade_09;
                    break;
                case 10:
                    Preco_Final_Somado = mes.Preco_Final_Somado_10;
                    Quantidade = mes.Quantidade_10;
                    break;
                case 11:
                    Preco_Final_Somado = mes.Preco_Final_Somado_11;
                    Quantidade = mes.Quantidade_11;
                    break;
                case 12:
                    Preco_Final_Somado = mes.Preco_Final_Somado_12;
                    Quantidade = mes.Quantidade_12;
                    break;
                case 13:
                    Preco_Final_Somado = mes.Preco_Final_Somado_13;
                    Quantidade = mes.Quantidade_13;
                    break;
                case 14:
                    Preco_Final_Somado = mes.Preco_Final_Somado_14;
                    Quantidade = mes.Quantidade_14;
                    break;
                case 15:
                    Preco_Final_Somado = mes.Preco_Final_Somado_15;
                    Quantidade = mes.Quantidade_15;
                    break;
                case 16:
                    Preco_Final_Somado = mes.Preco_Final_Somado_16;
                    Quantidade = mes.Quantidade_16;
                    break;
                case 17:
                    Preco_Final_Somado = mes.Preco_Final_Somado_17;
                    Quantidade = mes.Quantidade_17;
                    break;
                case 18:
                    Preco_Final_Somado = mes.Preco_Final_Somado_18;
                    Quantidade = mes.Quantidade_18;
                    break;
                case 19:
                    Preco_Final_Somado = mes.Preco_Final_Somado_19;
                    Quantidade = mes.Quantidade_19;
                    break;
                case 20:
                    Preco_Final_Somado = mes.Preco_Final_Somado_20;
                    Quantidade = mes.Quantidade_20;
                    break;
                case 21:
                    Preco_Final_Somado = mes.Preco_Final_Somado_21;
                    Quantidade = mes.Quantidade_21;
                    break;
                case 22:
                    Preco_Final_Somado = mes.Preco_Final_Somado_22;
                    Quantidade = mes.Quantidade_22;
                    break;
                case 23:
                    Preco_Final_Somado = mes.Preco_Final_Somado_23;
                    Quantidade = mes.Quantidade_23;
                    break;
                case 24:
                    Preco_Final_Somado = mes.Preco_Final_Somado_24;
                    Quantidade = mes.Quantidade_24;
                    break;
                case 25:
                    Preco_Final_Somado = mes.Preco_Final_Somado_25;
                    Quantidade = mes.Quantidade_25;
                    break;
                case 26:
                    Preco_Final_Somado = mes.Preco_Final_Somado_26;
                    Quantidade = mes.Quantidade_26;
                    break;
                case 27:
                    Preco_Final_Somado = mes.Preco_Final_Somado_27;
                    Quantidade = mes.Quantidade_27;
                    break;
                case 28:
                    Preco_Final_Somado = mes.Preco_Final_Somado_28;
                    Quantidade = mes.Quantidade_28;
                    break;
                case 29:
                    Preco_Final_Somado = mes.Preco_Final_Somado_29;
                    Quantidade = mes.Quantidade_29;
                    break;
                // Index 30 reads the last pair, _30.
                case 30:
                    Preco_Final_Somado = mes.Preco_Final_Somado_30;
                    Quantidade = mes.Quantidade_30;
                    break;
            }
        }

        public string Quantidade_Formatada
        {
            get
            {
                // Up to four decimals, with trailing zeros dropped: 0.5 shows as 0.5 and 10 shows
                // as 10, using the current culture's separators.
                return Quantidade.ToString("###,###,###,##0.####");
            }
        }
        public string Preco_Final_Somado_Formatado
        {
            get
            {
                // Always two decimals, so 12 shows as 12.00.
                return Preco_Final_Somado.ToString("###,###,###,##0.00");
            }
        }

        /// <summary>
        /// The weekday name is chosen from Dia.DayOfWeek, so it matches the actual date no matter
        /// which weekday Data_Inicial falls on.
        /// </summary>
        public string Dia_Formatado
        {
            get
            {
                // All seven DayOfWeek values are handled, so diaSemana is always assigned and the
                // empty default is never taken.
                string diaSemana = null;
                switch (Dia.DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        diaSemana = "Domingo";
                        break;
                    case DayOfWeek.Monday:
                        diaSemana = "Segunda";
                        break;
                    case DayOfWeek.Tuesday:
                        diaSemana = "Terça";
                        break;
                    case DayOfWeek.Wednesday:
                        diaSemana = "Quarta";
                        break;
                    case DayOfWeek.Thursday:
                        diaSemana = "Quinta";
                        break;
                    case DayOfWeek.Friday:
                        diaSemana = "Sexta";
                        break;
                    case DayOfWeek.Saturday:
                        diaSemana = "Sábado";
                        break;
                    default:
                        break;
                }

                // A Dia on the 9th that is a Sunday gives "Dia 09 (Domingo)".
                return string.Format("Dia {0:00} ({1})", Dia.Day, diaSemana);
            }
        }
    }
}
