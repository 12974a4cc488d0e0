/*
 * Runs the top rib command. After checking that a work part exists, it repeatedly asks the user to
 * pick a body, reads that body's RibStrengthenSideData and opens RibStrengthenTopDialog in edit
 * mode with it. When the user confirms, the dialog's data goes to CreateRibStrengthenTop. The loop
 * ends only when no work part exists or the selection returns Tag.Null, and a body whose data
 * cannot be read just restarts selection. RibStrengthenTopData is a separate property holder that
 * opens a UFSession in its constructor.
 */
using ValvaNia.Base;
using ValvaNia.ET.RibStrengthenSide;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;

namespace ValvaNia.ET.RibStrengthenTop
{
    /// <summary>
    /// RibStrengthenTop主程序
    /// </summary>
    public class RibStrengthenTop
    {
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }
            // Each pass handles one body, so the user can process several bodies in a row without
            // rerunning the command.
            while (true)
            {
                //选取加强筋的实体
                Tag selectBodyTag = SelectObjtctTools.SelectObject(ToolsRes.Please_select_the_entity, ToolsRes.Please_select_the_entity, SelectObjtctTools.SelectTypeEnum.Body, true);
                // A cancelled selection returns Tag.Null and ends the whole command, not just this
                // pass.
                if (selectBodyTag == Tag.Null)
                {
                    return;
                }
                //获取选取加强筋实体的还境参数
                RibStrengthenSideData data = RibStrengthenSideData.GetData(selectBodyTag);
                //如果没有获取到环境参数则需要重新选择
                if (data == null)
                {
                    continue;
                }
                RibStrengthenTopDialog m_dialog = new RibStrengthenTopDialog();
                // This replaces the default Data the dialog's constructor created, so the dialog
                // opens on the selected body's values.
                m_dialog.Data = data;
                if (m_dialog.Show(BlockDialog.DialogMode.Edit) == Selection.Response.Ok)
                {
                    CreateRibStrengthenTop(m_dialog.Data);
                }
            }
        }

        /// <summary>
        /// 创建顶部加强筋
        /// </summary>
        /// <param name="data"></param>
        private static void CreateRibStrengthenTop(RibStrengthenSideData data)
        {

        }
    }

    /// <summary>
    /// 加强筋和筋的数据
    /// </summary>
    public class RibStrengthenTopData
    {
        private UFSession _disp;
        public Tag SelectBodyTag { get; set; }
        /// <summary>
        /// 创建类型
        /// </summary>
        public CreateTypeEnum CreateType { get; set; }

        public double Body_L { get; set; }
        public double Body_W { get; set; }
        public double Body_H { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public bool toggleRadius { get; set; }
        public double RoundRadius { get; set; }
        public double Bias_Z { get; set; }
        public RibStrengthenTopData()
        {
            _disp = UFSession.GetUFSession();
        }

        /// <summary>
        /// 获取当前实体的数据
        /// </summary>
        public void GetBodyData()
        {

        }

        /// <summary>
        /// 创建类型
        /// </summary>
        public enum CreateTypeEnum
        {
            /// <summary>
            /// 矩形
            /// </summary>
            Rectangle = 0,
            /// <summary>
            /// 圆形
            /// </summary>
            Circular = 1
        }
    }
}
