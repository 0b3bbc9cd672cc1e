/*
 * Service that receives Firebase data messages and turns each into at most one system
 * notification. OnMessageReceived logs the sender and hands the data payload to SendNotification.
 * SendNotification maps the payload onto a NotificationJsonDto through DictionaryToObject and
 * switches on its Type. Update, Classify, Message and Guide each build a notification whose tap
 * opens either a link or MainActivity; any other Type shows nothing. Every exception is swallowed,
 * so a bad payload is dropped silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Messaging;
using Android.Util;
using Android.Content;
using Android.App;
using Android.Media;
using Android.Net;

namespace Advance_Frequency_Generator
{

    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        const string TAG = "MyFirebaseMsgService";

        public override void OnMessageReceived(RemoteMessage message)
        {

            Log.Debug(TAG, "From: " + message.From);

            SendNotification(message.Data);
        }

        void SendNotification(IDictionary<string, string> data)
        {

            NotificationJsonDto notificationJsonDto = null;
            try
            {
                // A payload without a type key leaves Type at 0, which is Update, so it takes the
                // link branch. A value that cannot be converted throws and lands in the empty
                // catch.
                notificationJsonDto = DictionaryToObject<NotificationJsonDto>(data);
                if (notificationJsonDto.Type == (int)NotificationType.Update)
                {

                    // Opens the URL from the Update field in whatever app handles it. NewTask is
                    // needed because the intent starts from a service rather than an activity.
                    var intent = new Intent(Intent.ActionView);
                    intent.SetData(Android.Net.Uri.Parse(notificationJsonDto.Update));
                    intent.AddFlags(ActivityFlags.NewTask);

                    // Request codes 666–668 keep the branches' pending intents apart, and OneShot
                    // lets each be used once.
                    var pendingIntent = PendingIntent.GetActivity(this, 666, intent, PendingIntentFlags.OneShot);

                    var notificationBuilder = new Notification.Builder(this)
                        .SetSmallIcon(Resource.Drawable.icon)
                        .SetContentTitle("Sound Generator")
                        .SetContentText("new update is available")
                        .SetAutoCancel(true)
                        .SetDefaults(NotificationDefaults.Sound)
                        .SetContentIntent(pendingIntent);

                    var notificationManager = NotificationManager.FromContext(this);

                    // Every branch posts with id 0, so a new notification replaces the previous
                    // one from this service instead of stacking.
                    notificationManager.Notify(0, notificationBuilder.Build());
                }
                else if (notificationJsonDto.Type == (int)NotificationType.Classify)
                {

                    var intent = new Intent(this, typeof(MainActivity));
                    intent.AddFlags(ActivityFlags.NewTask);

                    var pendingIntent = PendingIntent.GetActivity(this, 667, intent, PendingIntentFlags.OneShot);

                    var notificationBuilder = new Notification.Builder(this)
                        .SetSmallIcon(Resource.Drawable.icon)
                        .SetContentTitle("Sound Generator")
                        .SetContentText(notificationJsonDto.Discription)
                        .SetDefaults(NotificationDefaults.Sound)
                        .SetAutoCancel(true)
                        .SetContentIntent(pendingIntent);

                    var notificationManager = NotificationManager.FromContext(this);

                    notificationManager.Notify(0, notificationBuilder.Build());
                }
                else if (notificationJsonDto.Type == (int)NotificationType.Message)
                {
                    var intent = new Intent(this, typeof(MainActivity));
                    intent.AddFlags(ActivityFlags.NewTask);

                    var pendingIntent = PendingIntent.GetActivity(this, 668, intent, PendingIntentFlags.OneShot);
                    // The Message and Guide branches also set the default notification sound
                    // explicitly. Guide additionally takes its title from the payload and
                    // vibrates.
                    var defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

                    var notificationBuilder = new Notification.Builder(this)
                        .SetSmallIcon(Resource.Drawable.icon)
                        .SetContentTitle("Sound Generator")
                        .SetContentText(notificationJsonDto.Body)
                        .SetDefaults(NotificationDefaults.Sound)
                        .SetAutoCancel(true)
                        .SetSound(defaultSoundUri)
                        .SetContentIntent(pendingIntent);

                    var notificationManager = NotificationManager.FromContext(this);

                    notificationManager.Notify(0, notificationBuilder.Build());
                }
                else if (notificationJsonDto.Type == (int)NotificationType.Guide)
                {
                    var intent = new Intent(this, typeof(MainActivity));
                    intent.AddFlags(ActivityFlags.NewTask);

                    var pendingIntent = PendingIntent.GetActivity(this, 668, intent, PendingIntentFlags.OneShot);
                    var defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

                    var notificationBuilder = new Notification.Builder(this)
                        .SetSmallIcon(Resource.Drawable.icon)
                        .SetContentTitle(notificationJsonDto.Title)
                        .SetContentText(notificationJsonDto.Body)
                        .SetDefaults(NotificationDefaults.Sound | NotificationDefaults.Vibrate)
                        .SetAutoCancel(true)
                        .SetSound(defaultSoundUri)
                        .SetContentIntent(pendingIntent);

                    var notificationManager = NotificationManager.FromContext(this);

                    notificationManager.Notify(0, notificationBuilder.Build());
                }
            }
            catch
            {

            }
        }

        // Fills a new T by reflection. For each public property, a key matching its name
        // case-insensitively supplies the value, converted with Convert.ChangeType to the property
        // type, or to T for Nullable<T>. For example, type "1" and body "hi" yield Type 1 and Body
        // "hi", and absent keys keep their defaults. If two keys differ only by case, the first
        // one enumerated wins. A value such as "abc" for an int or "1" for a bool throws
        // FormatException to the caller.
        private static T DictionaryToObject<T>(IDictionary<string, string> dict) where T : new()
        {
            var jsonObject = new T();

            var pros = jsonObject.GetType().GetProperties();

            foreach (var property in pros)
            {
                if (dict.Any(x => x.Key.Equals(property.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    var item = dict.First(x => x.Key.Equals(property.Name, StringComparison.OrdinalIgnoreCase));
                    var propValue = jsonObject.GetType().GetProperty(property.Name).PropertyType;
                    var val = Nullable.GetUnderlyingType(propValue) ?? propValue;
                    var safeValue = Convert.ChangeType(item.Value, val);
                    jsonObject.GetType().GetProperty(property.Name).SetValue(jsonObject, safeValue, null);
                }
            }
            return jsonObject;
        }

        // Target of DictionaryToObject; its property names are the payload keys looked up,
        // ignoring case.
        public class NotificationJsonDto
        {
            public int Type { get; set; }
            public int Id { get; set; }
            public string Image { get; set; }
            public string Title { get; set; }
            public string Discription { get; set; }
            public string SenderId { get; set; }
            public string From { get; set; }
            public bool IsFile { get; set; }
            public string Message { get; set; }
            public string Body { get; set; }
            public string Update { get; set; }
        }

        // Compared with NotificationJsonDto.Type as an int. SendNotification handles Update,
        // Classify, Guide and Message; the rest produce no notification.
        public enum NotificationType
        {
            Update = 0,
            Classify = 1,
            Guide = 2,
            Stores = 3,
            Message = 4,
            AdminAdvertisement = 5
        }
    }
}
