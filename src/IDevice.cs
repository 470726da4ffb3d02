namespace S9MobileViewApp
{
    /// <summary>
    /// The device, given by the platform; UUID identifies it to the server.
    /// </summary>
    public interface IDevice
    {
        string UUID { get; }
    }
}
