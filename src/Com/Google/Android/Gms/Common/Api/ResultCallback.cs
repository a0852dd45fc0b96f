/*
 * Callback interface receiving one result whose type must implement Result.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    using Enumerable = System.Linq.Enumerable;

#pragma warning disable 1591

    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}
