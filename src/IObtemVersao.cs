namespace S9MobileViewApp
{
    /// <summary>
    /// The app's version, given by the platform.
    /// </summary>
    public interface IObtemVersao
    {
        string Versao { get; }
    }
}
