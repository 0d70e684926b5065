/*
 * Checks the button that turns an ItemTemplate list into TemplateAlllist.sql. CreateSql wraps the
 * given Item elements in an ItemTemplate root, writes them to a temp file, clicks the button and
 * waits for the green completion line, then returns the lines of the SQL file. The tests cover the
 * line count, how values are written in each INSERT, and the three refusals that happen before any
 * file is written.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using DdtankII_Resource_Downloader;
using Xunit;

namespace ResourceDownloader.Tests
{
    public class SqlTests
    {
        /// <summary>
        /// The run is over when this line appears last in the log, in green.
        /// </summary>
        const string Completed = "================ Create file: TemplateAlllist.sql Completed !!! ================";

        static string[] CreateSql(string items)
        {
            string list = Path.GetTempFileName(), folder = list + ".out";
            File.WriteAllText(list, "<ItemTemplate>" + items + "</ItemTemplate>");
            Directory.CreateDirectory(folder);
            using (Form1 form = Ui.Open())
            {
                Ui.Field<TextBox>(form, "txtopenpath").Text = list;
                Ui.Field<TextBox>(form, "txtsavepath").Text = folder;
                RichTextBox log = Ui.Field<RichTextBox>(form, "richTextBox1");
                Ui.Click(form, "btncreatesql");
                // Pumps the UI thread for up to 60 seconds until the completion line appears.
                Ui.WaitFor(() => log.Text.Contains(Completed), 60);
                Assert.EndsWith(Completed, log.Text.TrimEnd());
                Assert.Equal(Color.Green.ToArgb(), Ui.ColorOf(log, Completed).ToArgb());
                return File.ReadAllLines(Path.Combine(folder, "TemplateAlllist.sql"));
            }
        }

        [Fact]
        public void A_list_long_enough_to_scroll_the_log_gives_one_insert_per_item()
        {
            var items = new StringBuilder();
            for (int i = 1; i <= 100; i++) items.Append("<Item TemplateID=\"" + i + "\" Name=\"Item " + i + "\" CategoryID=\"1\" />");
            string[] sql = CreateSql(items.ToString());
            Assert.Equal("USE [Db_Tank]", sql[0]);
            Assert.Equal("GO", sql[1]);
            Assert.Equal(100, sql.Count(line => line.StartsWith("INSERT [dbo].[Shop_Goods]")));
            // 102 lines is the USE line, the GO line and one INSERT for each of the 100 items,
            // with nothing after them.
            Assert.Equal(102, sql.Length);
        }

        [Fact]
        public void Insert_doubles_quotes_writes_empty_as_null_and_maps_the_flags()
        {
            string[] sql = CreateSql(
                "<Item TemplateID=\"7\" Name=\"Bob's hat\" CategoryID=\"1\" Description=\"it's\" Attack=\"\" Defence=\"5\" Pic=\"\" Data=\"a'b\" CanStrengthen=\"true\" CanCompose=\"false\" CanDrop=\"True\" />"
                + "<Item TemplateID=\"8\" Name=\"x\" CategoryID=\"\" FloorPrice=\"12\" SuitId=\"3\" />");
            // sql[2] is the first INSERT, after the USE and GO lines.
            string first = sql[2];
            // Quotes are doubled (Bob's hat becomes N'Bob''s hat'), the empty Attack becomes NULL,
            // and Defence 5 is written bare.
            Assert.Contains("VALUES (7, N'Bob''s hat', N'', 1, N'it''s', NULL, 5, ", first);
            // Flag values are written as bare 1 or 0, not as quoted text.
            Assert.Contains(", 1, 0, 0, 0, 0, 0, ", first);
            Assert.Contains(", N'a''b', ", first);
            // The last two columns are 0 because item 7 has no FloorPrice or SuitId.
            Assert.EndsWith(", 0, 0)", first);
            // An empty CategoryID becomes 0 here, while the empty Attack above became NULL; text
            // columns without a value are written as N''.
            Assert.Contains("VALUES (8, N'x', N'', 0, N'', ", sql[3]);
            // Item 8's FloorPrice 12 and SuitId 3 fill those last two columns.
            Assert.EndsWith(", 12, 3)", sql[3]);
        }

        [Fact]
        public void Create_sql_refuses_missing_paths_list_and_folder()
        {
            // GetTempFileName creates the file, so this list exists but is empty.
            string list = Path.GetTempFileName();
            using (Form1 form = Ui.Open())
            {
                TextBox open = Ui.Field<TextBox>(form, "txtopenpath"), save = Ui.Field<TextBox>(form, "txtsavepath");
                // With both paths empty, the button answers that no path was chosen.
                Assert.Equal("Chưa chọn đường dẫn", Ui.Answer(() => Ui.Click(form, "btncreatesql")));

                string missing = list + ".missing", folder = list + ".dir";
                Directory.CreateDirectory(folder);
                open.Text = missing;
                save.Text = folder;
                // A list path that does not exist is named in the answer, and no SQL file is
                // written.
                Assert.Equal("Không tìm thấy file " + missing, Ui.Answer(() => Ui.Click(form, "btncreatesql")));
                Assert.False(File.Exists(Path.Combine(folder, "TemplateAlllist.sql")));

                open.Text = list;
                save.Text = folder + ".missing";
                // An existing list with a save folder that does not exist gets the invalid save
                // path answer.
                Assert.Equal("Đường dẫn lưu không hợp lệ", Ui.Answer(() => Ui.Click(form, "btncreatesql")));
            }
        }
    }
}
