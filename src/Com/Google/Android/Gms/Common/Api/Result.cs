/*
 * Interface for results that report their outcome through getStatus.
 */
namespace Com.Google.Android.Gms.Common.Api {
    public interface Result {
        Status getStatus();
    }
}
