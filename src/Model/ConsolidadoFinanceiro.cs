/*
 * Per-filial sums of total and quitado values plus a count; Zerar sets both sums to the count, so
 * 4 Contas gives 4.0 each.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class ConsolidadoFinanceiro : IModelZeraValoresDemonstracao
    {
        public Int32 Ordem_Filial { get; set; }
        public Double Valor_Total_Somado { get; set; }
        public Double Valor_Quitado_Somado { get; set; }

        public Int32 Contas { get; set; }

        public void Zerar()
        {
            Valor_Total_Somado = Contas;
            Valor_Quitado_Somado = Contas;
        }
    }
}
