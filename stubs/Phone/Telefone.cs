// Stand-in for the phone that hosts the app (not a real platform: no renderer, no touch screen).
// It does the host's part and no more: Xamarin.Forms' platform services, the idiom, alerts,
// appearing events, and what the platform head does (App.Container, IObtemVersao, IDevice, the
// saved instance). Its screen is plain text: Executar runs one command and returns the visible page.
using System.Collections;
using System.Net.Http;
using System.Reflection;
using System.Text;
using Flurl.Http;
using Flurl.Http.Configuration;
using S9MobileViewApp;
using S9MobileViewApp.Container;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone;

public class Telefone
{
    readonly Fila fila = new();
    readonly string arquivoInstancia;
    App app;
    AlertArguments alerta;
    List<Page> visiveis = new();

    public Telefone(TargetIdiom idioma = TargetIdiom.Phone)
    {
        Device.PlatformServices = new Plataforma(fila);
        Device.Info = new Tela { CurrentOrientation = idioma == TargetIdiom.Phone ? DeviceOrientation.Portrait : DeviceOrientation.Landscape };
        Device.SetIdiom(idioma);
        DependencyService.Register<ISystemResourcesProvider, Recursos>();
        FlurlHttp.Configure(c => c.HttpClientFactory = new Rede());
        Rede.Desligada = false;
        MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => alerta = a);
        var pasta = PCLStorage.FileSystem.Current.LocalStorage.Path;
        arquivoInstancia = Path.Combine(pasta, "instancia.json");
        Rodar(() =>
        {
            App.Container = new ContainerAdapter();
            App.Container.Register<IObtemVersao>(new VersaoApp());
            App.Container.Register<IDevice>(new Aparelho(Path.Combine(pasta, "uuid.txt")));
            app = new App(File.Exists(arquivoInstancia) ? Instancia.Ler(arquivoInstancia) : null);
            app.PropertyChanged += (o, e) => { if (e.PropertyName == nameof(Application.MainPage)) FecharModais(); };
        });
    }

    /// <summary>Runs one command line and returns the screen.</summary>
    public string Executar(string comando)
    {
        var partes = comando.Trim().Split(' ', 2);
        var resto = partes.Length > 1 ? partes[1].Trim() : "";
        // A value is split off at the first " = ", so "digitar Nome = abc" types abc into the
        // entry found by Nome.
        var (alvo, valor) = resto.Contains(" = ") ? (resto[..resto.IndexOf(" = ")], resto[(resto.IndexOf(" = ") + 3)..]) : (resto, "");
        Rodar(() =>
        {
            switch (partes[0])
            {
                case "tocar": Tocar(alvo); break;
                case "digitar": Achar<Entry>(alvo, e => e.Placeholder).Text = valor; break;
                case "escolher": var p = Achar<Picker>(alvo, e => e.Title == alvo ? alvo : Atual(e)); p.SelectedIndex = p.Items.IndexOf(valor); break;
                case "linha": TocarLinha(int.Parse(alvo), valor); break;
                case "puxar": var l = Listas().First(); l.IsRefreshing = true; ((IListViewController)l).SendRefreshing(); break;
                case "fim": foreach (var lista in Listas()) ((IListViewController)lista).SendCellAppearing(Linhas(lista).Last().celula); break;
                case "voltar": Voltar(); break;
                case "menu": ((FlyoutPage)(app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage)).IsPresented = true; break;
                case "girar": Device.Info.CurrentOrientation = Device.Info.CurrentOrientation == DeviceOrientation.Portrait ? DeviceOrientation.Landscape : DeviceOrientation.Portrait; break;
                case "aviao": Rede.Desligada = !Rede.Desligada; break;
                case "responder": var a = alerta; alerta = null; a.SetResult(alvo == a.Accept); break;
                case "sair": Sair(); break;
                case "tela": break;
                default: throw new ArgumentException("comando desconhecido: " + partes[0]);
            }
        });
        return Desenhar();
    }

    /// <summary>What the platform does when the app is closed: saves the open report.</summary>
    void Sair()
    {
        var salvo = app.SaveInstance(() => new Instancia()) as Instancia;
        File.WriteAllText(arquivoInstancia, System.Text.Json.JsonSerializer.Serialize(salvo?.Valores ?? new()));
        MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
    }

    void Rodar(Action acao)
    {
        var anterior = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(fila);
        try
        {
            fila.Post(_ => acao(), null);
            // Pages that just appeared may have started work (async OnAppearing): wait for it too.
            do
                fila.Esvaziar(() => alerta != null);
            while (Atualizar() || fila.Pendente);
        }
        finally { SynchronizationContext.SetSynchronizationContext(anterior); }
    }

    /// <summary>What a renderer does for the pages on screen: enables them and sends appearing events.
    /// True when a page appeared.</summary>
    bool Atualizar()
    {
        var paginas = new List<Page>();
        var raiz = app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
        Abrir(raiz, paginas);
        foreach (var p in visiveis.Except(paginas)) p.SendDisappearing();
        var novas = paginas.Except(visiveis).ToList();
        foreach (var p in novas) p.SendAppearing();
        visiveis = paginas;
        return novas.Any();
    }

    static void Abrir(Page pagina, List<Page> paginas)
    {
        if (pagina == null) return;
        pagina.IsPlatformEnabled = true;
        switch (pagina)
        {
            case NavigationPage n: Abrir(n.CurrentPage, paginas); break;
            case FlyoutPage f:
                // The flyout counts as on screen only while presented or in split mode.
                if (f.IsPresented || ((IFlyoutPageController)f).ShouldShowSplitMode) Abrir(f.Flyout, paginas);
                Abrir(f.Detail, paginas);
                break;
            default: paginas.Add(pagina); break;
        }
    }

    /// <summary>A device builds a new window when MainPage changes, and the modal pages go with the old one.</summary>
    void FecharModais()
    {
        var modais = app.NavigationProxy.ModalStack;
        for (var i = modais.Count; i > 0; i--)
            app.NavigationProxy.PopModalAsync(false);
    }

    void Voltar()
    {
        var modal = app.MainPage.Navigation.ModalStack.LastOrDefault();
        if (modal == null) app.MainPage.SendBackButtonPressed();
        else if (!modal.SendBackButtonPressed()) app.MainPage.Navigation.PopModalAsync();
    }

    void Tocar(string alvo)
    {
        var item = visiveis.SelectMany(p => p.ToolbarItems.Concat(PaisBarra(p))).FirstOrDefault(t => t.Text == alvo);
        if (item != null) { ((IMenuItemController)item).Activate(); return; }
        var elemento = Achar<Element>(alvo, e => e switch { Button b => b.Text, Label l => l.Text, _ => null });
        if (elemento is Button botao) { ((IButtonController)botao).SendClicked(); return; }
        if (elemento is Switch chave) { chave.IsToggled = !chave.IsToggled; return; }
        for (var e = elemento; e != null; e = e.Parent)
        {
            var toque = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (toque == null) continue;
            toque.SendTapped((View)e);
            if (toque.Command?.CanExecute(toque.CommandParameter) == true) toque.Command.Execute(toque.CommandParameter);
            return;
        }
        throw new ArgumentException("nada a tocar: " + alvo);
    }

    static IEnumerable<ToolbarItem> PaisBarra(Page p) =>
        (p.Parent as NavigationPage)?.ToolbarItems ?? Enumerable.Empty<ToolbarItem>();

    void TocarLinha(int numero, string acao)
    {
        var lista = Listas().First();
        // Rows are numbered from 1 over items only, skipping group headers, which matches the
        // numbering Desenhar prints.
        var linha = Linhas(lista).Where(l => l.item >= 0).ElementAt(numero - 1);
        if (acao != "")
            ((IMenuItemController)linha.celula.ContextActions.First(m => m.Text == acao)).Activate();
        else if (lista.IsGroupingEnabled)
            ((IListViewController)lista).NotifyRowTapped(linha.grupo, linha.item, linha.celula);
        else
            ((IListViewController)lista).NotifyRowTapped(linha.item, linha.celula);
    }

    /// <summary>An element on screen found by its field name, x:Name or the text the selector gives.</summary>
    T Achar<T>(string alvo, Func<T, string> texto) where T : Element
    {
        foreach (var pagina in visiveis)
        {
            var campo = pagina.GetType().GetField(alvo, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (campo?.GetValue(pagina) is T porCampo) return porCampo;
        }
        return visiveis.SelectMany(p => Descendentes(p)).OfType<T>()
                   .FirstOrDefault(e => e.StyleId == alvo || e.AutomationId == alvo || texto(e) == alvo)
               ?? throw new ArgumentException("não está na tela: " + alvo);
    }

    static IEnumerable<Element> Descendentes(Element e)
    {
        // Hidden or fully transparent elements and all under them are neither drawn nor found; a
        // ListView's cells are reached only through Linhas.
        if (e is VisualElement v && (!v.IsVisible || v.Opacity == 0)) yield break;
        yield return e;
        if (e is ListView) yield break;
        foreach (var filho in ((IElementController)e).LogicalChildren)
            foreach (var d in Descendentes(filho))
                yield return d;
    }

    IEnumerable<ListView> Listas() => visiveis.SelectMany(p => Descendentes(p)).OfType<ListView>();

    /// <summary>The rows of a list as a renderer makes them: group headers (item -1) and items.</summary>
    static IEnumerable<(int grupo, int item, Cell celula)> Linhas(ListView lista)
    {
        var itens = ((ITemplatedItemsView<Cell>)lista).TemplatedItems;
        if (!lista.IsGroupingEnabled)
        {
            for (var i = 0; i < itens.Count; i++) yield return (0, i, itens[i]);
            yield break;
        }
        for (var g = 0; g < itens.Count; g++)
        {
            var grupo = itens.GetGroup(g);
            yield return (g, -1, grupo.HeaderContent);
            for (var i = 0; i < grupo.Count; i++) yield return (g, i, grupo[i]);
        }
    }

    string Desenhar()
    {
        var tela = new StringBuilder();
        foreach (var pagina in visiveis)
        {
            tela.AppendLine($"=== {pagina.Title} ===");
            var barra = pagina.ToolbarItems.Concat(PaisBarra(pagina)).Select(t => $"[{t.Text}]");
            if (barra.Any()) tela.AppendLine(string.Join(" ", barra));
            foreach (var e in Descendentes(pagina))
            {
                if (e is ListView lista)
                {
                    var n = 0;
                    foreach (var l in Linhas(lista))
                        tela.AppendLine((l.item < 0 ? "== " : $"{++n}. ") + string.Join(" | ", Descendentes(l.celula).Select(Texto).Where(t => t != null))
                                        + (l.celula.ContextActions.Any() ? " {" + string.Join(", ", l.celula.ContextActions.Select(m => m.Text)) + "}" : ""));
                }
                else if (Texto(e) is string texto)
                    tela.AppendLine(texto);
            }
        }
        if (alerta != null) tela.AppendLine($"ALERTA: {alerta.Title} | {alerta.Message} | [{alerta.Accept}] [{alerta.Cancel}]");
        return tela.ToString();
    }

    static string Texto(Element e)
    {
        var toque = e is View v && v.GestureRecognizers.Any() ? "» " : "";
        return e switch
        {
            TextCell c => c.Text + " " + c.Detail,
            Label l when !string.IsNullOrEmpty(l.Text ?? l.FormattedText?.ToString()) => toque + (l.Text ?? l.FormattedText.ToString()),
            Entry en => $"[{en.Placeholder ?? en.StyleId}: {en.Text}]",
            Button b => $"<{b.Text}>",
            Switch s => $"{s.StyleId ?? "switch"}: {(s.IsToggled ? "sim" : "não")}",
            Picker p => $"{p.Title} ▾ {Atual(p)}",
            Syncfusion.SfChart.XForms.SfChart g => "Gráfico: " + string.Join(" / ", g.Series.Select(Pontos)),
            _ => null,
        };
    }

    /// <summary>A picker is found by its title or by the item it shows.</summary>
    static string Atual(Picker p) => p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "";

    static string Pontos(Syncfusion.SfChart.XForms.ChartSeries s)
    {
        object valor(object o, string nome) => nome == null ? null : o.GetType().GetProperty(nome)?.GetValue(o);
        var y = (s as Syncfusion.SfChart.XForms.XyDataSeries)?.YBindingPath;
        return string.Join("; ", (s.ItemsSource as IEnumerable ?? Array.Empty<object>()).Cast<object>()
            .Select(o => $"{valor(o, s.XBindingPath)}: {valor(o, y)}"));
    }
}

