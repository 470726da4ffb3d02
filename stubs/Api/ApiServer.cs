// Stand-in for the app's REST API server (not the real server). Serves, under /api, only the
// endpoints the app calls (RestClient*.cs, AdicionaEmpresaViewModel), each answer computed from
// Dados and the query. Credentials come in the query (_serie, _senha, _cfunc, _sfunc): a wrong
// company answers 403, a wrong employee 401. Every answer carries X-MobileViewLastUpdated and
// X-Demonstracao; answers 200 carry an ETag, and If-None-Match with that ETag answers 304.
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Api;

/// <summary>A running stand-in. Dados is read on every request, so changes show at once.</summary>
public sealed class ApiHost : IDisposable
{
    internal WebApplication App;
    public Dados Dados { get; set; }
    /// <summary>Base address of the API, e.g. http://127.0.0.1:5080/api.</summary>
    public string Url { get; internal set; }

    public void Dispose()
    {
        App.StopAsync().GetAwaiter().GetResult();
        App.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}

public record Login(string Nome, string Serie, string Senha, string UUID);

public static class ApiServer
{
    /// <summary>Starts listening on url (e.g. http://127.0.0.1:0 for any free port).</summary>
    public static ApiHost Start(string url, string arquivoDados)
    {
        var host = new ApiHost { Dados = Dados.Carregar(arquivoDados) };
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        var app = builder.Build();
        app.Urls.Add(url);
        Mapear(app.MapGroup("/api"), host);
        app.StartAsync().GetAwaiter().GetResult();
        host.App = app;
        host.Url = app.Urls.First() + "/api";
        return host;
    }

    static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static readonly string[] Meses = { "Janeiro", "Fevereiro", "Março", "Abril", "Maio", "Junho",
        "Julho", "Agosto", "Setembro", "Outubro", "Novembro", "Dezembro" };

    static void Mapear(RouteGroupBuilder api, ApiHost host)
    {
        Empresa EmpresaDa(HttpContext ctx) =>
            host.Dados.Empresa(ctx.Request.Query["_serie"], ctx.Request.Query["_senha"]);

        Funcionario FuncionarioDa(HttpContext ctx, Empresa e) =>
            e?.Funcionarios.FirstOrDefault(f => f.Codigo.ToString() == ctx.Request.Query["_cfunc"]
                && f.Senha == ctx.Request.Query["_sfunc"]);

        IResult Responder(HttpContext ctx, Empresa e, object corpo, int status = 200)
        {
            ctx.Response.Headers["X-MobileViewLastUpdated"] = host.Dados.UltimaAtualizacao.ToString("o");
            ctx.Response.Headers["X-Demonstracao"] = e?.Demonstracao == true ? "true" : "false";
            var json = JsonSerializer.Serialize(corpo, Json);
            if (status != 200)
                return Results.Content(json, "application/json", statusCode: status);
            var etag = "\"" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(json)))[..16] + "\"";
            ctx.Response.Headers.ETag = etag;
            if (ctx.Request.Headers.IfNoneMatch == etag)
                return Results.StatusCode(StatusCodes.Status304NotModified);
            return Results.Content(json, "application/json");
        }

        // Data calls: the company and the employee must both match.
        IResult Consulta(HttpContext ctx, Func<Empresa, object> corpo)
        {
            var e = EmpresaDa(ctx);
            if (e == null)
                return Responder(ctx, null, new { Message = "Empresa não autorizada." }, 403);
            if (FuncionarioDa(ctx, e) == null)
                return Responder(ctx, e, new { Message = "Funcionário não autorizado." }, 401);
            return Responder(ctx, e, corpo(e));
        }

        api.MapPost("/empresa/login", (HttpContext ctx, Login login) =>
        {
            var e = host.Dados.Empresa(login.Serie, login.Senha);
            if (e == null)
                return Responder(ctx, null, new { Message = "Série ou senha inválida." }, 401);
            return Responder(ctx, e, new[] { new { Nome = string.IsNullOrWhiteSpace(login.Nome) ? e.Nome : login.Nome,
                e.Serie, e.Senha, e.ExigirSenhaDoDia } });
        });

        api.MapGet("/validaseries", (HttpContext ctx) =>
        {
            var e = EmpresaDa(ctx);
            return Responder(ctx, e, e != null);
        });

