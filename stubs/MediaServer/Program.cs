// Stand-in for the media server (app1.media.example) and the launch tracker
// (mobile.tracker.example): answers the game's requests from catalog.json and prints a line for
// each. The game reaches it through http_proxy=http://127.0.0.1:PORT.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

string port = args.Length > 0 ? args[0] : "8080";
var builder = WebApplication.CreateBuilder ();
builder.Logging.ClearProviders ();
var app = builder.Build ();
app.Urls.Add ("http://127.0.0.1:" + port);
JsonElement[] categories = JsonDocument.Parse (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "catalog.json"))).RootElement.EnumerateArray ().ToArray ();
var videos = categories.SelectMany (c => c.GetProperty ("videos").EnumerateArray ().Select (v => new {
	category = c.GetProperty ("id").ToString (),
	key = v.GetProperty ("key").GetString (),
	title = v.GetProperty ("title").GetString (),
	owner = v.GetProperty ("owner").GetString (),
	source = v.GetProperty ("source").GetString (),
	// A video marked "stream": false has no stream to give.
	stream = !v.TryGetProperty ("stream", out JsonElement s) || s.GetBoolean ()
})).ToList ();
string Media (string path) { return "http://app1.media.example/" + path; }
IResult Blank (bool found) { return found ? Results.Bytes (new byte[0], "application/octet-stream") : Results.NotFound (); }

app.Use (async (context, next) => {
	await next ();
	Console.WriteLine ("server: " + context.Response.StatusCode + " " + context.Request.Host + context.Request.Path + context.Request.QueryString);
});
app.MapGet ("/get_category_list.php", () => categories.Select (c => new { id = c.GetProperty ("id").GetInt32 (), name = c.GetProperty ("name").GetString () }));
app.MapGet ("/get_video_list.php", (string category_id) => videos.Where (v => v.category == category_id)
	.Select (v => new { v.key, v.title, v.owner, v.source, thumbnail = Media ("thumbnail/" + v.key + ".png") }));
app.MapGet ("/get_mp4_stream.php", (string v, string source) => videos.Any (x => x.key == v && x.source == source && x.stream)
	? Results.Json (new { url = Media ("video/" + v + ".mp4") }) : Results.Json (new { }));
app.MapGet ("/thumbnail/{key}.png", (string key) => Blank (videos.Any (v => v.key == key)));
app.MapGet ("/video/{key}.mp4", (string key) => Blank (videos.Any (v => v.key == key && v.stream)));
app.MapGet ("/trk/rest.php", (HttpRequest request) => {
	Console.WriteLine ("server: tracker event " + request.Query["event"] + ", query " + request.QueryString);
	return Results.Ok ();
});
app.Start ();
Console.WriteLine ("server: listening on 127.0.0.1:" + port);
app.WaitForShutdown ();
