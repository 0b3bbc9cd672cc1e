/*
 * Feeds Firebase data messages to the launched app and checks the one notification each leaves
 * under id 0. The type key is read whether written type, Type or TYPE; types 0, 1, 2 and 4 each
 * post their own text, while 3, 5 and a non-number post nothing.
 */
using System.Collections.Generic;
using Xunit;

public class PushTests : AppTest
{
    [Fact]
    public void Data_messages_from_the_update_topic_post_the_notification_of_their_type_under_id_0()
    {
        var device = Launch();
        var posted = new[]
        {
            (new Dictionary<string, string> { ["type"] = "0", ["update"] = "market://details?id=awesome.demo" }, "Sound Generator | new update is available | market://details?id=awesome.demo"),
            (new Dictionary<string, string> { ["Type"] = "1", ["Discription"] = "New sounds" }, "Sound Generator | New sounds | MainActivity"),
            (new Dictionary<string, string> { ["TYPE"] = "2", ["title"] = "Guide", ["body"] = "Drag to draw" }, "Guide | Drag to draw | MainActivity"),
            (new Dictionary<string, string> { ["Type"] = "4", ["Body"] = "Hello" }, "Sound Generator | Hello | MainActivity"),
        };
        foreach (var (data, notification) in posted)
        {
            device.Push(data);
            Assert.Equal(notification, Assert.Single(device.Notifications).Value);
            Assert.Equal(0, Assert.Single(device.Notifications).Key);
        }
        // These pushes leave the last notification, the one from type 4, in place.
        foreach (var type in new[] { "3", "5", "x" })
        {
            device.Push(new Dictionary<string, string> { ["Type"] = type, ["Body"] = "Not posted" });
            Assert.Equal("Sound Generator | Hello | MainActivity", device.Notifications[0]);
        }
        // The log shows the messages as coming from the update topic.
        Assert.Contains("D/MyFirebaseMsgService: From: /topics/update", Output.ToString());
    }

    [Fact]
    public void A_token_refresh_is_logged()
    {
        Launch().RefreshToken();
        Assert.Contains("D/MyFirebaseIIDService: Refreshed token received", Output.ToString());
    }
}
