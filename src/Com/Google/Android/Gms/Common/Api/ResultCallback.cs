/*
 * Declares a generic callback that receives a value constrained to Result through onResult.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R> where R : Result
    {
        void onResult(R result);
    }
}