        // The daily password is a licence-like check: no key is made for it, so it never passes.
        api.MapGet("/validaseriesinicial", (HttpContext ctx) => Responder(ctx, EmpresaDa(ctx), false));

        api.MapGet("/validafuncionario", (HttpContext ctx) =>
        {
            var e = EmpresaDa(ctx);
            var f = FuncionarioDa(ctx, e);
            return Responder(ctx, e, f == null ? null : new { f.Nome });
        });

        api.MapGet("/filiais", (HttpContext ctx) => Consulta(ctx, e => e.Filiais.OrderBy(f => f.Ordem)
            .Select(f => new { f.Codigo, f.Nome, f.Ordem })));

        api.MapGet("/vendashoje", (HttpContext ctx, int ordemFilial, int skip, int take) =>
            Consulta(ctx, e => Hoje(e, "V", ordemFilial).Skip(skip).Take(take).Select(m => MovimentoDe(e, m))));

        api.MapGet("/devolucoeshoje", (HttpContext ctx, int ordemFilial, int skip, int take) =>
            Consulta(ctx, e => Hoje(e, "D", ordemFilial).Skip(skip).Take(take).Select(m => MovimentoDe(e, m))));

        api.MapGet("/consolidadovendasdiahoje", (HttpContext ctx, int ordemFilial) => Consulta(ctx, e =>
        {
            var hoje = Hoje(e, "V", ordemFilial).ToList();
            return new { Ordem_Filial = ordemFilial, Preco_Final_Somado = hoje.Sum(Valor), Dia = Dados.Hoje, Vendas = hoje.Count };
        }));

        api.MapGet("/consolidadodevolucoesdiahoje", (HttpContext ctx, int ordemFilial) => Consulta(ctx, e =>
        {
            var hoje = Hoje(e, "D", ordemFilial).ToList();
            return new { Ordem_Filial = ordemFilial, Preco_Final_Somado = hoje.Sum(Valor), Dia = Dados.Hoje, Devolucoes = hoje.Count };
        }));

        api.MapGet("/vendasprodutoshoje", (HttpContext ctx, int ordemMovimento, int ordemFilial) => Consulta(ctx, e =>
            e.Movimentos.Where(m => m.Ordem == ordemMovimento && NaFilial(m.Filial, ordemFilial))
                .SelectMany(m => m.Itens.Select((i, n) => ItemDe(e, m, i, n + 1)))));

        api.MapGet("/vendasporprodutos", (HttpContext ctx, int ordemFilial, DateTime dataInicio, DateTime dataFinal) =>
            Consulta(ctx, e => Itens(e, ordemFilial, dataInicio, dataFinal)
                .GroupBy(i => i.Produto)
                .Select(g =>
                {
                    var p = e.Produto(g.Key);
                    return new
                    {
                        Ordem_Prod_Serv = p.Ordem, Codigo_Prod_Serv = p.Codigo, Nome_Prod_Serv = p.Nome,
                        Quantidade = g.Sum(i => i.Quantidade), Preco_Final_Somado = g.Sum(i => i.Preco_Final),
                        p.Preco_Fracionado_Casas_Decimais, p.Qtde_Fracionada_Casas_Decimais,
                    };
                })
                .OrderByDescending(v => v.Preco_Final_Somado)));

        api.MapGet("/vendasportipos", (HttpContext ctx, string tipo, int ordemFilial, DateTime dataInicio, DateTime dataFinal) =>
            Consulta(ctx, e => Itens(e, ordemFilial, dataInicio, dataFinal)
                .GroupBy(i => Tipo(e.Produto(i.Produto), tipo))
                .Select(g => new
                {
                    Codigo_Tipo = g.Key.Codigo, Nome_Tipo = g.Key.Nome,
                    Quantidade = g.Sum(i => i.Quantidade), Preco_Final_Somado = g.Sum(i => i.Preco_Final),
                    Qtde_Fracionada_Casas_Decimais = g.Max(i => e.Produto(i.Produto).Qtde_Fracionada_Casas_Decimais),
                })
                .OrderByDescending(v => v.Preco_Final_Somado)));

        // One row a week (Sunday first), with a slot a day: Preco_Final_Somado_0.._6, Quantidade_0.._6.
        api.MapGet("/vendasporprodutossemana", (HttpContext ctx, int ordemFilial) => Consulta(ctx, e =>
            Periodos(e, ordemFilial, d => d.AddDays(-(int)d.DayOfWeek), 7, "0", (inicio, linha) =>
            {
                linha["Semana"] = inicio.ToString("dd/MM/yyyy");
                linha["Dia_Inicio"] = inicio;
            })));

