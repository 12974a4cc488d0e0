/*
 * Block Styler dialog for editing fourteen path strings, with a setup label and a set-file button.
 * The layout comes from a dlx resource and the label text from CustomPathRes. initialize_cb
 * resolves each block by name, and then dialogShown_cb copies the strings in Data into the blocks'
 * "Value" properties. update_cb copies a changed button's Value back into the matching Data
 * property, so Data always holds the latest edits. Errors in initialize_cb and update_cb are shown
 * in an NX error box rather than thrown.
 */
using PelvaLio;
using ValvaNia.ET.MtOpenCustomPath;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using System;
using Session = NXOpen.Session;

namespace ValvaNia.ET.CustomPath
{
    public class CustomPathDialog : ValvaNia.Base.DialogBase
    {
        /// <summary>
        /// Must be assigned before the dialog is shown, because UpdateBuilder reads it and
        /// update_cb writes into it. The caller keeps the same object, so edits are visible to it
        /// after the dialog closes.
        /// </summary>
        public CustomPathData Data { get; set; }
        #region ----組件變量定義----
        /// <summary>
        /// Each _buttonPathN is paired one-to-one with Data.PathN, both in UpdateBuilder and in
        /// update_cb.
        /// </summary>
        private Button _buttonPath1;
        private Button _buttonPath2;
        private Button _buttonPath3;
        private Button _buttonPath4;
        private Button _buttonPath5;
        private Button _buttonPath6;
        private Button _buttonPath7;
        private Button _buttonPath8;
        private Button _buttonPath9;
        private Button _buttonPath10;
        private Button _buttonPath11;
        private Button _buttonPath12;
        private Button _buttonPath13;
        private Button _buttonPath14;
        /// <summary>
        /// Shows Data.SetUp; update_cb never copies anything back from it.
        /// </summary>
        private Label _labelSetUp;
        private Button _buttonSetFile;
        #endregion

        #region ----Dialog資源管理----
        /// <summary>
        /// Supplies the dlx layout bytes from PelvaLio's resources to the base class.
        /// </summary>
        protected override byte[] DlxResource
        {
            get { return PelvaLio.Properties.Resources.CustomPathDialog; }
        }
        /// <summary>
        /// CustomPathRes creates its ResourceManager on first access and reuses it afterwards.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get { return CustomPathRes.ResourceManager; }
        }
        #endregion

        #region ----Dialog生成时间点方法----

        /// <summary>
        /// Apply adds no work of its own, because each edit has already been copied into Data by
        /// update_cb.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }
        /// <summary>
        /// 更新界面上的引用
        /// </summary>
        private void UpdateBuilder()
        {
            // Data must be set by now, or this line throws NullReferenceException. dialogShown_cb
            // has no try/catch, so that exception is not caught here.
            _buttonPath1.GetProperties().SetString("Value", Data.Path1);
            _buttonPath2.GetProperties().SetString("Value", Data.Path2);
            _buttonPath3.GetProperties().SetString("Value", Data.Path3);
            _buttonPath4.GetProperties().SetString("Value", Data.Path4);
            _buttonPath5.GetProperties().SetString("Value", Data.Path5);
            _buttonPath6.GetProperties().SetString("Value", Data.Path6);
            _buttonPath7.GetProperties().SetString("Value", Data.Path7);
            _buttonPath8.GetProperties().SetString("Value", Data.Path8);
            _buttonPath9.GetProperties().SetString("Value", Data.Path9);
            _buttonPath10.GetProperties().SetString("Value", Data.Path10);
            _buttonPath11.GetProperties().SetString("Value", Data.Path11);
            _buttonPath12.GetProperties().SetString("Value", Data.Path12);
            _buttonPath13.GetProperties().SetString("Value", Data.Path13);
            _buttonPath14.GetProperties().SetString("Value", Data.Path14);
            // SetUp goes to the label in the same way, but it is one-way only.
            _labelSetUp.GetProperties().SetString("Value", Data.SetUp);
     
        }

