/*
 * Checks Form1's controls other than download and SQL creation: the icons shown at start, the open
 * button, the save-to button and the about menu item. Each dialog is given its answer in advance
 * through its FileName or SelectedPath, and Ui.Answer accepts it or reads the message box text.
 * The open test feeds one list with an ItemTemplate root and one without, and checks the log line
 * each one adds.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DdtankII_Resource_Downloader;
using Xunit;

namespace ResourceDownloader.Tests
{
    public class FormTests
    {
        [Fact]
        public void Start_shows_the_form_with_its_icons()
        {
            using (Form1 form = Ui.Open())
            {
                Assert.True(form.Visible);
                // Icons loaded twice are different objects, so the test compares the icon from the
                // form's resources by size only.
                var resources = new ComponentResourceManager(typeof(Form1));
                Assert.Equal(((Icon)resources.GetObject("$this.Icon")).Size, form.Icon.Size);
                Assert.NotNull(Ui.Field<NotifyIcon>(form, "notifyIcon1").Icon);
            }
        }

        [Fact]
        public void Open_puts_the_path_in_the_field_and_logs_the_parse()
        {
            string good = Path.GetTempFileName(), bad = Path.GetTempFileName();
            File.WriteAllText(good, "<ItemTemplate><Item TemplateID=\"1\" /></ItemTemplate>");
            File.WriteAllText(bad, "<Other />");
            using (Form1 form = Ui.Open())
            {
                var dialog = Ui.Field<OpenFileDialog>(form, "openFileDialog1");
                RichTextBox log = Ui.Field<RichTextBox>(form, "richTextBox1");
                // Answer accepts the dialog with its accept button, so the form receives this
                // preset path as if a user had picked it.
                dialog.FileName = good;
                Ui.Answer(() => Ui.Click(form, "btnopen"));
                Assert.Equal(good, Ui.Field<TextBox>(form, "txtopenpath").Text);
                Assert.Contains("Phân tích file " + good + " Success !!!", log.Text);

                dialog.FileName = bad;
                Ui.Answer(() => Ui.Click(form, "btnopen"));
                // A failed parse is logged with an "Error: " prefix, and that line is colored red.
                string fail = "Error: Phân tích file " + bad + " Fail !!!";
                Assert.Contains(fail, log.Text);
                Assert.Equal(Color.Red.ToArgb(), Ui.ColorOf(log, fail).ToArgb());
            }
        }

        [Fact]
        public void Save_to_puts_the_chosen_folder_in_the_field()
        {
            // GetTempPath ends with a separator; trimming it gives the exact text the field is
            // expected to hold.
            string folder = Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar);
            using (Form1 form = Ui.Open())
            {
                Ui.Field<FolderBrowserDialog>(form, "folderBrowserDialog1").SelectedPath = folder;
                Ui.Answer(() => Ui.Click(form, "btnsaveto"));
                Assert.Equal(folder, Ui.Field<TextBox>(form, "txtsavepath").Text);
            }
        }

        [Fact]
        public void About_me_shows_the_author_box()
        {
            using (Form1 form = Ui.Open())
            {
                // The about item opens a message box, and Answer returns its text, which must
                // start with the author label.
                string text = Ui.Answer(() => Ui.Field<ToolStripMenuItem>(form, "aboutMeToolStripMenuItem").PerformClick());
                Assert.StartsWith("Tác giả:", text);
            }
        }
    }
}
