/*
 * Turns an unsuccessful HTTP response into an exception for the ApiAccess methods. The listed 4xx
 * and 5xx codes become a FormatException whose message is the status name. A 500 is expected to
 * carry an exception serialized by the server, which is rebuilt and thrown. Every other code,
 * including 407, 409, 502 and 504, returns without throwing, so the calling method hands back its
 * initial value.
 */
using System;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json;

namespace ServerAccess
{

    internal static class ResponseExceptionChecker
    {
        internal static void Check(HttpResponseMessage response)
        {
            switch (response.StatusCode)
            {
                //http://www.checkupdown.com/status/E400.html
                case HttpStatusCode.BadRequest:
                    throw new FormatException("BadRequest");
                case HttpStatusCode.Unauthorized:
                    throw new FormatException("Unauthorized");
                case HttpStatusCode.Forbidden:
                    throw new FormatException("Forbidden");
                case HttpStatusCode.NotFound:
                    throw new FormatException("NotFound");
                case HttpStatusCode.MethodNotAllowed:
                    throw new FormatException("MethodNotAllowed");
                case HttpStatusCode.NotAcceptable:
                    throw new FormatException("NotAcceptable");
                case HttpStatusCode.RequestTimeout:
                    throw new FormatException("RequestTimeout");
                case HttpStatusCode.PreconditionFailed:
                    throw new FormatException("PreconditionFailed");
                case HttpStatusCode.RequestEntityTooLarge:
                    throw new FormatException("RequestEntityTooLarge");
                case HttpStatusCode.ExpectationFailed:
                    throw new FormatException("ExpectationFailed");

                //http://www.checkupdown.com/status/E500.html
                case HttpStatusCode.InternalServerError:
                    var content = response.Content.ReadAsStringAsync();

                    try
                    {
                        // The body is read synchronously and parsed by Json.NET into an Exception.
                        // A body that is not JSON throws a JsonReaderException instead, which the
                        // catch passes on unchanged. A body of null makes the throw statement
                        // raise a NullReferenceException.
                        var value = JsonConvert.DeserializeObject<Exception>(content.Result);
                        throw value;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                case HttpStatusCode.NotImplemented:
                    throw new FormatException("NotImplemented");
                case HttpStatusCode.ServiceUnavailable:
                    throw new FormatException("ServiceUnavailable");


                // These codes fall through to return. ApiAccess calls Check only for non-success
                // codes, so the 2xx entries here are never reached from it.
                case HttpStatusCode.ProxyAuthenticationRequired:
                case HttpStatusCode.Continue:
                case HttpStatusCode.SwitchingProtocols:
                case HttpStatusCode.OK:
                case HttpStatusCode.Created:
                case HttpStatusCode.Accepted:
                case HttpStatusCode.NonAuthoritativeInformation:
                case HttpStatusCode.NoContent:
                case HttpStatusCode.ResetContent:
                case HttpStatusCode.PartialContent:
                case HttpStatusCode.MultipleChoices:
                case HttpStatusCode.MovedPermanently:
                case HttpStatusCode.Found:
                case HttpStatusCode.SeeOther:
                case HttpStatusCode.NotModified:
                case HttpStatusCode.UseProxy:
                case HttpStatusCode.Unused:
                case HttpStatusCode.TemporaryRedirect:
                case HttpStatusCode.PaymentRequired:
                case HttpStatusCode.Conflict:
                case HttpStatusCode.Gone:
                case HttpStatusCode.LengthRequired:
                case HttpStatusCode.RequestUriTooLong:
                case HttpStatusCode.UnsupportedMediaType:
                case HttpStatusCode.RequestedRangeNotSatisfiable:
                case HttpStatusCode.BadGateway:
                case HttpStatusCode.GatewayTimeout:
                case HttpStatusCode.HttpVersionNotSupported:
                    return;
                // Any code not listed, including numbers the enum does not name, also returns
                // without an exception.
                default:
                    return;
            }
        }
    }
}
