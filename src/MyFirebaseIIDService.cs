/*
 * Service started by the instance-ID token refresh event. On each refresh it reads the current
 * token, logs that one arrived without writing the token itself, and passes it to
 * SendRegistrationToServer.
 */
using Android.App;
using Android.Util;
using Firebase.Iid;

namespace Advance_Frequency_Generator
{

    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";

        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;

            Log.Debug(TAG, "Refreshed token received");

            SendRegistrationToServer(refreshedToken);
        }

        void SendRegistrationToServer(string token)
        {
        }
    }
}
