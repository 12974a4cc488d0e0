/*
 * Shows a dialog for dragging labels over a scaled A4 landscape page (297 x 210 mm) and writes the
 * new millimetre positions back into the label objects it was given. A caller passes a config and
 * either view labels or assembly labels through SetViewLabels or SetAssemblyLabels. Each of those
 * calls, and the zoom buttons, goes through RefreshCanvas, which reloads the optional PNG preview
 * of the config's template and builds one draggable Label per item. MmToPixel and PixelToMm
 * convert between page millimetres, with Y pointing up, and canvas pixels, with Y pointing down,
 * shifted by the control size for the label's anchor. Drags edit the caller's objects in place on
 * mouse-up; Save and Close only sets DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GalnoZo.Config.ElectrodeDrawings
{
    /// <summary>
    /// 标签位置可视化设计器窗口
    /// </summary>
    public class LabelPositionDesignerForm : Form
    {
        /// <summary>
        /// After a Set call exactly one of these two lists is non-null; RefreshCanvas tests
        /// _viewLabels first and ignores _asmLabels when it is set.
        /// </summary>
        private List<ViewLable> _viewLabels;
        private List<ElectrodeAssemblyLabel> _asmLabels;
        /// <summary>
        /// Supplies TemplateName for the preview image; while it is null, RefreshCanvas sizes the
        /// scroll area but adds no labels.
        /// </summary>
        private ElectrodeDrawingConfig _config;

        // 比例：1 mm = Scale 像素
        private float _scale = 3.0f;
        /// <summary>
        /// Read only by panelCanvas_Paint, so toggling it needs a repaint but not a rebuild.
        /// </summary>
        private bool _showGrid = true;
        private bool _showCoordinates = true;  // 控制是否显示坐标文本
        
        // A4 横向物理尺寸 (mm)
        private readonly float _pageWidth = 297.0f;
        /// <summary>
        /// Used to flip Y in both coordinate conversions and to size the canvas as _pageHeight *
        /// _scale pixels.
        /// </summary>
        private readonly float _pageHeight = 210.0f;
        
        // 鼠标与拖拽相关
        private bool _isDragging = false;
        /// <summary>
        /// Screen cursor position at mouse-down; drags use screen deltas because e.Location is
        /// relative to the label, which moves under the cursor.
        /// </summary>
        private Point _dragMouseStart;
        /// <summary>
        /// Label location at mouse-down; the new location is this plus the cursor's screen delta.
        /// </summary>
        private Point _dragCtrlStart;
        /// <summary>
        /// Non-null only between a left mouse-down and mouse-up on a label.
        /// </summary>
        private Label _dragLabel;
        
        // 背景预览图
        private System.Drawing.Image _templateImage;
        /// <summary>
        /// Set from the brightness of the preview's centre pixel and picks the stronger white
        /// overlay in panelCanvas_Paint.
        /// </summary>
        private bool _isTemplateDark = false;

        // 界面控件
        private Panel panelToolbar;
        private Button btnSaveClose;
        private Button btnToggleGrid;
        private Button btnFitWindow;
        private Button btnZoomIn;
        private Button btnZoomOut;
        private Label lblZoomScale;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusLabelInfo;
        private ToolStripStatusLabel statusLabelCoord;
        private Panel panelCanvas;
        private CheckBox chkShowCoord;
        private Button buttonPng;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the controls, then turns on double buffering for the canvas panel; DoubleBuffered
        /// is protected on Control, so it is set through reflection on the panel instance.
        /// </summary>
        public LabelPositionDesignerForm()
        {
            InitializeComponent();
            
            // 启用双缓冲画图，防止闪烁
            typeof(Panel).InvokeMember("DoubleBuffered",
                System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null, panelCanvas, new object[] { true });
            
            // The preview bitmap is released here because the Dispose override only disposes
            // components.
            this.FormClosing += LabelPositionDesignerForm_FormClosing;
        }

        private void LabelPositionDesignerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_templateImage != null)
            {
                _templateImage.Dispose();
                _templateImage = null;
            }
        }

        /// <summary>
        /// Shows view labels and drops any assembly labels; a null list becomes empty, and drags
        /// change the objects in the given list directly.
        /// </summary>
        public void SetViewLabels(ElectrodeDrawingConfig config, List<ViewLable> labels)
        {
            _config = config;
            _viewLabels = labels ?? new List<ViewLable>();
            _asmLabels = null;
            Text = "电极图标签位置设计器";
            RefreshCanvas();
        }

        /// <summary>
        /// Mirror of SetViewLabels for assembly labels; it clears _viewLabels so RefreshCanvas
        /// takes the assembly branch.
        /// </summary>
        public void SetAssemblyLabels(ElectrodeDrawingConfig config, List<ElectrodeAssemblyLabel> labels)
        {
            _config = config;
            _asmLabels = labels ?? new List<ElectrodeAssemblyLabel>();
            _viewLabels = null;
            Text = "总装图标签位置设计器";
            RefreshCanvas();
        }

        /// <summary>
        /// Loads a PNG beside the template whose base name matches TemplateName, searching first
        /// under the parent of the application base directory, then under the base directory
        /// itself.
        /// </summary>
        private void LoadTemplateImage()
        {
            // RefreshCanvas calls this on every zoom, so the previous bitmap is disposed before a
            // new one is read.
            if (_templateImage != null)
            {
                _templateImage.Dispose();
                _templateImage = null;
            }
            _isTemplateDark = false;

            // Without a config or template name there is no preview, and _isTemplateDark stays
            // false.
            if (_config?.TemplateName == null) return;

            try
            {
                string templatePath = _config.TemplateName;
                // A leading slash is removed because Path.Combine returns a rooted second argument
                // unchanged, which would discard baseDir.
                if (templatePath.StartsWith("\\") || templatePath.StartsWith("/")) templatePath = templatePath.Substring(1);

                string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                var dirInfo = new DirectoryInfo(baseDir);
                if (dirInfo.Parent != null) baseDir = dirInfo.Parent.FullName;

                string fullTemplatePath = Path.Combine(baseDir, templatePath);
                // ChangeExtension swaps only the extension, e.g. "tpl\page.xyz" becomes
                // "tpl\page.png".
                string pngPath = Path.ChangeExtension(fullTemplatePath, ".png");

                if (!File.Exists(pngPath))
                {
                    // 备选路径
                    string baseDirTemplatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, templatePath);
                    string baseDirPngPath = Path.ChangeExtension(baseDirTemplatePath, ".png");
                    if (File.Exists(baseDirPngPath)) pngPath = baseDirPngPath;
                }

                this.statusLabelInfo.Text = "查找预览图: " + pngPath;
                if (File.Exists(pngPath))
                {
                    // The image is copied into a new Bitmap so the file stream can be closed; an
                    // image from Image.FromStream needs its stream kept open.
                    using (var fs = new FileStream(pngPath, FileMode.Open, FileAccess.Read))
                    using (var img = Image.FromStream(fs))
                    {
                        _templateImage = new Bitmap(img);
                    }

                    // 计算中心亮度 (0=纯黑, 255=纯白)
                    using (var bmp = new Bitmap(_templateImage))
                    {
                        Color centerColor = bmp.GetPixel(bmp.Width / 2, bmp.Height / 2);
                        // Plain average of the channels, e.g. (30, 30, 30) gives 30 and counts as
                        // dark, while (200, 200, 200) gives 200 and counts as light.
                        int brightness = (centerColor.R + centerColor.G + centerColor.B) / 3;
                        _isTemplateDark = brightness < 140; // 140 作为阈值
                    }
                    this.statusLabelInfo.Text = "已加载模板预览图: " + Path.GetFileName(pngPath);
                }
                else
                {
                    this.statusLabelInfo.Text = "未找到预览图: " + pngPath;
                }
            }
            catch (Exception ex)
            {
                // Errors go to the status bar instead of being thrown, so the designer still opens
                // without a preview.
                this.statusLabelInfo.Text = "加载模板图异常: " + ex.Message + ex.StackTrace;
            }
        }

        // ========= Label 包装工具：统一提取显示文本 =========

        private string GetDisplayText(object data)
        {
            // Picks the label text: an assembly label gives DisplayText or, only if that is null,
            // Name; other objects give a non-empty DisplayText property found by reflection, then
            // a ViewLable's Name, then ToString.
            var assemblyLabel = data as ElectrodeAssemblyLabel;
            if (assemblyLabel != null)
                return assemblyLabel.DisplayText ?? assemblyLabel.Name;

            // Reflection lets any type with a string DisplayText property supply its own text.
            var pi = data.GetType().GetProperty("DisplayText");
            if (pi != null)
            {
                string displayText = pi.GetValue(data) as string;
                if (!string.IsNullOrEmpty(displayText))
                    return displayText;
            }

            var viewLabel = data as ViewLable;
            return viewLabel != null ? viewLabel.Name : data?.ToString();
        }

        /// <summary>
        /// Rebuilds the whole canvas: reloads the preview, removes old label controls, sets the
        /// scroll area to the page size at the current scale (3.0 gives 891 x 630 pixels), then
        /// creates one control per label.
        /// </summary>
        private void RefreshCanvas()
        {
            LoadTemplateImage();
            panelCanvas.Controls.Clear();
            
            lblZoomScale.Text = $"比例: {_scale:F1}x";
            
            int canvasWidth = (int)(_pageWidth * _scale);
            int canvasHeight = (int)(_pageHeight * _scale);
            panelCanvas.AutoScrollMinSize = new Size(canvasWidth, canvasHeight);

            // Returning here still leaves the resized, empty page to be painted with its grid.
            if (_config == null) return;

            if (_viewLabels != null)
            {
                foreach (var label in _viewLabels)
                {
                    string text = GetDisplayText(label);
                    CreateLabelControl(label, text, label.LabelPositionX,
                        label.LabelPositionY, label.AlignmentPosition);
                }
            }
            else if (_asmLabels != null)
            {
                foreach (var lbl in _asmLabels)
                {
                    string text = GetDisplayText(lbl);
                    CreateLabelControl(lbl, text, lbl.LabelPositionX,
                        lbl.LabelPositionY, lbl.AlignmentPosition);
                }
            }


            panelCanvas.Invalidate();
        }

        /// <summary>
        /// Creates one draggable label whose anchor point sits at (x, y) mm; the tag keeps the data
        /// object so mouse-up can write back to it.
        /// </summary>
        private void CreateLabelControl(object data, string displayText, double x, double y, AlignmentPositionNX align)
        {
            // Key is the ViewLable or assembly label Name, falling back to the display text for
            // any other object.
            string configKey = data is ViewLable viewData ? viewData.Name : (data as ElectrodeAssemblyLabel)?.Name ?? displayText;

            var lbl = new Label
            {
                AutoSize = false,
                Text = _showCoordinates ? $"{displayText}\n({x:F1},{y:F1})" : displayText,
                BackColor = Color.FromArgb(200, 173, 216, 230),
                BorderStyle = BorderStyle.FixedSingle,
                Cursor = Cursors.SizeAll,
                TextAlign = ContentAlignment.MiddleCenter,
                Tag = new LabelTagInfo { Data = data, Name = configKey, DisplayText = displayText, Align = align }
            };

            // 估算控件宽高
            using (Graphics g = panelCanvas.CreateGraphics())
            {
                // Size is measured text plus 10 x 6 pixels of padding; it has to be set before
                // MmToPixel, since the anchor offset depends on it.
                SizeF size = g.MeasureString(lbl.Text, lbl.Font);
                lbl.Size = new Size((int)size.Width + 10, (int)size.Height + 6);
            }

            Point p = MmToPixel(x, y, align, lbl.Size);
            // AutoScrollPosition is zero or negative, so adding it turns page pixels into panel
            // client coordinates; scrolled 100 px right, page x 400 lands at client x 300.
            lbl.Location = new Point(p.X + panelCanvas.AutoScrollPosition.X, p.Y + panelCanvas.AutoScrollPosition.Y);

            lbl.MouseDown += Label_MouseDown;
            lbl.MouseMove += Label_MouseMove;
            lbl.MouseUp += Label_MouseUp;

            panelCanvas.Controls.Add(lbl);
        }

        /// <summary>
        /// Only the left button starts a drag; the label is brought to front so it draws above
        /// overlapping labels.
        /// </summary>
        private void Label_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _isDragging = true;
                _dragLabel = sender as Label;
                _dragMouseStart = Cursor.Position;
                _dragCtrlStart = _dragLabel.Location;
                _dragLabel.BringToFront();
                _dragLabel.BackColor = Color.FromArgb(220, 255, 165, 0); // 拖拽时高亮橙色
            }
        }

        private void Label_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_isDragging || _dragLabel == null) return;

            // Offset measured in screen coordinates from the mouse-down point.
            Point diff = new Point(Cursor.Position.X - _dragMouseStart.X, Cursor.Position.Y - _dragMouseStart.Y);
            
            _dragLabel.Location = new Point(_dragCtrlStart.X + diff.X, _dragCtrlStart.Y + diff.Y);

            var tag = _dragLabel.Tag as LabelTagInfo;
            if (tag != null)
            {
                // Scroll offset is removed to get page pixels before converting; this updates the
                // shown coordinates only, while the data changes on mouse-up.
                PointF mmPos = PixelToMm(_dragLabel.Location.X - panelCanvas.AutoScrollPosition.X, _dragLabel.Location.Y - panelCanvas.AutoScrollPosition.Y, tag.Align, _dragLabel.Size);
                statusLabelCoord.Text = $"X: {mmPos.X:F2}, Y: {mmPos.Y:F2} mm";
                _dragLabel.Text = _showCoordinates ? $"{tag.DisplayText}\n({mmPos.X:F1},{mmPos.Y:F1})" : tag.DisplayText;
            }
        }

        /// <summary>
        /// Ends a drag, restores the normal colour and writes the label's final anchor position in
        /// mm back into its data object.
        /// </summary>
        private void Label_MouseUp(object sender, MouseEventArgs e)
        {
            if (!_isDragging || _dragLabel == null) return;
            _isDragging = false;
            _dragLabel.BackColor = Color.FromArgb(200, 173, 216, 230);

            var tag = _dragLabel.Tag as LabelTagInfo;
            if (tag != null)
            {
                PointF newMmPos = PixelToMm(_dragLabel.Location.X - panelCanvas.AutoScrollPosition.X, _dragLabel.Location.Y - panelCanvas.AutoScrollPosition.Y, tag.Align, _dragLabel.Size);
                
                // 写回数据
                if (tag.Data is ViewLable vl)
                {
                    vl.LabelPositionX = newMmPos.X;
                    vl.LabelPositionY = newMmPos.Y;
                }
                else if (tag.Data is ElectrodeAssemblyLabel al)
                {
                    al.LabelPositionX = newMmPos.X;
                    al.LabelPositionY = newMmPos.Y;
                }

                _dragLabel.Text = _showCoordinates ? $"{tag.DisplayText}\n({newMmPos.X:F1},{newMmPos.Y:F1})" : tag.DisplayText;
                statusLabelInfo.Text = $"已更新 [{tag.DisplayText}] → ({newMmPos.X:F2}, {newMmPos.Y:F2})";
            }
            // Clearing the label makes later mouse moves do nothing until the next mouse-down.
            _dragLabel = null;
        }

        /// <summary>
        /// MM 坐标 -> Form 上画布的像素坐标 (Top-Left 点)
        /// </summary>
        private Point MmToPixel(double xMm, double yMm, AlignmentPositionNX align, Size ctrlSize)
        {
            // Y轴在 NXOpen 中是向上为正。我们的画布是向下为 Y 正，所以 Y坐标 = 页高 - yMm
            float px = (float)(xMm * _scale);
            // Example at scale 3: (100, 50) mm gives px 300 and py (210 - 50) * 3 = 480.
            float py = (float)((_pageHeight - yMm) * _scale);

            // 根据 AlignmentPositionNX 调整：yMm 传进来的通常代表标签的参考锚点
            switch (align)
            {
                // The switch moves the top-left corner so the given anchor lands on the point;
                // TopLeft has no case and stays unshifted. A MidCenter 60 x 30 label at (300, 480)
                // moves to (270, 465).
                case AlignmentPositionNX.TopCenter: px -= ctrlSize.Width / 2; break;
                case AlignmentPositionNX.TopRight: px -= ctrlSize.Width; break;
                case AlignmentPositionNX.MidLeft: py -= ctrlSize.Height / 2; break;
                case AlignmentPositionNX.MidCenter: px -= ctrlSize.Width / 2; py -= ctrlSize.Height / 2; break;
                case AlignmentPositionNX.MidRight: px -= ctrlSize.Width; py -= ctrlSize.Height / 2; break;
                case AlignmentPositionNX.BottomLeft: py -= ctrlSize.Height; break;
                case AlignmentPositionNX.BottomCenter: px -= ctrlSize.Width / 2; py -= ctrlSize.Height; break;
                case AlignmentPositionNX.BottomRight: px -= ctrlSize.Width; py -= ctrlSize.Height; break;
            }

            return new Point((int)px, (int)py);
        }

        /// <summary>
        /// Form 上画布的像素坐标 (Top-Left 点) -> MM 坐标
        /// </summary>
        private PointF PixelToMm(float px, float py, AlignmentPositionNX align, Size ctrlSize)
        {
            // 还原出控件未做 AlignmentPositionNX 偏移时左上角的物理像素
            switch (align)
            {
                // Reverses MmToPixel's shift with the opposite signs, so (270, 465) MidCenter 60 x
                // 30 returns to (300, 480), then to (100, 50) mm; MmToPixel's cast to whole pixels
                // can leave a small fraction of a millimetre.
                case AlignmentPositionNX.TopCenter: px += ctrlSize.Width / 2; break;
                case AlignmentPositionNX.TopRight: px += ctrlSize.Width; break;
                case AlignmentPositionNX.MidLeft: py += ctrlSize.Height / 2; break;
                case AlignmentPositionNX.MidCenter: px += ctrlSize.Width / 2; py += ctrlSize.Height / 2; break;
                case AlignmentPositionNX.MidRight: px += ctrlSize.Width; py += ctrlSize.Height / 2; break;
                case AlignmentPositionNX.BottomLeft: py += ctrlSize.Height; break;
                case AlignmentPositionNX.BottomCenter: px += ctrlSize.Width / 2; py += ctrlSize.Height; break;
                case AlignmentPositionNX.BottomRight: px += ctrlSize.Width; py += ctrlSize.Height; break;
            }

            // 系统缩放复原
            float xMm = px / _scale;
            // At scale 3, py 480 gives 210 - 160 = 50 mm.
            float yMm = _pageHeight - (py / _scale); // Y轴翻转

            return new PointF(xMm, yMm);
        }

        /// <summary>
        /// Translating by the scroll position lets everything below draw in page pixels starting at
        /// (0, 0).
        /// </summary>
        private void panelCanvas_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.TranslateTransform(panelCanvas.AutoScrollPosition.X, panelCanvas.AutoScrollPosition.Y);
            int cw = (int)(_pageWidth * _scale);
            int ch = (int)(_pageHeight * _scale);

            // 1. 绘制真实模板预览底图
            if (_templateImage != null)
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                // 计算图片的绘制区域：保持宽高比，等比例填充
                float imgRatio = (float)_templateImage.Width / _templateImage.Height;
                float scaleRatio = (float)cw / ch;

                RectangleF targetRect;
                // Example: a 1000 x 800 image (ratio 1.25) on an 891 x 630 canvas (ratio about
                // 1.41) takes the else branch, w 891 and h 712.8, placed at y -41.4, so top and
                // bottom are cut off.
                if (imgRatio > scaleRatio)
                {
                    // 图片比预览框更宽，按高度充满，左右居中（超出部分裁切）
                    float h = ch;
                    float w = ch * imgRatio;
                    targetRect = new RectangleF((cw - w) / 2, 0, w, h);
                }
                else
                {
                    // 图片比预览框更瘦长，按宽度充满，上下居中（超出部分裁切）
                    float w = cw;
                    float h = cw / imgRatio;
                    targetRect = new RectangleF(0, (ch - h) / 2, w, h);
                }

                g.DrawImage(_templateImage, targetRect);

                // 2. 底图遮罩（提高标签可见度）
                if (_isTemplateDark)
                {
                    // 暗色背景底图：加白色透明度提亮
                    using (Brush dim = new SolidBrush(Color.FromArgb(200, 255, 255, 255)))
                    {
                        // Alpha 200 of 255 almost hides a dark preview so the light blue labels
                        // stay readable.
                        g.FillRectangle(dim, 0, 0, cw, ch);
                    }
                }
                else
                {
                    // 浅色背景底图：仅加轻微白色半透明遮罩以确保标签清晰
                    using (Brush dim = new SolidBrush(Color.FromArgb(30, 255, 255, 255)))
                    {
                        // Alpha 30 only slightly lightens a light preview.
                        g.FillRectangle(dim, 0, 0, cw, ch);
                    }
                }
            }

            // 3. 绘制网格
            if (_showGrid)
            {
                // 每 10mm 一条引导网线
                Pen pThin = new Pen(Color.FromArgb(120, Color.Gray), 1);
                pThin.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                using (pThin)
                {
                    // Lines sit at 10 to 290 mm across (29 lines) and 10 to 200 mm down (20
                    // lines); because 210 is a multiple of 10, the flipped page Y values also fall
                    // on 10 mm marks.
                    for (float x = 10; x < _pageWidth; x += 10)
                    {
                        float pX = x * _scale;
                        g.DrawLine(pThin, pX, 0, pX, ch);
                    }

                    for (float y = 10; y < _pageHeight; y += 10)
                    {
                        float pY = y * _scale;
                        g.DrawLine(pThin, 0, pY, cw, pY);
                    }
                }
            }

            // 4. 绘制边框角落标识
            g.DrawRectangle(new Pen(Color.DodgerBlue, 2), 0, 0, cw - 1, ch - 1);
            // Page origin is bottom-left because Y is flipped; the fixed 16 and 55 pixel offsets
            // keep both corner texts inside the border.
            g.DrawString("0,0", this.Font, Brushes.Red, 2, ch - 16);
            g.DrawString($"{_pageWidth},{_pageHeight}", this.Font, Brushes.Red, cw - 55, 2);
        }

        private void panelCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_isDragging)
            {
                // TopLeft with Size.Empty applies no anchor shift, so the cursor point itself is
                // converted; during a drag Label_MouseMove writes the status instead.
                PointF mm = PixelToMm(e.X - panelCanvas.AutoScrollPosition.X, e.Y - panelCanvas.AutoScrollPosition.Y, AlignmentPositionNX.TopLeft, Size.Empty);
                statusLabelCoord.Text = $"X: {mm.X:F2}, Y: {mm.Y:F2} mm";
            }
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            // Only while scale is above 1.0; each 0.5 step rebuilds the canvas, reloading the
            // preview and recreating the labels.
            if (_scale > 1.0f)
            {
                _scale -= 0.5f;
                RefreshCanvas();
            }
        }

        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            // Only while scale is below 10.0, with the same full rebuild as zooming out.
            if (_scale < 10.0f)
            {
                _scale += 0.5f;
                RefreshCanvas();
            }
        }

        private void btnFitWindow_Click(object sender, EventArgs e)
        {
            // Fits page width only, e.g. client width 891 gives scale 3.0; height is not
            // considered, and the result is clamped to 1 to 10.
            _scale = panelCanvas.ClientSize.Width / _pageWidth;
            if (_scale < 1.0f) _scale = 1.0f;
            if (_scale > 10.0f) _scale = 10.0f;
            RefreshCanvas();
        }

        private void btnToggleGrid_Click(object sender, EventArgs e)
        {
            _showGrid = !_showGrid;
            btnToggleGrid.Text = _showGrid ? "网格:开" : "网格:关";
            // The grid is drawn in Paint, so no rebuild is needed.
            panelCanvas.Invalidate();
        }

        private void btnSaveClose_Click(object sender, EventArgs e)
        {
            // Positions were already written on each mouse-up, so this only reports OK; closing
            // the window any other way leaves those edits in the objects too.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void LabelPositionDesignerForm_Load(object sender, EventArgs e)
        {
            // Same fit-to-width and clamping as btnFitWindow_Click, done once when the form first
            // loads.
            _scale = panelCanvas.ClientSize.Width / _pageWidth;
            if (_scale < 1.0f) _scale = 1.0f;
            if (_scale > 10.0f) _scale = 10.0f;
            RefreshCanvas();
        }

        private void panelToolbar_Paint(object sender, PaintEventArgs e)
        {

        }

        private void lblZoomScale_Click(object sender, EventArgs e)
        {

        }

        private void statusLabelInfo_Click(object sender, EventArgs e)
        {

        }

        private void statusLabelCoord_Click(object sender, EventArgs e)
        {

        }

        private void chkShowCoord_CheckedChanged(object sender, EventArgs e)
        {
            // Labels are updated in place instead of being rebuilt, so the preview is not
            // reloaded.
            _showCoordinates = chkShowCoord.Checked;
            RefreshLabelTexts();
        }

        /// <summary>
        /// Resets each label's text from the stored data positions, not from the control locations,
        /// then re-measures it and places it again, so the anchor stays on the same mm point when
        /// the coordinate line is added or removed.
        /// </summary>
        private void RefreshLabelTexts()
        {
            foreach (Control ctrl in panelCanvas.Controls)
            {
                if (ctrl is Label lbl && lbl.Tag is LabelTagInfo tag)
                {
                    // A tag holding some other type is placed at (0, 0) mm.
                    double x = 0, y = 0;
                    if (tag.Data is ViewLable vl)
                    {
                        x = vl.LabelPositionX;
                        y = vl.LabelPositionY;
                    }
                    else if (tag.Data is ElectrodeAssemblyLabel al)
                    {
                        x = al.LabelPositionX;
                        y = al.LabelPositionY;
                    }
                    lbl.Text = _showCoordinates ? $"{tag.DisplayText}\n({x:F1},{y:F1})" : tag.DisplayText;

                    using (Graphics g = panelCanvas.CreateGraphics())
                    {
                        SizeF size = g.MeasureString(lbl.Text, lbl.Font);
                        lbl.Size = new Size((int)size.Width + 10, (int)size.Height + 6);
                    }
                    // A MidCenter label that gains a line moves its top up by half the extra
                    // height, keeping its centre fixed.
                    Point p = MmToPixel(x, y, tag.Align, lbl.Size);
                    lbl.Location = new Point(p.X + panelCanvas.AutoScrollPosition.X, p.Y + panelCanvas.AutoScrollPosition.Y);
                }
            }
        }

        /// <summary>
        /// Stored in each label's Tag to link the control to its data object, text and anchor for
        /// dragging and text refresh.
        /// </summary>
        private class LabelTagInfo
        {
            public object Data { get; set; }
            public string Name { get; set; }
            public string DisplayText { get; set; }
            public AlignmentPositionNX Align { get; set; }
        }

        private void buttonPng_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Disposes only the designer container; the preview bitmap is released in the FormClosing
        /// handler.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the toolbar, status strip and canvas. The Fill canvas is added first, so it
        /// sits at index 0 and is docked last, taking only the space left between the top toolbar
        /// and the bottom status strip.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelToolbar = new Panel();
            this.chkShowCoord = new CheckBox();
            this.lblZoomScale = new Label();
            this.btnSaveClose = new Button();
            this.btnToggleGrid = new Button();
            this.btnFitWindow = new Button();
            this.btnZoomIn = new Button();
            this.btnZoomOut = new Button();
            this.statusStrip1 = new StatusStrip();
            this.statusLabelInfo = new ToolStripStatusLabel();
            this.statusLabelCoord = new ToolStripStatusLabel();
            this.panelCanvas = new Panel();
            this.buttonPng = new Button();
            this.panelToolbar.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelToolbar
            // 
            this.panelToolbar.Controls.Add(this.buttonPng);
            this.panelToolbar.Controls.Add(this.chkShowCoord);
            this.panelToolbar.Controls.Add(this.lblZoomScale);
            this.panelToolbar.Controls.Add(this.btnSaveClose);
            this.panelToolbar.Controls.Add(this.btnToggleGrid);
            this.panelToolbar.Controls.Add(this.btnFitWindow);
            this.panelToolbar.Controls.Add(this.btnZoomIn);
            this.panelToolbar.Controls.Add(this.btnZoomOut);
            this.panelToolbar.Dock = DockStyle.Top;
            this.panelToolbar.Location = new Point(0, 0);
            this.panelToolbar.Name = "panelToolbar";
            this.panelToolbar.Size = new Size(784, 45);
            this.panelToolbar.TabIndex = 0;
            this.panelToolbar.Paint += new PaintEventHandler(this.panelToolbar_Paint);
            // 
            // chkShowCoord
            // 
            this.chkShowCoord.AutoSize = true;
            this.chkShowCoord.Checked = true;
            this.chkShowCoord.CheckState = CheckState.Checked;
            this.chkShowCoord.Location = new Point(700, 17);
            this.chkShowCoord.Name = "chkShowCoord";
            this.chkShowCoord.Size = new Size(72, 16);
            this.chkShowCoord.TabIndex = 6;
            this.chkShowCoord.Text = "显示坐标";
            this.chkShowCoord.UseVisualStyleBackColor = true;
            this.chkShowCoord.CheckedChanged += new EventHandler(this.chkShowCoord_CheckedChanged);
            // 
            // lblZoomScale
            // 
            this.lblZoomScale.AutoSize = true;
            this.lblZoomScale.Location = new Point(614, 18);
            this.lblZoomScale.Name = "lblZoomScale";
            this.lblZoomScale.Size = new Size(65, 12);
            this.lblZoomScale.TabIndex = 5;
            this.lblZoomScale.Text = "比例: 3.0x";
            this.lblZoomScale.Click += new EventHandler(this.lblZoomScale_Click);
            // 
            // btnSaveClose
            // 
            this.btnSaveClose.Location = new Point(432, 12);
            this.btnSaveClose.Name = "btnSaveClose";
            this.btnSaveClose.Size = new Size(75, 23);
            this.btnSaveClose.TabIndex = 4;
            this.btnSaveClose.Text = "保存并关闭";
            this.btnSaveClose.UseVisualStyleBackColor = true;
            this.btnSaveClose.Click += new EventHandler(this.btnSaveClose_Click);
            // 
            // btnToggleGrid
            // 
            this.btnToggleGrid.Location = new Point(324, 12);
            this.btnToggleGrid.Name = "btnToggleGrid";
            this.btnToggleGrid.Size = new Size(75, 23);
            this.btnToggleGrid.TabIndex = 3;
            this.btnToggleGrid.Text = "网格:开\t";
            this.btnToggleGrid.UseVisualStyleBackColor = true;
            this.btnToggleGrid.Click += new EventHandler(this.btnToggleGrid_Click);
            // 
            // btnFitWindow
            // 
            this.btnFitWindow.Location = new Point(221, 12);
            this.btnFitWindow.Name = "btnFitWindow";
            this.btnFitWindow.Size = new Size(75, 23);
            this.btnFitWindow.TabIndex = 2;
            this.btnFitWindow.Text = "适应窗口";
            this.btnFitWindow.UseVisualStyleBackColor = true;
            this.btnFitWindow.Click += new EventHandler(this.btnFitWindow_Click);
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.Location = new Point(118, 12);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new Size(75, 23);
            this.btnZoomIn.TabIndex = 1;
            this.btnZoomIn.Text = "放大 +";
            this.btnZoomIn.UseVisualStyleBackColor = true;
            this.btnZoomIn.Click += new EventHandler(this.btnZoomIn_Click);
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.Location = new Point(12, 12);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new Size(75, 23);
            this.btnZoomOut.TabIndex = 0;
            this.btnZoomOut.Text = "缩小 -";
            this.btnZoomOut.UseVisualStyleBackColor = true;
            this.btnZoomOut.Click += new EventHandler(this.btnZoomOut_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
                this.statusLabelInfo,
                this.statusLabelCoord});
            this.statusStrip1.Location = new Point(0, 428);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(784, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusLabelInfo
            // 
            this.statusLabelInfo.Name = "statusLabelInfo";
            this.statusLabelInfo.Size = new Size(651, 17);
            this.statusLabelInfo.Spring = true;
            this.statusLabelInfo.Text = "就绪";
            this.statusLabelInfo.Click += new EventHandler(this.statusLabelInfo_Click);
            // 
            // statusLabelCoord
            // 
            this.statusLabelCoord.Name = "statusLabelCoord";
            this.statusLabelCoord.Size = new Size(118, 17);
            this.statusLabelCoord.Text = "X: 0.00, Y: 0.00 mm";
            this.statusLabelCoord.Click += new EventHandler(this.statusLabelCoord_Click);
            // 
            // panelCanvas
            // 
            this.panelCanvas.AutoScroll = true;
            this.panelCanvas.BackColor = Color.White;
            this.panelCanvas.BorderStyle = BorderStyle.FixedSingle;
            this.panelCanvas.Dock = DockStyle.Fill;
            this.panelCanvas.Location = new Point(0, 45);
            this.panelCanvas.Name = "panelCanvas";
            this.panelCanvas.Size = new Size(784, 383);
            this.panelCanvas.TabIndex = 2;
            this.panelCanvas.Paint += new PaintEventHandler(this.panelCanvas_Paint);
            this.panelCanvas.MouseMove += new MouseEventHandler(this.panelCanvas_MouseMove);
            // 
            // buttonPng
            // 
            this.buttonPng.Location = new Point(523, 12);
            this.buttonPng.Name = "buttonPng";
            this.buttonPng.Size = new Size(75, 23);
            this.buttonPng.TabIndex = 7;
            this.buttonPng.Text = "生成背景图";
            this.buttonPng.UseVisualStyleBackColor = true;
            this.buttonPng.Click += new EventHandler(this.buttonPng_Click);
            // 
            // LabelPositionDesignerForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 450);
            this.Controls.Add(this.panelCanvas);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panelToolbar);
            this.DoubleBuffered = true;
            this.Name = "LabelPositionDesignerForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "标签位置设计器";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.LabelPositionDesignerForm_Load);
            this.panelToolbar.ResumeLayout(false);
            this.panelToolbar.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
