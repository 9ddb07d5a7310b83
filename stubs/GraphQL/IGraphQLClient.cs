// Stand-in for the GraphQL HTTP client packages (GraphQL.Client.Abstractions), which the package
// registry does not serve. Only the members that the messenger calls are here.
using System.Threading;
using System.Threading.Tasks;

namespace GraphQL.Client.Abstractions
{
    /// <summary>
    /// Sends queries and mutations to a GraphQL service.
    /// </summary>
    public interface IGraphQLClient
    {
        Task<GraphQLResponse<TResponse>> SendQueryAsync<TResponse>(GraphQLRequest request, CancellationToken cancellationToken = default);

        Task<GraphQLResponse<TResponse>> SendMutationAsync<TResponse>(GraphQLRequest request, CancellationToken cancellationToken = default);
    }
}
