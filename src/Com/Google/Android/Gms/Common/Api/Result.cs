/*
 * Declares a result type whose one member returns a Status.
 */
namespace Com.Google.Android.Gms.Common.Api {
  public interface Result {
    Com.Google.Android.Gms.Common.Api.Status getStatus();
  }
}
