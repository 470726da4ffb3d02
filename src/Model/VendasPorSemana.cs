/*
 * Holds one week of sales as fourteen numbered properties: seven summed final prices and seven
 * quantities, each suffix counting days from Dia_Inicio. Zerar overwrites all fourteen for
 * demonstration mode.
 */
using System;

namespace S9MobileViewApp.Model
{
    /// <summary>
    /// Sales of one week by day, from Dia_Inicio (day 0) to day 6.
    /// </summary>
    public class VendasPorSemana : IModelZeraValoresDemonstracao
    {
        /// <summary>
        /// Suffix n is Dia_Inicio plus n days; for example, with a start on the 10th, the _3
        /// properties belong to the 13th.
        /// </summary>
        public DateTime Dia_Inicio { get; set; }

        /// <summary>
        /// The summed final price of each day's sales, from day 0 to day 6.
        /// </summary>
        public decimal Preco_Final_Somado_Vendas_0 { get; set; }
        public decimal Preco_Final_Somado_Vendas_1 { get; set; }
        public decimal Preco_Final_Somado_Vendas_2 { get; set; }
        public decimal Preco_Final_Somado_Vendas_3 { get; set; }
        public decimal Preco_Final_Somado_Vendas_4 { get; set; }
        public decimal Preco_Final_Somado_Vendas_5 { get; set; }
        public decimal Preco_Final_Somado_Vendas_6 { get; set; }

        /// <summary>
        /// The quantity of each day's sales, kept as decimal like the prices.
        /// </summary>
        public decimal Quantidade_Vendas_0 { get; set; }
        public decimal Quantidade_Vendas_1 { get; set; }
        public decimal Quantidade_Vendas_2 { get; set; }
        public decimal Quantidade_Vendas_3 { get; set; }
        public decimal Quantidade_Vendas_4 { get; set; }
        public decimal Quantidade_Vendas_5 { get; set; }
        public decimal Quantidade_Vendas_6 { get; set; }

        /// <summary>
        /// Demo mode sets every day's amounts to one.
        /// </summary>
        public void Zerar()
        {
            // Dia_Inicio is not touched, so the dates stay real while all fourteen amounts become
            // 1.
            Preco_Final_Somado_Vendas_0 = Preco_Final_Somado_Vendas_1 = Preco_Final_Somado_Vendas_2 = Preco_Final_Somado_Vendas_3 = Preco_Final_Somado_Vendas_4 = Preco_Final_Somado_Vendas_5 = Preco_Final_Somado_Vendas_6 = 1;
            Quantidade_Vendas_0 = Quantidade_Vendas_1 = Quantidade_Vendas_2 = Quantidade_Vendas_3 = Quantidade_Vendas_4 = Quantidade_Vendas_5 = Quantidade_Vendas_6 = 1;
        }
    }
}