/// <summary>The main thread: a queue run by Executar until the app is idle.</summary>
class Fila : SynchronizationContext
{
    readonly System.Collections.Concurrent.BlockingCollection<(SendOrPostCallback, object)> itens = new();
    int operacoes;

    /// <summary>
    /// Posted work runs only while Esvaziar drains the queue during Executar; between commands
    /// nothing queued runs, unlike a device's main thread.
    /// </summary>
    public override void Post(SendOrPostCallback d, object state) => itens.Add((d, state));
    /// <summary>
    /// Send runs the callback at once on whatever thread calls it, not on the main thread.
    /// </summary>
    public override void Send(SendOrPostCallback d, object state) => d(state);
    public override SynchronizationContext CreateCopy() => this;
    public override void OperationStarted() => Interlocked.Increment(ref operacoes);
    public override void OperationCompleted() => Interlocked.Decrement(ref operacoes);
    public bool Pendente => itens.Count > 0;

    /// <summary>Runs what is queued until nothing is queued, running or waiting on the network for a while.</summary>
    public void Esvaziar(Func<bool> aguardandoAlerta)
    {
        var limite = DateTime.Now.AddSeconds(30);
        for (var quieto = 0; quieto < 4 && DateTime.Now < limite;)
        {
            // Each empty wait lasts 25 ms, so four quiet turns (about 100 ms with no work, request
            // or operation, or only an alert waiting) end it; after 30 seconds it returns even if
            // busy.
            if (itens.TryTake(out var item, 25)) { item.Item1(item.Item2); quieto = 0; }
            else if (Rede.Requisicoes == 0 && (operacoes == 0 || aguardandoAlerta())) quieto++;
            else quieto = 0;
        }
    }
}

