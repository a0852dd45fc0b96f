namespace Com.Google.Android.Gms.Common.Api
{
    using Enumerable = System.Linq.Enumerable;

    /// <summary>
    /// Class for results returned from methods that don't return more specific state.  Result Objects for methods that make no other guarantees about
    /// their results, however it is strongly recommended that all API methods return more specific types and provide stricter guarantees for their
    /// success state.
    /// </summary>
    public interface Result
    {
        /// <summary>
        /// Gets the Status of the method call.
        /// </summary>
        /// <returns>
        /// the status code corresponding to this response.
        /// </returns>
        Status getStatus();
    }
}
