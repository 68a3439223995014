/*
 * Tests ConnectionService against a LoopbackServer whose handler answers every request. The first
 * handler echoes the method, the Language header and the body. The second answers 404 with
 * "missing", and waits 3 s first on /slow. Together they show that headers set on the connection
 * go with each request and that the payload comes back as a stream. They also show that an error
 * status, a timeout and a cancellation each end in a ConnectionException with its own details.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using ConnectionBase.Exceptions;
using ConnectionBase.Services;
using Xunit;

namespace Meldabex.Tests;

public class ConnectionServiceTests
{
    [Fact]
    public async Task Post_sends_headers_and_body_and_returns_the_payload()
    {
        using var server = new LoopbackServer(async ctx =>
        {
            var body = await new StreamReader(ctx.Request.InputStream).ReadToEndAsync();
            // Echoes "method header body", so one string checks all three.
            var answer = Encoding.UTF8.GetBytes($"{ctx.Request.HttpMethod} {ctx.Request.Headers["Language"]} {body}");
            await ctx.Response.OutputStream.WriteAsync(answer);
        });
        using var connection = new ConnectionService(TimeSpan.FromSeconds(5));
        connection.Headers["Language"] = "ru";

        var result = await connection.POST(server.Url + "comments", new StringContent("{\"a\":1}"));

        Assert.Equal(HttpStatusCode.OK, result.StatusCode);
        Assert.Equal("POST ru {\"a\":1}", await new StreamReader(result.Stream).ReadToEndAsync());
    }

    [Fact]
    public async Task Failed_status_and_cancellation_become_ConnectionException()
    {
        using var server = new LoopbackServer(async ctx =>
        {
            // 3 s is longer than the 500 ms timeout of the connection below.
            if (ctx.Request.Url!.AbsolutePath == "/slow") await Task.Delay(3000);
            ctx.Response.StatusCode = 404;
            await ctx.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes("missing"));
        });
        using var connection = new ConnectionService(TimeSpan.FromMilliseconds(500));

        var failed = await Assert.ThrowsAsync<ConnectionException>(() => connection.GET(server.Url + "news"));
        Assert.Equal(HttpStatusCode.NotFound, failed.Result.ResponseCode);
        Assert.Equal("missing", failed.Result.Content);

        // A request cut off by the timeout reports RequestTimeout as its response code.
        var timedOut = await Assert.ThrowsAsync<ConnectionException>(() => connection.GET(server.Url + "slow"));
        Assert.Equal(HttpStatusCode.RequestTimeout, timedOut.Result.ResponseCode);

        // The token cancels after 100 ms, well inside this connection's 5-second timeout. The
        // cancellation ends the request, so the reason is Manual.
        using var cts = new CancellationTokenSource(100);
        var cancelled = await Assert.ThrowsAsync<ConnectionException>(
            () => new ConnectionService(TimeSpan.FromSeconds(5)).DELETE(server.Url + "slow", cts.Token));
        Assert.Equal(RequestCancelReason.Manual, cancelled.Reason);
    }
}
