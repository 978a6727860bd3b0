/*
 * Wraps the backend's REST endpoints for the client. Each method creates the named "api" client,
 * adds the bearer token from a static field, sends one request and deserializes the JSON body into
 * a view model. Inloggen is the only call that stores a token, so it has to run before the others
 * send anything but the initial empty value. Exceptions are caught and written to the console.
 * HaalGegevensOp then returns null, and every other method returns its empty or default result.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Dalratro.Shared;

namespace Dalratro.Aanvullend.Services
{
    public class ApiService
    {
        /// <summary>
        /// Static, so the token stored by Inloggen is shared by every ApiService instance, not only
        /// the one that logged in.
        /// </summary>
        private static string token = string.Empty;
        private readonly IHttpClientFactory _httpClientFactory;

        public ApiService(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// The status code is not checked here. An error body that isn't a JSON array makes
        /// Deserialize throw, which is caught, and the empty list is returned.
        /// </summary>
        public async Task<List<HoofdmaatschappijViewModel>> GetHoofdMaatschapijen()
        {
            List<HoofdmaatschappijViewModel> returnvalue = new List<HoofdmaatschappijViewModel>();

            try
            {
                var httpClient = _httpClientFactory.CreateClient("api");
                // Set on each call because every client from the factory is a new instance, so a
                // header set on an earlier client is not carried over.
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
                var result = await httpClient.GetAsync("/api/Hoofdmaatschappijen");
                var responseContent = await result.Content.ReadAsStringAsync();

                returnvalue = JsonSerializer.Deserialize<List<HoofdmaatschappijViewModel>>(responseContent) ?? new List<HoofdmaatschappijViewModel>();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return returnvalue;
        }

        public async Task<ResponseViewModel> VerstuurGegevens(RootFormulierViewModel model)
        {
            ResponseViewModel returnvalue = new ResponseViewModel();

            try
            {
                var httpClient = _httpClientFactory.CreateClient("api");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
                var result = await httpClient.PostAsync("/api/Default", JsonContent.Create(model));
                var responseContent = await result.Content.ReadAsStringAsync();

                // A non-success status is read as validation details and placed in BadRequest on
                // the fresh response. A success status replaces the response with the one the
                // server returned.
                if (!result.IsSuccessStatusCode)
                {
                    returnvalue.BadRequest = JsonSerializer.Deserialize<BadRequestRootobject>(responseContent) ?? new BadRequestRootobject();
                }
                else
                {
                    returnvalue = JsonSerializer.Deserialize<ResponseViewModel>(responseContent) ?? new ResponseViewModel();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return returnvalue;
        }

        public async Task<RootFormulierViewModel> HaalGegevensOp()
        {
            RootFormulierViewModel returnvalue = new RootFormulierViewModel();

            try
            {
                var httpClient = _httpClientFactory.CreateClient("api");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
                var result = await httpClient.GetAsync($"/api/Default");
                var responseContent = await result.Content.ReadAsStringAsync();

                returnvalue = JsonSerializer.Deserialize<RootFormulierViewModel>(responseContent) ?? new RootFormulierViewModel();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Returns null rather than an empty model, so callers can tell a failed call from
                // a missing payload and must check for null.
                returnvalue = null;
            }

            return returnvalue;
        }

        public async Task<ResponseViewModel> Inloggen(InlogViewModel model)
        {
            ResponseViewModel returnvalue = new ResponseViewModel();

            try
            {
                var httpClient = _httpClientFactory.CreateClient("api");

                // Sent without an Authorization header, because this call is what obtains the
                // token.
                var result = await httpClient.PostAsync("/api/Auth", JsonContent.Create(model));
                var responseContent = await result.Content.ReadAsStringAsync();

                returnvalue = JsonSerializer.Deserialize<ResponseViewModel>(responseContent) ?? new ResponseViewModel();
                // Replaces the shared token whenever the body parses, whether or not the login
                // succeeded. If parsing throws, this line is skipped and the earlier token stays.
                token = returnvalue.Token;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return returnvalue;
        }

        public async Task<List<string>> HaalGeslachtOp()
        {
            List<string> returnvalue = new List<string>();

            try
            {
                var httpClient = _httpClientFactory.CreateClient("api");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
                var result = await httpClient.GetAsync($"/api/Default/GetGeslacht");
                var responseContent = await result.Content.ReadAsStringAsync();

                // Expects a JSON array of strings; a literal null body falls back to an empty
                // list.
                returnvalue = JsonSerializer.Deserialize<List<string>>(responseContent) ?? new List<string>();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return returnvalue;
        }

        public async Task<ResponseViewModel> Delete(int id, string endpoint)
        {
            ResponseViewModel returnvalue = new ResponseViewModel();

            try
            {
                var httpClient = _httpClientFactory.CreateClient("api");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
                // For example, Delete(5, "Adres") sends DELETE /api/Default/Adres?id=5; endpoint
                // becomes a path segment as given.
                var result = await httpClient.DeleteAsync($"/api/Default/{endpoint}?id={id}");
                var responseContent = await result.Content.ReadAsStringAsync();

                returnvalue = JsonSerializer.Deserialize<ResponseViewModel>(responseContent) ?? new ResponseViewModel();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return returnvalue;
        }

        public async Task<bool> Initialiseer(string label, string geheim)
        {
            bool returnvalue = false;

            try
            {
                var httpClient = _httpClientFactory.CreateClient("api");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
                // Each value is escaped, so characters like & or = cannot split the query. For
                // example, a label "a b" is sent as a%20b.
                var result = await httpClient.GetAsync($"/api/Default/Initialiseer?geheim={Uri.EscapeDataString(geheim)}&label={Uri.EscapeDataString(label)}");
                var responseContent = await result.Content.ReadAsStringAsync();

                // The body has to be a bare JSON true or false; anything else throws, is caught,
                // and false is returned.
                returnvalue = JsonSerializer.Deserialize<bool>(responseContent);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return returnvalue;
        }
    }
}
