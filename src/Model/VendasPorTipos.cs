namespace S9MobileViewApp.Model
{
    /// <summary>
    /// Sales total of one product type (classe, subclasse, grupo or família), or of an "Outros"
    /// group when the type has no code.
    /// </summary>
    public class VendasPorTipos : IModelZeraValoresDemonstracao
    {
        public int? Codigo_Tipo { get; set; }
        public string Nome_Tipo { get; set; }

        public decimal Quantidade { get; set; }
        public decimal Preco_Final_Somado { get; set; }
        public int Qtde_Fracionada_Casas_Decimais { get; set; }

        public string Codigo_Nome_Tipo
        {
            get { return Codigo_Tipo.HasValue ? string.Format("{0} - {1}", Codigo_Tipo, Nome_Tipo) : "Outros"; }
        }

        public string Quantidade_Formatada
        {
            get { return Quantidade.ToString("###,###,###,##0" + (Qtde_Fracionada_Casas_Decimais > 0 ? "." + new string('0', System.Math.Min(Qtde_Fracionada_Casas_Decimais, 4)) : "")); }
        }

        public string Preco_Final_Somado_Formatado
        {
            get { return Preco_Final_Somado.ToString("###,###,###,##0.00"); }
        }

        public void Zerar()
        {
            Preco_Final_Somado = 1;
            Quantidade = 1;
        }
    }
}
