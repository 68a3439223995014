/*
 * Tests the news service against a local backend server whose JSON data is keyed by request path.
 * Each test starts a fresh server through Serve, which points the app-data and API-host
 * environment variables at it and empties the cache. Only after that does News build a NewsService
 * that reaches this server. The tests cover paging with a category filter, how long a cached
 * answer lives and how it is dropped, and how an error status becomes a ConnectionException.
 */
using System.Net;
using ConnectionBase.Exceptions;
using ConnectionBase.Services;
using Meldabex.API.Services.ApiCache;
using Meldabex.API.Services.Implementation;
using Meldabex.Server;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Meldabex.Tests;

public class ApiServicesTests
{
    /// <summary>
    /// The app-data directory is set before the server starts, and the host only after it, because
    /// the URL exists only once the server runs. Clearing the cache keeps answers stored by an
    /// earlier test from being served in place of the new server's data.
    /// </summary>
    private static async Task<BackendServer> Serve(JObject data)
    {
        Environment.SetEnvironmentVariable("MELDABEX_APP_DATA", Directory.CreateTempSubdirectory().FullName);
        var server = await BackendServer.StartAsync(data);
        Environment.SetEnvironmentVariable("MELDABEX_API_HOST", server.Url);
        new ApiCache().ClearCache();
        return server;
    }

    /// <summary>
    /// Builds a new service with a 5-second connection timeout on every call. The tests rely on
    /// separate ApiCache instances sharing their entries: a cache filled through one News() is
    /// seen, and cleared, through another.
    /// </summary>
    private static NewsService News() => new(new ConnectionService(TimeSpan.FromSeconds(5)), new ApiCache());

    [Fact]
    public async Task Paging_and_category_reach_the_server()
    {
        // Even IDs are "club", so the club items are News 2, 4, … 100. Skipping 10 and taking 10
        // gives News 22 to 40, which is 2*i for i from 11 to 20.
        var news = new JArray(Enumerable.Range(1, 50).Select(i =>
            new JObject { ["ID"] = i.ToString(), ["Title"] = $"News {i}", ["categoryId"] = i % 2 == 0 ? "club" : "team" }));
        await using var server = await Serve(new JObject { ["v2/news"] = news });

        var page = await News().LoadNewsInCategory("club", 10, 10, CancellationToken.None);

        Assert.Equal(Enumerable.Range(11, 10).Select(i => $"News {2 * i}"), page.Select(n => n.Title));
    }

    [Fact]
    public async Task A_cached_answer_is_served_within_its_lifetime_and_refetched_after()
    {
        await using var server = await Serve(new JObject { ["v2/news/categories"] = new JArray(new JObject { ["ID"] = "1", ["Name"] = "Club" }) });
        Assert.Single(await News().LoadNewsCategories(CancellationToken.None));

        // The server now holds two categories, but the next load still returns one, because the
        // first answer is served from the cache.
        await new HttpClient().PostAsync(server.Url + "v2/news/categories", new StringContent("{\"ID\":\"2\",\"Name\":\"Team\"}"));
        Assert.Single(await News().LoadNewsCategories(CancellationToken.None));

        var cache = new ApiCache();
        // With a lifetime of 1, the entry is found at once and is gone after 1.1 s.
        cache.Add("short-lived", 1, new RequestResult(new MemoryStream(new byte[] { 1 }), HttpStatusCode.OK));
        Assert.True(cache.TryLoadGetResult("short-lived", out _));
        await Task.Delay(1100);
        Assert.False(cache.TryLoadGetResult("short-lived", out _));

        // Dropping the cached categories answer makes the next load reach the server, which now
        // returns both categories.
        cache.ClearCache("categories");
        Assert.Equal(2, (await News().LoadNewsCategories(CancellationToken.None)).Count);
    }

    [Fact]
    public async Task A_failed_status_becomes_ConnectionException()
    {
        // An empty data object gives the server no path to answer, so the content request gets
        // 404.
        await using var server = await Serve(new JObject());

        var failure = await Assert.ThrowsAsync<ConnectionException>(() => News().LoadNewsContent("404", CancellationToken.None));

        Assert.Equal(HttpStatusCode.NotFound, failure.Result.ResponseCode);
    }
}
