/*
 * Runs a one-shot self-update when the form loads. It reads CheckVersion.txt beside the running
 * assembly and compares its two versions. If the current one is older, it fetches the newest
 * GitHub release, downloads and extracts its first asset over the program folder, deletes the
 * archive and the version file, then launches the named executable and exits. The fields path,
 * checkVersion and appPath are filled during the check and read by the later steps, so
 * VerificarActualizacion must run first.
 */
using Octokit;
using SharpCompress.Archives;
using SharpCompress.Common;
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using PizzaAppUpdate;
using System.Text.Json;

namespace PizzaApplication.Forms
{
    public partial class frmUpdate : Form
    {
        /// <summary>
        /// Directory of the running assembly. Downloads, extraction and deletions all happen here.
        /// </summary>
        string path = "";
        string checkVersion = "";
        /// <summary>
        /// Stays empty unless the version check builds it; StartApplication then skips the launch.
        /// </summary>
        string appPath = "";
        public frmUpdate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ActualizarApp is async void, so the check returns at its first await and the form
        /// finishes loading while the update continues.
        /// </summary>
        private void frmUpdate_Load(object sender, EventArgs e)
        {
            VerificarActualizacion();
        }

        private void VerificarActualizacion()
        {
            // GetEntryAssembly can return null when there is no managed entry point; the calling
            // assembly then locates the folder.
            var assembly = Assembly.GetEntryAssembly();

            if (assembly == null)
            {
                assembly = Assembly.GetCallingAssembly();
            }

            path = System.IO.Path.GetDirectoryName(assembly.Location);
            checkVersion = System.IO.Path.Combine(path, "CheckVersion.txt");
            lblPath2.Text = checkVersion;
            if (System.IO.File.Exists(checkVersion))
            {
                // System.Text.Json matches property names case-sensitively by default. A JSON
                // literal null yields null and falls to the else branch.
                UpdateInfo updateInfo = JsonSerializer.Deserialize<UpdateInfo>(File.ReadAllText(checkVersion));
                if (updateInfo != null)
                {
                    if (updateInfo.CurrentVersion != "" && updateInfo.NewVersion != "" && updateInfo.ProccessName != "") 
                    {
                        string current = updateInfo.CurrentVersion;
                        string newVersion = updateInfo.NewVersion;
                        appPath = System.IO.Path.Combine(path, updateInfo.ProccessName + ".exe");

                        current = string.Join(".", (current + ".0.0.0").Split('.').Take(4));
                        newVersion = string.Join(".", (newVersion + ".0.0.0").Split('.').Take(4));
                        // Non-numeric parts such as "v1.2" fail to parse and lead to the
                        // missing-data message.
                        if (Version.TryParse(current, out Version vCurrent) && Version.TryParse(newVersion, out Version vNew))
                        {
                            // Only an older current version triggers a download; an equal or newer
                            // one just reports the result and enables closing.
                            if (vCurrent < vNew)
                            {
                                ActualizarApp();
                            }
                            else if (vCurrent == vNew)
                            {
                                lblTexto.Text = "Ya tienes la ultima Versión...";
                                btnCerrar.Enabled = true;
                            }
                            else
                            {
                                lblTexto.Text = "Tienes una Versión más Reciente...";
                                btnCerrar.Enabled = true;
                            }

                        }
                        else
                        {
                            lblTexto.Text = "Faltan datos, Debe Iniciar la aplicacion primero";
                            btnCerrar.Enabled = true;
                        }
                    }
                }
                else
                {
                    lblTexto.Text = "Faltan datos, Debe Iniciar la aplicacion primero";
                    btnCerrar.Enabled = true;
                }
            }
            else
            {
                lblTexto.Text = "Faltan archivos, Debe Iniciar la aplicacion primero";
                btnCerrar.Enabled = true;
            }
        }

