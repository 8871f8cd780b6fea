/*
 * xUnit tests drive frmUpdate through the CheckVersion.txt file in the folder of its assembly,
 * checking the texts of lblTexto and lblPorcentaje and whether btnCerrar is enabled. Each test
 * writes or deletes that file before it builds a form, so the tests share it. The last test starts
 * the GitHubReleases stub under mono on port 18182. It runs one form while the stub has no
 * releases, then adds a release whose zip the form must unpack into that folder.
 */
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows.Forms;
using PizzaApplication.Forms;
using Xunit;

namespace PizzaAppUpdate.Tests
{
    public class frmUpdateTests
    {
        /// <summary>
        /// The tests expect the form to read CheckVersion.txt from this folder and to unpack
        /// updates into it.
        /// </summary>
        static readonly string Folder = Path.GetDirectoryName(typeof(frmUpdate).Assembly.Location);
        static readonly string CheckVersion = Path.Combine(Folder, "CheckVersion.txt");

        [Fact]
        public void StartShowsThePathAndThatTheFileIsMissing()
        {
            // File.Delete does not throw when the file is absent, so this works whether or not an
            // earlier test left the file behind.
            File.Delete(CheckVersion);
            using (var form = new frmUpdate())
            {
                form.Show();
                Assert.Equal(CheckVersion, form.Controls["lblPath2"].Text);
                Assert.Equal("Faltan archivos, Debe Iniciar la aplicacion primero", form.Controls["lblTexto"].Text);
                Assert.True(form.Controls["btnCerrar"].Enabled);
            }
        }

        [Fact]
        public void ReportsWhyThereIsNothingToUpdate()
        {
            // Each pair is the file content and the expected lblTexto text. "1.0" against "1.0.0"
            // must count as equal. "1.10" against "1.9.1" must count as newer, which needs a
            // numeric comparison part by part, since as text "1.10" sorts first. A "-beta" suffix
            // is reported like missing data.
            var cases = new[]
            {
                ("null", "Faltan datos, Debe Iniciar la aplicacion primero"),
                ("{\"CurrentVersion\":\"1.0.3\",\"NewVersion\":\"1.0.3\",\"ProccessName\":\"PizzaApp\"}", "Ya tienes la ultima Versión..."),
                ("{\"CurrentVersion\":\"1.0\",\"NewVersion\":\"1.0.0\",\"ProccessName\":\"PizzaApp\"}", "Ya tienes la ultima Versión..."),
                ("{\"CurrentVersion\":\"1.10\",\"NewVersion\":\"1.9.1\",\"ProccessName\":\"PizzaApp\"}", "Tienes una Versión más Reciente..."),
                ("{\"CurrentVersion\":\"1.0.0-beta\",\"NewVersion\":\"1.0.1\",\"ProccessName\":\"PizzaApp\"}", "Faltan datos, Debe Iniciar la aplicacion primero"),
            };
            foreach (var (contenido, texto) in cases)
            {
                File.WriteAllText(CheckVersion, contenido);
                using (var form = new frmUpdate())
                {
                    form.Show();
                    Assert.Equal(texto, form.Controls["lblTexto"].Text);
                    Assert.True(form.Controls["btnCerrar"].Enabled);
                }
                File.Delete(CheckVersion);
            }
        }

        [Fact]
        public void CerrarEndsTheProgram()
        {
            File.Delete(CheckVersion);
            var form = new frmUpdate();
            // PerformClick on btnCerrar must end Application.Run, otherwise the test never
            // returns.
            form.Shown += (sender, e) => ((Button)form.Controls["btnCerrar"]).PerformClick();
            Application.Run(form);
        }

        [Fact]
        public void UpdatesFromTheNewestRelease()
        {
            // This random temp folder is the stub's ROOT. The repository folder
            // ROOT/QuanoFen/PizzaApp does not exist until the release is added below.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string package = Path.Combine(root, "package");
            string release = Path.Combine(root, "QuanoFen", "PizzaApp", "v1.0.1");
            Directory.CreateDirectory(Path.Combine(package, "docs"));
            // The file holds this run's unique root path, so the later assertion proves it came
            // from this package and not from an earlier run.
            File.WriteAllText(Path.Combine(package, "docs", "leeme.txt"), root);
            File.Copy(Path.Combine(Folder, "GitHubReleases.exe"), Path.Combine(package, "PizzaApp.exe"));
            File.WriteAllText(CheckVersion, "{\"CurrentVersion\":\"1.0.0\",\"NewVersion\":\"1.0.1\",\"ProccessName\":\"PizzaApp\"}");
            var stub = Process.Start("mono", $"\"{Path.Combine(Folder, "GitHubReleases.exe")}\" \"{root}\" 18182");
            try
            {
                // Gives the stub time to start listening before the form asks it for releases.
                Thread.Sleep(1000);
                var sinVersiones = new frmUpdate();
                var texto = sinVersiones.Controls["lblTexto"];
                var cerrar = (Button)sinVersiones.Controls["btnCerrar"];
                using (var timer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true })
                {
                    // Polls every 100 ms and closes the form once it enables btnCerrar, which
                    // marks the end of the failed attempt.
                    timer.Tick += (sender, e) => { if (cerrar.Enabled) cerrar.PerformClick(); };
                    Application.Run(sinVersiones);
                }
                // With no repository folder, the stub answers an empty array, so the form must
                // report failure and keep CheckVersion.txt.
                Assert.StartsWith("No se pudo actualizar", texto.Text);
                Assert.True(File.Exists(CheckVersion));

                Directory.CreateDirectory(release);
                ZipFile.CreateFromDirectory(package, Path.Combine(release, "PizzaApp.zip"));
                var form = new frmUpdate();
                var porcentaje = form.Controls["lblPorcentaje"];
                // No timer here, so the form has to close itself once the update finishes.
                Application.Run(form);
                Assert.Equal(root, File.ReadAllText(Path.Combine(Folder, "docs", "leeme.txt")));
                // Updatev1.0.1.rar is the download name the form is expected to use and then
                // remove.
                Assert.False(File.Exists(Path.Combine(Folder, "Updatev1.0.1.rar")));
                Assert.False(File.Exists(CheckVersion));
                Assert.Equal("100%", porcentaje.Text);
            }
            finally
            {
                // The stub loops forever, so it is killed in finally even when an assertion fails.
                stub.Kill();
            }
        }
    }
}
