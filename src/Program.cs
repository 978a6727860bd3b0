/*
 * Starts the Blazor WebAssembly client. It mounts App and HeadOutlet, then registers two HTTP
 * clients: a plain HttpClient aimed at the site's own base address, and a named "api" client aimed
 * at the configured ServiceBaseUrl, which ApiService uses. Finally it registers the helper, state
 * and settings services and runs the host.
 */
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Net.Http;
using Dalratro.Aanvullend;
using Dalratro.Aanvullend.Helpers;
using Dalratro.Aanvullend.Services;

namespace Dalratro.Aanvullend
{
    public class Program
    {
        public static async Task Main(string[] args)
        {

            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            builder.RootComponents.Add<HeadOutlet>("head::after");

            builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });

            builder.Services.AddHttpClient("api", httpClient =>
            {
                // GetValue<Uri> converts the setting string to a Uri and yields null when the key
                // is absent; requests to relative paths then have no base address.
                httpClient.BaseAddress = builder.Configuration.GetValue<Uri>("ServiceBaseUrl");
            });

            builder.Services.AddScoped<ApiService>();

            builder.Services.AddScoped<TekstHelpers>();
            // In WebAssembly a scoped service already lives for the whole app, so the singleton
            // here mainly signals that one StateContainer instance is shared by every component.
            builder.Services.AddSingleton<StateContainer>();
            builder.Services.AddScoped<SettingsFile>();

            await builder.Build().RunAsync();
        }
    }
}
