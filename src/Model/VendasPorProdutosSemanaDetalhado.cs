/*
 * Builds one daily row from a VendasPorProdutosSemana. The constructor takes an index from 0 to 6,
 * dates the row at Dia_Inicio plus that many days, copies the slot pair with that suffix, and
 * assigns a Portuguese weekday name by index. The row carries the week's decimal count, so its
 * quantity is formatted the same way as the week's.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class VendasPorProdutosSemanaDetalhado
    {
        public int Qtde_Fracionada_Casas_Decimais { get; set; }
        public decimal Preco_Final_Somado { get; set; }
        public decimal Quantidade { get; set; }
        public DateTime Dia { get; set; }
        /// <summary>
        /// Set from the index, not from Dia.DayOfWeek, so it names the real weekday only when
        /// Dia_Inicio is a Sunday.
        /// </summary>
        public string DiaSemana { get; set; }

        /// <summary>
        /// semana must not be null. An index outside 0 to 6 still gets a date but leaves amount and
        /// quantity at 0 and DiaSemana null.
        /// </summary>
        public VendasPorProdutosSemanaDetalhado(int dia, VendasPorProdutosSemana semana)
        {
            // Copied first so that Quantidade_Formatada uses the week's precision for this day's
            // value.
            Qtde_Fracionada_Casas_Decimais = semana.Qtde_Fracionada_Casas_Decimais;

            Dia = semana.Dia_Inicio.AddDays(dia);

            switch (dia)
            {
                case 0:
                    Preco_Final_Somado = semana.Preco_Final_Somado_0;                    
                    Quantidade = semana.Quantidade_0;                    
                    DiaSemana = "Domingo";
                    break;
                case 1:
                    Preco_Final_Somado = semana.Preco_Final_Somado_1;
                    Quantidade = semana.Quantidade_1;
                    DiaSemana = "Segunda";
                    break;
                case 2:
                    Preco_Final_Somado = semana.Preco_Final_Somado_2;
                    Quantidade = semana.Quantidade_2;
                    DiaSemana = "Terça";
                    break;
                case 3:
                    Preco_Final_Somado = semana.Preco_Final_Somado_3;
                    Quantidade = semana.Quantidade_3;
                    DiaSemana = "Quarta";
                    break;
                case 4:
                    Preco_Final_Somado = semana.Preco_Final_Somado_4;
                    Quantidade = semana.Quantidade_4;
                    DiaSemana = "Quinta";
                    break;
                case 5:
                    Preco_Final_Somado = semana.Preco_Final_Somado_5;
                    Quantidade = semana.Quantidade_5;
                    DiaSemana = "Sexta";
                    break;
                case 6:
                    Preco_Final_Somado = semana.Preco_Final_Somado_6;
                    Quantidade = semana.Quantidade_6;
                    DiaSemana = "Sábado";
                    break;
            }
        }

        public string Quantidade_Formatada
        {
            get
            {
                // Same rule as the week: 2 decimals turns 1.5 into 1.50, while 0 or anything
                // outside 1 to 4 rounds to a whole number.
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

        public string Dia_Formatado
        {
            get
            {
                // Index 3 from a Sunday start on 03/03 gives "Quarta (06/03)". The "/" follows the
                // culture's date separator.
                return string.Format("{0} ({1:dd/MM})", 
                    DiaSemana, Dia);
            }
        }

    }
}
