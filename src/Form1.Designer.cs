namespace DdtankII_Resource_Downloader
{
    partial class Form1
    {
        
        private System.ComponentModel.IContainer components = null;

        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.txtopenpath = new System.Windows.Forms.TextBox();
            this.txtreslink = new System.Windows.Forms.TextBox();
            this.txtsavepath = new System.Windows.Forms.TextBox();
            this.lbloutput = new System.Windows.Forms.Label();
            this.btnopen = new System.Windows.Forms.Button();
            this.btnsaveto = new System.Windows.Forms.Button();
            this.btndownload = new System.Windows.Forms.Button();
            this.btncreatesql = new System.Windows.Forms.Button();
            this.lblreslink = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.aboutMeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtopenpath
            // 
            this.txtopenpath.Location = new System.Drawing.Point(93, 10);
            this.txtopenpath.Name = "txtopenpath";
            this.txtopenpath.Size = new System.Drawing.Size(237, 20);
            this.txtopenpath.TabIndex = 0;
            // 
            // txtreslink
            // 
            this.txtreslink.Location = new System.Drawing.Point(93, 65);
            this.txtreslink.Name = "txtreslink";
            this.txtreslink.Size = new System.Drawing.Size(237, 20);
            this.txtreslink.TabIndex = 1;
            // 
            // txtsavepath
            // 
            this.txtsavepath.Location = new System.Drawing.Point(93, 39);
            this.txtsavepath.Name = "txtsavepath";
            this.txtsavepath.Size = new System.Drawing.Size(237, 20);
            this.txtsavepath.TabIndex = 2;
            // 
            // lbloutput
            // 
            this.lbloutput.AutoSize = true;
            this.lbloutput.Location = new System.Drawing.Point(12, 93);
            this.lbloutput.Name = "lbloutput";
            this.lbloutput.Size = new System.Drawing.Size(30, 13);
            this.lbloutput.TabIndex = 4;
            this.lbloutput.Text = "Logs";
            // 
            // btnopen
            // 
            this.btnopen.Location = new System.Drawing.Point(12, 8);
            this.btnopen.Name = "btnopen";
            this.btnopen.Size = new System.Drawing.Size(75, 23);
            this.btnopen.TabIndex = 5;
            this.btnopen.Text = "Open";
            this.btnopen.UseVisualStyleBackColor = true;
            this.btnopen.Click += new System.EventHandler(this.btnopen_Click);
            // 
            // btnsaveto
            // 
            this.btnsaveto.Location = new System.Drawing.Point(12, 37);
            this.btnsaveto.Name = "btnsaveto";
            this.btnsaveto.Size = new System.Drawing.Size(75, 23);
            this.btnsaveto.TabIndex = 6;
            this.btnsaveto.Text = "Save to";
            this.btnsaveto.UseVisualStyleBackColor = true;
            this.btnsaveto.Click += new System.EventHandler(this.btnsaveto_Click);
            // 
            // btndownload
            // 
            this.btndownload.Location = new System.Drawing.Point(472, 11);
            this.btndownload.Name = "btndownload";
            this.btndownload.Size = new System.Drawing.Size(106, 75);
            this.btndownload.TabIndex = 7;
            this.btndownload.Text = "Download Resource";
            this.btndownload.UseVisualStyleBackColor = true;
            this.btndownload.Click += new System.EventHandler(this.btndownload_Click);
            // 
            // btncreatesql
            // 
            this.btncreatesql.Location = new System.Drawing.Point(350, 11);
            this.btncreatesql.Name = "btncreatesql";
            this.btncreatesql.Size = new System.Drawing.Size(106, 75);
            this.btncreatesql.TabIndex = 8;
            this.btncreatesql.Text = "Create Sql file";
            this.btncreatesql.UseVisualStyleBackColor = true;
            this.btncreatesql.Click += new System.EventHandler(this.btncreatesql_Click);
            // 
            // lblreslink
            // 
            this.lblreslink.AutoSize = true;
            this.lblreslink.Location = new System.Drawing.Point(21, 73);
            this.lblreslink.Name = "lblreslink";
            this.lblreslink.Size = new System.Drawing.Size(48, 13);
            this.lblreslink.TabIndex = 9;
            this.lblreslink.Text = "Res link:";
            // 
            // richTextBox1
            // 
            this.richTextBox1.AcceptsTab = true;
            this.richTextBox1.BackColor = System.Drawing.Color.White;
            this.richTextBox1.Location = new System.Drawing.Point(12, 109);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(568, 210);
            this.richTextBox1.TabIndex = 11;
            this.richTextBox1.Text = "";
            this.richTextBox1.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBox1_LinkClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(261, 93);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 13);
            this.label1.TabIndex = 12;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Ddtank II Resource Downloader";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutMeToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 70);
            // 
            // aboutMeToolStripMenuItem
            // 
            this.aboutMeToolStripMenuItem.Name = "aboutMeToolStripMenuItem";
            this.aboutMeToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.aboutMeToolStripMenuItem.Text = "About me";
            this.aboutMeToolStripMenuItem.Click += new System.EventHandler(this.aboutMeToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 331);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.btncreatesql);
            this.Controls.Add(this.lblreslink);
            this.Controls.Add(this.btndownload);
            this.Controls.Add(this.btnsaveto);
            this.Controls.Add(this.btnopen);
            this.Controls.Add(this.lbloutput);
            this.Controls.Add(this.txtsavepath);
            this.Controls.Add(this.txtreslink);
            this.Controls.Add(this.txtopenpath);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(600, 365);
            this.MinimumSize = new System.Drawing.Size(600, 365);
            this.Name = "Form1";
            this.Text = "Ddtank II Resource downloader (Edit by Eldelia)";
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        
        
        private System.Windows.Forms.TextBox txtreslink;
        private System.Windows.Forms.TextBox txtsavepath;
        private System.Windows.Forms.Label lbloutput;
        private System.Windows.Forms.Button btnopen;
        private System.Windows.Forms.Button btnsaveto;
        private System.Windows.Forms.Button btndownload;
        private System.Windows.Forms.Button btncreatesql;
        private System.Windows.Forms.Label lblreslink;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.TextBox txtopenpath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutMeToolStripMenuItem;
        #endregion
    }
}
