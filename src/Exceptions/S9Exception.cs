using System;

namespace S9MobileViewApp.Exceptions
{
    /// <summary>
    /// An error whose message is shown to the user as it is.
    /// </summary>
    public class S9Exception : Exception
    {
        public S9Exception(string message) : base(message) { }
    }

    public class CampoObrigatorioBrancoException : S9Exception
    {
        public CampoObrigatorioBrancoException(string message) : base(message) { }
    }

    /// <summary>
    /// The company asks for the daily password, which the user has not given yet.
    /// </summary>
    public class ExigirSenhaDoDiaException : Exception
    {
    }

    /// <summary>
    /// The server refused the request (4xx); GetRestAPIException gives the server's message.
    /// </summary>
    public class ErroClienteRestResponse : Exception
    {
        private readonly string mensagemServidor;

        public ErroClienteRestResponse(string mensagemServidor, Exception inner) : base(mensagemServidor, inner)
        {
            this.mensagemServidor = mensagemServidor;
        }

        public string GetRestAPIException() => mensagemServidor;
    }
}
