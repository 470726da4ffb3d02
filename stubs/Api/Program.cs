// Stand-in for the app's REST API server (not the real server): listens on 127.0.0.1 on the
// port given first on the command line (default 5080) and serves dados.json from beside the
// program. Start: dotnet run --project stubs/Api -- 5080   (base url http://127.0.0.1:5080/api)
using Api;

var porta = args.Length > 0 ? args[0] : "5080";
using var host = ApiServer.Start($"http://127.0.0.1:{porta}", Path.Combine(AppContext.BaseDirectory, "dados.json"));
Console.WriteLine($"API stand-in at {host.Url} (Ctrl+C stops it)");
await host.App.WaitForShutdownAsync();
