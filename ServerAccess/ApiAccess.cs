/*
 * Sends blocking HTTP requests to the focuser REST service and turns the JSON replies into values.
 * A single HttpClient, created once by the static constructor, serves every call. Each method
 * rebuilds the base address from the current settings, appends the caller's relative path and
 * waits on the task's Result. A success status leads to parsing the body. Any other status goes to
 * ResponseExceptionChecker, which throws for most error codes and returns for the rest; in that
 * case the method's initial value becomes its result.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using CrossCOM.Focuser;
using Newtonsoft.Json;

namespace ServerAccess
{
    public static class ApiAccess
    {
        public static class Access
        {
            static Access()
            {
                CachedClient = new HttpClient();
                // Every request from every thread shares this client, so the 10000 ms limit gives
                // each one ten seconds. A timeout surfaces through .Result wrapped in an
                // AggregateException.
                CachedClient.Timeout = TimeSpan.FromMilliseconds(10000);
            }

            private static HttpClient CachedClient { get; }




            /// <summary>
            /// Sends a GET and parses the whole body as JSON into T. The freshly built T is what
            /// comes back when ResponseExceptionChecker lets an error status pass, such as 409. For
            /// Get&lt;int&gt; that value is 0.
            /// </summary>
            public static T Get<T>(string request) where T:new()
            {
                var value = new T();

                // The Uri is turned into text and joined to the request, so request must be a
                // relative path without a leading slash, such as a GUID, an instance number and
                // Position/.
                var response = CachedClient.GetAsync(BuildAPIAddress() + request).Result;

                if (response.IsSuccessStatusCode)
                {
                    value = JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
                }
                else
                {
                    //Throw reasonable exceptions here
                    ResponseExceptionChecker.Check(response);
                }

                return value;
            }

            public static string Get(string request)
            {
                // A JSON body, such as the string "\"Name\"", is decoded to Name; a plain text
                // body, such as an Action result, is returned as it is.
                var value = string.Empty;

                var response = CachedClient.GetAsync(BuildAPIAddress() + request).Result;

                if (response.IsSuccessStatusCode)
                {
                    value = response.Content.ReadAsStringAsync().Result;
                    // Because of the null-conditional, a reply without a Content-Type header keeps
                    // its raw text.
                    if (response.Content.Headers.ContentType?.MediaType == "application/json")
                        value = JsonConvert.DeserializeObject<string>(value);
                }
                else
                {
                    //Throw reasonable exceptions here
                    ResponseExceptionChecker.Check(response);
                }

                return value;
            }


            /// <summary>
            /// The value is sent as UTF-8 JSON, so Put&lt;bool&gt;(path, true) sends the body true.
            /// Nothing is read back, and an error status that Check lets pass ends the call without
            /// an exception.
            /// </summary>
            public static void Put<T>(string request, T objectToPut)
            {
                var content = new StringContent(JsonConvert.SerializeObject(objectToPut), Encoding.UTF8,
                    "application/json");

                var response = CachedClient.PutAsync(BuildAPIAddress() + request, content).Result;

                if (!response.IsSuccessStatusCode)
                {
                    //Throw reasonable exceptions here
                    ResponseExceptionChecker.Check(response);
                }
            }

            /// <summary>
            /// Works like Get&lt;T&gt;, but sends objectToPost as a JSON body and parses the reply
            /// into the same type T.
            /// </summary>
            public static T Post<T>(string request, T objectToPost) where T : new()
            {
                var value = new T();

                var content = new StringContent(JsonConvert.SerializeObject(objectToPost), Encoding.UTF8, "application/json");

                var response = CachedClient.PostAsync(BuildAPIAddress() + request, content).Result;

                if (response.IsSuccessStatusCode)
                {

                    value = JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
                }
                else
                {
                    //Throw reasonable exceptions here
                    ResponseExceptionChecker.Check(response);
                }

                return value;
            }

            public static string Post(string request, string objectToPost)
            {
                var value = string.Empty;

                // The string is JSON-encoded, so it travels in quotes. The reply is always decoded
                // as a JSON string, without the content-type test that Get(string) makes.
                var content = new StringContent(JsonConvert.SerializeObject(objectToPost), Encoding.UTF8, "application/json");

                var response = CachedClient.PostAsync(BuildAPIAddress() + request, content).Result;

                if (response.IsSuccessStatusCode)
                {

                    value = (response.Content.ReadAsStringAsync().Result);
                    value = JsonConvert.DeserializeObject<string>(value);
                }
                else
                {
                    //Throw reasonable exceptions here
                    ResponseExceptionChecker.Check(response);
                }

                return value;
            }

            /// <summary>
            /// Works like Get&lt;T&gt; with the DELETE verb, including returning the new T when an
            /// error status passes through.
            /// </summary>
            public static T Delete<T>(string request) where T : new()
            {
                var value = new T();

                var response = CachedClient.DeleteAsync(BuildAPIAddress() + request).Result;

                if (response.IsSuccessStatusCode)
                {
                    value = JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
                }
                else
                {
                    //Throw reasonable exceptions here
                    ResponseExceptionChecker.Check(response);
                }

                return value;
            }



            private static Uri BuildAPIAddress()
            {

                string hostname = "localhost";
                var port = InstancedSettings.Settings.PortNumber;

                if (!InstancedSettings.Settings.UseLocalHost)
                {
                    hostname = InstancedSettings.Settings.ServerIP;
                }
 

                var final = "http://" + hostname + ":" + port + "/CrossCOM/FocusLynx/V1/api/Focuser/";


                if (Uri.TryCreate((final), UriKind.Absolute, out var uri))
                {
                    if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                    {
                        return uri;
                    }
                }


                // This is reached when the text is not an absolute http or https URI, for example
                // when ServerIP holds characters a host name cannot contain.
                throw new ArgumentException(final + " is not a valid Uri");
            }
        }
    }
}
