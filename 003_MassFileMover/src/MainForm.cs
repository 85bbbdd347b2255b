/*
 * Copies every file under a chosen source folder to the same relative path under a destination
 * folder, using a user-chosen number of worker threads. A Copy click copies the form's settings
 * into fields and starts a parse thread. That thread can delete the destination first, fills a
 * shared queue by walking the source recursively, and starts workers. Each worker takes files from
 * the queue under a lock, creates each target folder once and copies without overwriting. The
 * parse thread then polls until every worker has exited and resets the form by running the click
 * handler on the UI thread. Messages from other threads reach the output box through Invoke, and a
 * one-second timer shows the queue length. A second click or closing the form clears the queue and
 * aborts the threads, while the theme menu switches, saves and restores the Krypton global
 * palette.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace MassFileMover
{
    public class MainForm : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Holds the components created with it (kryptonManager1 and timer1), so disposing it
        /// releases them with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases the designer container only on an explicit Dispose (disposing true), then lets
        /// the base form release its controls and handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.txtOutput = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.txtSourceDir = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.txtDestDir = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.btnBrowseSource = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnBrowseDest = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.chkErase = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.chkDirectories = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.numericUpDown1 = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.themeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOffice2007Blue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOffice2007Silver = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOffice2007Black = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOffice2007Office = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOffice2007Sparkle = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOffice2007System = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kryptonManager1 = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.btnCopy = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonLabel5 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblFiles = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel1.Location = new System.Drawing.Point(27, 13);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel1.Size = new System.Drawing.Size(98, 16);
            this.kryptonLabel1.TabIndex = 0;
            this.kryptonLabel1.Text = "Source Directory:";
            this.kryptonLabel1.Values.ExtraText = "";
            this.kryptonLabel1.Values.Image = null;
            this.kryptonLabel1.Values.Text = "Source Directory:";
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel2.Location = new System.Drawing.Point(6, 38);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel2.Size = new System.Drawing.Size(119, 16);
            this.kryptonLabel2.TabIndex = 1;
            this.kryptonLabel2.Text = "Destination Directory:";
            this.kryptonLabel2.Values.ExtraText = "";
            this.kryptonLabel2.Values.Image = null;
            this.kryptonLabel2.Values.Text = "Destination Directory:";
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel3.Location = new System.Drawing.Point(25, 62);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel3.Size = new System.Drawing.Size(100, 16);
            this.kryptonLabel3.TabIndex = 2;
            this.kryptonLabel3.Text = "# of copy threads:";
            this.kryptonLabel3.Values.ExtraText = "";
            this.kryptonLabel3.Values.Image = null;
            this.kryptonLabel3.Values.Text = "# of copy threads:";
            // 
            // txtOutput
            // 
            this.txtOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutput.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.txtOutput.Location = new System.Drawing.Point(7, 183);
            this.txtOutput.Multiline = true;
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtOutput.ReadOnly = true;
            this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtOutput.Size = new System.Drawing.Size(481, 233);
            this.txtOutput.TabIndex = 4;
            this.txtOutput.WordWrap = false;
            // 
            // txtSourceDir
            // 
            this.txtSourceDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSourceDir.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.txtSourceDir.Location = new System.Drawing.Point(131, 9);
            this.txtSourceDir.Name = "txtSourceDir";
            this.txtSourceDir.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtSourceDir.Size = new System.Drawing.Size(283, 20);
            this.txtSourceDir.TabIndex = 5;
            // 
            // txtDestDir
            // 
            this.txtDestDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDestDir.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.txtDestDir.Location = new System.Drawing.Point(131, 34);
            this.txtDestDir.Name = "txtDestDir";
            this.txtDestDir.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.txtDestDir.Size = new System.Drawing.Size(283, 20);
            this.txtDestDir.TabIndex = 6;
            // 
            // btnBrowseSource
            // 
            this.btnBrowseSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseSource.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnBrowseSource.Location = new System.Drawing.Point(420, 9);
            this.btnBrowseSource.Name = "btnBrowseSource";
            this.btnBrowseSource.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnBrowseSource.Size = new System.Drawing.Size(67, 20);
            this.btnBrowseSource.TabIndex = 7;
            this.btnBrowseSource.Text = "Browse";
            this.btnBrowseSource.Values.ExtraText = "";
            this.btnBrowseSource.Values.Image = null;
            this.btnBrowseSource.Values.ImageStates.ImageCheckedNormal = null;
            this.btnBrowseSource.Values.ImageStates.ImageCheckedPressed = null;
            this.btnBrowseSource.Values.ImageStates.ImageCheckedTracking = null;
            this.btnBrowseSource.Values.Text = "Browse";
            this.btnBrowseSource.Click += new System.EventHandler(this.btnBrowseSource_Click);
            // 
            // btnBrowseDest
            // 
            this.btnBrowseDest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseDest.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnBrowseDest.Location = new System.Drawing.Point(420, 34);
            this.btnBrowseDest.Name = "btnBrowseDest";
            this.btnBrowseDest.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnBrowseDest.Size = new System.Drawing.Size(67, 20);
            this.btnBrowseDest.TabIndex = 8;
            this.btnBrowseDest.Text = "Browse";
            this.btnBrowseDest.Values.ExtraText = "";
            this.btnBrowseDest.Values.Image = null;
            this.btnBrowseDest.Values.ImageStates.ImageCheckedNormal = null;
            this.btnBrowseDest.Values.ImageStates.ImageCheckedPressed = null;
            this.btnBrowseDest.Values.ImageStates.ImageCheckedTracking = null;
            this.btnBrowseDest.Values.Text = "Browse";
            this.btnBrowseDest.Click += new System.EventHandler(this.btnBrowseDest_Click);
            // 
            // chkErase
            // 
            this.chkErase.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.chkErase.Location = new System.Drawing.Point(131, 86);
            this.chkErase.Name = "chkErase";
            this.chkErase.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.chkErase.Size = new System.Drawing.Size(161, 16);
            this.chkErase.TabIndex = 9;
            this.chkErase.Text = "Erase Destination Contents";
            this.chkErase.Values.ExtraText = "";
            this.chkErase.Values.Image = null;
            this.chkErase.Values.Text = "Erase Destination Contents";
            // 
            // chkDirectories
            // 
            this.chkDirectories.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.chkDirectories.Location = new System.Drawing.Point(131, 108);
            this.chkDirectories.Name = "chkDirectories";
            this.chkDirectories.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.chkDirectories.Size = new System.Drawing.Size(256, 16);
            this.chkDirectories.TabIndex = 10;
            this.chkDirectories.Text = "Only Create Directories (Do not copy any files)";
            this.chkDirectories.Values.ExtraText = "";
            this.chkDirectories.Values.Image = null;
            this.chkDirectories.Values.Text = "Only Create Directories (Do not copy any files)";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.InputControlStyle = ComponentFactory.Krypton.Toolkit.InputControlStyle.Standalone;
            this.numericUpDown1.Location = new System.Drawing.Point(131, 59);
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.numericUpDown1.Size = new System.Drawing.Size(51, 19);
            this.numericUpDown1.TabIndex = 11;
            this.numericUpDown1.UpDownButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.InputControl;
            this.numericUpDown1.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // menuStrip1
            // 
            this.menuStrip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolStripMenuItem1,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(494, 24);
            this.menuStrip1.TabIndex = 15;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(94, 22);
            this.exitToolStripMenuItem.Text = "&Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.themeToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(55, 20);
            this.toolStripMenuItem1.Text = "&Options";
            // 
            // themeToolStripMenuItem
            // 
            this.themeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOffice2007Blue,
            this.menuOffice2007Silver,
            this.menuOffice2007Black,
            this.menuOffice2007Office,
            this.menuOffice2007Sparkle,
            this.menuOffice2007System});
            this.themeToolStripMenuItem.Name = "themeToolStripMenuItem";
            this.themeToolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.themeToolStripMenuItem.Text = "&Theme";
            // 
            // menuOffice2007Blue
            // 
            this.menuOffice2007Blue.Checked = true;
            this.menuOffice2007Blue.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuOffice2007Blue.Name = "menuOffice2007Blue";
            this.menuOffice2007Blue.Size = new System.Drawing.Size(129, 22);
            this.menuOffice2007Blue.Text = "&Blue";
            this.menuOffice2007Blue.Click += new System.EventHandler(this.menuOffice2007Blue_Click);
            // 
            // menuOffice2007Silver
            // 
            this.menuOffice2007Silver.Name = "menuOffice2007Silver";
            this.menuOffice2007Silver.Size = new System.Drawing.Size(129, 22);
            this.menuOffice2007Silver.Text = "&Silver";
            this.menuOffice2007Silver.Click += new System.EventHandler(this.menuOffice2007Blue_Click);
            // 
            // menuOffice2007Black
            // 
            this.menuOffice2007Black.Name = "menuOffice2007Black";
            this.menuOffice2007Black.Size = new System.Drawing.Size(129, 22);
            this.menuOffice2007Black.Text = "&Black";
            this.menuOffice2007Black.Click += new System.EventHandler(this.menuOffice2007Blue_Click);
            // 
            // menuOffice2007Office
            // 
            this.menuOffice2007Office.Name = "menuOffice2007Office";
            this.menuOffice2007Office.Size = new System.Drawing.Size(129, 22);
            this.menuOffice2007Office.Text = "&Office2003";
            this.menuOffice2007Office.Click += new System.EventHandler(this.menuOffice2007Blue_Click);
            // 
            // menuOffice2007Sparkle
            // 
            this.menuOffice2007Sparkle.Name = "menuOffice2007Sparkle";
            this.menuOffice2007Sparkle.Size = new System.Drawing.Size(129, 22);
            this.menuOffice2007Sparkle.Text = "&Sparkle";
            this.menuOffice2007Sparkle.Click += new System.EventHandler(this.menuOffice2007Blue_Click);
            // 
            // menuOffice2007System
            // 
            this.menuOffice2007System.Name = "menuOffice2007System";
            this.menuOffice2007System.Size = new System.Drawing.Size(129, 22);
            this.menuOffice2007System.Text = "&System";
            this.menuOffice2007System.Click += new System.EventHandler(this.menuOffice2007Blue_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(105, 22);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopy.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.btnCopy.Location = new System.Drawing.Point(6, 130);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.btnCopy.Size = new System.Drawing.Size(481, 25);
            this.btnCopy.TabIndex = 16;
            this.btnCopy.Text = "Copy";
            this.btnCopy.Values.ExtraText = "";
            this.btnCopy.Values.Image = null;
            this.btnCopy.Values.ImageStates.ImageCheckedNormal = null;
            this.btnCopy.Values.ImageStates.ImageCheckedPressed = null;
            this.btnCopy.Values.ImageStates.ImageCheckedTracking = null;
            this.btnCopy.Values.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // kryptonLabel5
            // 
            this.kryptonLabel5.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kryptonLabel5.Location = new System.Drawing.Point(7, 161);
            this.kryptonLabel5.Name = "kryptonLabel5";
            this.kryptonLabel5.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonLabel5.Size = new System.Drawing.Size(141, 16);
            this.kryptonLabel5.TabIndex = 17;
            this.kryptonLabel5.Text = "Files left in queue to copy:";
            this.kryptonLabel5.Values.ExtraText = "";
            this.kryptonLabel5.Values.Image = null;
            this.kryptonLabel5.Values.Text = "Files left in queue to copy:";
            // 
            // lblFiles
            // 
            this.lblFiles.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.lblFiles.Location = new System.Drawing.Point(144, 162);
            this.lblFiles.Name = "lblFiles";
            this.lblFiles.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.lblFiles.Size = new System.Drawing.Size(16, 16);
            this.lblFiles.TabIndex = 18;
            this.lblFiles.Text = "0";
            this.lblFiles.Values.ExtraText = "";
            this.lblFiles.Values.Image = null;
            this.lblFiles.Values.Text = "0";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel1.Controls.Add(this.lblFiles);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel2);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel5);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel3);
            this.kryptonPanel1.Controls.Add(this.btnCopy);
            this.kryptonPanel1.Controls.Add(this.txtOutput);
            this.kryptonPanel1.Controls.Add(this.txtSourceDir);
            this.kryptonPanel1.Controls.Add(this.numericUpDown1);
            this.kryptonPanel1.Controls.Add(this.txtDestDir);
            this.kryptonPanel1.Controls.Add(this.chkDirectories);
            this.kryptonPanel1.Controls.Add(this.btnBrowseSource);
            this.kryptonPanel1.Controls.Add(this.chkErase);
            this.kryptonPanel1.Controls.Add(this.btnBrowseDest);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 24);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PaletteMode = ComponentFactory.Krypton.Toolkit.PaletteMode.Global;
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelStandalone;
            this.kryptonPanel1.Size = new System.Drawing.Size(494, 428);
            this.kryptonPanel1.TabIndex = 19;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 452);
            this.Controls.Add(this.kryptonPanel1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(415, 363);
            this.Name = "MainForm";
            this.Text = "BrabeDor Mass File Mover";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Designer-built controls: numericUpDown1 gives the worker count (minimum 1, starting at
        /// 20), lblFiles shows the queue length and txtOutput is the read-only log written by
        /// AddTrace.
        /// </summary>
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtOutput;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtSourceDir;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtDestDir;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnBrowseSource;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnBrowseDest;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox chkErase;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox chkDirectories;
        private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown numericUpDown1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem themeToolStripMenuItem;
        private ToolStripMenuItem menuOffice2007Blue;
        private ToolStripMenuItem menuOffice2007Silver;
        private ToolStripMenuItem menuOffice2007Black;
        private ToolStripMenuItem menuOffice2007Office;
        private ToolStripMenuItem menuOffice2007Sparkle;
        private ToolStripMenuItem menuOffice2007System;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCopy;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel5;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblFiles;
        /// <summary>
        /// Enabled from construction with a 1000 ms interval, so it refreshes the queue count even
        /// while nothing is copying.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        // Our Updater Class
        private BrabeDor.Updater.BrabeDorUpdater Updater;
        public MainForm()
        {
            InitializeComponent();
        }
        // Is the program copying?
        public bool Copying = false;
        // Holds the thread the parse is being done on
        private Thread ParseThread;
        // Queue of files
        private Queue<FileInfo> myFiles = new Queue<FileInfo>();
        /// <summary>
        /// Replaced with a fresh list on each run in Parse; KillParse aborts whatever threads it
        /// holds at that moment.
        /// </summary>
        List<Thread> workers = new List<Thread>();

        // Erase configuration
        private bool erase;
        // FROM configuration
        private string from;
        // TO configuration
        private string to;
        /// <summary>
        /// Read from the spinner at each start; it decides how many MoveFiles threads Parse
        /// launches.
        /// </summary>
        private int numThreads = 0;
        /// <summary>
        /// When true, workers still create every destination folder but skip the file copy.
        /// </summary>
        private bool directories = false;
        // Callback used to write traces from other threads
        private MethodCallback m;
        /// <summary>
        /// Called when our form loads
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Try loading our theme (if forced to get index out of bounds)
            try
            {
                // Rebuilds the saved palette from the type name kept in settings by creating an
                // instance from the Krypton assembly; any exception is swallowed so startup
                // continues.
                kryptonManager1.GlobalPalette = (ComponentFactory.Krypton.Toolkit.IPalette)System.Reflection.Assembly.GetAssembly(typeof(ComponentFactory.Krypton.Toolkit.KryptonManager)).CreateInstance(MassFileMover.Properties.Settings.Default.Theme);
            }
            catch { }
            // Attach a global palette change event
            ComponentFactory.Krypton.Toolkit.KryptonManager.GlobalPaletteChanged += new EventHandler(KryptonManager_GlobalPaletteChanged);
            // The change handler is attached only after the palette is restored, so this call sets
            // the theme menu checks for the palette already in effect.
            ChangeColor();

            // Put in your software's guid
            Guid guid = new Guid("00000000-0000-0000-0000-000000000000");

            // Setup our software updater
            Updater = new BrabeDor.Updater.BrabeDorUpdater(
                    // Put in the name here of your software
                    "BrabeDor File Searcher",
                    // Put in your software's guid here
                    guid,
                // Put in your software's public key (in this format)
                "<RSAKeyValue><Modulus>YOUR_PUBLIC_KEY_MODULUS</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>",
                    // Put in the link to our update url folder
                    "http://updates.example/softwareupdates/massfilemover/"
                    );
            // Put in the icon we want the tray to show
            Updater.NotificationIcon = MassFileMover.Properties.Resources.MassFileMoverIcon;
            // Tell it to start
            Updater.Start();
            // Setup thread callback
            m = new MethodCallback(AddTrace);
        }

        /// <summary>
        /// Called when we click copy
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            // If already copying, stop
            if (Copying)
            {
                // Clearing the queue under stop, with the lock the workers take, makes each worker
                // find no more files and return after its current copy.
                lock (myFiles)
                    myFiles.Clear();
                // Cleared before KillParse so workers that are still running stop logging errors,
                // because their logging guard checks this flag.
                Copying = false;
                btnCopy.Text = "Copy";
                txtDestDir.Enabled = true;
                txtSourceDir.Enabled = true;
                btnBrowseDest.Enabled = true;
                btnBrowseSource.Enabled = true;
                AddTrace("Stopping");
                numericUpDown1.Enabled = true;
            
                chkErase.Enabled = true;
                chkDirectories.Enabled = true;
                KillParse();
                return;
            }
            // Start copying
            Copying = true;
            // Locks the inputs for the run, because the workers read the values copied into the
            // fields below and not the controls.
            btnCopy.Text = "Stop";
            txtDestDir.Enabled = false;
            txtSourceDir.Enabled = false;
            btnBrowseDest.Enabled = false;
            btnBrowseSource.Enabled = false;
            numericUpDown1.Enabled = false;
            AddTrace("Starting");

            // Setup our object vars
            erase = chkErase.Checked;
            // The spinner holds a decimal, so it goes through its string form: a value of 20
            // becomes "20" and then the int 20.
            numThreads = int.Parse(numericUpDown1.Value.ToString());
            chkErase.Enabled = false;
            chkDirectories.Enabled = false;
            directories = chkDirectories.Checked;
            from = txtSourceDir.Text;
            to = txtDestDir.Text;

            // Reset our option
            this.Directories = new List<string>();

            // Start our thread
            ParseThread = new Thread(new ThreadStart(Parse));
            // Unlike the workers this thread stays a foreground thread; KillParse aborts it on
            // stop or on form closing.
            ParseThread.Start();
        }

        /// <summary>
        /// Runs off the UI thread, so every message goes through Invoke with the AddTrace delegate,
        /// which blocks until the UI thread has written the line.
        /// </summary>
        private void Parse()
        {
            // Is the source directory existing?
            if (!Directory.Exists(from))
            {
                // With a missing folder nothing is queued, and control falls through to the form
                // reset at the end.
                Invoke(m, "Error: Source directory does not exist!");
            }
            else if (!Directory.Exists(to))
            {
                Invoke(m, "Error: Destination directory does not exist!");
            }
            else
            {
                // Erase destination dir?
                Invoke(m, "Deleting destination directory");
                try
                {
                    // Delete(true) removes the destination folder itself with all its contents,
                    // and any failure is ignored. Later CreateDirectory calls in the workers build
                    // it again, because they create missing parents.
                    DirectoryInfo destDir = new DirectoryInfo(to);
                    if (erase)
                        destDir.Delete(true);
                }
                catch { }

                // Find all files
                Invoke(m, "Loading file list");
                // The walk fills myFiles before any worker starts, so no worker can see a
                // half-built list as empty and quit early.
                DirectoryInfo fromDir = new DirectoryInfo(from);
                // Each file goes to its path below the source folder, so the source is taken as
                // the listed folder's full name without a trailing separator.
                from = fromDir.FullName.TrimEnd(Path.DirectorySeparatorChar);
                LoadFilesFromDir(fromDir);
                m = new MethodCallback(AddTrace);
                // Move every file
                Invoke(m, "Moving files");
                // Workers are background threads at lowest priority, so they do not keep the
                // process alive and they yield to the UI thread.
                workers = new List<Thread>(numThreads);
                for (int i = 0; i < numThreads; i++)
                {
                    workers.Add(new Thread(new ThreadStart(this.MoveFiles)));
                    workers[i].IsBackground = true;
                    workers[i].Priority = ThreadPriority.Lowest;
                    workers[i].Start();
                }
                // Check if we are done
                bool Done = false;
                // Poll every 500 ms until no worker is alive; a worker waiting on a lock or on the
                // form to log an error is still alive, so the loop ends when the queue is drained
                // and every thread has exited.
                do
                {
                    // Sleep for a sec
                    Thread.Sleep(500);
                    // Assume we are done
                    Done = true;
                    // Loop through all threads
                    foreach (Thread worker in workers)
                    {
                        // We arn't done...
                        if (worker.IsAlive)
                        {
                            // One live worker is enough to keep polling, so the rest of the list
                            // is skipped until the next pass.
                            Done = false;
                            break;
                        }
                    }
                } while (!Done);
            }
            // Reset the form as if stop was clicked
            MethodCallbackButton buttonCallback = new MethodCallbackButton(btnCopy_Click);
            // Reuses the Copy click handler through Invoke so the form is reset on the UI thread.
            // Copying is still true here, so the handler takes its stop branch, re-enables the
            // controls and calls KillParse, which aborts this very thread.
            Invoke(buttonCallback, new object[] { null, null });
        }

        /// <summary>
        /// Loads files recursivley
        /// </summary>
        /// <param name="Dir">Directory to load files from</param>
        private void LoadFilesFromDir(DirectoryInfo Dir)
        {
            // Load ALL file in this directory
            try
            {
                // GetFiles lists only this folder's own files; subfolders are handled by the
                // recursion below.
                foreach (FileInfo File in Dir.GetFiles())
                {
                    // Add the file to our list
                    myFiles.Enqueue(File);
                }
            }
            catch { }
            // Load child directories
            try
            {
                // Listing files and listing subfolders are guarded separately, so a folder whose
                // files cannot be read still has its subfolders walked, and an unreadable folder
                // is skipped silently.
                foreach (DirectoryInfo d in Dir.GetDirectories())
                    LoadFilesFromDir(d);
            }
            catch { }
        }

        /// <summary>
        /// Matches AddTrace's signature so worker and parse threads can pass it to Invoke with one
        /// string argument.
        /// </summary>
        delegate void MethodCallback(string Line);

        /// <summary>
        /// Destination folders already handled in the current run, shared by all workers;
        /// btnCopy_Click replaces it with an empty list on each start.
        /// </summary>
        List<string> Directories = new List<string>();

        /// <summary>
        /// Worker loop: takes one file per pass and returns only when it finds the queue empty,
        /// which happens after the walk is done or after Stop clears the queue.
        /// </summary>
        private void MoveFiles()
        {
            // Move all files we can
            while (true)
            {
                // Are there files?
                bool Any = false;
                // File
                FileInfo info = null;
                // Lock our queue, so two threads dont enter this at the same exact time
                lock (myFiles)
                {
                    // Are there files?
                    if (myFiles.Count > 0)
                    {
                        // Yea!
                        Any = true;
                        // Grab the file off the queue
                        info = myFiles.Dequeue();
                    }
                }
                // If there arn't any files, we are done
                if (!Any)
                    return;
                // Work out where the file goes: its path below the source, put below the destination
                string NewPath = to + info.FullName.Substring(from.Length);
                // For example, with from "C:\src", to "D:\dst" and a file "C:\src\a\b.txt", the
                // substring is "\a\b.txt", NewPath is "D:\dst\a\b.txt" and NewDir is "D:\dst\a".
                string NewDir = Path.GetDirectoryName(NewPath);
                // Create each destination directory only once
                lock (Directories)
                {
                    // Contains is an ordinal, case-sensitive match, so two spellings of the same
                    // folder that differ only in case are each created once.
                    if (!Directories.Contains(NewDir))
                    {
                        // The folder is recorded before creation is tried, so a folder that failed
                        // is not tried again by other workers.
                        Directories.Add(NewDir);
                        try
                        {
                            // Creates any missing parent folders as well and does nothing if the
                            // folder already exists.
                            Directory.CreateDirectory(NewDir);
                        }
                        catch (Exception)
                        {
                            // Logged like a copy error; the files that belong in it then fail to copy.
                            if (m != null && Copying && Thread.CurrentThread.ThreadState == ThreadState.Background)
                                Invoke(m, "Error Creating Directory: " + NewDir);
                        }
                    }
                }
                // Copy the file unless we only create directories
                if (!directories)
                {
                    try
                    {
                        // With overwrite false, a file already at the target throws, so existing
                        // files are left as they are and reported as copy errors.
                        info.CopyTo(NewPath, false);
                    }
                    catch (Exception)
                    {
                        // A background worker's state equals Background only while no abort has
                        // been requested, so an aborting thread skips the Invoke.
                        if (m != null && Copying && Thread.CurrentThread.ThreadState == ThreadState.Background)
                            Invoke(m, "Error Copying File: " + info.FullName);
                    }
                }
            }
        }

        /// <summary>
        /// Called when we click browse for the source
        /// </summary>
        private void btnBrowseSource_Click(object sender, EventArgs e)
        {
            // On cancel the text box keeps its previous path.
            FolderBrowserDialog dia = new FolderBrowserDialog();
            // User selected ok
            if (dia.ShowDialog() == DialogResult.OK)
            {
                // Change text
                txtSourceDir.Text = dia.SelectedPath;
            }
        }

        /// <summary>
        /// Called when we click browse for the Destination
        /// </summary>
        private void btnBrowseDest_Click(object sender, EventArgs e)
        {
            // On cancel the text box keeps its previous path.
            FolderBrowserDialog dia = new FolderBrowserDialog();
            // User selected ok
            if (dia.ShowDialog() == DialogResult.OK)
            {
                // Change text
                txtDestDir.Text = dia.SelectedPath;
            }
        }


        /// <summary>
        /// Adds a trace to the top of our window
        /// </summary>
        private void AddTrace(string Line)
        {
            // Add new line to topmost
            string NewText = Line + "\r\n" + txtOutput.Text;
            // Newest lines sit on top, so cutting at 5000 characters drops the oldest text. For
            // example, 4995 existing characters plus "Starting\r\n" makes 5005, and the last five
            // old characters are lost.
            if (NewText.Length > 5000)
                NewText = NewText.Substring(0, 5000);
            txtOutput.Text = NewText;
        }


        /// <summary>
        /// Stops the parse and worker threads before the window goes away, then halts the updater
        /// started in MainForm_Load.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Kill instantly
            KillParse();
            Updater.Cancel();
        }

        #region Color stuff

        /// <summary>
        /// Changes the caption color
        /// </summary>
        private void ChangeColor()
        {
            // All six theme items are cleared first, so at most one stays checked after the
            // comparisons. If the current palette matches none of them, none is checked.
            menuOffice2007Blue.Checked = false;
            menuOffice2007Silver.Checked = false;
            menuOffice2007Black.Checked = false;
            menuOffice2007Office.Checked = false;
            menuOffice2007System.Checked = false;
            menuOffice2007Sparkle.Checked = false;

            // Check current color scheme.  i know lazy to do this, but i dont know any better
            if (ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette.ToString() == ComponentFactory.Krypton.Toolkit.KryptonManager.PaletteOffice2007Blue.ToString())
                menuOffice2007Blue.Checked = true;
            else if (ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette.ToString() == ComponentFactory.Krypton.Toolkit.KryptonManager.PaletteOffice2007Silver.ToString())
                menuOffice2007Silver.Checked = true;
            else if (ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette.ToString() == ComponentFactory.Krypton.Toolkit.KryptonManager.PaletteOffice2007Black.ToString())
                menuOffice2007Black.Checked = true;
            else if (ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette.ToString() == ComponentFactory.Krypton.Toolkit.KryptonManager.PaletteProfessionalOffice2003.ToString())
                menuOffice2007Office.Checked = true;
            else if (ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette.ToString() == ComponentFactory.Krypton.Toolkit.KryptonManager.PaletteProfessionalSystem.ToString())
                menuOffice2007System.Checked = true;
            else if (ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette.ToString() == ComponentFactory.Krypton.Toolkit.KryptonManager.PaletteSparkleBlue.ToString())
                menuOffice2007Sparkle.Checked = true;
        }

        /// <summary>
        /// Called when we pick a palette color
        /// </summary>
        private void menuOffice2007Blue_Click(object sender, EventArgs e)
        {
            // Check which menu was clciked
            if (sender == menuOffice2007Blue)
            {
                // All six theme items share this handler, so the sender decides which palette mode
                // is set and which single item stays checked.
                kryptonManager1.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.Office2007Blue;
                menuOffice2007Blue.Checked = true;
                menuOffice2007Silver.Checked = false;
                menuOffice2007Black.Checked = false;
                menuOffice2007Office.Checked = false;
                menuOffice2007System.Checked = false;
                menuOffice2007Sparkle.Checked = false;
            }
            else if (sender == menuOffice2007Silver)
            {
                kryptonManager1.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.Office2007Silver;
                menuOffice2007Silver.Checked = true;
                menuOffice2007Blue.Checked = false;
                menuOffice2007Black.Checked = false;
                menuOffice2007Office.Checked = false;
                menuOffice2007System.Checked = false;
                menuOffice2007Sparkle.Checked = false;
            }
            else if (sender == menuOffice2007Black)
            {
                kryptonManager1.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.Office2007Black;
                menuOffice2007Black.Checked = true;
                menuOffice2007Blue.Checked = false;
                menuOffice2007Silver.Checked = false;
                menuOffice2007Office.Checked = false;
                menuOffice2007System.Checked = false;
                menuOffice2007Sparkle.Checked = false;
            }
            else if (sender == menuOffice2007Office)
            {
                kryptonManager1.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.ProfessionalOffice2003;
                menuOffice2007Blue.Checked = false;
                menuOffice2007Silver.Checked = false;
                menuOffice2007Black.Checked = false;
                menuOffice2007Office.Checked = true;
                menuOffice2007System.Checked = false;
                menuOffice2007Sparkle.Checked = false;
            }
            else if (sender == menuOffice2007System)
            {
                kryptonManager1.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.ProfessionalSystem;
                menuOffice2007System.Checked = true;
                menuOffice2007Blue.Checked = false;
                menuOffice2007Silver.Checked = false;
                menuOffice2007Black.Checked = false;
                menuOffice2007Office.Checked = false;
                menuOffice2007Sparkle.Checked = false;
            }
            else if (sender == menuOffice2007Sparkle)
            {
                kryptonManager1.GlobalPaletteMode = ComponentFactory.Krypton.Toolkit.PaletteModeManager.SparkleBlue;
                menuOffice2007Sparkle.Checked = true;
                menuOffice2007Blue.Checked = false;
                menuOffice2007Silver.Checked = false;
                menuOffice2007Black.Checked = false;
                menuOffice2007Office.Checked = false;
                menuOffice2007System.Checked = false;
            }

        }
        // Called when our color changes
        void KryptonManager_GlobalPaletteChanged(object sender, EventArgs e)
        {
            // Setup the string in our settings
            MassFileMover.Properties.Settings.Default.Theme = ComponentFactory.Krypton.Toolkit.KryptonManager.CurrentGlobalPalette.ToString();
            // Save the settings
            MassFileMover.Properties.Settings.Default.Save();
            // Runs after the new palette name is saved, so the menu checks follow the palette now
            // in effect even when it changed from elsewhere.
            ChangeColor();
        } 
        #endregion

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which kills any running copy threads.
            this.Close();
        }

        /// <summary>
        /// Reads the count under the same lock the workers use to take files from the queue.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Lock our queue, so two threads dont enter this at the same exact time
            lock (myFiles)
            {
                // Set the count to be the amount of files we hav
                lblFiles.Text = myFiles.Count.ToString();
            }

        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modally, so the main form waits until it closes.
            new About().ShowDialog();
        }

        /// <summary>
        /// Kills off the thread that is running
        /// </summary>
        public void KillParse()
        {
            // Set first so workers still running skip their error logging while the aborts go out.
            Copying = false;
            if (ParseThread != null)
            {
                // Skips only threads already in the Aborted state; threads that finished normally
                // are still passed to Abort.
                if (ParseThread.ThreadState != ThreadState.Aborted)
                    ParseThread.Abort();
            }
            if (workers != null)
            {
                foreach (Thread thread in workers)
                {
                    if (thread.ThreadState != ThreadState.Aborted)
                        thread.Abort();
                }
            }
        }

        /// <summary>
        /// Matches btnCopy_Click's signature so Parse can run that handler on the UI thread with
        /// null arguments.
        /// </summary>
        private delegate void MethodCallbackButton(Object sender, EventArgs e);

        

    }
}
