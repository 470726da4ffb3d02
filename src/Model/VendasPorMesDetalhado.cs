/*
 * Turns one day of a monthly sales record (VendasPorMes, read through its slots
 * Preco_Final_Somado_Vendas_00 to _30 and Quantidade_Vendas_00 to _30) into a row with a date, a
 * summed amount and a count. The constructor dates the row by adding the day index to the month's
 * Data_Inicial. It then copies the slot pair whose two-digit suffix matches that index. The
 * read-only properties rebuild display text from those values on every read.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class VendasPorMesDetalhado
    {
        /// <summary>
        /// Summed final price of the day's sales. It stays 0 when the index passed to the
        /// constructor matches no slot.
        /// </summary>
        public decimal Preco_Final_Somado { get; set; }
        /// <summary>
        /// Whole-number count, so the quantity format below never shows decimals.
        /// </summary>
        public int Quantidade { get; set; }
        /// <summary>
        /// Calendar date of the row. It keeps the time of day of the month's Data_Inicial.
        /// </summary>
        public DateTime Dia {get;set;}

        /// <summary>
        /// Expects mes to be non-null, because its Data_Inicial is read first and a null month
        /// throws NullReferenceException. Expects dia to be in the range 0 to 30.
        /// </summary>
        public VendasPorMesDetalhado(int dia, VendasPorMes mes)
        {
            // The date is set before the switch, so even an index that matches no slot gets a
            // date. Index 0 is Data_Inicial itself: with Data_Inicial on the 1st, index 4 gives
            // the 5th and index 30 the 31st. In a shorter month, AddDays carries the highest
            // indexes into the next month.
            Dia = mes.Data_Inicial.AddDays(dia);

            // Index NN selects the pair whose suffix is NN padded to two digits. There is no
            // default branch, so a negative index or one above 30 raises no error and leaves both
            // values at 0.
            switch (dia)
            {
                case 0:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_00;                    
                    Quantidade = mes.Quantidade_Vendas_00;                    
                    break;
                case 1:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_01;
                    Quantidade = mes.Quantidade_Vendas_01;
                    break;
                case 2:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_02;
                    Quantidade = mes.Quantidade_Vendas_02;
                    break;
                case 3:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_03;
                    Quantidade = mes.Quantidade_Vendas_03;
                    break;
                case 4:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_04;
                    Quantidade = mes.Quantidade_Vendas_04;
                    break;
                case 5:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_05;
                    Quantidade = mes.Quantidade_Vendas_05;
                    break;
                case 6:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_06;
                    Quantidade = mes.Quantidade_Vendas_06;
                    break;
                case 7:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_07;
                    Quantidade = mes.Quantidade_Vendas_07;
                    break;
                case 8:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_08;
                    Quantidade = mes.Quantidade_Vendas_08;
                    break;
                case 9:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_09;
                    Quantidade = mes.Quantidade_Vendas_09;
                    break;
                case 10:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_10;
                    Quantidade = mes.Quantidade_Vendas_10;
                    break;
                case 11:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_11;
                    Quantidade = mes.Quantidade_Vendas_11;
                    break;
                case 12:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_12;
                    Quantidade = mes.Quantidade_Vendas_12;
                    break;
                case 13:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_13;
                    Quantidade = mes.Quantidade_Vendas_13;
                    break;
                case 14:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_14;
                    Quantidade = mes.Quantidade_Vendas_14;
                    break;
                case 15:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_15;
                    Quantidade = mes.Quantidade_Vendas_15;
                    break;
                case 16:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_16;
                    Quantidade = mes.Quantidade_Vendas_16;
                    break;
                case 17:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_17;
                    Quantidade = mes.Quantidade_Vendas_17;
                    break;
                case 18:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_18;
                    Quantidade = mes.Quantidade_Vendas_18;
                    break;
                case 19:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_19;
                    Quantidade = mes.Quantidade_Vendas_19;
                    break;
                case 20:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_20;
                    Quantidade = mes.Quantidade_Vendas_20;
                    break;
                case 21:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_21;
                    Quantidade = mes.Quantidade_Vendas_21;
                    break;
                case 22:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_22;
                    Quantidade = mes.Quantidade_Vendas_22;
                    break;
                case 23:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_23;
                    Quantidade = mes.Quantidade_Vendas_23;
                    break;
                case 24:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_24;
                    Quantidade = mes.Quantidade_Vendas_24;
                    break;
                case 25:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_25;
                    Quantidade = mes.Quantidade_Vendas_25;
                    break;
                case 26:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_26;
                    Quantidade = mes.Quantidade_Vendas_26;
                    break;
                case 27:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_27;
                    Quantidade = mes.Quantidade_Vendas_27;
                    break;
                case 28:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_28;
                    Quantidade = mes.Quantidade_Vendas_28;
                    break;
                case 29:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_29;
                    Quantidade = mes.Quantidade_Vendas_29;
                    break;
                // Index 30 is the last slot, giving 31 in all, enough for the longest month when
                // Data_Inicial is its first day.
                case 30:
                    Preco_Final_Somado = mes.Preco_Final_Somado_Vendas_30;
                    Quantidade = mes.Quantidade_Vendas_30;
                    break;
            }
        }

        /// <summary>
        /// The group separator comes from the current culture, and the final 0 keeps at least one
        /// digit, so zero shows as "0" rather than an empty string. For example, 1234567 shows as
        /// 1,234,567 where the culture groups with commas.
        /// </summary>
        public string Quantidade_Formatada
        {
            get
            {
                return Quantidade.ToString("###,###,###,##0");
            }
        }
        /// <summary>
        /// Always two decimals: 1234.5 shows as 1,234.50 with comma grouping and a dot decimal
        /// separator, and 0 shows as 0.00.
        /// </summary>
        public string Preco_Final_Somado_Formatado
        {
            get
            {
                return Preco_Final_Somado.ToString("###,###,###,##0.00");
            }
        }

        /// <summary>
        /// Weekday names come from this switch on DayOfWeek rather than from culture date
        /// formatting, so the Portuguese names appear whatever the device culture is.
        /// </summary>
        public string Dia_Formatado
        {
            get
            {
                // Every DateTime has one of the seven DayOfWeek values handled below, so the
                // default branch never runs and diaSemana is always set before formatting.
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

                // {0:00} pads the day of month to two digits: a Dia that is the 5th and a Friday
                // gives "Dia 05 (Sexta)".
                return string.Format("Dia {0:00} ({1})", Dia.Day, diaSemana);
            }
        }
    }
}
