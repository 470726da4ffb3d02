/*
 * Represents one product or service line with identity, classification, size, color and unit data,
 * and formats its numbers for display. Quantity and unit price are printed with as many decimals
 * as their Casas_Decimais fields ask for, from 0 to 4, while Preco_Final always uses two. Zerar
 * replaces the price and quantity figures with fixed values.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class Movimento_Prod_Serv : IModelZeraValoresDemonstracao
    {
        public Int32 Ordem { get; set; }
        public Int32 Ordem_Movimento { get; set; }
        public Int32 Ordem_Filial { get; set; }
        public Int32 Ordem_Prod_Serv { get; set; }
        public String Codigo { get; set; }
        public String Nome { get; set; }
        public Double Preco_Final  { get; set; }
        public Int32 Ordem_Tamanho  { get; set; }
        public Int32 Ordem_Cor  { get; set; }
        public String Codigo_Tamanho  { get; set; }
        public String Codigo_Cor  { get; set; }
        public String Nome_Tamanho  { get; set; }
        public String Nome_Cor  { get; set; }

        public Int32 Codigo_Edicao { get; set; }
        public String Nome_Edicao { get; set; }

        public String Tipo { get; set; }
        public Double Desconto_Valor  { get; set; }
        public Double Desconto_Percentual  { get; set; }
        public Double Preco_Unitario  { get; set; }
        public String Codigo_Completo  { get; set; }
        public String Nome_Completo  { get; set; }
        public DateTime? Data_Passou_Desefetivacao_Estoque { get; set; }
        public DateTime? Data_Passou_Efetivacao_Estoque { get; set; }
        public Double Quantidade { get; set; }
        public Boolean Linha_Excluida  { get; set; }
        /// <summary>
        /// Decimal count used by Preco_Unitario_Formatado; only the values 1 to 4 add digits.
        /// </summary>
        public Int32 Preco_Fracionado_Casas_Decimais  { get; set; }
        public Int32 Qtde_Fracionada_Casas_Decimais  { get; set; }
        public Int32? Codigo_Classe  { get; set; }
        public String Nome_Classe  { get; set; }
        public Int32? Codigo_Subclasse  { get; set; }
        public String Nome_Subclasse  { get; set; }
        public Int32? Codigo_Grupo  { get; set; }
        public String Nome_Grupo  { get; set; }
        public Int32? Codigo_Familia  { get; set; }
        public String Nome_Familia  { get; set; }
        public Decimal ICMS_Subst_Valor  { get; set; }
        public Boolean Apagado  { get; set; }
        public Int32 Ordem_Unidade_Venda  { get; set; }
        public Int32? Codigo_Unidade_Venda  { get; set; }
        public String Nome_Unidade_Venda  { get; set; }
        public String Nome_Tabela_Preco  { get; set; }

        public String Quantidade_Formatada
        {
            get
            {
                // Only 1 to 4 pick a decimal pattern; zero, negative or larger counts fall to the
                // whole-number pattern. Example: 1234.5678 with 2 gives 1,234.57 under invariant
                // culture.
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

        public String Preco_Final_Formatado
        {
            get
            {
                // Ignores both decimal-count fields and always rounds to two places.
                return Preco_Final.ToString("###,###,###,##0.00");
            }
        }

        public String Preco_Unitario_Formatado
        {
            get
            {
                // Same mapping as Quantidade_Formatada but keyed by
                // Preco_Fracionado_Casas_Decimais, so price and quantity decimals are chosen
                // independently.
                switch (Preco_Fracionado_Casas_Decimais)
                {
                    case 4:
                        return Preco_Unitario.ToString("###,###,###,##0.0000");
                    case 3:
                        return Preco_Unitario.ToString("###,###,###,##0.000");
                    case 2:
                        return Preco_Unitario.ToString("###,###,###,##0.00");
                    case 1:
                        return Preco_Unitario.ToString("###,###,###,##0.0");
                    default:
                        return Preco_Unitario.ToString("###,###,###,##0");
                }
            }
        }

        public String Desconto_Formatado
        {
            get
            {
                // Shows both discount forms side by side with two decimals each: 5 and 10 give
                // "5.00 / 10.00 %" under invariant culture. The % sign is literal text, so the
                // percentage is printed as stored, not multiplied by 100.
                return String.Format("{0:0.00} / {1:0.00} %", Desconto_Valor, Desconto_Percentual);
            }
        }

        public void Zerar()
        {
            // Sets price, unit price and quantity to 1 and clears both discounts, so
            // Desconto_Formatado reads 0.00 / 0.00 %. ICMS_Subst_Valor and all other fields keep
            // their loaded values.
            Preco_Final = 1;
            Preco_Unitario = 1;
            Quantidade = 1;
            Desconto_Percentual = 0;
            Desconto_Valor = 0;
        }
    }
}