        private async void ActualizarApp()
        {

            try
            {
                // The API base address comes from the GitHubApiUrl app setting. A missing key
                // makes the Uri constructor throw, and the catch below shows the message.
                var client = new GitHubClient(new ProductHeaderValue("PizzaApp"), new Uri(System.Configuration.ConfigurationManager.AppSettings["GitHubApiUrl"]));
                var releases = await client.Repository.Release.GetAll("QuanoFen", "PizzaApp");
                // The first release returned is taken as the newest. An empty list throws here and
                // lands in the catch.
                var latestVersion = releases[0].TagName;
                var downloadUrl = "";

                if (releases[0].Assets.Count() > 0)
                {
                    downloadUrl = releases[0].Assets[0].BrowserDownloadUrl;

                    // The blocking download runs on a pool thread so the form stays responsive.
                    // Each control change made from there goes through Invoke.
                    await Task.Run(() =>
                    {
                        using (WebClient webClient = new WebClient())
                        {
                            // ProgressPercentage runs from 0 to 100, matching the bar's default
                            // Maximum here.
                            webClient.DownloadProgressChanged += (sender, e) =>
                            {
                                this.Invoke((MethodInvoker)delegate
                                {
                                    progressBar1.Value = e.ProgressPercentage;
                                });
                                this.Invoke((MethodInvoker)delegate
                                {
                                    lblPorcentaje.Text = e.ProgressPercentage.ToString() + "%";
                                });

                            };

                            this.Invoke((MethodInvoker)delegate
                            {
                                lblTexto.Text = "Descargando...";
                            });

                            // A tag of v1.3 saves the download as Updatev1.3.rar. The same name is
                            // rebuilt for extraction and deletion, so all three must match. Wait
                            // wraps any failure in an AggregateException.
                            webClient.DownloadFileTaskAsync(new Uri(downloadUrl), System.IO.Path.Combine(path, "Update" + latestVersion + ".rar")).Wait();
                            Thread.Sleep(2000);
                        }
                    });


                    await Task.Run(() =>
                    {
                        using (Stream stream = File.OpenRead(System.IO.Path.Combine(path, "Update" + latestVersion + ".rar")))
                        {
                            using (var archive = ArchiveFactory.Open(stream))
                            {
                                this.Invoke((MethodInvoker)delegate
                                {
                                    // Value is reset before Maximum changes from 100 to the entry
                                    // count, so the bar now counts entries.
                                    progressBar1.Value = 0;
                                });

                                this.Invoke((MethodInvoker)delegate
                                {
                                    // Directory entries are counted too. An archive with no
                                    // entries leaves the loop empty, so no percentage is computed.
                                    progressBar1.Maximum = archive.Entries.Count();
                                });

                                this.Invoke((MethodInvoker)delegate
                                {
                                    lblTexto.Text = "Extrayendo archivos...";
                                });

                                foreach (var entry in archive.Entries)
                                {
                                    this.Invoke((MethodInvoker)delegate
                                    {
                                        progressBar1.Value += 1;
                                    });

                                    // Calcular el porcentaje de progreso
                                    int progreso = (int)(((double)progressBar1.Value / progressBar1.Maximum) * 100);

                                    // The percentage is truncated: the 3rd of 8 entries gives
                                    // 3/8*100 = 37.5, shown as 37%.
                                    this.Invoke((MethodInvoker)delegate
                                    {
                                        lblPorcentaje.Text = progreso.ToString() + "%";
                                    });

                                    // ExtractFullPath recreates each file's folders under path,
                                    // and Overwrite replaces the installed files.
                                    if (!entry.IsDirectory)
                                    {
                                        // Solo extraeremos los archivos
                                        entry.WriteToDirectory(path, new ExtractionOptions
                                        {
                                            ExtractFullPath = true,
                                            Overwrite = true
                                        });
                                    }
                                }
                            }

                        }

                    });

                    // After each await the method resumes on the UI thread, so the controls are
                    // set directly here.
                    await Task.Delay(2000);
                    lblPorcentaje.Text = "100%";
                    lblTexto.Text = "Eliminando archivos innecesarios...";
                    System.IO.File.Delete(System.IO.Path.Combine(path, "Update" + latestVersion + ".rar"));
                    // Once CheckVersion.txt is removed, later runs report missing files until it
                    // is written again.
                    System.IO.File.Delete(checkVersion);

                    await StartApplication();
                }
                else
                {
                    lblTexto.Text = "No hay archivos para descargar...";
                    btnCerrar.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // GetBaseException reaches the innermost cause, so a wrapped download error shows
                // its own message.
                lblTexto.Text = "No se pudo actualizar: " + ex.GetBaseException().Message;
                btnCerrar.Enabled = true;
            }
        }

        /// <summary>
        /// Shows the message for two seconds, starts appPath if it was set, and exits either way.
        /// </summary>
        public async Task StartApplication()
        {
            lblTexto.Text = "Abriendo Aplicación...";
            await Task.Delay(2000);
            if (appPath.EndsWith(".exe"))
            {
                System.Diagnostics.Process.Start(appPath);
            }
            System.Windows.Forms.Application.Exit();
        }


        /// <summary>
        /// Enabled only after the update stops with a message.
        /// </summary>
        private void btnCerrar_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }
    }
}
