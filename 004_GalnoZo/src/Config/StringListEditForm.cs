/*
 * A modal dialog for editing a list of strings. The caller may set Items before showing it, and
 * OnLoad copies them into a multi-select ListBox. Add, Change, Delete, Up, Down and the Delete key
 * change only the ListBox. Items is rebuilt from the ListBox only when OK is clicked, so after
 * Cancel it still holds the list the caller passed in. Every selection change re-evaluates which
 * buttons are enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GalnoZo.Properties;

namespace GalnoZo.Config
{
    /// <summary>
    /// 字符串列表编辑窗口
    /// </summary>
    public class StringListEditForm : Form
    {
        /// <summary>
        /// 显示列表框
        /// </summary>
        private ListBox listBox;
        /// <summary>
        /// 添加编辑框
        /// </summary>
        private TextBox textBox;
        /// <summary>
        /// 添加键
        /// </summary>
        private Button btnAdd;
        /// <summary>
        /// 编辑键
        /// </summary>
        private Button btnEdit;
        /// <summary>
        /// 删除键
        /// </summary>
        private Button btnDelete;
        /// <summary>
        /// 上移键
        /// </summary>
        private Button btnUp;
        /// <summary>
        /// 下移键
        /// </summary>
        private Button btnDown;
        /// <summary>
        /// 确认按键
        /// </summary>
        private Button btnOK;
        /// <summary>
        /// 取消按键
        /// </summary>
        private Button btnCancel;

        /// <summary>
        /// 列表
        /// </summary>
        public List<string> Items { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        public StringListEditForm()
        {
            // Items starts as an empty list, so OnLoad has something to go through even if the
            // caller never sets it.
            this.Items = new List<string>();
            this.InitControls();
        }
        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControls()
        {

            // The control coordinates below are fixed, and no control is anchored. A fixed dialog
            // border without minimize or maximize boxes keeps the layout from being resized.
            this.ClientSize = new Size(480, 380);
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            Icon = Resources.lanrelor_orange;
            // 列表
            this.listBox = new ListBox();
            this.listBox.SetBounds(10, 10, 330, 280);
            // MultiExtended allows Shift and Ctrl selection, which Delete and Ctrl+A rely on.
            // Change, Up and Down act only when exactly one item is selected.
            this.listBox.SelectionMode = SelectionMode.MultiExtended;
            this.listBox.SelectedIndexChanged += new EventHandler(ListBox_SelectedIndexChanged);
            this.listBox.KeyDown += new KeyEventHandler(ListBox_KeyDown);
            this.Controls.Add(this.listBox);
            // 输入框
            this.textBox = new TextBox();
            this.textBox.SetBounds(10, 300, 330, 24);
            this.Controls.Add(this.textBox);
            // 按钮
            int xButton = 350;
            // Buttons are stacked at x 350, each 36 pixels below the previous one: Add at 10,
            // Change at 46, Delete at 82, Up at 118 and Down at 154.
            int yButton = 10;
            int widthButton = 120;
            int heightButton = 30;
            int yDelta = 36;

            this.btnAdd = CreateButton(ConfigFormRes.Add, xButton, yButton, widthButton, heightButton);
            this.btnAdd.Click += new EventHandler(BtnAdd_Click);
            yButton += yDelta;

            this.btnEdit = CreateButton(ConfigFormRes.Change, xButton, yButton, widthButton, heightButton);
            this.btnEdit.Click += new EventHandler(BtnEdit_Click);
            // Change, Delete, Up and Down start disabled because nothing is selected yet.
            // UpdateButtonState enables them when the selection changes.
            this.btnEdit.Enabled = false;
            yButton += yDelta;

            this.btnDelete = CreateButton(ConfigFormRes.Delete, xButton, yButton, widthButton, heightButton);
            this.btnDelete.Click += new EventHandler(BtnDelete_Click);
            this.btnDelete.Enabled = false;
            yButton += yDelta;

            this.btnUp = CreateButton(ConfigFormRes.Up, xButton, yButton, widthButton, heightButton);
            this.btnUp.Click += new EventHandler(BtnUp_Click);
            this.btnUp.Enabled = false;
            yButton += yDelta;

            this.btnDown = CreateButton(ConfigFormRes.Down, xButton, yButton, widthButton, heightButton);
            this.btnDown.Click += new EventHandler(BtnDown_Click);
            this.btnDown.Enabled = false;

            // 确定取消按钮
            this.btnOK = CreateButton(ConfigFormRes.OK, 260, 340, 100, 30);
            // SaveItems runs before DialogResult is set. Setting DialogResult on a modal form
            // closes it, and only this path updates Items.
            this.btnOK.Click += new EventHandler((s, e) => { this.SaveItems(); this.DialogResult = DialogResult.OK; });

            this.btnCancel = CreateButton(ConfigFormRes.Cancel, 370, 340, 100, 30);
            this.btnCancel.Click += new EventHandler((s, e) => this.DialogResult = DialogResult.Cancel);

            // With these set, Enter triggers OK and so SaveItems, and Esc triggers Cancel.
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
        }

        /// <summary>
        /// 创建按钮的通用方法
        /// </summary>
        /// <param name="text">按钮文本</param>
        /// <param name="x">X坐标</param>
        /// <param name="y">Y坐标</param>
        /// <param name="w">宽度</param>
        /// <param name="h">高度</param>
        /// <returns>创建的按钮</returns>
        private Button CreateButton(string text, int x, int y, int w, int h)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, y, w, h);
            // The button is added to Controls here, so callers only wire Click and the enabled
            // state.
            this.Controls.Add(button);
            return button;
        }

        #region 初始化

        /// <summary>
        /// 自定义加载，把列表填入列表框
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Loading here rather than in the constructor shows a list assigned after construction
            // but before ShowDialog. A null Items leaves the ListBox empty.
            if (this.Items != null)
            {
                foreach (string item in this.Items)
                {
                    this.listBox.Items.Add(item);
                }
            }
        }
        #endregion



        #region 响应事件
        /// <summary>
        /// 监听列表是否改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateButtonState();

            // When exactly one entry is selected, its text is copied into the box so Change can
            // edit it. With several selected, the text box keeps its old content.
            if (this.listBox.SelectedIndices.Count == 1)
                this.textBox.Text = this.listBox.SelectedItem.ToString();
        }
        /// <summary>
        /// 允许多键选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                // Repainting is suspended while each item is selected in turn. The finally block
                // resumes drawing even if SetSelected throws.
                this.listBox.BeginUpdate();
                try
                {
                    for (int i = 0; i < this.listBox.Items.Count; i++)
                    {
                        this.listBox.SetSelected(i, true);
                    }
                }
                finally
                {
                    this.listBox.EndUpdate();
                }
                e.Handled = true;
                // Marking the key handled and suppressed stops Ctrl+A from being processed further
                // by the control.
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Delete)
            {
                // The key reuses the button handler, which does nothing when no item is selected.
                this.BtnDelete_Click(sender, EventArgs.Empty);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// 改变按钮的状态
        /// </summary>
        private void UpdateButtonState()
        {
            // With items A, B and C: selecting B alone enables all four buttons, selecting A alone
            // leaves Up disabled, and selecting A and C enables only Delete.
            bool selected = this.listBox.SelectedIndices.Count == 1;
            this.btnEdit.Enabled = selected;
            this.btnDelete.Enabled = this.listBox.SelectedIndices.Count > 0;
            this.btnUp.Enabled = selected && this.listBox.SelectedIndex > 0;
            this.btnDown.Enabled = selected && this.listBox.SelectedIndex < this.listBox.Items.Count - 1;
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAdd_Click(object sender, EventArgs e)
        {
            string value = this.textBox.Text;
            // Empty text is ignored, but whitespace-only text and duplicates are added as typed.
            if (!string.IsNullOrEmpty(value))
            {
                this.listBox.Items.Add(value);
                this.listBox.ClearSelected();
                // Selecting the new last item raises SelectedIndexChanged, which copies the item
                // into the text box. The box is then cleared for the next entry.
                this.listBox.SelectedIndex = this.listBox.Items.Count - 1;
                this.textBox.Clear();
                this.textBox.Focus();
            }
        }
        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEdit_Click(object sender, EventArgs e)
        {
            if (this.listBox.SelectedIndices.Count == 1)
            {
                string value = this.textBox.Text;
                if (!string.IsNullOrEmpty(value))
                {
                    // The entry is replaced at the same position. Empty text leaves it unchanged.
                    this.listBox.Items[this.listBox.SelectedIndex] = value;
                }
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelete_Click(object sender, EventArgs e)
        {
            if (this.listBox.SelectedIndices.Count > 0)
            {
                int firstSelectedIndex = this.listBox.SelectedIndices[0];
                // Unselected items are collected first and the list is rebuilt once, which avoids
                // the index shifts of removing several selected entries one by one.
                List<object> survivors = new List<object>(this.listBox.Items.Count - this.listBox.SelectedIndices.Count);
                for (int i = 0; i < this.listBox.Items.Count; i++)
                {
                    if (!this.listBox.GetSelected(i))
                    {
                        survivors.Add(this.listBox.Items[i]);
                    }
                }

                this.listBox.BeginUpdate();
                try
                {
                    this.listBox.Items.Clear();
                    this.listBox.Items.AddRange(survivors.ToArray());
                    // For example, with items A to E and B and E selected, A, C and D remain, and
                    // firstSelectedIndex 1 reselects C. Math.Min clamps the index when trailing
                    // items were removed. An emptied list gets no selection.
                    if (this.listBox.Items.Count > 0)
                    {
                        // 尽量保持原位置选中
                        this.listBox.SelectedIndex = Math.Min(firstSelectedIndex, this.listBox.Items.Count - 1);
                    }
                }
                finally
                {
                    this.listBox.EndUpdate();
                }
            }
        }
        /// <summary>
        /// 向上
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnUp_Click(object sender, EventArgs e)
        {
            int selectedIndex = this.listBox.SelectedIndex;
            if (selectedIndex > 0)
            {
                object item = this.listBox.Items[selectedIndex];
                // Removing the item and inserting it one slot earlier moves it. Reselecting it at
                // the new index keeps Up usable for repeated clicks, for example from index 3 to
                // 2.
                this.listBox.Items.RemoveAt(selectedIndex);
                this.listBox.Items.Insert(selectedIndex - 1, item);
                this.listBox.SelectedIndex = selectedIndex - 1;
            }
        }
        /// <summary>
        /// 向下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDown_Click(object sender, EventArgs e)
        {
            int selectedIndex = this.listBox.SelectedIndex;
            // The upper bound keeps the last item from moving past the end. The lower bound rules
            // out the -1 of no selection.
            if (selectedIndex >= 0 && selectedIndex < this.listBox.Items.Count - 1)
            {
                object item = this.listBox.Items[selectedIndex];
                this.listBox.Items.RemoveAt(selectedIndex);
                this.listBox.Items.Insert(selectedIndex + 1, item);
                this.listBox.SelectedIndex = selectedIndex + 1;
            }
        }
        /// <summary>
        /// 提取表格中的值
        /// </summary>
        private void SaveItems()
        {
            // A new list is created rather than clearing the old one, so a list the caller passed
            // in is left unchanged. Each entry goes through ToString because the ListBox stores
            // objects.
            this.Items = new List<string>();
            foreach (object item in this.listBox.Items)
            {
                this.Items.Add(item.ToString());
            }
        }
        #endregion

    }
}
