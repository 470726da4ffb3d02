namespace S9MobileViewApp
{
    public abstract class RestClientBase 
    {
        protected RestClientBase() { }

        /// <summary>
        /// Base address shared by all REST clients.
        /// </summary>
        protected static readonly string ApiUrl = "https://mobileviewapi.example/api"; //PROD
    }
}