        // One row a month, with a slot a day: Preco_Final_Somado_00.._30, Quantidade_00.._30.
        api.MapGet("/vendasporprodutosmes", (HttpContext ctx, int ordemFilial) => Consulta(ctx, e =>
            Periodos(e, ordemFilial, d => d.AddDays(1 - d.Day), 31, "00", (inicio, linha) =>
            {
                linha["Mes"] = $"{Meses[inicio.Month - 1]}/{inicio.Year}";
                linha["Data_Inicial"] = inicio;
            })));

        api.MapGet("/contasaberto", (HttpContext ctx, string pagarReceber, int ordemFilial, int skip, int take) =>
            Consulta(ctx, e => Contas(e, pagarReceber, ordemFilial, false).Skip(skip).Take(take).Select(c => ContaDe(e, c))));

        api.MapGet("/contasquitadas", (HttpContext ctx, string pagarReceber, int ordemFilial, int skip, int take) =>
            Consulta(ctx, e => Contas(e, pagarReceber, ordemFilial, true).Skip(skip).Take(take).Select(c => ContaDe(e, c))));

        api.MapGet("/consolidadocontasaberto", (HttpContext ctx, string pagarReceber, int ordemFilial) =>
            Consulta(ctx, e => Consolidado(Contas(e, pagarReceber, ordemFilial, false), ordemFilial)));