        /// <summary>
        /// Dialog顯示前執行
        /// </summary>
        public override void dialogShown_cb()
        {
            // Runs after initialize_cb has resolved the blocks, so the fields are populated when
            // UpdateBuilder uses them.
            UpdateBuilder();
                }
        /// <summary>
        /// Dialog給組件初始賦值
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                // Each string must match a block ID in the dlx layout. If a block is not a Button,
                // the cast throws InvalidCastException.
                _buttonPath1 = (Button)theDialog.TopBlock.FindBlock("buttonPath1");
                _buttonPath2 = (Button)theDialog.TopBlock.FindBlock("buttonPath2");
                _buttonPath3 = (Button)theDialog.TopBlock.FindBlock("buttonPath3");
                _buttonPath4 = (Button)theDialog.TopBlock.FindBlock("buttonPath4");
                _buttonPath5 = (Button)theDialog.TopBlock.FindBlock("buttonPath5");
                _buttonPath6 = (Button)theDialog.TopBlock.FindBlock("buttonPath6");
                _buttonPath7 = (Button)theDialog.TopBlock.FindBlock("buttonPath7");
                _buttonPath8 = (Button)theDialog.TopBlock.FindBlock("buttonPath8");
                _buttonPath9 = (Button)theDialog.TopBlock.FindBlock("buttonPath9");
                _buttonPath10 = (Button)theDialog.TopBlock.FindBlock("buttonPath10");
                _buttonPath11 = (Button)theDialog.TopBlock.FindBlock("buttonPath11");
                _buttonPath12 = (Button)theDialog.TopBlock.FindBlock("buttonPath12");
                _buttonPath13 = (Button)theDialog.TopBlock.FindBlock("buttonPath13");
                _buttonPath14 = (Button)theDialog.TopBlock.FindBlock("buttonPath14");
                _labelSetUp = (Label)theDialog.TopBlock.FindBlock("labelSetUp");
                _buttonSetFile = (Button)theDialog.TopBlock.FindBlock("buttonSetFile");

            }
            catch (Exception ex)
            {
                // The exception is reported and swallowed, so any lookups after the failing one
                // never run and their fields stay null.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 组件变化执行函数
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // The changed block is matched by reference, and only the matching branch runs.
                // For example, editing buttonPath3 copies its Value into Data.Path3 and leaves the
                // other paths untouched.
                if (block == _buttonPath1)

                {
                    Data.Path1 = _buttonPath1.GetProperties().GetString("Value");
                }
                else if (block == _buttonPath2)
                {
                    Data.Path2 = _buttonPath2.GetProperties().GetString("Value");

                }
                else if (block == _buttonPath3)
                {
                    Data.Path3 = _buttonPath3.GetProperties().GetString("Value");

                }
                else if (block == _buttonPath4)
                {
                    Data.Path4 = _buttonPath4.GetProperties().GetString("Value");

                }
                else if (block == _buttonPath5)
                {
                    Data.Path5 = _buttonPath5.GetProperties().GetString("Value");

                }
                else if (block == _buttonPath6)
                {
                    Data.Path6 = _buttonPath6.GetProperties().GetString("Value");

                }
                else if (block == _buttonPath7)
                {
                    Data.Path7 = _buttonPath7.GetProperties().GetString("Value");

                }
                else if (block == _buttonPath8)
                {
                    Data.Path8 = _buttonPath8.GetProperties().GetString("Value");

                }
                else if (block == _buttonPath9)
                {
                    Data.Path9 = _buttonPath9.GetProperties().GetString("Value");

                }
                else if (block == _buttonPath10)
                {
                    Data.Path10 = _buttonPath10.GetProperties().GetString("Value");

                }
                else if (block == _buttonPath11)
                {
                    Data.Path11 = _buttonPath11.GetProperties().GetString("Value");

                }
                else if (block == _buttonPath12)
                {
                    Data.Path12= _buttonPath12.GetProperties().GetString("Value");

                }
                else if (block == _buttonPath13)
                {
                    Data.Path13 = _buttonPath13.GetProperties().GetString("Value");

                }
                else if (block == _buttonPath14)
                {
                    Data.Path14 = _buttonPath14.GetProperties().GetString("Value");

                }
                else if (block == _labelSetUp) //label
                {

                }
                else if (block == _buttonSetFile)
                {

                }
               
            }
            catch (Exception ex)
            {
                // If reading a value fails, the message is shown and that Data path keeps its
                // previous string.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 whichever branch ran, even after an error.
            return 0;
        }
        #endregion
    }
}