/// <summary>The phone's network: counts the requests in flight so Executar waits for them; in airplane
/// mode (Desligada) no connection is made. Flurl keeps its clients, so this state is the process's.</summary>
class Rede : DefaultHttpClientFactory
{
    public static int Requisicoes;
    public static bool Desligada;

    public override HttpMessageHandler CreateMessageHandler() => new Contador(base.CreateMessageHandler());

    class Contador(HttpMessageHandler interno) : DelegatingHandler(interno)
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage pedido, CancellationToken token)
        {
            Interlocked.Increment(ref Requisicoes);
            try
            {
                // In airplane mode the request fails before any connection with an
                // HttpRequestException wrapping a NetworkUnreachable socket error.
                if (Desligada)
                    throw new HttpRequestException("sem rede", new System.Net.Sockets.SocketException((int)System.Net.Sockets.SocketError.NetworkUnreachable));
                return await base.SendAsync(pedido, token);
            }
            finally { Interlocked.Decrement(ref Requisicoes); }
        }
    }
}

class Plataforma(Fila fila) : IPlatformServices
{
    public bool IsInvokeRequired => SynchronizationContext.Current != fila;
    /// <summary>
    /// Always reports Android and a light theme, whatever the host system.
    /// </summary>
    public string RuntimePlatform => Device.Android;
    public OSAppTheme RequestedTheme => OSAppTheme.Light;
    public void BeginInvokeOnMainThread(Action action) => fila.Post(_ => action(), null);
    public Ticker CreateTicker() => new Parado();
    public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
    public string GetHash(string input) => GetMD5Hash(input);
    public string GetMD5Hash(string input) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(input)));
    public Color GetNamedColor(string name) => Color.Default;
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 17, NamedSize.Large => 22, _ => 14,
    };
    /// <summary>
    /// Every view measures 100 by 20 whatever its content or the constraints, where a renderer
    /// would measure the native control.
    /// </summary>
    public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new(new Size(100, 20));
    public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
    public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
    /// <summary>
    /// Opening a link and quitting do nothing here: no browser opens and the process keeps running.
    /// </summary>
    public void OpenUriAction(Uri uri) { }
    public void QuitApplication() { }
    public void StartTimer(TimeSpan interval, Func<bool> callback)
    {
        Timer timer = null;
        // Ticks are posted to the queue, so callbacks run only while Executar drains it; the timer
        // is disposed once a callback returns false.
        timer = new Timer(_ => fila.Post(__ => { if (!callback()) timer.Dispose(); }, null), null, interval, interval);
    }

    /// <summary>No animations on this screen: they end at once.</summary>
    class Parado : Ticker
    {
        public override bool SystemEnabled => false;
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }
}

