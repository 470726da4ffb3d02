namespace S9MobileViewApp
{
    public abstract class RestClientBase 
    {
        protected RestClientBase() { }

        /// <summary>
        /// Base address shared by all REST clients; S9_API_URL points it at another server.
        /// </summary>
        protected static readonly string ApiUrl = System.Environment.GetEnvironmentVariable("S9_API_URL") ?? "https://mobileviewapi.example/api"; //PROD
    }
}
