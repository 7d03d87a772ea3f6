namespace PFileViewer
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.SizeLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.BitDepthLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripWidth = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripLevel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripWinMin = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripWinMax = new System.Windows.Forms.ToolStripStatusLabel();
            this.CopyrightLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToFitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dICOMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetWindowLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewDICOMTagsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importVLCMediaPlayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripResetWL = new System.Windows.Forms.ToolStripButton();
            this.toolStripZoomFit = new System.Windows.Forms.ToolStripButton();
            this.toolStripZoomWindow = new System.Windows.Forms.ToolStripButton();
            this.toolStripDICOMTags = new System.Windows.Forms.ToolStripButton();
            this.toolStripShowGraph = new System.Windows.Forms.ToolStripButton();
            this.toolStripPlay = new System.Windows.Forms.ToolStripButton();
            this.toolStripPause = new System.Windows.Forms.ToolStripButton();
            this.toolStripRestart = new System.Windows.Forms.ToolStripButton();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.MainBox = new Cyotek.Windows.Forms.ImageBox();
            this.MainPDFViewer = new PdfiumViewer.PdfViewer();
            this.PrimeLicenseControl = new AxLicenseControlLib.AxLicenseActiveXControl();
            this.BlueBox = new BlueBoxControl();
            this.MainBrowser = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PrimeLicenseControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BlueBox)).BeginInit();
            this.SuspendLayout();
            // 
            // helpProvider1
            // 
            this.helpProvider1.SetHelpString(this.statusStrip1, "View key stats for this item here.");
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SizeLabel,
            this.BitDepthLabel,
            this.toolStripWidth,
            this.toolStripLevel,
            this.toolStripWinMin,
            this.toolStripWinMax,
            this.CopyrightLabel});
            this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.statusStrip1.Location = new System.Drawing.Point(0, 547);
            this.statusStrip1.Name = "statusStrip1";
            this.helpProvider1.SetShowHelp(this.statusStrip1, true);
            this.statusStrip1.Size = new System.Drawing.Size(1325, 30);
            this.statusStrip1.TabIndex = 15;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // SizeLabel
            // 
            this.SizeLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.SizeLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.SizeLabel.Name = "SizeLabel";
            this.SizeLabel.Size = new System.Drawing.Size(47, 24);
            this.SizeLabel.Text = "Size: ";
            // 
            // BitDepthLabel
            // 
            this.BitDepthLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.BitDepthLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.BitDepthLabel.Name = "BitDepthLabel";
            this.BitDepthLabel.Size = new System.Drawing.Size(79, 24);
            this.BitDepthLabel.Text = "Bit Depth:";
            // 
            // toolStripWidth
            // 
            this.toolStripWidth.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.toolStripWidth.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.toolStripWidth.Name = "toolStripWidth";
            this.toolStripWidth.Size = new System.Drawing.Size(60, 24);
            this.toolStripWidth.Text = "Width: ";
            // 
            // toolStripLevel
            // 
            this.toolStripLevel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.toolStripLevel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.toolStripLevel.Name = "toolStripLevel";
            this.toolStripLevel.Size = new System.Drawing.Size(54, 24);
            this.toolStripLevel.Text = "Level: ";
            // 
            // toolStripWinMin
            // 
            this.toolStripWinMin.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.toolStripWinMin.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.toolStripWinMin.Name = "toolStripWinMin";
            this.toolStripWinMin.Size = new System.Drawing.Size(45, 24);
            this.toolStripWinMin.Text = "Min: ";
            // 
            // toolStripWinMax
            // 
            this.toolStripWinMax.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.toolStripWinMax.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.toolStripWinMax.Name = "toolStripWinMax";
            this.toolStripWinMax.Size = new System.Drawing.Size(48, 24);
            this.toolStripWinMax.Text = "Max: ";
            // 
            // CopyrightLabel
            // 
            this.CopyrightLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.CopyrightLabel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.CopyrightLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.CopyrightLabel.Name = "CopyrightLabel";
            this.CopyrightLabel.Size = new System.Drawing.Size(78, 24);
            this.CopyrightLabel.Text = "Copyright";
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.dICOMToolStripMenuItem,
            this.importVLCMediaPlayerToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1325, 28);
            this.menuStrip1.TabIndex = 18;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.printToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(46, 24);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(128, 26);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new System.Drawing.Size(128, 26);
            this.printToolStripMenuItem.Text = "Print";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomToFitToolStripMenuItem,
            this.zoomWindowToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(55, 24);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // zoomToFitToolStripMenuItem
            // 
            this.zoomToFitToolStripMenuItem.Name = "zoomToFitToolStripMenuItem";
            this.zoomToFitToolStripMenuItem.Size = new System.Drawing.Size(191, 26);
            this.zoomToFitToolStripMenuItem.Text = "Zoom to Fit";
            this.zoomToFitToolStripMenuItem.Click += new System.EventHandler(this.zoomToFitToolStripMenuItem_Click);
            // 
            // zoomWindowToolStripMenuItem
            // 
            this.zoomWindowToolStripMenuItem.CheckOnClick = true;
            this.zoomWindowToolStripMenuItem.Name = "zoomWindowToolStripMenuItem";
            this.zoomWindowToolStripMenuItem.Size = new System.Drawing.Size(191, 26);
            this.zoomWindowToolStripMenuItem.Text = "Zoom Window";
            this.zoomWindowToolStripMenuItem.CheckedChanged += new System.EventHandler(this.zoomWindowToolStripMenuItem_CheckChanged);
            // 
            // dICOMToolStripMenuItem
            // 
            this.dICOMToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetWindowLevelToolStripMenuItem,
            this.viewDICOMTagsToolStripMenuItem});
            this.dICOMToolStripMenuItem.Name = "dICOMToolStripMenuItem";
            this.dICOMToolStripMenuItem.Size = new System.Drawing.Size(137, 24);
            this.dICOMToolStripMenuItem.Text = "DICOM Functions";
            // 
            // resetWindowLevelToolStripMenuItem
            // 
            this.resetWindowLevelToolStripMenuItem.Name = "resetWindowLevelToolStripMenuItem";
            this.resetWindowLevelToolStripMenuItem.Size = new System.Drawing.Size(227, 26);
            this.resetWindowLevelToolStripMenuItem.Text = "Reset Window/Level";
            this.resetWindowLevelToolStripMenuItem.Click += new System.EventHandler(this.resetWindowLevelToolStripMenuItem_Click);
            // 
            // viewDICOMTagsToolStripMenuItem
            // 
            this.viewDICOMTagsToolStripMenuItem.Name = "viewDICOMTagsToolStripMenuItem";
            this.viewDICOMTagsToolStripMenuItem.Size = new System.Drawing.Size(227, 26);
            this.viewDICOMTagsToolStripMenuItem.Text = "View DICOM Tags";
            this.viewDICOMTagsToolStripMenuItem.Click += new System.EventHandler(this.viewDICOMTagsToolStripMenuItem_Click);
            // 
            // importVLCMediaPlayerToolStripMenuItem
            // 
            this.importVLCMediaPlayerToolStripMenuItem.Name = "importVLCMediaPlayerToolStripMenuItem";
            this.importVLCMediaPlayerToolStripMenuItem.Size = new System.Drawing.Size(186, 24);
            this.importVLCMediaPlayerToolStripMenuItem.Text = "Import VLC Media Player";
            this.importVLCMediaPlayerToolStripMenuItem.Click += new System.EventHandler(this.importVLCMediaPlayerToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(55, 24);
            this.helpToolStripMenuItem.Text = "Help";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripOpen,
            this.toolStripResetWL,
            this.toolStripZoomFit,
            this.toolStripZoomWindow,
            this.toolStripDICOMTags,
            this.toolStripShowGraph,
            this.toolStripPlay,
            this.toolStripPause,
            this.toolStripRestart});
            this.toolStrip1.Location = new System.Drawing.Point(0, 28);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1325, 39);
            this.toolStrip1.TabIndex = 19;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripOpen
            // 
            this.toolStripOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripOpen.Image = ((System.Drawing.Image)(resources.GetObject("toolStripOpen.Image")));
            this.toolStripOpen.ImageTransparentColor = System.Drawing.Color.Maroon;
            this.toolStripOpen.Name = "toolStripOpen";
            this.toolStripOpen.Size = new System.Drawing.Size(36, 36);
            this.toolStripOpen.Text = "Open File";
            this.toolStripOpen.Click += new System.EventHandler(this.toolStripOpen_Click);
            // 
            // toolStripResetWL
            // 
            this.toolStripResetWL.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripResetWL.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripResetWL.Image = ((System.Drawing.Image)(resources.GetObject("toolStripResetWL.Image")));
            this.toolStripResetWL.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripResetWL.Name = "toolStripResetWL";
            this.toolStripResetWL.Size = new System.Drawing.Size(36, 36);
            this.toolStripResetWL.Text = "Reset Window/Level";
            this.toolStripResetWL.Click += new System.EventHandler(this.toolStripResetWL_Click);
            // 
            // toolStripZoomFit
            // 
            this.toolStripZoomFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripZoomFit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripZoomFit.Image")));
            this.toolStripZoomFit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripZoomFit.Name = "toolStripZoomFit";
            this.toolStripZoomFit.Size = new System.Drawing.Size(36, 36);
            this.toolStripZoomFit.Text = "Zoom to Fit";
            this.toolStripZoomFit.Click += new System.EventHandler(this.toolStripZoomFit_Click);
            // 
            // toolStripZoomWindow
            // 
            this.toolStripZoomWindow.CheckOnClick = true;
            this.toolStripZoomWindow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripZoomWindow.Image = ((System.Drawing.Image)(resources.GetObject("toolStripZoomWindow.Image")));
            this.toolStripZoomWindow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripZoomWindow.Name = "toolStripZoomWindow";
            this.toolStripZoomWindow.Size = new System.Drawing.Size(36, 36);
            this.toolStripZoomWindow.Text = "Zoom Window";
            this.toolStripZoomWindow.CheckedChanged += new System.EventHandler(this.toolStripZoomWindow_CheckChanged);
            // 
            // toolStripDICOMTags
            // 
            this.toolStripDICOMTags.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripDICOMTags.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDICOMTags.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDICOMTags.Image")));
            this.toolStripDICOMTags.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDICOMTags.Name = "toolStripDICOMTags";
            this.toolStripDICOMTags.Size = new System.Drawing.Size(36, 36);
            this.toolStripDICOMTags.Text = "View DICOM Tags";
            this.toolStripDICOMTags.Click += new System.EventHandler(this.toolStripDICOMTags_Click);
            // 
            // toolStripShowGraph
            // 
            this.toolStripShowGraph.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripShowGraph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripShowGraph.Image = ((System.Drawing.Image)(resources.GetObject("toolStripShowGraph.Image")));
            this.toolStripShowGraph.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripShowGraph.Name = "toolStripShowGraph";
            this.toolStripShowGraph.Size = new System.Drawing.Size(36, 36);
            this.toolStripShowGraph.Text = "Show Window/Level Graph";
            this.toolStripShowGraph.Click += new System.EventHandler(this.toolStripShowGraph_Click);
            // 
            // toolStripPlay
            // 
            this.toolStripPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPlay.Image = ((System.Drawing.Image)(resources.GetObject("toolStripPlay.Image")));
            this.toolStripPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPlay.Name = "toolStripPlay";
            this.toolStripPlay.Size = new System.Drawing.Size(36, 36);
            this.toolStripPlay.Text = "Play";
            this.toolStripPlay.Click += new System.EventHandler(this.toolStripPlayVideo_Click);
            // 
            // toolStripPause
            // 
            this.toolStripPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPause.Image = ((System.Drawing.Image)(resources.GetObject("toolStripPause.Image")));
            this.toolStripPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPause.Name = "toolStripPause";
            this.toolStripPause.Size = new System.Drawing.Size(36, 36);
            this.toolStripPause.Text = "Pause";
            this.toolStripPause.Click += new System.EventHandler(this.toolStripPauseVideo_Click);
            // 
            // toolStripRestart
            // 
            this.toolStripRestart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripRestart.Image = ((System.Drawing.Image)(resources.GetObject("toolStripRestart.Image")));
            this.toolStripRestart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripRestart.Name = "toolStripRestart";
            this.toolStripRestart.Size = new System.Drawing.Size(36, 36);
            this.toolStripRestart.Text = "Restart";
            this.toolStripRestart.Click += new System.EventHandler(this.toolStripRestartVideo_Click);
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "PFileViewerHelp.chm";
            // 
            // MainBox
            // 
            this.MainBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider1.SetHelpString(this.MainBox, "This Image Box will display selected images and thumbnails.");
            this.MainBox.Location = new System.Drawing.Point(5, 76);
            this.MainBox.Name = "MainBox";
            this.helpProvider1.SetShowHelp(this.MainBox, true);
            this.MainBox.Size = new System.Drawing.Size(1315, 468);
            this.MainBox.TabIndex = 17;
            this.MainBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainBox_MouseDown);
            this.MainBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainBox_MouseMove);
            this.MainBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainBox_MouseUp);
            // 
            // MainPDFViewer
            // 
            this.MainPDFViewer.AutoScroll = true;
            this.MainPDFViewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.MainPDFViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainPDFViewer.Location = new System.Drawing.Point(0, 67);
            this.MainPDFViewer.Margin = new System.Windows.Forms.Padding(4);
            this.MainPDFViewer.Name = "MainPDFViewer";
            this.MainPDFViewer.ShowBookmarks = false;
            this.MainPDFViewer.ShowToolbar = false;
            this.MainPDFViewer.Size = new System.Drawing.Size(1325, 510);
            this.MainPDFViewer.TabIndex = 21;
            this.MainPDFViewer.Visible = false;
            // 
            // PrimeLicenseControl
            // 
            this.PrimeLicenseControl.Enabled = true;
            this.PrimeLicenseControl.Location = new System.Drawing.Point(978, 329);
            this.PrimeLicenseControl.Name = "PrimeLicenseControl";
            this.PrimeLicenseControl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("PrimeLicenseControl.OcxState")));
            this.PrimeLicenseControl.Size = new System.Drawing.Size(100, 50);
            this.PrimeLicenseControl.TabIndex = 22;
            this.PrimeLicenseControl.Visible = false;
            // 
            // BlueBox
            // 
            this.BlueBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(215)))));
            this.BlueBox.Location = new System.Drawing.Point(700, 156);
            this.BlueBox.Name = "BlueBox";
            this.BlueBox.Size = new System.Drawing.Size(100, 50);
            this.BlueBox.TabIndex = 23;
            this.BlueBox.TabStop = false;
            this.BlueBox.Visible = false;
            // 
            // MainBrowser
            // 
            this.MainBrowser.AllowExternalDrop = true;
            this.MainBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MainBrowser.CreationProperties = null;
            this.MainBrowser.DefaultBackgroundColor = System.Drawing.Color.White;
            this.MainBrowser.Location = new System.Drawing.Point(0, 69);
            this.MainBrowser.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.MainBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.MainBrowser.Name = "MainBrowser";
            this.MainBrowser.Size = new System.Drawing.Size(1325, 475);
            this.MainBrowser.TabIndex = 24;
            this.MainBrowser.Visible = false;
            this.MainBrowser.ZoomFactor = 1D;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1325, 577);
            this.Controls.Add(this.MainBrowser);
            this.Controls.Add(this.BlueBox);
            this.Controls.Add(this.PrimeLicenseControl);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.MainPDFViewer);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.MainBox);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Northwind File Viewer v12";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PrimeLicenseControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BlueBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MainBrowser)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel SizeLabel;
        private System.Windows.Forms.ToolStripStatusLabel BitDepthLabel;

        private Cyotek.Windows.Forms.ImageBox MainBox;


        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripResetWL;
        private System.Windows.Forms.ToolStripButton toolStripZoomFit;
        private System.Windows.Forms.ToolStripButton toolStripOpen;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomToFitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomWindowToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripDICOMTags;
        private System.Windows.Forms.ToolStripMenuItem dICOMToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetWindowLevelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewDICOMTagsToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripShowGraph;
        private System.Windows.Forms.ToolStripStatusLabel toolStripWidth;
        private System.Windows.Forms.ToolStripStatusLabel toolStripLevel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripWinMin;
        private System.Windows.Forms.ToolStripStatusLabel toolStripWinMax;
        private System.Windows.Forms.ToolStripStatusLabel CopyrightLabel;
        private System.Windows.Forms.ToolStripButton toolStripZoomWindow;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.ToolStripButton toolStripPlay;
        private System.Windows.Forms.ToolStripButton toolStripPause;
        private System.Windows.Forms.ToolStripButton toolStripRestart;
        private System.Windows.Forms.ToolStripMenuItem importVLCMediaPlayerToolStripMenuItem;
        private PdfiumViewer.PdfViewer MainPDFViewer;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private AxLicenseControlLib.AxLicenseActiveXControl LicenseControl;
        private AxLicenseControlLib.AxLicenseActiveXControl PrimeLicenseControl;
        private BlueBoxControl BlueBox;
        private Microsoft.Web.WebView2.WinForms.WebView2 MainBrowser;
    }
}
