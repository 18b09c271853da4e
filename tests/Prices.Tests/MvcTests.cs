/*
 * Starts an in-memory ASP.NET Core host for each test case, set up like the example app plus the
 * test assembly's controller, and sends real HTTP requests to it. The GET theory checks query
 * binding of minor units and its error messages. The POST theory checks that JSON bodies are read
 * and echoed back in minor units.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Cyvatra.Libraries.CSharp.Prices.Tests;

[ApiController]
[Route("test")]
public class PriceTestController : ControllerBase
{
    [HttpGet]
    public string Get([FromQuery] Price amount, [FromQuery] Price? discount) => $"{amount} {discount?.ToString() ?? "none"}";

    [HttpPost]
    public PriceBody Post(PriceBody body) => body;
}

public class PriceBody
{
    public Price Amount { get; set; }

    public Price? Discount { get; set; }
}

public class MvcTests
{
    private static async Task<HttpClient> StartAsync()
    {
        var builder = WebApplication.CreateBuilder();
        // Replaces Kestrel with TestServer, so GetTestClient can send requests without opening a
        // network port.
        builder.WebHost.UseTestServer();
        builder.Services.AddControllers(o => o.AddPriceBinder())
            .AddNewtonsoftJson(o => o.AddPriceJsonConverter())
            .AddApplicationPart(typeof(PriceTestController).Assembly);
        var app = builder.Build();
        app.MapControllers();
        await app.StartAsync();
        return app.GetTestClient();
    }

    [Theory]
    [InlineData("amount=1234&discount=-5", HttpStatusCode.OK, "12.34 -0.05")]
    [InlineData("amount=1234&discount=", HttpStatusCode.OK, "12.34 none")]
    [InlineData("amount=12.34", HttpStatusCode.BadRequest, "Value must be a Price.")]
    [InlineData("amount=", HttpStatusCode.BadRequest, "Value must be not null.")]
    public async Task BindsMinorUnitsFromQuery(string query, HttpStatusCode status, string text)
    {
        var response = await (await StartAsync()).GetAsync("/test?" + query);
        Assert.Equal(status, response.StatusCode);
        Assert.Contains(text, await response.Content.ReadAsStringAsync());
    }

    [Theory]
    [InlineData("{\"amount\":1234,\"discount\":\"-5\"}", HttpStatusCode.OK, "{\"amount\":1234,\"discount\":-5}")]
    [InlineData("{\"amount\":null}", HttpStatusCode.BadRequest, "\"amount\"")]
    public async Task ReadsAndWritesJsonBodies(string json, HttpStatusCode status, string text)
    {
        var content = new StringContent(json, Encoding.UTF8, "application/json");
        var response = await (await StartAsync()).PostAsync("/test", content);
        Assert.Equal(status, response.StatusCode);
        Assert.Contains(text, await response.Content.ReadAsStringAsync());
    }
}
