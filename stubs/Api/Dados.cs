// Stand-in for the app's REST API server (not the real server): the data it serves.
// Loaded from dados.json (shipped beside the program). Dates are day offsets from the
// server's today (0 = today, -1 = yesterday, 3 = in three days). Tests may change any of
// these objects while the server runs; the next request sees the change.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Api;

public class Dados
{
    public List<Empresa> Empresas { get; set; } = new();

    /// <summary>Sent as X-MobileViewLastUpdated. The load time unless the tests set it.</summary>
    [JsonIgnore]
    public DateTimeOffset UltimaAtualizacao { get; set; } = DateTimeOffset.Now;

    public static DateTime Hoje => DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);

    public static DateTime Data(int dia) => Hoje.AddDays(dia);

    public static Dados Carregar(string arquivo)
    {
        var opcoes = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
        };
        var dados = JsonSerializer.Deserialize<Dados>(File.ReadAllText(arquivo), opcoes);
        // "Repetir": n stands for n movements; copy k gets Ordem + k and Sequencia + k.
        foreach (var e in dados.Empresas)
            e.Movimentos = e.Movimentos.SelectMany(m => Enumerable.Range(0, Math.Max(1, m.Repetir))
                .Select(k => m with { Ordem = m.Ordem + k, Sequencia = m.Sequencia + k, Repetir = 1 })).ToList();
        return dados;
    }

    /// <summary>The company with this serie and password, or null.</summary>
    public Empresa Empresa(string serie, string senha) =>
        Empresas.FirstOrDefault(e => e.Serie == serie && e.Senha == senha);
}

public class Empresa
{
    public string Serie { get; set; }
    public string Senha { get; set; }
    public string Nome { get; set; }
    public bool Demonstracao { get; set; }
    public bool ExigirSenhaDoDia { get; set; }
    public List<Filial> Filiais { get; set; } = new();
    public List<Funcionario> Funcionarios { get; set; } = new();
    public List<Produto> Produtos { get; set; } = new();
    public List<Movimento> Movimentos { get; set; } = new();
    public List<Conta> Contas { get; set; } = new();

    public Filial Filial(int ordem) => Filiais.FirstOrDefault(f => f.Ordem == ordem) ?? new Filial { Ordem = ordem };
    public Produto Produto(int ordem) => Produtos.FirstOrDefault(p => p.Ordem == ordem) ?? new Produto { Ordem = ordem };
}

public class Filial
{
    public int Codigo { get; set; }
    public string Nome { get; set; }
    public int Ordem { get; set; }
}

public class Funcionario
{
    public int Codigo { get; set; }
    public string Senha { get; set; }
    public string Nome { get; set; }
}

public class Produto
{
    public int Ordem { get; set; }
    public string Codigo { get; set; }
    public string Nome { get; set; }
    /// <summary>"P" product, "S" service.</summary>
    public string Tipo { get; set; } = "P";
    public string Unidade { get; set; } = "UN";
    public int Qtde_Fracionada_Casas_Decimais { get; set; }
    public int Preco_Fracionado_Casas_Decimais { get; set; } = 2;
    public int? Codigo_Classe { get; set; }
    public string Nome_Classe { get; set; }
    public int? Codigo_Subclasse { get; set; }
    public string Nome_Subclasse { get; set; }
    public int? Codigo_Grupo { get; set; }
    public string Nome_Grupo { get; set; }
    public int? Codigo_Familia { get; set; }
    public string Nome_Familia { get; set; }
}

public record Movimento
{
    public int Ordem { get; set; }
    public int Sequencia { get; set; }
    /// <summary>Ordem of the branch.</summary>
    public int Filial { get; set; }
    /// <summary>"V" sale, "D" return.</summary>
    public string Tipo_Operacao { get; set; } = "V";
    public int Dia { get; set; }
    public long Codigo_Cli_For { get; set; }
    public string Nome_Cli_For { get; set; }
    public string Nome_Tabela_Preco { get; set; }
    public int Repetir { get; set; } = 1;
    public List<Item> Itens { get; set; } = new();

    public DateTime Data => Dados.Data(Dia);
}

public class Item
{
    /// <summary>Ordem of the product.</summary>
    public int Produto { get; set; }
    public decimal Quantidade { get; set; }
    public decimal Preco_Unitario { get; set; }
    public decimal Desconto_Valor { get; set; }

    public decimal Preco_Final => Math.Round(Quantidade * Preco_Unitario - Desconto_Valor, 2);
}

public class Conta
{
    public int Ordem { get; set; }
    /// <summary>Ordem of the branch.</summary>
    public int Filial { get; set; }
    public string Serie { get; set; }
    /// <summary>"P" to pay, "R" to receive.</summary>
    public string Pagar_Receber { get; set; }
    public string Tipo_Conta { get; set; }
    public string Descricao { get; set; }
    public long Codigo_Cli_For { get; set; }
    public string Nome_Cli_For { get; set; }
    /// <summary>Day it was issued; null when unknown.</summary>
    public int? Emissao { get; set; }
    public int Vencimento { get; set; }
    /// <summary>Day it was settled; null while open.</summary>
    public int? Quitacao { get; set; }
    public decimal Valor_Base { get; set; }
    public decimal Valor_Desconto { get; set; }
    public decimal Valor_Juros { get; set; }
    public decimal Valor_Multa { get; set; }
    public decimal Valor_Protesto { get; set; }
    public decimal Valor_Ajuste { get; set; }
    public decimal Valor_Quitado { get; set; }

    public decimal Valor_Total => Valor_Base - Valor_Desconto + Valor_Juros + Valor_Multa + Valor_Protesto + Valor_Ajuste;
}
