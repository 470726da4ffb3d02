/*
 * Per-filial, per-day count with a summed price; Zerar overwrites the summed price with the count,
 * so 7 Devolucoes gives 7.0.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class ConsolidadoDevolucoesDia : IModelZeraValoresDemonstracao
    {
        public Int32 Ordem_Filial { get; set; }
        public Double Preco_Final_Somado { get; set; }
        
        public DateTime Dia { get; set; }

        public Int32 Devolucoes { get; set; }

        public void Zerar()
        {
            Preco_Final_Somado = Devolucoes;
        }
    }
}
