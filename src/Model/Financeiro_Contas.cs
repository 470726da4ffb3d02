/*
 * Holds one account entry with filial, Cli_For, dates and money parts, plus read-only properties
 * that derive display values from them. Valor_Total combines the money parts, and the formatted
 * properties turn totals and dates into text. Tipo_Conta drives both a label and a color string,
 * and code "H" is further split by Vencimento_Futuro. Zerar collapses the amounts so that the
 * total becomes 1.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class Financeiro_Contas : IModelZeraValoresDemonstracao
    {
        public String Serie { get; set; }
        public Int32 Ordem { get; set; }
        public Int32 Ordem_Filial { get; set; }
        public Int32 Codigo_Filial { get; set; }
        public String Nome_Filial { get; set; }
        public Int32 Ordem_Cli_For { get; set; }
        public Int64 Codigo_Cli_For { get; set; }
        public String Nome_Cli_For { get; set; }
        public DateTime? Data_Vencimento { get; set; }
        public DateTime? Data_Quitacao { get; set; }
        public DateTime? Data_Emissao { get; set; }
        public String Pagar_Receber { get; set; }
        public String Situacao { get; set; }
        public String Tipo_Conta { get; set; }
        public String Descricao { get; set; }

        public Double Valor_Quitado { get; set; }
        public Double Valor_Base { get; set; }
        public Double Valor_Desconto { get; set; }
        public Double Valor_Multa { get; set; }
        public Double Valor_Juros { get; set; }
        public Double Valor_Protesto { get; set; }
        public Double Valor_Ajuste { get; set; }

        /// <summary>
        /// True when the due date is later than the issue date; false when either date is missing.
        /// </summary>
        public Boolean Vencimento_Futuro
        {
            get
            {
                if (!Data_Vencimento.HasValue)
                    return false;
                else if (Data_Vencimento.Value > Data_Emissao)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Adds Valor_Juros, Valor_Multa, Valor_Protesto and Valor_Ajuste to Valor_Base and
        /// subtracts Valor_Desconto; Valor_Quitado plays no part. Example: 100 - 10 + 2 + 1 + 0 - 3
        /// = 90.
        /// </summary>
        public Double Valor_Total
        {
            get { return Valor_Base - Valor_Desconto + Valor_Juros + Valor_Multa + Valor_Protesto + Valor_Ajuste; }
        }

        public String Valor_Total_Formatado
        {
            // Group and decimal separators follow the current culture, and at least one integer
            // digit is kept. Under invariant culture, 1234.5 gives 1,234.50 and 0.4 gives 0.40.
            get { return Valor_Total.ToString("###,###,###,##0.00"); }
        }

        public String Valor_Quitado_Formatado
        {
            get { return Valor_Quitado.ToString("###,###,###,##0.00"); }
        }

        public String Tipo_Conta_Formatada
        {
            get
            {
                // A null or unknown code falls to the default empty label, and R and E share one
                // label.
                switch (Tipo_Conta)
                {
                    case "B":
                        return "Boleto";
                    case "N":
                        return "Carnê";
                    case "R":
                    case "E":
                        return "Carteira";
                    case "C":
                        return "C. de Crédito";
                    case "D":
                        return "C. de Débito";
                    case "O":
                        return "C. Convênio";
                    case "H":
                        // For code "H" the label depends on Vencimento_Futuro: a post-dated cheque.
                        if (Vencimento_Futuro)
                            return "Cheque pré";
                        else
                            return "Cheque";
                    default:
                        return "";
                }
            }
        }

        public String Tipo_Conta_Cores
        {
            get
            {
                // Null or unknown codes fall to the default, and C, D and O share one color. The
                // values mix six- and eight-digit hex forms.
                switch (Tipo_Conta)
                {
                    case "B":
                        return "#206aae";
                    case "N":
                        return "#642aaa";
                    case "R":
                    case "E":
                        return "#5aa025";
                    case "C":
                    case "D":
                    case "O":
                        return "#FFBC5151";
                    case "H":
                        return "#FF03873C";
                    default:
                        return "#CCCCCC";
                }
            }
        }

        public String Data_Vencimento_Formatado
        {
            // The null-conditional call returns null, not an empty string, when the date is
            // missing. The slash is replaced by the current culture's date separator.
            get { return Data_Vencimento?.ToString("dd/MM/yyyy"); }
        }

        public String Data_Quitacao_Formatado
        {
            get { return Data_Quitacao?.ToString("dd/MM/yyyy"); }
        }

        public void Zerar()
        {
            // With these values Valor_Total is exactly 1, while Valor_Quitado keeps its loaded
            // amount.
            Valor_Base = 1;
            Valor_Desconto = 0;
            Valor_Juros = 0;
            Valor_Multa = 0;
            Valor_Protesto = 0;
            Valor_Ajuste = 0;
        }
    }
}
