/*
 * Edits an ElectrodeInfoListFilter through a BindingSource. Init binds the keyword box, the two
 * date pickers and a date-type combo to the filter. It fills the combo from
 * ElectrodeListDateTypeEnum and then presets the dates. Each radio button recomputes the start and
 * end dates when its check state changes. OK commits the edits, picks the filter type, hides the
 * control and raises GetData. ElectrodeListFilterDTO must be set before Init, because both the
 * binding source and SetDateDiff read it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using DormeTia;
using GalnoZo;
using DormeTia.Server;

namespace ValvaNia.ElectrodeInfo
{
    public partial class UcElectrodeInfoFilter : UserControl
    {
        /// <summary>
        /// Invoked directly by OK with the filter object as sender, so a handler must be attached
        /// before OK is clicked.
        /// </summary>
        public event EventHandler GetData;

        /// <summary>
        /// Null until Init runs, and a new one is made on each Init call.
        /// </summary>
        private BindingSource bindingSource;

        private ElectrodeInfoListFilter electrodeListFilterDTO;

        public ElectrodeInfoListFilter ElectrodeListFilterDTO
        {
            get { return electrodeListFilterDTO; }
            set { electrodeListFilterDTO = value; }
        }

        public UcElectrodeInfoFilter()
        {
            InitializeComponent();
        }

        public void Init()
        {
            bindingSource = new BindingSource();
            bindingSource.DataSource = ElectrodeListFilterDTO;
            // Clearing first lets Init run again, because adding a second binding to the same
            // control property throws.
            tbKeyword.DataBindings.Clear();
            dateTimeStart.DataBindings.Clear();
            dateTimeEnd.DataBindings.Clear();
            tbKeyword.DataBindings.Add(new Binding("Text", bindingSource, "Keyword", true));
            dateTimeStart.DataBindings.Add(new Binding("Value", bindingSource, "StartDate", true));
            dateTimeEnd.DataBindings.Add(new Binding("Value", bindingSource, "EndDate", true));

            List<EnumItem> list = new List<EnumItem>();
            Type type = typeof(ElectrodeListDateTypeEnum);
            foreach (object enumValue in Enum.GetValues(type))
            {
                // The display name comes from the enum field's metadata. When it is empty, the
                // member name is shown instead.
                MemberInfo memberInfo = type.GetField(enumValue.ToString());
                string strName = PubClass.GetItemDispName(memberInfo);
                if (string.IsNullOrEmpty(strName))
                {
                    strName = enumValue.ToString();
                }
                list.Add(new EnumItem(strName, enumValue));
            }
            // The combo binds SelectedValue to DateType, so the stored value is the enum value
            // itself and not its text.
            cmbState.DataSource = list;
            cmbState.DisplayMember = "Text";
            cmbState.ValueMember = "Value";
            cmbState.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbState.DataBindings.Clear();
            cmbState.DataBindings.Add(new Binding("SelectedValue", bindingSource, "DateType", true));
            // Runs last because it needs bindingSource. It overwrites any bound dates with the
            // range of the checked radio button, which is This month by default.
            SetDateDiff();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // Validate pushes pending control edits, and EndEdit commits them to the filter before
            // Keyword is read.
            this.Validate();
            this.bindingSource.EndEdit();
            // A null or empty keyword selects BySearch, and any other text selects ByKeyword.
            if (string.IsNullOrEmpty(ElectrodeListFilterDTO.Keyword))
            {
                ElectrodeListFilterDTO.FilterType = FilterTypeEnum.BySearch;
            }
            else
            {
                ElectrodeListFilterDTO.FilterType = FilterTypeEnum.ByKeyword;
            }
            this.Hide();
            GetData(ElectrodeListFilterDTO, e);
        }

        /// <summary>
        /// Wired to CheckedChanged of all six radio buttons. A switch fires for both the old and
        /// the new button, so the range is computed twice and the last result stands.
        /// </summary>
        private void btn_day_click(object sender, EventArgs e)
        {
            SetDateDiff();
        }

        /// <summary>
        /// Starts from today, 00:00:00 to 23:59:59. That range stays if no radio button is checked.
        /// </summary>
        private void SetDateDiff()
        {
            DateTime startDate, endDate;
            // Sunday gives 0 and Saturday gives 6. On a Wednesday weeknow is 3, so "this week"
            // starts three days before today at midnight.
            int weeknow = Convert.ToInt32(DateTime.Now.DayOfWeek);
            startDate = DateTime.Now.Date;
            endDate = DateTime.Now.Date;
            endDate = endDate.AddDays(1).AddSeconds(-1);
            if (rbToday.Checked)
            {
                startDate = DateTime.Now.Date;
                endDate = DateTime.Now.Date;
                endDate = endDate.AddDays(1).AddSeconds(-1);
            }
            else if (rbYesterday.Checked)
            {
                endDate = DateTime.Now.Date;
                // Yesterday runs from midnight one day back to one second before today's midnight.
                startDate = endDate.AddDays(-1);
                endDate = DateTime.Now.Date;
                endDate = endDate.AddSeconds(-1);
            }
            else if (rbThisWeek.Checked)
            {
                endDate = DateTime.Now.Date;
                // This week runs from the past Sunday at midnight to the end of today.
                startDate = endDate.AddDays(-weeknow);
                endDate = DateTime.Now.Date;
                endDate = endDate.AddDays(1).AddSeconds(-1);
            }
            else if (rbLastWeek.Checked)
            {
                // On a Wednesday (weeknow 3), last week starts at midnight 10 days back and
                // ends one second before midnight 3 days back.
                endDate = DateTime.Now.Date;
                endDate = endDate.AddDays(-weeknow - 7);
                startDate = endDate;
                endDate = DateTime.Now.Date;
                endDate = endDate.AddDays(-weeknow).AddSeconds(-1);
            }
            else if (rbThisMonth.Checked)
            {
                // In a non-leap February this gives Feb 1 00:00:00 to Feb 28 23:59:59.
                startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                endDate = startDate.AddMonths(1).AddSeconds(-1);
            }
            else if (rbLastMonth.Checked)
            {
                // Only the year and month of this value are used. In January it gives December of
                // the year before, which handles the year change.
                DateTime lastMonth = DateTime.Now.AddMonths(-1);
                startDate = new DateTime(lastMonth.Year, lastMonth.Month, 1);
                endDate = startDate.AddMonths(1).AddSeconds(-1);
            }
            ElectrodeListFilterDTO.StartDate = startDate;
            ElectrodeListFilterDTO.EndDate = endDate;
            // Pushes the new dates to the pickers without relying on change notification from the
            // filter class. EndEdit then commits them.
            bindingSource.ResetBindings(true);
            bindingSource.EndEdit();
        }
    }
}
