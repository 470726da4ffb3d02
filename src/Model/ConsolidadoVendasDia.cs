/*
 * Per-filial, per-day count with a summed price; Zerar overwrites the summed price with the count,
 * so 12 Vendas gives 12.0.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class ConsolidadoVendasDia : IModelZeraValoresDemonstracao
    {
        public Int32 Ordem_Filial { get; set; }
        public Double Preco_Final_Somado { get; set; }
        
        public DateTime Dia { get; set; }

        public Int32 Vendas { get; set; }

        public void Zerar()
        {
            Preco_Final_Somado = Vendas;
        }
    }
}
