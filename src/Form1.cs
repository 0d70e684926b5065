/*
 * Turns an XML item-template file into a SQL insert script, and downloads each item's image and
 * asset files from a resource server into a local folder tree, logging progress into the read-only
 * rich text box. The Open and Save to buttons fill the input-file and output-folder text boxes;
 * Create Sql file and Download Resource check those paths and then run taosql or getresource on a
 * new thread. Both workers stream Item elements with XmlReader. getresource sets the shared link
 * field first and then calls one helper per CategoryID; each helper builds URLs from link, skips
 * files already on disk, and updates the shared download, skip and failure counters.
 * btndownload_Click must reset those counters and the error log before getresource starts.
 * Minimizing hides the window to the tray icon, whose menu offers an about box and exit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Net;
using System.Threading;

namespace DdtankII_Resource_Downloader
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Server root that every download helper uses to build URLs. getresource sets it before
        /// walking the XML, making sure it has a scheme and removing one trailing slash, so helpers
        /// can append paths that start with a slash.
        /// </summary>
        private string link = "";
        /// <summary>
        /// Number of file attempts that threw during the current download run; reset in
        /// btndownload_Click and reported in the summary line that getresource writes.
        /// </summary>
        private int loi;
        /// <summary>
        /// Files actually fetched in the current run; each helper increments it after DownloadFile
        /// returns.
        /// </summary>
        private int downloadcount;
        /// <summary>
        /// Files not fetched because the local target already existed, which lets a rerun over the
        /// same save folder fetch only what is still missing.
        /// </summary>
        private int skipcount;
        public Form1()
        {
            // Designer setup wires every button, menu and tray handler in this class; link and the
            // counters keep their field defaults until a download run sets them.
            InitializeComponent();
        }

        #region Method
        /// <summary>
        /// Appends colored text to the log box and can be called from any thread. Off the UI thread
        /// it calls itself again through Invoke, which is synchronous, so the worker waits until
        /// the text is on screen.
        /// </summary>
        private void write(string text, Color color)
        {
            if (richTextBox1.InvokeRequired)
            {
                // When Invoke returns, the UI thread has already appended the text, so the worker
                // returns here rather than appending it a second time.
                richTextBox1.Invoke(new Action<string, Color>(write), text, color);
                return;
            }
            // A zero-length selection at the end, followed by assigning SelectedText, appends the
            // text in the font and color set on that selection and leaves earlier log lines
            // formatted as they were.
            richTextBox1.Select(richTextBox1.Text.Length, 0);
            richTextBox1.SelectionFont = new Font("Tahoma", 8, FontStyle.Regular);
            richTextBox1.SelectionColor = color;
            richTextBox1.SelectedText = text;
        }
       
        /// <summary>
        /// Lets the user pick the item-template XML and checks it right away; the chosen path stays
        /// in txtopenpath, which both workers read later.
        /// </summary>
        private void btnopen_Click(object sender, EventArgs e)
        {
            openFileDialog1.Filter = "xml|*.xml|All type|*.*";
            // Cancelling the dialog returns early and leaves the previous path and the log
            // untouched.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                txtopenpath.Text = openFileDialog1.FileName;
            else return;
            // The check is only a substring search for the ItemTemplate start tag over the whole
            // file text, not an XML parse, so a file passes as long as that exact tag text appears
            // anywhere in it.
            String text = System.IO.File.ReadAllText(txtopenpath.Text);
            if(text.IndexOf("<ItemTemplate>")==-1)
            {
                // This handler runs on the UI thread, so it writes the red error line directly
                // instead of going through write.
                richTextBox1.SelectionFont = new Font("Tahoma", 8, FontStyle.Regular);
                richTextBox1.SelectionColor = Color.Red;
                richTextBox1.SelectedText = "Error: Phân tích file "+txtopenpath.Text+" Fail !!!\r\n";
            }
            else
                richTextBox1.AppendText("Phân tích file "+txtopenpath.Text+" Success !!!\r\n");
        }

        /// <summary>
        /// Stores the chosen output folder; taosql writes TemplateAlllist.sql there and the
        /// download helpers build the image tree beneath it.
        /// </summary>
        private void btnsaveto_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                txtsavepath.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// Formats one attribute value as a SQL literal. Null and the text NULL become the bare
        /// keyword NULL. Anything that parses as a decimal with NumberStyles.Float in the invariant
        /// culture is written unquoted. Everything else becomes an N-prefixed string with single
        /// quotes doubled. For example 12 stays 12, -1.5E3 stays unquoted, 1,000 becomes N'1,000'
        /// because Float allows no thousands separator, and a'b becomes N'a''b'.
        /// </summary>
        private static string sqlvalue(string value)
        {
            decimal number;
            // A numeric value comes back as the original text, not the parsed number, so 007 is
            // written as 007; the null-coalescing return turns a missing attribute into NULL.
            if (value == null || value == "NULL" || decimal.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number)) return value ?? "NULL";
            return "N'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Only doubles single quotes, for text the caller wraps in N'...' itself. A null passes
        /// through, and string concatenation then turns it into an empty literal N''.
        /// </summary>
        private static string sqltext(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Appends one entry to ErrorLogs.txt next to the executable, opening and closing the file
        /// on every call. btndownload_Click deletes the file at the start of each run, so it holds
        /// only the latest run's failures.
        /// </summary>
        public void writeerrorlogs(string error)
        {
            // The helpers build messages with a bare newline inside, so each failure takes two
            // lines in the file.
            System.IO.StreamWriter errorlogs = System.IO.File.AppendText(Application.StartupPath + @"\ErrorLogs.txt");
            errorlogs.WriteLine(error);
            errorlogs.Close();
        }

        /// <summary>
        /// Worker-thread body for Create Sql file. It streams the chosen XML and writes a USE and
        /// GO header, then one INSERT into Shop_Goods for each Item element that has attributes,
        /// logging each TemplateID as it goes.
        /// </summary>
        private void taosql()
        {
            // XmlReader.Create with a path reads the file node by node, so a large template file
            // is never loaded whole.
            XmlReader reader = XmlReader.Create(txtopenpath.Text);
            // Deleting first makes AppendText below start a fresh file instead of adding to an
            // earlier run's script.
            if (System.IO.File.Exists(txtsavepath.Text + @"\TemplateAlllist.sql")) System.IO.File.Delete(txtsavepath.Text + @"\TemplateAlllist.sql");
            System.IO.StreamWriter sql = System.IO.File.AppendText(txtsavepath.Text + @"\TemplateAlllist.sql");
            sql.WriteLine("USE [Db_Tank]");
            sql.WriteLine("GO");
            // Only Item element start nodes are handled; other elements, text and end tags pass
            // through the loop without effect.
            while (reader.Read())
            {
                if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "Item"))
                {
                    // An Item with no attributes produces no statement and no log line.
                    if (reader.HasAttributes)
                    {
                        string TemplateID;
                        // Every attribute follows the same rule: an empty value becomes the text
                        // NULL, an absent one stays null from GetAttribute, and sqlvalue later
                        // writes both as the SQL keyword NULL.
                        if (reader.GetAttribute("TemplateID") == "") TemplateID = "NULL"; else TemplateID = reader.GetAttribute("TemplateID");
                        string Name = reader.GetAttribute("Name");
                        // Quotes are doubled here because Name goes straight inside N'...' rather
                        // than through sqlvalue.
                        if (Name.IndexOf("'") != -1) Name = Name.Replace("'", "''");
                        int CategoryID;
                        // An empty CategoryID becomes 0; otherwise int.Parse converts it, and a
                        // non-integer value throws and ends the worker thread.
                        if (reader.GetAttribute("CategoryID") == "") CategoryID = 0; else CategoryID = int.Parse(reader.GetAttribute("CategoryID"));
                        string Description = reader.GetAttribute("Description");
                        // Description and Data may be absent; a null skips the quote doubling and
                        // ends up as an empty N'' in the statement.
                        if (Description != null) Description = Description.Replace("'", "''");
                        string Attack;
                        if (reader.GetAttribute("Attack") == "") Attack = "NULL"; else Attack = reader.GetAttribute("Attack");
                        string Defence;
                        if (reader.GetAttribute("Defence") == "") Defence = "NULL"; else Defence = reader.GetAttribute("Defence");
                        string Agility;
                        if (reader.GetAttribute("Agility") == "") Agility = "NULL"; else Agility = reader.GetAttribute("Agility");
                        string Luck;
                        if (reader.GetAttribute("Luck") == "") Luck = "NULL"; else Luck = reader.GetAttribute("Luck");
                        string Level;
                        if (reader.GetAttribute("Level") == "") Level = "NULL"; else Level = reader.GetAttribute("Level");
                        string Quality;
                        if (reader.GetAttribute("Quality") == "") Quality = "NULL"; else Quality = reader.GetAttribute("Quality");
                        string Pic;
                        // Pic goes through sqltext rather than sqlvalue, so an empty attribute is
                        // written as the quoted text N'NULL' and a numeric Pic stays quoted.
                        if (reader.GetAttribute("Pic") == "") Pic = "NULL"; else Pic = reader.GetAttribute("Pic");
                        string MaxCount;
                        if (reader.GetAttribute("MaxCount") == "") MaxCount = "NULL"; else MaxCount = reader.GetAttribute("MaxCount");
                        string NeedSex;
                        if (reader.GetAttribute("NeedSex") == "") NeedSex = "NULL"; else NeedSex = reader.GetAttribute("NeedSex");
                        string NeedLevel;
                        if (reader.GetAttribute("NeedLevel") == "") NeedLevel = "NULL"; else NeedLevel = reader.GetAttribute("NeedLevel");
                        string CanStrengthen;
                        // Only the exact lowercase text true maps to 1; True, false, empty or
                        // absent all give 0. The same holds for the five flags below.
                        if (reader.GetAttribute("CanStrengthen") == "true") CanStrengthen = "1"; else CanStrengthen = "0";
                        string CanCompose;
                        if (reader.GetAttribute("CanCompose") == "true") CanCompose = "1"; else CanCompose = "0";
                        string CanDrop;
                        if (reader.GetAttribute("CanDrop") == "true") CanDrop = "1"; else CanDrop = "0";
                        string CanEquip;
                        if (reader.GetAttribute("CanEquip") == "true") CanEquip = "1"; else CanEquip = "0";
                        string CanUse;
                        if (reader.GetAttribute("CanUse") == "true") CanUse = "1"; else CanUse = "0";
                        string CanDelete;
                        if (reader.GetAttribute("CanDelete") == "true") CanDelete = "1"; else CanDelete = "0";
                        string Script;
                        if (reader.GetAttribute("Script") == "") Script = "NULL"; else Script = reader.GetAttribute("Script");
                        string Data = reader.GetAttribute("Data");
                        if (Data != null) Data = Data.Replace("'", "''");
                        string Colors;
                        if (reader.GetAttribute("Colors") == "") Colors = "NULL"; else Colors = reader.GetAttribute("Colors");
                        string Property1;
                        if (reader.GetAttribute("Property1") == "") Property1 = "NULL"; else Property1 = reader.GetAttribute("Property1");
                        string Property2;
                        if (reader.GetAttribute("Property2") == "") Property2 = "NULL"; else Property2 = reader.GetAttribute("Property2");
                        string Property3;
                        if (reader.GetAttribute("Property3") == "") Property3 = "NULL"; else Property3 = reader.GetAttribute("Property3");
                        string Property4;
                        if (reader.GetAttribute("Property4") == "") Property4 = "NULL"; else Property4 = reader.GetAttribute("Property4");
                        string Property5;
                        if (reader.GetAttribute("Property5") == "") Property5 = "NULL"; else Property5 = reader.GetAttribute("Property5");
                        string Property6;
                        if (reader.GetAttribute("Property6") == "") Property6 = "NULL"; else Property6 = reader.GetAttribute("Property6");
                        string Property7;
                        if (reader.GetAttribute("Property7") == "") Property7 = "NULL"; else Property7 = reader.GetAttribute("Property7");
                        string Property8;
                        if (reader.GetAttribute("Property8") == "") Property8 = "NULL"; else Property8 = reader.GetAttribute("Property8");
                        string AddTime;
                        if (reader.GetAttribute("AddTime") == "") AddTime = "NULL"; else AddTime = reader.GetAttribute("AddTime");
                        string BindType;
                        if (reader.GetAttribute("BindType") == "") BindType = "NULL"; else BindType = reader.GetAttribute("BindType");
                        string FusionType;
                        if (reader.GetAttribute("FusionType") == "") FusionType = "NULL"; else FusionType = reader.GetAttribute("FusionType");
                        string FusionRate;
                        if (reader.GetAttribute("FusionRate") == "") FusionRate = "NULL"; else FusionRate = reader.GetAttribute("FusionRate");
                        string FusionNeedRate;
                        if (reader.GetAttribute("FusionNeedRate") == "") FusionNeedRate = "NULL"; else FusionNeedRate = reader.GetAttribute("FusionNeedRate");
                        string Hole;
                        // Hole is also written through sqltext inside quotes, so it is always a
                        // string literal, even when numeric.
                        if (reader.GetAttribute("Hole") == "") Hole = "NULL"; else Hole = reader.GetAttribute("Hole");
                        string RefineryLevel;
                        if (reader.GetAttribute("RefineryLevel") == "") RefineryLevel = "NULL"; else RefineryLevel = reader.GetAttribute("RefineryLevel");
                        string ReclaimValue;
                        if (reader.GetAttribute("ReclaimValue") == "") ReclaimValue = "NULL"; else ReclaimValue = reader.GetAttribute("ReclaimValue");
                        string ReclaimType;
                        if (reader.GetAttribute("ReclaimType") == "") ReclaimType = "NULL"; else ReclaimType = reader.GetAttribute("ReclaimType");
                        string CanRecycle;
                        if (reader.GetAttribute("CanRecycle") == "") CanRecycle = "NULL"; else CanRecycle = reader.GetAttribute("CanRecycle");
                        string FloorPrice;
                        // FloorPrice and SuitId turn both empty and absent values into 0 rather
                        // than NULL, unlike the other columns.
                        if ((reader.GetAttribute("FloorPrice") == "") || (reader.GetAttribute("FloorPrice") == null)) FloorPrice = "0"; else FloorPrice = reader.GetAttribute("FloorPrice");
                        string SuitId;
                        if ((reader.GetAttribute("SuitId") == "") || (reader.GetAttribute("SuitId") == null)) SuitId = "0"; else SuitId = reader.GetAttribute("SuitId");

                        // The column list and the VALUES list must stay in the same order. Remark
                        // is always N'', Valid and Count are fixed at 0, and AddTime is a fixed
                        // CAST expression rather than a value from the XML.
                        sql.WriteLine("INSERT [dbo].[Shop_Goods] ([TemplateID], [Name], [Remark], [CategoryID], [Description], [Attack], [Defence], [Agility], [Luck], [Level], [Quality], [Pic], [MaxCount], [NeedSex], [NeedLevel], [CanStrengthen], [CanCompose], [CanDrop], [CanEquip], [CanUse], [CanDelete], [Script], [Data], [Colors], [Property1], [Property2], [Property3], [Property4], [Property5], [Property6], [Property7], [Property8], [Valid], [Count], [AddTime], [BindType], [FusionType], [FusionRate], [FusionNeedRate], [Hole], [RefineryLevel], [ReclaimValue], [ReclaimType], [CanRecycle], [FloorPrice], [SuitId]) VALUES ("+sqlvalue(TemplateID)+", N'"+Name+"', N'', " + CategoryID + ", N'" + Description + "', "+sqlvalue(Attack)+", "+sqlvalue(Defence)+", "+sqlvalue(Agility)+", "+sqlvalue(Luck)+", "+sqlvalue(Level)+", "+sqlvalue(Quality)+", N'"+sqltext(Pic)+"', "+sqlvalue(MaxCount)+", "+sqlvalue(NeedSex)+", "+sqlvalue(NeedLevel)+", "+CanStrengthen+", "+CanCompose+", "+CanDrop+", "+CanEquip+", "+CanUse+", "+CanDelete+", "+sqlvalue(Script)+", N'"+Data+"', "+sqlvalue(Colors)+", "+sqlvalue(Property1)+", "+sqlvalue(Property2)+", "+sqlvalue(Property3)+", "+sqlvalue(Property4)+", "+sqlvalue(Property5)+", "+sqlvalue(Property6)+", "+sqlvalue(Property7)+", "+sqlvalue(Property8)+", 0, 0, CAST(0x0000000000000000 AS DateTime), "+sqlvalue(BindType)+", "+sqlvalue(FusionType)+", "+sqlvalue(FusionRate)+", "+sqlvalue(FusionNeedRate)+", N'"+sqltext(Hole)+"', "+sqlvalue(RefineryLevel)+", "+sqlvalue(ReclaimValue)+", "+sqlvalue(ReclaimType)+", "+sqlvalue(CanRecycle)+", "+sqlvalue(FloorPrice)+", "+sqlvalue(SuitId)+")");
                        // Invoke runs the log append on the UI thread and blocks until it is done;
                        // unlike write, it sets no font or color and writes at the current
                        // selection.
                        richTextBox1.Invoke(new Action(() => richTextBox1.SelectedText = "Tạo sql: TemplateID: " + TemplateID + " Success !!!\r\n"));
                    }
                }
            }
            // Closing the writer flushes the buffered statements; the completion line is written
            // only after both the writer and the reader are closed.
            sql.Close();
            reader.Close();
            write("================ Create file: TemplateAlllist.sql Completed !!! ================\r\n",Color.Green);
        }

        /// <summary>
        /// Checks the two paths on the UI thread, then runs taosql on a separate thread so the
        /// window stays responsive while the script is written.
        /// </summary>
        private void btncreatesql_Click(object sender, EventArgs e)
        {
            // This check fires only when both boxes are empty. A single empty box falls through
            // and is caught by the File.Exists or Directory.Exists test below, since both return
            // false for an empty path.
            if ((txtopenpath.Text == "") && (txtsavepath.Text == ""))
            {
                MessageBox.Show("Chưa chọn đường dẫn", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                if (!System.IO.File.Exists(txtopenpath.Text))
                {
                    MessageBox.Show("Không tìm thấy file " + txtopenpath.Text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (!System.IO.Directory.Exists(txtsavepath.Text))
                    {
                        MessageBox.Show("Đường dẫn lưu không hợp lệ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // A thread created this way is a foreground thread, so the process stays
                        // alive until the script is finished, even if the window is closed.
                        Thread x = new Thread(new ThreadStart(taosql));
                        x.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Copies a folder tree recursively, but only into a destination that does not exist yet.
        /// If strDestination is already there the method returns without copying anything, so it
        /// never merges into an existing folder.
        /// </summary>
        public void CopyFolder(string strSource, string strDestination)
        {
            // strSource must exist: it is listed before the destination check, so a missing source
            // throws even when the destination already exists.
            string[] files = System.IO.Directory.GetFiles(strSource);
            if (!System.IO.Directory.Exists(strDestination))
            {
                System.IO.Directory.CreateDirectory(strDestination);
            }
            else return;

            foreach (string file in files)
            {
                string name = System.IO.Path.GetFileName(file);
                string dest = System.IO.Path.Combine(strDestination, name);
                try
                {
                    // Each file is copied with overwrite on, and any failure is swallowed, so one
                    // locked or unreadable file does not stop the rest of the copy.
                    System.IO.File.Copy(file, dest, true);
                }
                catch
                {
                }
            }

            // Each subfolder recurses with its own destination path, which cannot exist yet
            // because the parent was just created, so every level is copied in full.
            foreach (string folder in System.IO.Directory.GetDirectories(strSource))
            {
                string name = System.IO.Path.GetFileName(folder);
                string dest = System.IO.Path.Combine(strDestination, name);
                CopyFolder(folder, dest);
            }
        }

        /// <summary>
        /// Fetches the four suit files into the f branch of the save tree, then mirrors the whole
        /// pic folder into the m branch, so both sexes share one set of suit images that is
        /// downloaded once.
        /// </summary>
        public void suits(string pic)
        {
            // Creating the nested 1 folder also creates the pic folder above it; if pic already
            // exists, nothing is created.
            if (!System.IO.Directory.Exists(txtsavepath.Text + @"\image\equip\f\suits\" + pic)) System.IO.Directory.CreateDirectory(txtsavepath.Text + @"\image\equip\f\suits\" + pic + @"\1");
            // urlpaths and filepaths are parallel arrays: entry i is the same file, written with
            // URL slashes and with Windows backslashes. The loop bound of 3 is inclusive, so it
            // covers all four entries.
            String[] urlpaths = { "/icon_1.png", "/1/game.png", "/1/game1.png", "/1/show.png" };
            String[] filepaths = { @"\icon_1.png", @"\1\game.png", @"\1\game1.png", @"\1\show.png" };
            // One WebClient serves every file of this item and is disposed after the loop and the
            // copy.
            using (var client = new WebClient())
            {
                for (int i = 0; i <= 3; i++)
                {
                    try
                    {
                        // Building the Uri first means a malformed link or pic throws into the
                        // catch and counts as a failure before any request is made.
                        Uri uri = new Uri(link+@"/image/equip/f/suits/" + pic + urlpaths[i]);
                        // An existing local file counts as a skip, which lets a later run fill in
                        // only the files that are still missing.
                        if (!System.IO.File.Exists(txtsavepath.Text + @"\image\equip\f\suits\" + pic + filepaths[i]))
                        {
                            // The log line is left open here and finished by Success or Fail, so
                            // each file reads as one line.
                            write("Download: " + link + @"/image/equip/f/suits/" + pic + urlpaths[i], Color.Black);
                            // The separate request checks that the file exists: GetResponse throws
                            // a WebException for an HTTP error status such as 404, so DownloadFile
                            // is never reached for a missing file. The response is closed at once
                            // because only its status matters.
                            var req = WebRequest.Create(uri);
                            var response = req.GetResponse();
                            response.Close();
                            client.DownloadFile(link + @"/image/equip/f/suits/" + pic + urlpaths[i], txtsavepath.Text + @"\image\equip\f\suits\" + pic + filepaths[i]);
                            write(" Success !!!\r\n", Color.Black);
                            downloadcount++;
                        }
                        else
                        {
                            skipcount++;
                        }
                    }
                    catch(Exception error)
                    {
                        // A failure on one file is shown on screen, counted and appended to
                        // ErrorLogs.txt, and the loop moves on to the next file.
                        loi++;
                        write(" Fail !!!\r\n", Color.Red);
                        write("Error: " + error.Message + "\r\n", Color.Red);
                        writeerrorlogs("Download: " + link + @"/image/equip/f/suits/" + pic + urlpaths[i] + " Fail !!!\nError: " + error.Message);
                    }
                }
                // The copy happens only while the m folder is absent, so once it exists later runs
                // never refresh it from f. On a run where some downloads failed, only the files
                // that arrived are copied.
                if (!System.IO.Directory.Exists(txtsavepath.Text + @"\image\equip\m\suits\" + pic))
                {
                    write("Copy: " + txtsavepath.Text + @"\image\equip\f\suits\" + pic + " to " + txtsavepath.Text + @"\image\equip\m\suits" + "\r\n", Color.Black);
                    CopyFolder(txtsavepath.Text + @"\image\equip\f\suits\" + pic, txtsavepath.Text + @"\image\equip\m\suits\" + pic);
                }
            }
        }
        
        /// <summary>
        /// Downloads one sex-specific equipment item under image/equip/sex/loai/pic. Cloth and face
        /// have a third variant, so they fetch seven files instead of five.
        /// </summary>
        public void equipbysex(string loai, string sex, string pic)
        {
            // Folders 1 and 2 are created only when the pic folder is new; creating them also
            // creates pic.
            if (!System.IO.Directory.Exists(txtsavepath.Text + @"\image\equip\" + sex + @"\" + loai + @"\" + pic))
            {
                System.IO.Directory.CreateDirectory(txtsavepath.Text + @"\image\equip\" + sex + @"\" + loai + @"\" + pic + @"\1");
                System.IO.Directory.CreateDirectory(txtsavepath.Text + @"\image\equip\" + sex + @"\" + loai + @"\" + pic + @"\2");
            }
            // i is the last index to fetch, inclusive. 4 covers icon_1.png plus the game and show
            // images of variants 1 and 2; 6 adds the two files of variant 3.
            int i = 4;
            if ((loai == "cloth") || (loai == "face"))
            {
                // Folder 3 has its own check, so it is added even when pic already exists from an
                // earlier run.
                if (!System.IO.Directory.Exists(txtsavepath.Text + @"\image\equip\" + sex + @"\" + loai + @"\" + pic + @"\3"))
                {
                    System.IO.Directory.CreateDirectory(txtsavepath.Text + @"\image\equip\" + sex + @"\" + loai + @"\" + pic + @"\3");
                }
                i = 6;
            }
            String[] urlpaths = { "/icon_1.png", "/1/game.png", "/1/show.png", "/2/game.png", "/2/show.png", "/3/game.png", "/3/show.png" };
            String[] filepaths = { @"\icon_1.png", @"\1\game.png", @"\1\show.png", @"\2\game.png", @"\2\show.png", @"\3\game.png", @"\3\show.png" };
            using (var client = new WebClient())
            {
                // The inclusive bound j <= i gives five iterations for i = 4 and seven for i = 6,
                // matching the first entries of the parallel arrays.
                for (int j = 0; j <= i; j++)
                {
                    try
                    {
                        // The URL uses forward slashes and the local path backslashes; sex is m or
                        // f, as chosen in getresource.
                        Uri uri = new Uri(link+@"/image/equip/" + sex + "/" + loai + "/" + pic + urlpaths[j]);
                        if (!System.IO.File.Exists(txtsavepath.Text + @"\image\equip\" + sex + @"\" + loai + @"\" + pic + filepaths[j]))
                        {
                            write("Download: " + link + @"/image/equip/" + sex + "/" + loai + "/" + pic + urlpaths[j], Color.Black);
                            var req = WebRequest.Create(uri);
                            var response = req.GetResponse();
                            response.Close();
                            client.DownloadFile(link + @"/image/equip/" + sex + "/" + loai + "/" + pic + urlpaths[j], txtsavepath.Text + @"\image\equip\" + sex + @"\" + loai + @"\" + pic + filepaths[j]);
                            write(" Success !!!\r\n", Color.Black);
                            downloadcount++;
                        }
                        else
                        {
                            skipcount++;
                        }
                    }

                    catch (Exception error)
                    {
                        loi++;
                        write(" Fail !!!\r\n", Color.Red);
                        write("Error: " + error.Message + "\r\n", Color.Red);
                        writeerrorlogs("Download: " + link + @"/image/equip/" + sex + "/" + loai + "/" + pic + urlpaths[j] + " Fail !!!\nError: " + error.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Hair items have two variants, each with A and B layers holding a game and a show image,
        /// plus one icon, so nine files are fetched under image/equip/sex/hair/pic.
        /// </summary>
        public void hair(string sex, string pic)
        {
            if (!System.IO.Directory.Exists(txtsavepath.Text + @"\image\equip\" + sex + @"\hair\" + pic))
            {
                // All four leaf folders are created only when pic is new; CreateDirectory builds
                // the 1 and 2 folders between them along the way.
                System.IO.Directory.CreateDirectory(txtsavepath.Text + @"\image\equip\" + sex + @"\hair\" + pic+@"\1\A");
                System.IO.Directory.CreateDirectory(txtsavepath.Text + @"\image\equip\" + sex + @"\hair\" + pic + @"\1\B");
                System.IO.Directory.CreateDirectory(txtsavepath.Text + @"\image\equip\" + sex + @"\hair\" + pic + @"\2\A");
                System.IO.Directory.CreateDirectory(txtsavepath.Text + @"\image\equip\" + sex + @"\hair\" + pic + @"\2\B");
            }
            String[] urlpaths = { "/icon_1.png", "/1/A/game.png", "/1/A/show.png", "/1/B/game.png", "/1/B/show.png", "/2/A/game.png", "/2/A/show.png", "/2/B/game.png", "/2/B/show.png" };
            String[] filepaths = { @"\icon_1.png", @"\1\A\game.png", @"\1\A\show.png", @"\1\B\game.png", @"\1\B\show.png", @"\2\A\game.png", @"\2\A\show.png", @"\2\B\game.png", @"\2\B\show.png" };
            using (var client = new WebClient())
            {
                // The bound 8 is inclusive and covers all nine entries of urlpaths and filepaths.
                for (int j = 0; j <= 8; j++)
                {
                    try
                    {
                        Uri uri = new Uri(link+@"/image/equip/" + sex + "/hair/" + pic + urlpaths[j]);
                        if (!System.IO.File.Exists(txtsavepath.Text + @"\image\equip\" + sex + @"\hair\" + pic + filepaths[j]))
                        {
                            write("Download: " + link + @"/image/equip/" + sex + "/hair/" + pic + urlpaths[j], Color.Black);
                            var req = WebRequest.Create(uri);
                            var response = req.GetResponse();
                            response.Close();
                            client.DownloadFile(link + @"/image/equip/" + sex + "/hair/" + pic + urlpaths[j], txtsavepath.Text + @"\image\equip\" + sex + @"\hair\" + pic + filepaths[j]);
                            write(" Success !!!\r\n", Color.Black);
                            downloadcount++;
                        }
                        else
                        {
                            skipcount++;
                        }
                    }

                    catch (Exception error)
                    {
                        loi++;
                        write(" Fail !!!\r\n", Color.Red);
                        write("Error: " + error.Message + "\r\n", Color.Red);
                        writeerrorlogs("Download: " + link + @"/image/equip/" + sex + "/hair/" + pic + urlpaths[j] + " Fail !!!\nError: " + error.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Weapons are stored under image/arm/pic with no sex branch. Five files are fetched:
        /// 00.png, the variant 1 icon, both images of layer 0 and the game image of layer 1.
        /// </summary>
        public void arm(string pic)
        {
            if (!System.IO.Directory.Exists(txtsavepath.Text + @"\image\arm\" + pic))
            {
                // The layer folders 0 and 1 under variant 1 are created only when pic is new.
                System.IO.Directory.CreateDirectory(txtsavepath.Text + @"\image\arm\" + pic + @"\1\0");
                System.IO.Directory.CreateDirectory(txtsavepath.Text + @"\image\arm\" + pic + @"\1\1");
            }

            String[] urlpaths = { "/00.png", "/1/icon.png", "/1/0/game.png", "/1/0/show.png", "/1/1/game.png" };
            String[] filepaths = { @"\00.png", @"\1\icon.png", @"\1\0\game.png", @"\1\0\show.png", @"\1\1\game.png" };
            using (var client = new WebClient())
            {
                for (int j = 0; j <= 4; j++)
                {
                    try
                    {
                        Uri uri = new Uri(link+@"/image/arm/" + pic + urlpaths[j]);
                        if (!System.IO.File.Exists(txtsavepath.Text + @"\image\arm\" + pic + filepaths[j]))
                        {
                            write("Download: " + link + @"/image/arm/" + pic + urlpaths[j], Color.Black);
                            var req = WebRequest.Create(uri);
                            var response = req.GetResponse();
                            response.Close();
                            client.DownloadFile(link + @"/image/arm/" + pic + urlpaths[j], txtsavepath.Text + @"\image\arm\" + pic + filepaths[j]);
                            write(" Success !!!\r\n", Color.Black);
                            downloadcount++;
                        }
                        else
                        {
                            skipcount++;
                        }
                    }

                    catch (Exception error)
                    {
                        loi++;
                        write(" Fail !!!\r\n", Color.Red);
                        write("Error: " + error.Message + "\r\n", Color.Red);
                        writeerrorlogs("Download: " + link + @"/image/arm/" + pic + urlpaths[j] + " Fail !!!\nError: " + error.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the single icon.png for items that have no other images. fol is a relative
        /// folder such as equip/armlet and may contain forward slashes.
        /// </summary>
        public void icononly(string fol, string pic)
        {
            // CreateDirectory receives fol with forward slashes, which Windows path handling
            // accepts as separators; the existence check and the download target below use fol2
            // instead.
            if (!System.IO.Directory.Exists(txtsavepath.Text + @"\image\" + fol + @"\" + pic))
                System.IO.Directory.CreateDirectory(txtsavepath.Text + @"\image\" + fol + @"\" + pic);
            using (var client = new WebClient())
            {
                try
                {
                    Uri uri = new Uri(link+@"/image/" + fol + "/" + pic + "/icon.png");
                    // Converts fol to backslashes for the local path only, while the URL keeps the
                    // forward slashes; for example, equip/armlet becomes equip\armlet.
                    string fol2 = fol.Replace("/", "\\");
                    if (!System.IO.File.Exists(txtsavepath.Text + @"\image\" + fol2 + @"\" + pic + @"\icon.png"))
                    {
                        write("Download: " + link + @"/image/" + fol + "/" + pic + "/icon.png", Color.Black);
                        var req = WebRequest.Create(uri);
                        var response = req.GetResponse();
                        response.Close();
                        client.DownloadFile(link + @"/image/" + fol + "/" + pic + "/icon.png", txtsavepath.Text + @"\image\" + fol2 + @"\" + pic + @"\icon.png");
                        write(" Success !!!\r\n", Color.Black);
                        downloadcount++;
                    }
                    else
                    {
                        skipcount++;
                    }
                }

                catch (Exception error)
                {
                    loi++;
                    write(" Fail !!!\r\n", Color.Red);
                    write("Error: " + error.Message + "\r\n", Color.Red);
                    writeerrorlogs("Download: " + link + @"/image/" + fol + "/" + pic + "/icon.png" + " Fail !!!\nError: " + error.Message);
                }   
            }
        }

        /// <summary>
        /// Wing items have an icon, wings.swf and wings.fla, all kept in one folder under
        /// image/equip/wing/pic.
        /// </summary>
        public void canh(string pic)
        {
            // The local paths here are built with doubled forward slashes, which Windows path
            // handling accepts as separators.
            if (!System.IO.Directory.Exists(txtsavepath.Text + @"//image//equip//wing//" + pic))
                System.IO.Directory.CreateDirectory(txtsavepath.Text + @"//image//equip//wing//" + pic);
            using (var client = new WebClient())
            {
                String[] urlpaths = { "/icon.png", "/wings.swf", "/wings.fla" };
                String[] filepaths = { @"//icon.png", @"//wings.swf", @"//wings.fla" };
                // The inclusive bound 2 covers the three entries of the parallel arrays.
                for (int i = 0; i <= 2; i++)
                {
                    try
                    {
                        Uri uri = new Uri(link+@"/image/equip/wing/" + pic + urlpaths[i]);
                        if (!System.IO.File.Exists(txtsavepath.Text + @"//image//equip//wing//" + pic + filepaths[i]))
                        {
                            write("Download: " + link + @"/image/equip/wing/" + pic + urlpaths[i], Color.Black);
                            var req = WebRequest.Create(uri);
                            var response = req.GetResponse();
                            response.Close();
                            client.DownloadFile(link + @"/image/equip/wing/" + pic + urlpaths[i], txtsavepath.Text + @"//image//equip//wing//" + pic + filepaths[i]);
                            write(" Success !!!\r\n", Color.Black);
                            downloadcount++;
                        }
                        else
                        {
                            skipcount++;
                        }
                    }
                    catch (Exception error)
                    {
                        loi++;
                        write(" Fail !!!\r\n", Color.Red);
                        write("Error: " + error.Message + "\r\n", Color.Red);
                        writeerrorlogs("Download: " + link + @"/image/equip/wing/" + pic + urlpaths[i] + " Fail !!!\nError: " + error.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Worker-thread body for Download Resource. It normalizes the server link, streams the XML
        /// and, for each Item with attributes, calls the helper that matches its CategoryID; at the
        /// end it writes a summary and turns back on the buttons that the click handler disabled.
        /// </summary>
        private void getresource()
        {
            if ((txtreslink.Text.IndexOf("http://") == -1) && (txtreslink.Text.IndexOf("https://") == -1))
            {
                link = "http://" + txtreslink.Text;
            }
            else
                link = txtreslink.Text;
            if (link[link.Length - 1] == '/')
            {
                link = link.Remove(link.Length - 1, 1);
            }
            XmlReader reader = XmlReader.Create(txtopenpath.Text); 
            while (reader.Read())
            {
                if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "Item"))
                {
                    if (reader.HasAttributes)
                    {
                        string TemplateID;
                        if (reader.GetAttribute("TemplateID") == "") TemplateID = "NULL"; else TemplateID = reader.GetAttribute("TemplateID");
                        string Name = reader.GetAttribute("Name");
                        if (Name.IndexOf("'") != -1) Name = Name.Replace("'", "''");
                        int CategoryID;
                        // CategoryID chooses the helper below. An empty value becomes 0, which
                        // matches no case, so that item downloads nothing.
                        if (reader.GetAttribute("CategoryID") == "") CategoryID = 0; else CategoryID = int.Parse(reader.GetAttribute("CategoryID"));
                        string Pic;
                        // An empty Pic becomes the text NULL and is used as a folder name and URL
                        // segment like any other value.
                        if (reader.GetAttribute("Pic") == "") Pic = "NULL"; else Pic = reader.GetAttribute("Pic");
                        string NeedSex;
                        if (reader.GetAttribute("NeedSex") == "") NeedSex = "NULL"; else NeedSex = reader.GetAttribute("NeedSex");
                        string sex = "";
                        // Only NeedSex equal to 1 selects the m branch; any other value, including
                        // an empty or absent attribute, selects f.
                        if (NeedSex == "1") sex = "m"; else sex = "f";
                        // Categories with no case here, such as 10, 21 or anything above 36, fall
                        // through with no download and no log line. Several categories share a
                        // folder: 11, 20, 23, 30, 32, 34, 35 and 36 all go to unfrightprop, 17 and
                        // 31 to equip/offhand, and 7 and 27 to arm.
                        switch (CategoryID)
                        {
                            case 1:
                                equipbysex("head", sex, Pic);
                                break;
                            case 2:
                                equipbysex("glass", sex, Pic);
                                break;
                            case 3:
                                hair(sex, Pic);
                                break;
                            case 4:
                                equipbysex("eff", sex, Pic);
                                break;
                            case 5:
                                equipbysex("cloth", sex, Pic);
                                break;
                            case 6:
                                equipbysex("face", sex, Pic);
                                break;
                            case 7:
                                arm(Pic);
                                break;
                            case 8:
                                icononly("equip/armlet", Pic);
                                break;
                            case 9:
                                icononly("equip/ring", Pic);
                                break;
                            case 11:
                                icononly("unfrightprop", Pic);
                                break;
                            case 12:
                                icononly("task", Pic);
                                break;
                            case 13:
                                // Suits ignore sex: suits always downloads into f and copies the
                                // folder to m.
                                suits(Pic);
                                break;
                            case 14:
                                icononly("equip/necklace", Pic);
                                break;
                            case 15:
                                canh(Pic);
                                break;
                            case 16:
                                icononly("specialprop/chatBall", Pic);
                                break;
                            case 17:
                                icononly("equip/offhand", Pic);
                                break;
                            case 18:
                                icononly("cardbox", Pic);
                                break;
                            case 19:
                                icononly("equip/recover", Pic);
                                break;
                            case 20:
                                icononly("unfrightprop", Pic);
                                break;
                            case 23:
                                icononly("unfrightprop", Pic);
                                break;
                            case 25:
                                icononly("gift", Pic);
                                break;
                            case 27:
                                arm(Pic);
                                break;
                            case 30:
                                icononly("unfrightprop", Pic);
                                break;
                            case 31:
                                icononly("equip/offhand", Pic);
                                break;
                            case 32:
                                icononly("unfrightprop", Pic);
                                break;
                            case 33:
                                icononly("farm/Fertilizer", Pic);
                                break;
                            case 34:
                                icononly("unfrightprop", Pic);
                                break;
                            case 35:
                                icononly("unfrightprop", Pic);
                                break;
                            case 36:
                                icononly("unfrightprop", Pic);
                                break;
                        }
                    }
                }
            }
            // The counts cover only this run because btndownload_Click zeroes them before starting
            // the thread; write sends the line to the UI thread.
            write("================ Download completed !!!, "+downloadcount.ToString()+" File, "+skipcount.ToString()+" Skip, "+loi.ToString()+" Error ================\r\n", Color.Green);
            reader.Close();
            // Button state has to be changed on the UI thread, so it goes through Invoke; only the
            // three buttons that btndownload_Click disabled are restored.
            this.Invoke(new Action(() =>
            {
                btndownload.Enabled = true;
                btnopen.Enabled = true;
                btnsaveto.Enabled = true;
            }));
        }

        /// <summary>
        /// Runs on the UI thread. It resets the run counters and the error log and checks the
        /// inputs in a fixed order. Only when every check passes does it disable the path and
        /// download buttons and start getresource on a new thread.
        /// </summary>
        private void btndownload_Click(object sender, EventArgs e)
        {
            loi = 0;
            downloadcount = 0;
            skipcount = 0;
            // The error log is deleted before any check, so even a click that fails a check clears
            // the previous run's log.
            if (System.IO.File.Exists(Application.StartupPath + @"\ErrorLogs.txt")) System.IO.File.Delete(Application.StartupPath + @"\ErrorLogs.txt");
            // As in btncreatesql_Click, only two empty boxes trigger this message; a single empty
            // path is caught by the existence checks that follow.
            if ((txtopenpath.Text == "") && (txtsavepath.Text == ""))
            {
                MessageBox.Show("Chưa chọn đường dẫn", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                if (!System.IO.File.Exists(txtopenpath.Text))
                {
                    MessageBox.Show("Không tìm thấy file " + txtopenpath.Text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (!System.IO.Directory.Exists(txtsavepath.Text))
                    {
                        MessageBox.Show("Đường dẫn lưu không hợp lệ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // The resource link is required only for downloading, not for creating the
                        // SQL file.
                        if (txtreslink.Text == "")
                        {
                            MessageBox.Show("Chưa điền Resource link", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // The same substring test as in btnopen_Click is repeated here,
                            // because the path box can be edited by hand after Open.
                            string text = System.IO.File.ReadAllText(txtopenpath.Text);
                            if (text.IndexOf("<ItemTemplate>") == -1)
                            {
                                MessageBox.Show("Phân tích file " + txtopenpath.Text + " Fail !!!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                // Disabling Open, Save to and Download keeps a second run from
                                // starting and the dialogs from changing paths while getresource
                                // reads them; getresource turns the buttons back on when it ends.
                                btndownload.Enabled = false;
                                btnopen.Enabled = false;
                                btnsaveto.Enabled = false;
                                // This is a foreground thread, so the process keeps running until
                                // every Item has been handled, even if the window closes.
                                Thread x = new Thread(new ThreadStart(getresource));
                                x.Start();
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The log box detects URLs by default, so the Download lines show as links; clicking one
        /// passes its text to Process.Start.
        /// </summary>
        private void richTextBox1_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(e.LinkText);
        }

        /// <summary>
        /// Minimizing hides the window entirely, so it also leaves the taskbar and only the tray
        /// icon can bring it back.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized) this.Hide();
        }

        /// <summary>
        /// Shows the hidden window, then returns it from minimized to normal size.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Application.Exit closes the forms but does not stop a running worker thread, which keeps
        /// the process going until the thread ends.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Tat chuong trinh
            Application.Exit();
        }

        /// <summary>
        /// Opened from the tray menu, it shows a fixed author-information message box.
        /// </summary>
        private void aboutMeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Tác giả: Lê Văn Bình\nEmail: author@mail.example", "Thông tin về tác giả", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
