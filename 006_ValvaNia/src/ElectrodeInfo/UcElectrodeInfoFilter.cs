/*
 * A WinForms user control that edits an electrode list filter object. Through one BindingSource it
 * binds a keyword box, the start and end date pickers and a date-type combo to that object. The
 * preset radio buttons rewrite the date range. OK commits the edits, sets the filter type and
 * raises GetData. ElectrodeListFilterDTO must be assigned and Init called before OK or any radio
 * change, because both use the BindingSource that Init creates.
 */
using GalnoZo;
using DormeTia;
using DormeTia.Server;
using GalnoZo.Config;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NXOpen;

namespace ValvaNia.ElectrodeInfo
{
    public partial class UcElectrodeInfoFilter : UserControl
    {
        public UcElectrodeInfoFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The filter object is shared with the caller. Bindings and SetDate write into it
        /// directly, and GetData passes the same instance back.
        /// </summary>
        public ElectrodeInfoListFilter ElectrodeListFilterDTO { get; set; }

        /// <summary>
        /// Raised by OK with the filter object as sender.
        /// </summary>
        public event EventHandler GetData;

        BindingSource BindingSource1 { get; set; }

        private void UcOrderFilt_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            BindingSource1 = new BindingSource();
            // Each Init creates a new BindingSource over the current filter object. The old
            // bindings are cleared first, because adding a second binding to the same control
            // property makes WinForms throw.
            BindingSource1.DataSource = this.ElectrodeListFilterDTO;

            this.tbKeyword.DataBindings.Clear();
            this.dateTimeStart.DataBindings.Clear();
            this.dateTimeEnd.DataBindings.Clear();

            //数据绑定
            this.tbKeyword.DataBindings.Add(new Binding("Text", BindingSource1, "Keyword", true));
            this.dateTimeStart.DataBindings.Add(new Binding("Value", BindingSource1, "StartDate", true));
            this.dateTimeEnd.DataBindings.Add(new Binding("Value", BindingSource1, "EndDate", true));

            #region  新建时间类型
            List<EnumItem> dateTypes = new List<EnumItem>();
            Type type = typeof(ElectrodeListDateTypeEnum);
            foreach (var value in Enum.GetValues(type))
            {
                // Each enum member becomes a combo item. Its text comes from
                // PubClass.GetItemDispName, and the member name is used when that text is empty.
                string itemDisp = PubClass.GetItemDispName(type.GetField(value.ToString()));
                if (string.IsNullOrEmpty(itemDisp))
                {
                    itemDisp = value.ToString();
                }
                dateTypes.Add(new EnumItem(itemDisp, value));
            }
            this.cmbState.DataSource = dateTypes;
            this.cmbState.DisplayMember = "Text";
            this.cmbState.ValueMember = "Value";
            this.cmbState.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbState.DataBindings.Clear();
            // Selecting an item writes its enum value into DateType on the filter object.
            this.cmbState.DataBindings.Add(new Binding("SelectedValue", BindingSource1, "DateType", true));
            #endregion

            //设置时间
            SetDate();
        }

        /// <summary>
        /// 查询取消事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btCancel_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// 查询事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btOK_Click(object sender, EventArgs e)
        {
            // Validate and EndEdit push any pending text or date edits into the filter object
            // before its Keyword is read below.
            this.Validate();
            BindingSource1.EndEdit();

            //筛选类型
            if (string.IsNullOrEmpty(this.ElectrodeListFilterDTO.Keyword))
            {
                // An empty keyword selects the Search filter type, and any other keyword selects
                // the Keyword filter type.
                ElectrodeListFilterDTO.FilterType = FilterTypeEnum.Search;
            }
            else
            {
                ElectrodeListFilterDTO.FilterType = FilterTypeEnum.Keyword;
            }

            this.Hide();
            // The control hides before the event is raised, and the handler receives the filter
            // object as sender.
            GetData(this.ElectrodeListFilterDTO, e);
        }

        /// <summary>
        /// 时间选择改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbs_CheckedChanged(object sender, EventArgs e)
        {
            // Every preset radio button shares this handler. Switching presets fires it for the
            // button being unchecked and for the one being checked, and both calls give the same
            // range.
            SetDate();
        }

        /// <summary>
        /// 设置时间
        /// </summary>
        private void SetDate()
        {
            // Sunday is 0, so wIdx runs 0 to 6. On a Wednesday wIdx is 3, and this week starts at
            // midnight three days earlier.
            int wIdx = (int)DateTime.Now.DayOfWeek;

            // Today's range is the default and stays in place when no radio button is checked. The
            // end is midnight tomorrow minus one second, which is 23:59:59 today.
            DateTime? startDate = DateTime.Now.Date;
            DateTime? endDate = new DateTime(DateTime.Now.Date.AddDays(1).Ticks).AddSeconds(-1);

            if (this.rbToday.Checked)
            {
                startDate = DateTime.Now.Date;
                endDate = new DateTime(DateTime.Now.Date.AddDays(1).Ticks).AddSeconds(-1);
            }
            else if (this.rbYesterday.Checked)
            {
                startDate = DateTime.Now.Date.AddDays(-1);
                // Yesterday ends one second before today's midnight.
                endDate = new DateTime(DateTime.Now.Date.Ticks).AddSeconds(-1);
            }

            else if (this.rbThisWeek.Checked)
            {
                startDate = DateTime.Now.Date.AddDays(-wIdx);//一周开始 
                endDate = new DateTime(DateTime.Now.Date.AddDays(1).Ticks).AddSeconds(-1);
            }
            else if (this.rbLastWeek.Checked)
            {
                // On a Wednesday this gives midnight ten days back to one second before midnight
                // three days back, the start of this week.
                startDate = new DateTime(DateTime.Now.Date.AddDays(-wIdx - 7).Ticks);//最近一周开始 
                endDate = DateTime.Now.Date.AddDays(-wIdx).AddSeconds(-1);//最近一周结束
            }

            else if (this.rbThisMonth.Checked)
            {
                //将日期设置为月初
                startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                // Adding one month and subtracting one second gives the last second of the month.
                // If the current month is March, this runs from 1 March 00:00:00 to 31 March
                // 23:59:59.
                endDate = startDate.Value.AddMonths(1).AddSeconds(-1);
            }

            else if (this.rbLastMonth.Checked)
            {
                //将日期设置为上月月初
                DateTime lastMonth = (DateTime.Now).AddMonths(-1);
                // In January, AddMonths(-1) moves into December of the previous year, so the year
                // rolls back along with the month.
                startDate = new DateTime(lastMonth.Year, lastMonth.Month, 1);
                endDate = startDate.Value.AddMonths(1).AddSeconds(-1);
            }
            this.ElectrodeListFilterDTO.StartDate = startDate;
            this.ElectrodeListFilterDTO.EndDate = endDate;

            // The dates are set on the object rather than through the pickers, so ResetBindings is
            // needed to refresh the controls.
            BindingSource1.ResetBindings(true);
            BindingSource1.EndEdit();
        }
    }
}
