using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Flurl.Http;

namespace S9MobileViewApp.Exceptions
{
    public static class Util
    {
        /// <summary>
        /// True when the server could not be reached: no answer, a timeout or a network error,
        /// also as an inner exception. A cancelled request is not one.
        /// </summary>
        public static bool ExceptionSemAcesso(this Exception ex)
        {
            for (var e = ex; e != null; e = e.InnerException)
            {
                if (e is FlurlHttpTimeoutException || e is HttpRequestException || e is WebException || e is SocketException)
                    return true;
                if (e is FlurlHttpException flurl && flurl.Call?.Response == null && !(flurl.InnerException is OperationCanceledException))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True for errors that are not shown to the user: the page was torn down while loading.
        /// A cancellation is never one, so the pages' cancellation branch runs.
        /// </summary>
        public static bool ExceptionPermitida(this Exception ex)
        {
            return ex is ObjectDisposedException;
        }
    }
}
