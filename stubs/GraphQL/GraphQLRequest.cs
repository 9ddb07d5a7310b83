// Stand-in for the GraphQL HTTP client packages (GraphQL, GraphQL.Client.Abstractions,
// GraphQL.Client.Http), which the package registry does not serve. Only the members that the
// messenger calls are here: a request of query and variables, a response of data and errors.

namespace GraphQL
{
    /// <summary>
    /// One GraphQL operation: its query text, its variables and, optionally, its operation name.
    /// </summary>
    public class GraphQLRequest
    {
        public string Query { get; set; }

        public object Variables { get; set; }

        public string OperationName { get; set; }
    }

    /// <summary>
    /// The answer of the service: the "data" member read as T and the "errors" member.
    /// </summary>
    public class GraphQLResponse<T>
    {
        public T Data { get; set; }

        public GraphQLError[] Errors { get; set; }
    }

    /// <summary>
    /// One entry of the "errors" member of a GraphQL answer.
    /// </summary>
    public class GraphQLError
    {
        public string Message { get; set; }
    }
}
