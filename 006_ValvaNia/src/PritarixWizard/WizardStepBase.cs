using System.Windows.Forms;
using GalnoZo.Config;

namespace ValvaNia.PritarixWizard
{
    /// <summary>
    /// 向导步骤抽象基类
    /// 所有向导步骤均继承此基类
    /// </summary>
    public abstract class WizardStepBase : UserControl
    {
        #region ==================== 抽象属性 ====================

        /// <summary>
        /// 步骤标题，显示在向导界面
        /// </summary>
        public abstract string StepTitle { get; }

        /// <summary>
        /// 步骤描述，显示在向导界面标题下方
        /// </summary>
        public abstract string StepDescription { get; }

        #endregion

        #region ==================== 抽象方法 ====================

        /// <summary>
        /// 从配置对象加载数据到界面控件
        /// </summary>
        /// <param name="config">系统配置对象</param>
        public abstract void LoadData(SystemConfig config);

        /// <summary>
        /// 将界面控件的数据保存到配置对象
        /// </summary>
        /// <param name="config">系统配置对象</param>
        /// <returns>保存成功返回 true</returns>
        public abstract bool SaveData(SystemConfig config);

        /// <summary>
        /// 验证当前步骤数据是否合法
        /// </summary>
        /// <returns>验证通过返回 true</returns>
        public abstract bool ValidateStep();

        #endregion
    }
}
