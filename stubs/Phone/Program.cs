// Stand-in for the phone (not a real platform): starts the app and reads one command a line
// from the keyboard, printing the screen after each. The commands are listed in README.md.
using Xamarin.Forms;

var idioma = args.Contains("--tablet") ? TargetIdiom.Tablet : args.Contains("--desktop") ? TargetIdiom.Desktop : TargetIdiom.Phone;
var telefone = new Phone.Telefone(idioma);
Console.Write(telefone.Executar("tela"));
for (string linha; (linha = Console.ReadLine()) != null;)
{
    try { Console.Write(telefone.Executar(linha)); }
    catch (Exception e) { Console.WriteLine("! " + e.Message); }
    if (linha.Trim() == "sair") break;
}
