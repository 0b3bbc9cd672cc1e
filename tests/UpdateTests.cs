/*
 * Tests the app's update check against a local HTTP listener that answers one request with a
 * chosen version document. Each case starts the listener before launching the app, then polls the
 * device for a dialog within a time limit. A differing version must show the update dialog, whose
 * Update button opens the link; a matching version, a non-JSON body or no server must show none.
 */
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Threading;
using Stubs;
using Xunit;

public class UpdateTests : AppTest
{
    /// <summary>Serves one answer at the version_url address; the event is set once it is sent.</summary>
    static ManualResetEventSlim Serve(HttpListener listener, string body)
    {
        var sent = new ManualResetEventSlim();
        listener.Prefixes.Add("http://localhost:8642/");
        listener.Start();
        // Only the first request is answered, since no further context is awaited.
        listener.BeginGetContext(r =>
        {
            var context = listener.EndGetContext(r);
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            sent.Set();
        }, null);
        return sent;
    }

    static string DialogWithin(Device device, double seconds)
    {
        var clock = Stopwatch.StartNew();
        while (device.Dialog == null && clock.Elapsed.TotalSeconds < seconds) Thread.Sleep(50);
        return device.Dialog;
    }

    [Fact]
    public void A_different_version_offers_the_update_which_opens_its_link_or_is_cancelled()
    {
        foreach (var button in new[] { "Update", "Cancel" })
            using (var listener = new HttpListener())
            {
                Serve(listener, "{\"VersionNumber\":\"2\",\"Link\":\"market://details?id=awesome.demo\"}");
                var device = Launch();
                Assert.Equal("Update | A new version is available. | Update | Cancel", DialogWithin(device, 5));
                device.Click(button, button == "Update" ? 2 : 1);
                Assert.Null(device.Dialog);
                Assert.Equal(button == "Update" ? 1 : 0, device.Opened.Count);
            }
    }

    [Fact]
    public void The_same_version_a_document_that_is_not_json_or_no_server_show_nothing()
    {
        foreach (var body in new[] { "{\"VersionNumber\":\"1\",\"Link\":\"market://details?id=awesome.demo\"}", "not json" })
            using (var listener = new HttpListener())
            {
                var sent = Serve(listener, body);
                var device = Launch();
                // Waiting for the answer to be sent means the app has already fetched it before
                // the check that no dialog appears.
                Assert.True(sent.Wait(5000));
                Assert.Null(DialogWithin(device, 0.5));
            }
        // No listener is running here, so the app's fetch has no server to reach.
        Assert.Null(DialogWithin(Launch(), 1));
    }
}
