// Stand-in for the marketplace's API server and the chains behind it: hosts the built client, adds the stand-in
// wallets (stubs/wallets) to the page it serves, and answers the api/... endpoints from an in-memory store.
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http.Features;
using StubServer;
using StubServer.Api;

var builder = WebApplication.CreateBuilder(args);

// The client's files come from the referenced project's build output in every environment.
builder.WebHost.UseStaticWebAssets();

// Profile images come base64 in JSON, uploads as multipart: no body size limit.
builder.WebHost.ConfigureKestrel(o => o.Limits.MaxRequestBodySize = null);
builder.Services.Configure<FormOptions>(o => o.MultipartBodyLengthLimit = long.MaxValue);

builder.Services.AddSingleton(sp =>
{
    var path = Path.Combine(builder.Environment.ContentRootPath, "seed.json");
    return Store.Load(File.Exists(path) ? path : Path.Combine(AppContext.BaseDirectory, "seed.json"));
});

builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
    .AddCookie(o =>
    {
        o.Cookie.Name = "stub.auth";
        o.Events.OnRedirectToLogin = c =>
        {
            c.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return Task.CompletedTask;
        };
        o.Events.OnRedirectToAccessDenied = c =>
        {
            c.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return Task.CompletedTask;
        };
    });
builder.Services.AddAuthorization();

var app = builder.Build();

app.UseBlazorFrameworkFiles();
app.UseStaticFiles();
app.UseAuthentication();
app.UseAuthorization();

// The stand-in wallets, as a browser extension would bring them.
var walletsJs = Path.GetFullPath(Path.Combine(app.Environment.ContentRootPath, "..", "wallets", "wallets.js"));
app.MapGet("/_stubs/wallets.js", () => Results.File(walletsJs, "text/javascript"));

app.MapLoginApi();
app.MapProfileApi();
app.MapSettingsApi();
app.MapBrowseApi();
app.MapNftApi();
app.MapCreateApi();
app.MapFilesApi();

// The client's index.html, with the wallets script put before its first script (the way a wallet extension injects itself).
app.MapFallback("{*path:nonfile}", async (HttpContext context) =>
{
    if (context.Request.Path.StartsWithSegments("/api"))
    {
        return Results.NotFound();
    }
    var file = app.Environment.WebRootFileProvider.GetFileInfo("index.html");
    if (!file.Exists)
    {
        return Results.NotFound();
    }
    string html;
    using (var reader = new StreamReader(file.CreateReadStream()))
    {
        html = await reader.ReadToEndAsync();
    }
    var at = html.IndexOf("<script", StringComparison.OrdinalIgnoreCase);
    const string tag = "<script src=\"_stubs/wallets.js\"></script>\n    ";
    html = at < 0 ? html.Replace("</body>", tag + "</body>") : html.Insert(at, tag);
    return Results.Content(html, "text/html");
});

app.Run();

public partial class Program { }
