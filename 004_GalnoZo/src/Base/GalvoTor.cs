/*
 * Detects the screen DPI once in the constructor and, when it differs from 96, rescales the form
 * and every nested control on load by dividing their sizes, positions, fonts, margins and padding
 * by the DPI/96 ratio. Before the first change, each control's geometry and a copy of its font are
 * saved in a dictionary keyed by control. All later scaling and the reset read those saved values
 * rather than the current ones. OnShown re-reads the DPI and reapplies only if the ratio moved by
 * more than 0.01. The copied fonts belong to the dictionary and are disposed with the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GalnoZo.Base
{
    /// <summary>
    /// UF环境为NX加载的窗体
    /// </summary>
    public class GalvoTor : Form
    {
        #region 属性
        /// <summary>
        /// Reference DPI at which both scale factors are 1.0; for example, a 144 DPI screen gives
        /// 144 / 96 = 1.5.
        /// </summary>
        private const float StandardDpi = 96f;       

        // 缩放因子公开属性
        private float _scaleFactorX = 1.0f;
        private float _scaleFactorY = 1.0f;

        // DPI缩放相关字段
        private float _currentDpiX = StandardDpi;
        /// <summary>
        /// Starts at 96 so the factors stay 1.0 if detection never runs or fails.
        /// </summary>
        private float _currentDpiY = StandardDpi;
        /// <summary>
        /// When false, OnLoad, OnShown and RefreshDpiScaling change no sizes at all.
        /// </summary>
        private bool _autoScaleEnabled = true;

        /// <summary>
        /// Read only in ScaleControl; when false, fonts keep their size while geometry still
        /// shrinks.
        /// </summary>
        private bool _scaleFonts = true;
        private bool _optimizeRadioButtonCheckBox = true;
        /// <summary>
        /// An entry is added only the first time a control is seen, so every scaling pass starts
        /// from the geometry captured before the first pass.
        /// </summary>
        private Dictionary<Control, OriginalControlData> _originalControlData;

        //GetDeviceCaps要用到的常量
        private const int LOGPIXELSX = 88;  // 水平DPI的GetDeviceCaps索引（GDI）
        private const int LOGPIXELSY = 90;  // 垂直DPI的GetDeviceCaps索引（GDI）

        [DllImport("user32.dll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern bool ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// 是否启用自动DPI缩放
        /// </summary>
        public bool AutoScaleEnabled
        {
            get => _autoScaleEnabled;
            set => _autoScaleEnabled = value;
        }

        /// <summary>
        /// 是否缩放字体
        /// </summary>
        public bool ScaleFonts
        {
            get => _scaleFonts;
            set => _scaleFonts = value;
        }

        /// <summary>
        /// 是否优化RadioButton和CheckBox文字被截断问题
        /// </summary>
        public bool OptimizeRadioButtonCheckBox
        {
            get => _optimizeRadioButtonCheckBox;
            set => _optimizeRadioButtonCheckBox = value;
        }

        /// <summary>
        /// 获取当前缩放因子X
        /// </summary>
        public float ScaleFactorX => _scaleFactorX;

        /// <summary>
        /// 获取当前缩放因子Y
        /// </summary>
        public float ScaleFactorY => _scaleFactorY;

        #endregion

        public GalvoTor()
        {
            // Created before InitializeDpiScaling so the dictionary exists for any later scaling,
            // reset or Dispose.
            _originalControlData = new Dictionary<Control, OriginalControlData>();
            
            InitializeDpiScaling();
        }

        #region DPI缩放核心方法

        /// <summary>
        /// 初始化DPI缩放
        /// </summary>
        private void InitializeDpiScaling()
        {
            // The factors are computed once here; OnLoad compares them with 1.0 to decide whether
            // to scale at all.
            DetectCurrentDpi();
            _scaleFactorX = _currentDpiX / StandardDpi;
            _scaleFactorY = _currentDpiY / StandardDpi;
        }

        /// <summary>
        /// 检测当前DPI值
        /// </summary>
        private void DetectCurrentDpi()
        {
            try
            {
                // 优先用GetDC+GetDeviceCaps
                IntPtr screenDC = GetDC(IntPtr.Zero);
                // A null screen DC falls back to the form's own Graphics. Any exception in either
                // path resets both axes to 96, which leaves the factors at 1.0 and turns scaling
                // off.
                if (screenDC != IntPtr.Zero)
                {
                    _currentDpiX = GetDeviceCaps(screenDC, LOGPIXELSX); // 88
                    _currentDpiY = GetDeviceCaps(screenDC, LOGPIXELSY); // 90
                    // Released with the same null window handle it was obtained with.
                    ReleaseDC(IntPtr.Zero, screenDC);
                }
                else
                {
                    // 兜底：Graphics
                    using (var g = this.CreateGraphics())
                    {
                        _currentDpiX = g.DpiX;
                        _currentDpiY = g.DpiY;
                    }
                }
            }
            catch
            {
                _currentDpiX = StandardDpi;
                _currentDpiY = StandardDpi;
            }
        }

        /// <summary>
        /// 根据DPI设置调整窗体和控件大小
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Skips all work at exactly 96 DPI; at 120 DPI the factor is 1.25 and scaling runs.
            if (_autoScaleEnabled && (_scaleFactorX != 1.0f || _scaleFactorY != 1.0f))
            {
                ApplyDpiScaling();
            }
        }

        /// <summary>
        /// 当窗体显示时重新应用DPI缩放
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // 如果是在NX环境中加载，可能需要重新计算DPI
            if (_autoScaleEnabled && (_scaleFactorX != 1.0f || _scaleFactorY != 1.0f))
            {
                // OnLoad has already scaled by this point, so this only reapplies when a fresh DPI
                // read differs from the stored factors.
                RefreshDpiScaling();
            }
        }

        /// <summary>
        /// 应用DPI缩放
        /// </summary>
        private void ApplyDpiScaling()
        {
            try
            {
                // Layout is suspended so containers do not re-lay out after each change. Originals
                // are saved before anything is resized so the dictionary holds values from before
                // scaling.
                this.SuspendLayout();
                
                // 保存原始数据
                SaveOriginalControlData(this);
                
                // 调整窗体大小
                ScaleFormSize();
                
                // 递归调整所有控件
                ScaleControlsRecursively(this);
                
                // ResumeLayout(true) runs one pending layout, and Invalidate(true) repaints the
                // children as well.
                this.ResumeLayout(true);
                this.Invalidate(true);
            }
            catch (Exception)
            {
                // 如果出现异常，恢复布局
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// 保存控件原始数据
        /// </summary>
        private void SaveOriginalControlData(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                // A control already recorded keeps its first snapshot. Children are still walked,
                // so controls added under it later get recorded.
                if (!_originalControlData.ContainsKey(control))
                {
                    // AutoSize is captured only for RadioButton and CheckBox and is false for
                    // every other control.
                    bool isAutoSize = false;
                    if (control is RadioButton radio)
                        isAutoSize = radio.AutoSize;
                    else if (control is CheckBox check)
                        isAutoSize = check.AutoSize;
                    // The font is copied rather than referenced, so the saved size stays fixed
                    // after ScaleControl assigns a new font, and Dispose can free the copy.
                    _originalControlData[control] = new OriginalControlData
                    {
                        Size = control.Size,
                        Location = control.Location,
                        Font = control.Font != null ? new Font(control.Font, control.Font.Style) : null,
                        Margin = control.Margin,
                        Padding = control.Padding,
                        AutoSize = isAutoSize
                    };
                }

                if (control.HasChildren)
                {
                    SaveOriginalControlData(control);
                }
            }
        }

        /// <summary>
        /// 缩放窗体大小
        /// </summary>
        private void ScaleFormSize()
        {
            // The form has no saved entry, so its size is divided from whatever size it has at
            // call time. For example, 600×400 at factor 1.5 becomes 400×266 after truncation.
            Size originalSize = this.Size;
            this.Size = new Size(
                (int)(originalSize.Width / _scaleFactorX),
                (int)(originalSize.Height / _scaleFactorY));
        }

        /// <summary>
        /// 递归缩放所有控件
        /// </summary>
        private void ScaleControlsRecursively(Control parent)
        {
            // Depth-first walk; controls without a saved entry are skipped inside ScaleControl.
            foreach (Control control in parent.Controls)
            {
                // 缩放控件
                ScaleControl(control);

                // 处理子控件
                if (control.HasChildren)
                {
                    ScaleControlsRecursively(control);
                }
            }
        }

        /// <summary>
        /// 缩放单个控件
        /// </summary>
        private void ScaleControl(Control control)
        {
            // Controls created after the save pass have no entry and are left untouched.
            if (!_originalControlData.ContainsKey(control))
                return;

            var original = _originalControlData[control];

            // Values come from the saved originals and are truncated toward zero; for example, a
            // location of (25, 13) at 1.25 becomes (20, 10). If any assignment throws, the
            // remaining ones for this control are skipped and the walk goes on to the next
            // control.
            try
            {
                // 缩放位置
                control.Location = new Point(
                    (int)(original.Location.X / _scaleFactorX),
                    (int)(original.Location.Y / _scaleFactorY));

                // 缩放大小
                control.Size = new Size(
                    (int)(original.Size.Width / _scaleFactorX),
                    (int)(original.Size.Height / _scaleFactorY));

                // 缩放字体
                if (_scaleFonts && original.Font != null)
                {
                    // Only the Y factor sets the font size; for example, 9 pt at 1.25 becomes 7.2
                    // pt. A result outside the open range 0 to 200 leaves the current font in
                    // place.
                    float newFontSize = original.Font.Size / _scaleFactorY;
                    // 限制字体大小范围，确保合理性
                    if (newFontSize > 0 && newFontSize < 200)
                    {
                        control.Font = new Font(
                            original.Font.FontFamily,
                            newFontSize,
                            original.Font.Style);
                    }
                }

                // 缩放边距
                control.Margin = new Padding(
                    (int)(original.Margin.Left / _scaleFactorX),
                    (int)(original.Margin.Top / _scaleFactorY),
                    (int)(original.Margin.Right / _scaleFactorX),
                    (int)(original.Margin.Bottom / _scaleFactorY));

                // 缩放内边距
                control.Padding = new Padding(
                    (int)(original.Padding.Left / _scaleFactorX),
                    (int)(original.Padding.Top / _scaleFactorY),
                    (int)(original.Padding.Right / _scaleFactorX),
                    (int)(original.Padding.Bottom / _scaleFactorY));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 手动刷新DPI缩放
        /// </summary>
        public void RefreshDpiScaling()
        {
            if (!_autoScaleEnabled)
                return;
                
            // 重新检测DPI
            DetectCurrentDpi();
            
            // Recomputed from a fresh DPI read. A change must exceed 0.01 on either axis, so 1.25
            // against 1.255 is ignored.
            float newScaleFactorX = _currentDpiX / StandardDpi;
            float newScaleFactorY = _currentDpiY / StandardDpi;
            
            // 如果缩放因子发生变化，重新应用
            if (Math.Abs(newScaleFactorX - _scaleFactorX) > 0.01f || 
                Math.Abs(newScaleFactorY - _scaleFactorY) > 0.01f)
            {
                // The factors are stored before ApplyDpiScaling because it reads them. Controls
                // rescale from their originals, while the form divides its current size again.
                _scaleFactorX = newScaleFactorX;
                _scaleFactorY = newScaleFactorY;
                
                // 重新应用缩放
                ApplyDpiScaling();
            }
        }

        /// <summary>
        /// 重置到原始大小
        /// </summary>
        public void ResetToOriginalSize()
        {
            try
            {
                // Restores only controls in the dictionary and skips any disposed since the
                // snapshot; the form's own size is not restored.
                this.SuspendLayout();

                // 恢复所有控件
                foreach (var kvp in _originalControlData)
                {
                    Control control = kvp.Key;
                    OriginalControlData original = kvp.Value;

                    if (control != null && !control.IsDisposed)
                    {
                        control.Size = original.Size;
                        control.Location = original.Location;
                        
                        if (original.Font != null)
                        {
                            // The control gets a fresh copy, so the saved font stays owned by the
                            // dictionary and can still be disposed in Dispose.
                            control.Font = new Font(original.Font, original.Font.Style);
                        }
                        
                        control.Margin = original.Margin;
                        control.Padding = original.Padding;
                    }
                }

                this.ResumeLayout(true);
                this.Invalidate(true);
            }
            catch (Exception)
            {
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// 获取当前DPI信息
        /// </summary>
        public string GetDpiInfo()
        {
            // Factors are printed with two decimals; for example, a DPI of 120 shows as 1.25.
            return $"当前DPI: X={_currentDpiX}, Y={_currentDpiY}, 缩放比例: X={_scaleFactorX:F2}, Y={_scaleFactorY:F2}";
        }

        #endregion

        #region 资源管理

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // 清理原始数据中的字体资源
                foreach (var data in _originalControlData.Values)
                {
                    // Disposes only the font copies made in SaveOriginalControlData; fonts
                    // assigned to controls stay with the controls.
                    data.Font?.Dispose();
                }
                _originalControlData?.Clear();
            }

            base.Dispose(disposing);
        }

        #endregion
    }

    /// <summary>
    /// 控件原始数据存储类
    /// </summary>
    internal class OriginalControlData
    {
        /// <summary>
        /// Set once when the control is first recorded and never updated afterwards.
        /// </summary>
        public Size Size { get; set; }
        public Point Location { get; set; }
        public Font Font { get; set; }
        public Padding Margin { get; set; }
        public Padding Padding { get; set; }
        public bool AutoSize { get; set; }
    }
}
