// Stand-in for GitHub's releases API and download server, for trying the updater where GitHub can't be reached.
// mono GitHubReleases.exe ROOT PORT serves on http://127.0.0.1:PORT/ until ended:
//   GET .../repos/{owner}/{repo}/releases  a JSON array, one release per folder ROOT/{owner}/{repo}/{tag}/, newest first;
//   GET /download/{owner}/{repo}/{tag}/{file}  that file.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

namespace GitHubReleases
{
    static class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Uso: mono GitHubReleases.exe ROOT PORT");
                return;
            }
            string root = Path.GetFullPath(args[0]);
            string prefix = "http://127.0.0.1:" + args[1] + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            while (true)
            {
                var context = listener.GetContext();
                var response = context.Response;
                var segments = context.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                int repos = Array.LastIndexOf(segments, "repos");
                if (repos >= 0 && segments.Length == repos + 4 && segments[repos + 3] == "releases")
                {
                    string repo = Path.Combine(root, segments[repos + 1], segments[repos + 2]);
                    // A missing repository folder gives an empty JSON array with status 200 here,
                    // whereas GitHub answers 404 for an unknown repository; each release carries
                    // only tag_name and assets, each asset only name and browser_download_url, and
                    // every release comes in one response with no paging.
                    var releases = (Directory.Exists(repo) ? new DirectoryInfo(repo).GetDirectories() : new DirectoryInfo[0])
                        .OrderByDescending(release => release.CreationTimeUtc)
                        .Select(release => new
                        {
                            tag_name = release.Name,
                            assets = release.GetFiles().Select(file => new
                            {
                                name = file.Name,
                                browser_download_url = prefix + "download/" + string.Join("/", new[] { segments[repos + 1], segments[repos + 2], release.Name, file.Name }.Select(Uri.EscapeDataString))
                            })
                        });
                    byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(releases));
                    response.ContentType = "application/json";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
                else if (segments.Length == 5 && segments[0] == "download" && File.Exists(Path.Combine(root, Path.Combine(segments.Skip(1).ToArray()))))
                {
                    using (var file = File.OpenRead(Path.Combine(root, Path.Combine(segments.Skip(1).ToArray()))))
                    {
                        response.ContentLength64 = file.Length;
                        file.CopyTo(response.OutputStream);
                    }
                }
                else
                {
                    response.StatusCode = 404;
                }
                response.Close();
            }
        }
    }
}
