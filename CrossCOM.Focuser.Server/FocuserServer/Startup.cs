/*
 * Configures ASP.NET Web API for the OWIN host with conventional api/{controller}/{id} routes plus
 * attribute routes, then adds it to the pipeline.
 */
using System.Web.Http;
using Owin;

namespace CrossCOM.FocuserServer
{
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            HttpConfiguration config = new HttpConfiguration();

            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );

            config.MapHttpAttributeRoutes();
            // Forces route and configuration setup now, so errors surface at startup instead of on
            // the first request.
            config.EnsureInitialized();

            app.UseWebApi(config);
        }
    }
}
