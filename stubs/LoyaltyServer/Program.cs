// Stand-in for the loyalty programme's servers: the customer-area and terminal SOAP services, the
// alliances LoginWS, the sign-in API and the CMS static content, all answered from data.json kept in memory.
// Start: dotnet run --project stubs/LoyaltyServer -- --urls http://127.0.0.1:5080 [--data other.json]
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
var data = Data.Load(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
var soap = new Soap(data);

// SOAP services. Business errors go out with HTTP 200 and their answerCode; a request that is not
// SOAP or names no known operation gets a fault with HTTP 500.
async Task<IResult> Answer(HttpRequest req, Func<XElement, XElement> handle)
{
    XElement op;
    try { op = (await XDocument.LoadAsync(req.Body, LoadOptions.None, default)).Root.Element(Soap.Env + "Body").Elements().First(); }
    catch (Exception) { return Results.Content(Soap.Fault("Malformed request"), "text/xml; charset=utf-8", statusCode: 500); }
    XElement reply;
    lock (data) reply = handle(op);
    return reply == null
        ? Results.Content(Soap.Fault("Unknown operation " + op.Name), "text/xml; charset=utf-8", statusCode: 500)
        : Results.Content(Soap.Envelope(reply), "text/xml; charset=utf-8");
}

app.MapPost("/webservices/interfaces", (HttpRequest req) => Answer(req, op => soap.Interfaces(op, $"{req.Scheme}://{req.Host}")));
app.MapPost("/apis/core/2_6/AlliancesWS.php", (HttpRequest req) => Answer(req, op => soap.Alliances(op, $"{req.Scheme}://{req.Host}")));

// The pages the alliances LoginWS points to.
app.MapGet("/alliances/terms", () => Results.Content($"<html><body><p>{System.Net.WebUtility.HtmlEncode(data.Alliance.Terms)}</p></body></html>", "text/html; charset=utf-8"));
app.MapGet("/alliances/privacy", () => Results.Content($"<html><body><p>{System.Net.WebUtility.HtmlEncode(data.Alliance.Privacy)}</p></body></html>", "text/html; charset=utf-8"));

// Sign-in service: Basic auth and {userIdDisplay, userIdPass}, each AES-CBC (PKCS7) over ASCII text,
// Base64, with the key and IV taken as UTF-8 bytes of TALBENEX_LOGIN_KEY / TALBENEX_LOGIN_IV.
app.MapPost("/pe/app/apiauth/apiauth.php", async (HttpRequest req) =>
{
    IResult Reply(string key, string text, int status) => Results.Json(new Dictionary<string, string> { [key] = text }, statusCode: status);
    if (!AuthenticationHeaderValue.TryParse(req.Headers.Authorization, out var auth) || auth.Scheme != "Basic" || string.IsNullOrEmpty(auth.Parameter))
        return Reply("401", "No autorizado", 401);
    string number, password;
    try
    {
        var body = JsonSerializer.Deserialize<Dictionary<string, string>>(await new StreamReader(req.Body).ReadToEndAsync());
        using var aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes(Environment.GetEnvironmentVariable("TALBENEX_LOGIN_KEY") ?? "");
        aes.IV = Encoding.UTF8.GetBytes(Environment.GetEnvironmentVariable("TALBENEX_LOGIN_IV") ?? "");
        string Decrypt(string text) => Encoding.ASCII.GetString(aes.DecryptCbc(Convert.FromBase64String(text), aes.IV));
        number = Decrypt(body["userIdDisplay"]);
        password = Decrypt(body["userIdPass"]);
    }
    catch (Exception) { return Reply("444", "Solicitud inválida", 400); }
    bool known;
    lock (data) known = data.Customers.Any(c => c.Number == number && c.Password == password);
    return known ? Reply("200", "Acceso correcto", 200) : Reply("400", "Usuario o contraseña incorrectos", 400);
});

// CMS: only the StaticContent service, by staticContentId.
app.MapGet("/acms/api/", (HttpRequest req) =>
{
    if (req.Headers["Service-Name"] != "StaticContent")
        return Results.Json(new { code = "400", message = "Servicio desconocido", response = (object)null });
    string id = req.Query["staticContentId"];
    if (id == null || !data.StaticContents.TryGetValue(id, out var content))
        return Results.Json(new { code = "404", message = "Contenido no encontrado", response = (object)null });
    return Results.Json(new
    {
        code = "200",
        message = "OK",
        response = new { StaticContentId = id, StaticContentType = content.Type, StaticContentStatus = content.Status, StaticContentBody = content.Body }
    });
});

app.Run();
