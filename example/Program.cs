/*
 * Runs the example API, registering the Price query binder and the Newtonsoft.Json Price converter
 * before the controllers are mapped.
 */
using Cyvatra.Libraries.CSharp.Prices;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers(o => o.AddPriceBinder()).AddNewtonsoftJson(o => o.AddPriceJsonConverter());
var app = builder.Build();
app.MapControllers();
app.Run();
