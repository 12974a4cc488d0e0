/*
 * Opens the batch check point result form as a top-level window parented to the NX main window,
 * unless the shared static flag IsShowBMResultForm is true, in which case Main does nothing, so
 * callers can set the flag to suppress the window.
 */
using DormeTia;
using NXOpenUI;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 电极批量检查点检查结果
    /// </summary>
    public class BatchMeasurementResult
    {
        /// <summary>
        /// 优化界面刷新(因每次生成测量点都会导入UI刷新，更新几条数据就刷新几次，使运行速度慢)
        /// true 时不会实时刷新
        /// </summary>
        public static bool IsShowBMResultForm = false;

        /// <summary>
        /// 电极批量检查点测量显示界面(不作后台处理，只保留生成的测量点)
        /// </summary>
        public static void Main()
        {
            if (IsShowBMResultForm) return;
            BatchCheckPointResultForm  batchCheckPointResultForm = new BatchCheckPointResultForm();
            batchCheckPointResultForm.TopLevel = true;
            // The form is reparented before Show so that it opens already attached to the NX main
            // window.
            FormUtilities.ReparentForm(batchCheckPointResultForm);
            batchCheckPointResultForm.Show();
        }
    }
}