        api.MapGet("/consolidadocontasquitadas", (HttpContext ctx, string pagarReceber, int ordemFilial) =>
            Consulta(ctx, e => Consolidado(Contas(e, pagarReceber, ordemFilial, true), ordemFilial)));
    }

    static bool NaFilial(int filial, int ordemFilial) => ordemFilial == 0 || filial == ordemFilial;

    static decimal Valor(Movimento m) => m.Itens.Sum(i => i.Preco_Final);

    /// <summary>Today's movements of one kind, by branch then sequence (the paging order).</summary>
    static IEnumerable<Movimento> Hoje(Empresa e, string tipo, int ordemFilial) =>
        e.Movimentos.Where(m => m.Dia == 0 && m.Tipo_Operacao == tipo && NaFilial(m.Filial, ordemFilial))
            .OrderBy(m => m.Filial).ThenBy(m => m.Sequencia);

    /// <summary>Sales between the two dates (both included).</summary>
    static IEnumerable<Movimento> Vendas(Empresa e, int ordemFilial, DateTime inicio, DateTime fim) =>
        e.Movimentos.Where(m => m.Tipo_Operacao == "V" && NaFilial(m.Filial, ordemFilial)
            && m.Data >= inicio.Date && m.Data <= fim.Date);

    static IEnumerable<Item> Itens(Empresa e, int ordemFilial, DateTime inicio, DateTime fim) =>
        Vendas(e, ordemFilial, inicio, fim).SelectMany(m => m.Itens);

    static (int? Codigo, string Nome) Tipo(Produto p, string tipo) => tipo switch
    {
        "classe" => (p.Codigo_Classe, p.Nome_Classe),
        "subclasse" => (p.Codigo_Subclasse, p.Nome_Subclasse),
        "grupo" => (p.Codigo_Grupo, p.Nome_Grupo),
        "familia" => (p.Codigo_Familia, p.Nome_Familia),
        _ => (null, null),
    };

    /// <summary>Sales grouped by period (newest first), with totals and one slot a day from its start.</summary>
    static IEnumerable<Dictionary<string, object>> Periodos(Empresa e, int ordemFilial, Func<DateTime, DateTime> inicioDe,
        int dias, string formato, Action<DateTime, Dictionary<string, object>> rotulo) =>
        Vendas(e, ordemFilial, DateTime.MinValue, DateTime.MaxValue)
            .GroupBy(m => inicioDe(m.Data)).OrderByDescending(g => g.Key)
            .Select(g =>
            {
                var linha = new Dictionary<string, object>();
                rotulo(g.Key, linha);
                linha["Preco_Final_Somado"] = g.Sum(Valor);
                linha["Quantidade"] = g.SelectMany(m => m.Itens).Sum(i => i.Quantidade);
                linha["Qtde_Fracionada_Casas_Decimais"] = g.SelectMany(m => m.Itens).Max(i => e.Produto(i.Produto).Qtde_Fracionada_Casas_Decimais);
                for (var d = 0; d < dias; d++)
                {
                    var dia = g.Where(m => m.Data == g.Key.AddDays(d)).ToList();
                    linha["Preco_Final_Somado_" + d.ToString(formato)] = dia.Sum(Valor);
                    linha["Quantidade_" + d.ToString(formato)] = dia.SelectMany(m => m.Itens).Sum(i => i.Quantidade);
                }
                return linha;
            });

    static object MovimentoDe(Empresa e, Movimento m)
    {
        var f = e.Filial(m.Filial);
        return new
        {
            m.Ordem, m.Sequencia, m.Codigo_Cli_For, m.Nome_Cli_For,
            Ordem_Filial = f.Ordem, Codigo_Filial = f.Codigo, Nome_Filial = f.Nome,
            m.Tipo_Operacao, m.Nome_Tabela_Preco, Preco_Final_Somado = Valor(m),
        };
    }

    static object ItemDe(Empresa e, Movimento m, Item i, int ordem)
    {
        var p = e.Produto(i.Produto);
        var bruto = i.Quantidade * i.Preco_Unitario;
        return new
        {
            Ordem = ordem, Ordem_Movimento = m.Ordem, Ordem_Filial = m.Filial, Ordem_Prod_Serv = p.Ordem,
            p.Codigo, p.Nome, Codigo_Completo = p.Codigo, Nome_Completo = p.Nome, p.Tipo,
            i.Quantidade, i.Preco_Unitario, i.Desconto_Valor, i.Preco_Final,
            Desconto_Percentual = bruto == 0 ? 0 : Math.Round(i.Desconto_Valor * 100 / bruto, 2),
            p.Qtde_Fracionada_Casas_Decimais, p.Preco_Fracionado_Casas_Decimais,
            p.Codigo_Classe, p.Nome_Classe, p.Codigo_Subclasse, p.Nome_Subclasse,
            p.Codigo_Grupo, p.Nome_Grupo, p.Codigo_Familia, p.Nome_Familia,
            Nome_Unidade_Venda = p.Unidade, m.Nome_Tabela_Preco,
        };
    }

    /// <summary>Bills to pay ("pagar") or receive ("receber"), open and due this week or settled today,
    /// by due date, branch, order.</summary>
    static IEnumerable<Conta> Contas(Empresa e, string pagarReceber, int ordemFilial, bool quitadas) =>
        e.Contas.Where(c => c.Pagar_Receber == (pagarReceber == "pagar" ? "P" : "R") && NaFilial(c.Filial, ordemFilial)
                && (quitadas ? c.Quitacao == 0 : c.Quitacao == null && Dados.Data(c.Vencimento).AddDays(-(int)Dados.Data(c.Vencimento).DayOfWeek) == Dados.Hoje.AddDays(-(int)Dados.Hoje.DayOfWeek)))
            .OrderBy(c => c.Vencimento).ThenBy(c => c.Filial).ThenBy(c => c.Ordem);

    static object ContaDe(Empresa e, Conta c)
    {
        var f = e.Filial(c.Filial);
        return new
        {
            c.Serie, c.Ordem, Ordem_Filial = f.Ordem, Codigo_Filial = f.Codigo, Nome_Filial = f.Nome,
            c.Codigo_Cli_For, c.Nome_Cli_For,
            Data_Vencimento = Dados.Data(c.Vencimento), Data_Emissao = c.Emissao.HasValue ? Dados.Data(c.Emissao.Value) : (DateTime?)null,
            Data_Quitacao = c.Quitacao.HasValue ? Dados.Data(c.Quitacao.Value) : (DateTime?)null,
            c.Pagar_Receber, Situacao = c.Quitacao.HasValue ? "Q" : "A", c.Tipo_Conta, c.Descricao,
            c.Valor_Quitado, c.Valor_Base, c.Valor_Desconto, c.Valor_Multa, c.Valor_Juros, c.Valor_Protesto, c.Valor_Ajuste,
        };
    }

    static object Consolidado(IEnumerable<Conta> contas, int ordemFilial) => new
    {
        Ordem_Filial = ordemFilial,
        Valor_Total_Somado = contas.Sum(c => c.Valor_Total),
        Valor_Quitado_Somado = contas.Sum(c => c.Valor_Quitado),
        Contas = contas.Count(),
    };
}
