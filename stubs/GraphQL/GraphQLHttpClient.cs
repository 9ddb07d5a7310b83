// Stand-in for the GraphQL HTTP client packages (GraphQL.Client.Http), which the package registry
// does not serve. It does the real work of the HTTP transport: it POSTs the query, the variables
// and the operation name as JSON to the endpoint and reads "data" and "errors" back. Only the
// members that the messenger calls are here (no subscriptions, no websockets, no batching).
using GraphQL.Client.Abstractions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GraphQL.Client.Http
{
    /// <summary>
    /// Where the requests go. The endpoint may be changed between requests.
    /// </summary>
    public class GraphQLHttpClientOptions
    {
        public Uri EndPoint { get; set; }
    }

    /// <summary>
    /// GraphQL over HTTP POST with a JSON body. The HttpClient's default headers (for example
    /// the bearer token) go with every request. An HTTP status other than success throws
    /// HttpRequestException; otherwise "data" is read as the response type and "errors" as the
    /// error list.
    /// </summary>
    public class GraphQLHttpClient : IGraphQLClient, IDisposable
    {
        private static readonly JsonSerializerSettings requestSettings = new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() }
        };

        // strings stay as sent: ISO dates are not turned into dates before the response is read
        private static readonly JsonSerializerSettings responseSettings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None
        };

        public GraphQLHttpClient(string endPoint)
            : this(new GraphQLHttpClientOptions { EndPoint = new Uri(endPoint) }, new HttpClient())
        {
        }

        public GraphQLHttpClient(GraphQLHttpClientOptions options, HttpClient httpClient)
        {
            Options = options;
            HttpClient = httpClient;
        }

        public GraphQLHttpClientOptions Options { get; }

        public HttpClient HttpClient { get; }

        public Task<GraphQLResponse<TResponse>> SendQueryAsync<TResponse>(GraphQLRequest request, CancellationToken cancellationToken = default)
        {
            return SendAsync<TResponse>(request, cancellationToken);
        }

        public Task<GraphQLResponse<TResponse>> SendMutationAsync<TResponse>(GraphQLRequest request, CancellationToken cancellationToken = default)
        {
            return SendAsync<TResponse>(request, cancellationToken);
        }

        private async Task<GraphQLResponse<TResponse>> SendAsync<TResponse>(GraphQLRequest request, CancellationToken cancellationToken)
        {
            string body = JsonConvert.SerializeObject(new
            {
                query = request.Query,
                variables = request.Variables,
                operationName = request.OperationName
            }, requestSettings);

            using HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, Options.EndPoint)
            {
                Content = new StringContent(body, Encoding.UTF8, "application/json")
            };
            using HttpResponseMessage answer = await HttpClient.SendAsync(message, cancellationToken).ConfigureAwait(false);
            // a failed HTTP request is an exception, as with the real client
            answer.EnsureSuccessStatusCode();
            JObject json = JsonConvert.DeserializeObject<JObject>(await answer.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false), responseSettings);

            GraphQLResponse<TResponse> response = new GraphQLResponse<TResponse>();
            if (json["data"] is JToken data && data.Type != JTokenType.Null)
            {
                response.Data = data.ToObject<TResponse>();
            }
            if (json["errors"] is JArray errors)
            {
                response.Errors = errors.ToObject<GraphQLError[]>();
            }
            return response;
        }

        public void Dispose()
        {
            HttpClient.Dispose();
        }
    }
}
