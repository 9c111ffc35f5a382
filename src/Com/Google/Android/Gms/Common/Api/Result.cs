/*
 * Declares the result contract: a Result exposes its Status, and a ResultCallback is handed a
 * specific Result subtype.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface ResultCallback<R> where R : global::Com.Google.Android.Gms.Common.Api.Result
	{
		void onResult(R arg_Result_1);
	}

	public interface Result
	{
		global::Com.Google.Android.Gms.Common.Api.Status getStatus();
	}
}