class Tela : DeviceInfo
{
    /// <summary>
    /// A fixed screen size and scale, whatever the idiom or orientation.
    /// </summary>
    public override Size PixelScreenSize => new(1080, 1920);
    public override Size ScaledScreenSize => new(360, 640);
    public override double ScalingFactor => 3;
}

class Recursos : ISystemResourcesProvider
{
    /// <summary>
    /// No system resources are given, so the system styles a platform supplies are absent here.
    /// </summary>
    public IResourceDictionary GetSystemResources() => new ResourceDictionary();
}

class VersaoApp : IObtemVersao
{
    public string Versao => typeof(App).Assembly.GetName().Version.ToString(3);
}

/// <summary>The device id, made once and kept in the data folder.</summary>
class Aparelho(string arquivo) : IDevice
{
    public string UUID => File.Exists(arquivo) ? File.ReadAllText(arquivo) : Criar();

    string Criar()
    {
        File.WriteAllText(arquivo, Guid.NewGuid().ToString());
        return File.ReadAllText(arquivo);
    }
}

/// <summary>What the platform keeps while the app is closed.</summary>
class Instancia : ISavedInstance
{
    public Dictionary<string, int> Valores { get; set; } = new();
    /// <summary>
    /// A key never written reads as 0.
    /// </summary>
    public int GetInt(string key) => Valores.GetValueOrDefault(key);
    public void WriteInt(string key, int value) => Valores[key] = value;

    public static Instancia Ler(string arquivo) =>
        new() { Valores = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(arquivo)) };
}
