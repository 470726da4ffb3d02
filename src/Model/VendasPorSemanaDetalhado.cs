/*
 * Builds one daily row from a VendasPorSemana week. The constructor takes an index from 0 to 6,
 * dates the row at Dia_Inicio plus that many days, copies the matching Preco_Final_Somado_Vendas_N
 * and Quantidade_Vendas_N pair, and names the weekday by index.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class VendasPorSemanaDetalhado
    {
        public decimal Preco_Final_Somado { get; set; }
        public decimal Quantidade { get; set; }
        public DateTime Dia { get; set; }
        /// <summary>
        /// Comes from the index, so index 0 is always Domingo. It matches the date only when
        /// Dia_Inicio is a Sunday.
        /// </summary>
        public string DiaSemana { get; set; }

        /// <summary>
        /// semana must not be null. An index outside 0 to 6 leaves amount and quantity at 0 and
        /// DiaSemana null, with no exception.
        /// </summary>
        public VendasPorSemanaDetalhado(int dia, VendasPorSemana semana)
        {
            Dia = semana.Dia_Inicio.AddDays(dia);

            // Each case copies the pair whose single-digit suffix equals the index, so index 2
            // reads the _2 pair and is labelled Terça.
            switch (dia)
            {
                case 0:
                    Preco_Final_Somado = semana.Preco_Final_Somado_Vendas_0;                    
                    Quantidade = semana.Quantidade_Vendas_0;                    
                    DiaSemana = "Domingo";
                    break;
                case 1:
                    Preco_Final_Somado = semana.Preco_Final_Somado_Vendas_1;
                    Quantidade = semana.Quantidade_Vendas_1;
                    DiaSemana = "Segunda";
                    break;
                case 2:
                    Preco_Final_Somado = semana.Preco_Final_Somado_Vendas_2;
                    Quantidade = semana.Quantidade_Vendas_2;
                    DiaSemana = "Terça";
                    break;
                case 3:
                    Preco_Final_Somado = semana.Preco_Final_Somado_Vendas_3;
                    Quantidade = semana.Quantidade_Vendas_3;
                    DiaSemana = "Quarta";
                    break;
                case 4:
                    Preco_Final_Somado = semana.Preco_Final_Somado_Vendas_4;
                    Quantidade = semana.Quantidade_Vendas_4;
                    DiaSemana = "Quinta";
                    break;
                case 5:
                    Preco_Final_Somado = semana.Preco_Final_Somado_Vendas_5;
                    Quantidade = semana.Quantidade_Vendas_5;
                    DiaSemana = "Sexta";
                    break;
                case 6:
                    Preco_Final_Somado = semana.Preco_Final_Somado_Vendas_6;
                    Quantidade = semana.Quantidade_Vendas_6;
                    DiaSemana = "Sábado";
                    break;
            }
        }

        public string Quantidade_Formatada
        {
            get
            {
                // The quantity is decimal but this format has no decimal places, so 2.6 displays
                // as 3.
                return Quantidade.ToString("###,###,###,##0");
            }
        }
        public string Preco_Final_Somado_Formatado
        {
            get
            {
                // Two fixed decimals with culture grouping.
                return Preco_Final_Somado.ToString("###,###,###,##0.00");
            }
        }

        public string Dia_Formatado
        {
            get
            {
                // Index 6 from a Sunday start on 03/03 gives "Sábado (09/03)". A null DiaSemana
                // leaves the part before the parenthesis empty.
                return string.Format("{0} ({1:dd/MM})", 
                    DiaSemana, Dia);
            }
        }

    }
}
