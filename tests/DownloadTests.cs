/*
 * Runs Form1's download button end to end against a local Python http.server that serves the stubs
 * folder on a free loopback port. Serve starts the server and waits until it accepts connections.
 * Download clicks the button and pumps the UI thread until the button is enabled again, then
 * returns the log text. The first test downloads into a fresh folder, then runs again to check
 * that existing files are skipped. The second test checks what the form refuses before it
 * downloads anything.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using DdtankII_Resource_Downloader;
using Xunit;

namespace ResourceDownloader.Tests
{
    public class DownloadTests
    {
        /// <summary>
        /// Walks up the parent folders from the test output folder until one holds a stubs folder,
        /// and returns that folder's path.
        /// </summary>
        static string Stubs()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return Path.Combine(dir, "stubs");
        }

        // Starts the stand-in resource server (stubs/) on a free loopback port.
        static Process Serve(out int port)
        {
            // Binding to port 0 makes the OS pick an unused loopback port; the listener is stopped
            // again so the Python server can bind the same number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The copy in free exists because a lambda cannot capture an out parameter, and the
            // wait below needs the port.
            int free = port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Stderr is redirected and read asynchronously because http.server writes its request
            // log there, so the output never has to be shown.
            Process server = Process.Start(new ProcessStartInfo("python3", "-m http.server " + free + " --bind 127.0.0.1 --directory " + Stubs()) { UseShellExecute = false, RedirectStandardError = true });
            server.BeginErrorReadLine();
            // Tries a TCP connect for up to 20 seconds, so the first download does not start
            // before the server listens.
            Ui.WaitFor(() =>
            {
                try { new TcpClient("127.0.0.1", free).Close(); return true; }
                catch (SocketException) { return false; }
            }, 20);
            return server;
        }

        static string Download(Form1 form)
        {
            Ui.Click(form, "btndownload");
            // The button becoming enabled again marks the end of a run, and WaitFor pumps events
            // meanwhile so the form's progress updates reach the UI thread.
            Ui.WaitFor(() => Ui.Field<Button>(form, "btndownload").Enabled, 120);
            Assert.True(Ui.Field<Button>(form, "btnopen").Enabled && Ui.Field<Button>(form, "btnsaveto").Enabled);
            return Ui.Field<RichTextBox>(form, "richTextBox1").Text;
        }

        [Fact]
        public void Download_fetches_each_routine_then_skips_what_is_there()
        {
            int port;
            // GetTempFileName creates a file, so the ".out" suffix gives an unused name for the
            // output directory beside it.
            string folder = Path.GetTempFileName() + ".out";
            Directory.CreateDirectory(folder);
            using (Process server = Serve(out port))
            using (Form1 form = Ui.Open())
            {
                try
                {
                    Ui.Field<TextBox>(form, "txtopenpath").Text = Path.Combine(Stubs(), "items.xml");
                    Ui.Field<TextBox>(form, "txtsavepath").Text = folder;
                    Ui.Field<TextBox>(form, "txtreslink").Text = "127.0.0.1:" + port + "/";
                    RichTextBox log = Ui.Field<RichTextBox>(form, "richTextBox1");

                    // The summary must end the log in green: 33 files fetched and one error, the
                    // wings.fla request checked below.
                    string done = "================ Download completed !!!, 33 File, 0 Skip, 1 Error ================";
                    Assert.EndsWith(done, Download(form).TrimEnd());
                    Assert.Equal(Color.Green.ToArgb(), Ui.ColorOf(log, done).ToArgb());
                    // Saved files mirror the URL path under folder/image, sampled across head,
                    // cloth, hair, arm, ring, both suits and wing entries.
                    foreach (string file in new[] { "equip/m/head/hat01/2/show.png", "equip/f/cloth/cloth01/3/show.png", "equip/m/hair/hair01/2/B/show.png",
                        "arm/arm01/1/1/game.png", "equip/ring/ring01/icon.png", "equip/f/suits/suit01/1/game1.png", "equip/m/suits/suit01/1/game1.png", "equip/wing/wing01/wings.swf" })
                        Assert.True(File.Exists(Path.Combine(folder, "image", file)), file);

                    string missing = "Download: http://127.0.0.1:" + port + "/image/equip/wing/wing01/wings.fla Fail !!!";
                    Assert.Contains(missing, log.Text);
                    Assert.Equal(Color.Red.ToArgb(), Ui.ColorOf(log, "Error: ").ToArgb());
                    // The error log in the application's start folder must begin with the same
                    // failure line.
                    Assert.StartsWith(missing, File.ReadAllText(Path.Combine(Application.StartupPath, "ErrorLogs.txt")));

                    // A second run into the same folder skips all 33 existing files, and wings.fla
                    // still fails.
                    Assert.EndsWith("Download completed !!!, 0 File, 33 Skip, 1 Error ================", Download(form).TrimEnd());
                }
                finally
                {
                    // Killing in finally stops the Python process even when an assertion above
                    // fails.
                    server.Kill();
                }
            }
        }

        [Fact]
        public void Download_refuses_an_empty_link_and_a_list_without_ItemTemplate()
        {
            string list = Path.GetTempFileName(), folder = list + ".out";
            Directory.CreateDirectory(folder);
            using (Form1 form = Ui.Open())
            {
                Ui.Field<TextBox>(form, "txtopenpath").Text = Path.Combine(Stubs(), "items.xml");
                Ui.Field<TextBox>(form, "txtsavepath").Text = folder;
                // With the link empty, the form answers with a message box and writes nothing to
                // the folder.
                Assert.Equal("Chưa điền Resource link", Ui.Answer(() => Ui.Click(form, "btndownload")));
                Assert.Empty(Directory.GetFileSystemEntries(folder));

                File.WriteAllText(list, "<Other />");
                Ui.Field<TextBox>(form, "txtopenpath").Text = list;
                // A non-empty link passes that check, so the answer expected next is the parse
                // failure of the list whose root is not ItemTemplate.
                Ui.Field<TextBox>(form, "txtreslink").Text = "127.0.0.1:1";
                Assert.Equal("Phân tích file " + list + " Fail !!!", Ui.Answer(() => Ui.Click(form, "btndownload")));
                // A refused download leaves the button usable.
                Assert.True(Ui.Field<Button>(form, "btndownload").Enabled);
            }
        }
    }
}
