// Stand-in for the OWIN self-host packages (Owin, Microsoft.Owin, Microsoft.Owin.Hosting), which no
// registry here serves. It has only the members the focuser server calls and hands every request of
// a System.Net.HttpListener to Web API's own HttpServer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Web.Http;
using Owin;

namespace Owin
{
    /// <summary>
    /// The application being built by a Startup class.
    /// </summary>
    public interface IAppBuilder
    {
    }

    public static class WebApiAppBuilderExtensions
    {
        /// <summary>
        /// Serves the application with Web API under the given configuration.
        /// </summary>
        public static IAppBuilder UseWebApi(this IAppBuilder app, HttpConfiguration config)
        {
            ((Microsoft.Owin.Hosting.WebApp.AppBuilder)app).Server = new HttpServer(config);
            return app;
        }
    }
}

namespace Microsoft.Owin
{
    /// <summary>
    /// Program.cs names this namespace; it calls nothing in it.
    /// </summary>
    internal static class OwinNamespace
    {
    }
}

namespace Microsoft.Owin.Hosting
{
    public class StartOptions
    {
        /// <summary>
        /// Base addresses such as "http://localhost:4247", listened on all at once.
        /// </summary>
        public IList<string> Urls { get; } = new List<string>();
    }

    public static class WebApp
    {
        internal class AppBuilder : IAppBuilder
        {
            internal HttpServer Server { get; set; }
        }

        /// <summary>
        /// Calls TStartup.Configuration, then serves it on the option's URLs until disposed.
        /// </summary>
        public static IDisposable Start<TStartup>(StartOptions options)
        {
            AppBuilder app = new AppBuilder();
            object startup = Activator.CreateInstance(typeof(TStartup));
            typeof(TStartup).GetMethod("Configuration").Invoke(startup, new object[] { app });

            HttpListener listener = new HttpListener();
            Func<string, string> port = url => url.Substring(url.LastIndexOf(':')).TrimEnd('/');
            List<string> wildcards = options.Urls.Where(url => url.Contains("://+:")).ToList();
            foreach (string url in options.Urls)
            {
                // A wildcard host ("+") answers every address of its port, and Mono cannot
                // bind one host of a port that a wildcard already holds.
                if (!wildcards.Contains(url) && wildcards.Exists(wildcard => port(wildcard) == port(url))) continue;
                listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
            }
            listener.Start();
            // Each request waits on Web API's pipeline, which Mono runs on pool threads; a pool
            // at its minimum (the number of cores) would make requests side by side wait.
            ThreadPool.SetMinThreads(32, 32);
            HttpMessageInvoker invoker = new HttpMessageInvoker(app.Server);
            new Thread(() => Listen(listener, invoker)) { IsBackground = true }.Start();
            return listener;
        }

        private static void Listen(HttpListener listener, HttpMessageInvoker invoker)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                // A thread of its own, since the focuser calls block while the hub answers.
                new Thread(() => Serve(context, invoker)) { IsBackground = true }.Start();
            }
        }

        private static void Serve(HttpListenerContext context, HttpMessageInvoker invoker)
        {
            try
            {
                // Mono's Request.Url has the path decoded, so an encoded '?' or '#' would end it;
                // the raw URL keeps the path as the client sent it.
                HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), new Uri(context.Request.Url, context.Request.RawUrl));
                if (context.Request.HasEntityBody)
                {
                    request.Content = new StreamContent(context.Request.InputStream);
                }
                foreach (string name in context.Request.Headers.AllKeys)
                {
                    string[] values = context.Request.Headers.GetValues(name);
                    if (!request.Headers.TryAddWithoutValidation(name, values) && request.Content != null)
                    {
                        request.Content.Headers.TryAddWithoutValidation(name, values);
                    }
                }

                using (HttpResponseMessage response = invoker.SendAsync(request, CancellationToken.None).Result)
                {
                    context.Response.StatusCode = (int)response.StatusCode;
                    byte[] body = response.Content == null ? new byte[0] : response.Content.ReadAsByteArrayAsync().Result;
                    if (response.Content?.Headers.ContentType != null)
                    {
                        context.Response.ContentType = response.Content.Headers.ContentType.ToString();
                    }
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = 500;
                Console.WriteLine(ex.Message);
            }
            finally
            {
                context.Response.Close();
            }
        }
    }
}
