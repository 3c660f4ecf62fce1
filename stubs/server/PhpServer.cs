// Stand-in for the app's PHP/MySQL server (not available here): a small HTTP server on
// 127.0.0.1 answering the routes the app calls. Users and photos are kept in memory while it runs.
// It checks a given password itself; no answer carries a stored password.
//   CheckLogin.php      POST username [, password]   -> matching users keyed by id ({} if none)
//   DownloadScore.php   POST weixinid | name, password -> matching users keyed by id
//   DownloadScores.php  all users keyed by id
//   UploadScore.php     POST the UserData fields     -> stores the user, "... successfully"
//   UpLoad/UnityUpload.php POST Name, post (binary) -> serves UpLoad/<Name>.jpg and UpLoad/<Name>.html
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class PhpServer
{
    static readonly string[] UserFields =
    {
        "id", "username", "weixinid", "weixinname", "photoimage", "password", "tel", "email",
        "address", "description", "scores", "sex", "country", "city", "province"
    };

    /// <summary>Starts on 127.0.0.1 at the port (0 picks a free one); Urls names the address.</summary>
    public static WebApplication Start(int port)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseKestrel(k => k.Listen(IPAddress.Loopback, port));
        WebApplication app = builder.Build();
        ConcurrentDictionary<string, Dictionary<string, string>> users = new ConcurrentDictionary<string, Dictionary<string, string>>();
        ConcurrentDictionary<string, byte[]> photos = new ConcurrentDictionary<string, byte[]>();

        app.MapPost("/CheckLogin.php", async context =>
        {
            IFormCollection form = await context.Request.ReadFormAsync();
            await Answer(context, users.Values.Where(u => u["username"] == form["username"]
                && (!form.ContainsKey("password") || u["password"] == form["password"])));
        });
        app.MapPost("/DownloadScore.php", async context =>
        {
            IFormCollection form = await context.Request.ReadFormAsync();
            await Answer(context, form.ContainsKey("weixinid")
                ? users.Values.Where(u => u["weixinid"] == form["weixinid"])
                : users.Values.Where(u => u["username"] == form["name"] && u["password"] == form["password"]));
        });
        app.MapMethods("/DownloadScores.php", new[] { "GET", "POST" }, context => Answer(context, users.Values));
        app.MapPost("/UploadScore.php", async context =>
        {
            IFormCollection form = await context.Request.ReadFormAsync();
            Dictionary<string, string> user = UserFields.ToDictionary(f => f, f => form[f].ToString());
            if (user["id"].Length == 0)
            {
                await context.Response.WriteAsync("Error: no id");
                return;
            }
            users[user["id"]] = user;
            await context.Response.WriteAsync("New record created successfully");
        });
        app.MapPost("/UpLoad/UnityUpload.php", async context =>
        {
            IFormCollection form = await context.Request.ReadFormAsync();
            IFormFile file = form.Files["post"];
            string name = form["Name"];
            if (file == null || string.IsNullOrEmpty(name))
            {
                context.Response.StatusCode = 400;
                return;
            }
            using MemoryStream data = new MemoryStream();
            await file.CopyToAsync(data);
            photos[name] = data.ToArray();
            await context.Response.WriteAsync("upload " + name + " ok");
        });
        app.MapGet("/UpLoad/{file}", async (HttpContext context, string file) =>
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (!photos.TryGetValue(name, out byte[] photo))
            {
                context.Response.StatusCode = 404;
                return;
            }
            if (file.EndsWith(".html"))
            {
                context.Response.ContentType = "text/html; charset=utf-8";
                await context.Response.WriteAsync("<html><body><img src=\"" + WebUtility.HtmlEncode(name) + ".jpg\"></body></html>");
            }
            else
            {
                context.Response.ContentType = "image/jpeg";
                await context.Response.Body.WriteAsync(photo);
            }
        });
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    static Task Answer(HttpContext context, IEnumerable<Dictionary<string, string>> matches)
    {
        context.Response.ContentType = "application/json; charset=utf-8";
        return context.Response.WriteAsJsonAsync(matches.ToDictionary(u => u["id"],
            u => u.Where(f => f.Key != "password").ToDictionary(f => f.Key, f => f.Value)));
    }

    public static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        WebApplication app = Start(port);
        Console.WriteLine("server stand-in listening on " + app.Urls.First() + " (Ctrl+C stops it)");
        app.WaitForShutdown();
        return 0;
    }
}
