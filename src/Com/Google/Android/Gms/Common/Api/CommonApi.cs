/*
 * Declares a result that carries a status, and a callback typed to receive such results.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus();
	}

	public interface ResultCallback<R> where R : Result
	{
		void onResult(R result);
	}
}
