// Replacement for the back-end REST service that the application reads and writes through
// (AppSettings RestfulApiUrl). It is not the real service: a small ASP.NET Core program keeping its
// data in a scratch SQLite database made fresh at each start from schema.sql. Like the service the
// application was written against, it chooses the handler by verb, path and the set of query-string
// keys (case-insensitive, trailing slash allowed), reads form fields and JSON bodies, checks the
// Token field and answers application/json with the property names the application binds.
using System.Text.Json;
using Microsoft.Data.Sqlite;

namespace BackEnd;

public static class Program
{
    public static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        Db.Open(Path.Combine(AppContext.BaseDirectory, "schema.sql"));
        Routes.Token = app.Configuration["Token"] ?? "local-dev-token";
        // Each family of endpoints is a static class named *Endpoints with a Register method.
        foreach (var type in typeof(Program).Assembly.GetTypes().Where(t => t.Name.EndsWith("Endpoints")))
            type.GetMethod("Register")?.Invoke(null, null);
        app.Run(Routes.Dispatch);
        app.Run();
    }
}

/// <summary>The request's fields: query string, form body or JSON body, keys case-insensitive.</summary>
public class Req
{
    public readonly Dictionary<string, string> Fields = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The query-string fields alone, for a key the form body also sends under the same name.</summary>
    public readonly Dictionary<string, string> QueryFields = new(StringComparer.OrdinalIgnoreCase);

    public string this[string key] => Fields.TryGetValue(key, out var value) ? value : "";

    public bool Has(string key) => Fields.ContainsKey(key);

    public long? Long(string key) => long.TryParse(this[key].Trim(), out var value) ? value : null;

    public bool Bool(string key) => string.Equals(this[key].Trim(), "true", StringComparison.OrdinalIgnoreCase);

    public static async Task<Req> Read(HttpRequest request)
    {
        var req = new Req();
        foreach (var pair in request.Query)
            req.Fields[pair.Key] = req.QueryFields[pair.Key] = pair.Value.ToString();
        if (request.ContentLength is null or 0 && !request.Headers.ContainsKey("Transfer-Encoding"))
            return req;
        var body = await new StreamReader(request.Body).ReadToEndAsync();
        var trimmed = body.TrimStart();
        if (trimmed.StartsWith('{'))
        {
            foreach (var property in JsonDocument.Parse(trimmed).RootElement.EnumerateObject())
                req.Fields[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
        }
        else if (!trimmed.StartsWith('['))
        {
            foreach (var part in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var index = part.IndexOf('=');
                var key = Uri.UnescapeDataString((index < 0 ? part : part[..index]).Replace('+', ' '));
                var value = index < 0 ? "" : Uri.UnescapeDataString(part[(index + 1)..].Replace('+', ' '));
                req.Fields[key] = value;
            }
        }
        req.Body = body;
        return req;
    }

    public string Body = "";
}

/// <summary>Handlers by verb, path and the set of query-string keys.</summary>
public static class Routes
{
    public static string Token;
    private static readonly Dictionary<string, (bool token, Func<Req, object> handler)> Table = new(StringComparer.OrdinalIgnoreCase);

    private static string Key(string verb, string path, IEnumerable<string> keys) =>
        verb.ToUpperInvariant() + " " + path.Trim('/').ToLowerInvariant() + "?" + string.Join("&", keys.Select(k => k.ToLowerInvariant()).OrderBy(k => k, StringComparer.Ordinal));

    /// <summary>Registers a handler; token says whether the caller always sends the Token field.</summary>
    public static void Add(string verb, string path, string keys, bool token, Func<Req, object> handler)
    {
        var key = Key(verb, path, keys.Split('&', StringSplitOptions.RemoveEmptyEntries));
        if (!Table.TryAdd(key, (token, handler)))
            throw new InvalidOperationException("Two handlers for " + key);
    }

    public static async Task Dispatch(HttpContext context)
    {
        var request = context.Request;
        var req = await Req.Read(request);
        var key = Key(request.Method, request.Path.Value ?? "", request.Query.Keys);
        context.Response.ContentType = "application/json; charset=utf-8";
        if (!Table.TryGetValue(key, out var route))
        {
            context.Response.StatusCode = 404;
            await context.Response.WriteAsync(JsonSerializer.Serialize(new { Status = "0", Message = "No handler for " + key }));
            return;
        }
        if ((route.token || req.Has("Token")) && req["Token"] != Token)
        {
            context.Response.StatusCode = 401;
            await context.Response.WriteAsync(JsonSerializer.Serialize(new { Status = "0", Message = "Invalid token" }));
            return;
        }
        object result;
        try
        {
            lock (Db.Lock)
                result = route.handler(req);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(key + ": " + ex);
            context.Response.StatusCode = 500;
            result = new { Status = "0", Message = ex.Message };
        }
        await context.Response.WriteAsync(JsonSerializer.Serialize(result));
    }
}

/// <summary>The plain answers: a Status with its Message.</summary>
public static class Answers
{
    public static object Answer(string status, string message) => new { Status = status, Message = message };

    public static object Fail(string message) => Answer("0", message);
}

/// <summary>The scratch database; its own SQL takes values as parameters.</summary>
public static class Db
{
    public static readonly object Lock = new();
    private static SqliteConnection _connection;

    public static void Open(string schemaFile)
    {
        _connection = new SqliteConnection("Data Source=:memory:");
        _connection.Open();
        // name_guid(user name): the id the sign-in stand-in gives that user (Session UserId).
        _connection.CreateFunction("name_guid", (string name) => name == null ? null
            : new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(name.ToLowerInvariant()))).ToString());
        Exec(File.ReadAllText(schemaFile));
    }

    private static SqliteCommand Command(string sql, object[] args)
    {
        var command = _connection.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; i < args.Length; i++)
            command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
        return command;
    }

    /// <summary>Rows as name/value maps; the column aliases are the property names returned.</summary>
    public static List<Dictionary<string, object>> Query(string sql, params object[] args)
    {
        using var command = Command(sql, args);
        using var reader = command.ExecuteReader();
        var rows = new List<Dictionary<string, object>>();
        while (reader.Read())
        {
            // Names differing only in case are one (a later column wins): RestSharp refuses a body that holds both.
            var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < reader.FieldCount; i++)
                row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            rows.Add(row);
        }
        return rows;
    }

    public static int Exec(string sql, params object[] args)
    {
        using var command = Command(sql, args);
        return command.ExecuteNonQuery();
    }

    /// <summary>Inserts one row: the columns named, the values in the same order.</summary>
    public static int Insert(string table, IEnumerable<string> columns, object[] values, string verb = "INSERT") =>
        Exec(verb + " INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", values.Select((_, i) => "@p" + i)) + ")", values);

    /// <summary>The id of the row the last insert made.</summary>
    public static long LastId() => (long)Scalar("SELECT last_insert_rowid()");

    public static object Scalar(string sql, params object[] args)
    {
        using var command = Command(sql, args);
        return command.ExecuteScalar();
    }
}
