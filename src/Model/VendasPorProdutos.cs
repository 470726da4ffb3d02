/*
 * Holds sales totals for one product or service, together with the number of decimals its quantity
 * should show, and derives display text and a sort key from them. Zerar overwrites both totals
 * with 1.
 */
using Newtonsoft.Json;

namespace S9MobileViewApp.Model
{
    public class VendasPorProdutos : IModelZeraValoresDemonstracao
    {
        public int Ordem_Prod_Serv { get; set; }
        public string Nome_Prod_Serv { get; set; }
        public string Codigo_Prod_Serv { get; set; }

        public decimal Quantidade { get; set; }
        public decimal Preco_Final_Somado { get; set; }

        public int Preco_Fracionado_Casas_Decimais { get; set; }
        public int Qtde_Fracionada_Casas_Decimais { get; set; }

        public string Quantidade_Formatada
        {
            get
            {
                // A value of 1 to 4 picks that many fixed decimals, so 2.5 with 3 shows as 2.500.
                // A value of 0, a negative value or anything above 4 falls to the whole-number
                // format, which rounds 2.6 to 3.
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

        /// <summary>
        /// Left-padding to 20 characters makes shorter codes sort first: "7" becomes 19 '+'
        /// followed by 7 and precedes "12", which gets 18 '+'. Codes of 20 characters or more come
        /// back unchanged.
        /// </summary>
        public string Codigo_Ordenacao
        {
            get
            {
                //coloca os Codigo_Prod_Serv nulos ou sem codigo, no final das listas: '+' vem antes
                //de digitos e letras, 'z' depois
                return string.IsNullOrEmpty(Codigo_Prod_Serv) ? new string('z', 20) : Codigo_Prod_Serv.PadLeft(20, '+');
            }
        }

        public string Codigo_Nome_Prod_Serv
        {
            get
            {
                // An order of 0 or below always shows "Outros", whatever the code and name. Order
                // 3 with code A1 and name X gives "A1 - X".
                if (Ordem_Prod_Serv > 0)
                {
                    return string.Format("{0} - {1}", Codigo_Prod_Serv, Nome_Prod_Serv);
                }
                else
                {
                    return "Outros";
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

        /// <summary>
        /// Sets both totals to 1. Codes, names, order and decimal counts are left as they are.
        /// </summary>
        public void Zerar()
        {
            Preco_Final_Somado = 1;
            Quantidade = 1;
        }
    }
}
