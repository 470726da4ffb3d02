/*
 * Holds identifiers and names for a Cli_For, a filial, two Vendedor slots and an operation, plus a
 * Decimal Preco_Final_Somado exposed as formatted text. Zerar sets that sum to 1, which the
 * formatted value then shows as 1.00.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class Movimento : IModelZeraValoresDemonstracao
    {
        public Int32 Ordem { get; set; }
        public Int32 Sequencia { get; set; }
        public Int32 Ordem_Cli_For { get; set; }
        public Int64 Codigo_Cli_For { get; set; }
        public String Nome_Cli_For { get; set; }
        public DateTime? Data_Passou_Efetivacao_Estoque { get; set; }
        public DateTime? Data_Passou_Desefetivacao_Estoque { get; set; }
        public Int32 Ordem_Filial { get; set; }
        public Int32 Codigo_Filial { get; set; }
        public String Nome_Filial { get; set; }
        /// <summary>
        /// Both Vendedor slots use nullable types, so either can be absent.
        /// </summary>
        public Int32? Ordem_Vendedor_1 { get; set; }
        public Int32? Codigo_Vendedor_1 { get; set; }
        public String Nome_Vendedor_1 { get; set; }
        public Int32? Ordem_Vendedor_2 { get; set; }
        public Int32? Codigo_Vendedor_2 { get; set; }
        public String Nome_Vendedor_2 { get; set; }
        public Int32 Ordem_Operacao { get; set; }
        public Int32 Codigo_Operacao { get; set; }
        public String Nome_Operacao { get; set; }
        public Boolean Apagado { get; set; }
        public String Tipo_Operacao { get; set; }
        public String Nome_Tabela_Preco { get; set; }
        public Decimal Preco_Final_Somado { get; set; }

        /// <summary>
        /// This formats a Decimal, unlike the Double amounts in the other models, so the rounding
        /// to two places works on an exact decimal value. Separators follow the current culture.
        /// </summary>
        public String Preco_Final_Somado_Formatado { get { return Preco_Final_Somado.ToString("###,###,###,##0.00"); } }

        public void Zerar()
        {
            Preco_Final_Somado = 1;
        }
    }
}
