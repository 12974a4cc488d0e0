/*
 * Applies one NX transformation matrix to a fixed set of object tags, either moving them or
 * copying them depending on TranType. Each public method builds a 12-element matrix with the UF
 * Trns routines: a translation, a mapping between two coordinate systems, or a rotation. It then
 * passes that matrix to the same TransformObjects call together with OriginalTags, TranType and
 * DesLayer. Every call replaces CopiesTags with a new array sized to OriginalTags, so the results
 * of a previous call are lost. Exceptions are shown in an NX error message box instead of being
 * rethrown.
 */
using NXOpen;
using NXOpen.UF;
namespace ValvaNia.Utils
{
    /// <summary>
    /// 对传入的对象进行不同类型的变换
    /// </summary>
    public class TransformObject
    {
        /// <summary>
        /// OriginalTags is not checked here; a null array only surfaces later as an exception that
        /// the transform methods catch and report.
        /// </summary>
        public TransformObject(Tag[] OriginalTags, TransTypeEnum TranType, int DesLayer = 0)
        {
            this.OriginalTags = OriginalTags;
            this.TranType = TranType;
            this.DesLayer = DesLayer;
        }

        /// <summary>
        /// The numeric values are passed straight to TransformObjects as its move-or-copy argument,
        /// so they must stay 1 and 2.
        /// </summary>
        public enum TransTypeEnum
        {
            move = 1,
            copy = 2
        }

        public Tag[] OriginalTags { get; set; }
        /// <summary>
        /// Starts empty, so CsysMove2 returns an empty array if it fails before it allocates a new
        /// one.
        /// </summary>
        public Tag[] CopiesTags { get; set; } = new Tag[0];
        public TransTypeEnum TranType { get; set; } = TransTypeEnum.copy;
        UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// Set only through the constructor and passed by reference to every TransformObjects call.
        /// </summary>
        int DesLayer = 0;

        /// <summary>
        /// 矩阵的移动
        /// </summary>
        /// <param name="translation">被移动对象要移动的向量</param>
        /// <returns>成功返回真，如果失败返回假</returns>
        public bool MoveCopy(double[] translation)
        {
            try
            {
                //创建移动或者复制矩阵
                double[] translateMatrix = new double[12];
                ufs.Trns.CreateTranslationMatrix(translation, translateMatrix);
                //第一个参数是对象的标记，第二个参数是对象的数目
                CopiesTags = new Tag[OriginalTags.Length];
                int numCopies = OriginalTags.Length;
                int tranType = (int)TranType;
                int tranRefCsys = 2;
                Tag feature = new Tag();
                ufs.Trns.TransformObjects(translateMatrix, OriginalTags, ref numCopies, ref tranType, ref DesLayer, ref tranRefCsys, CopiesTags, out feature, out int errorStatus);
                // Only the status of TransformObjects decides the result. An exception, for
                // example from a null OriginalTags, yields false after the message box.
                if (errorStatus == 0)
                    return true;
                else
                    return false;
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 坐标系矩阵的移动
        /// </summary>
        /// <param name="ref_csys">参考坐标系</param>
        /// <param name="dest_csys">目标坐标系</param>
        /// <returns>成功返回真，如果失败返回假</returns>
        public bool CsysMove(double[] ref_csys, double[] dest_csys)
        {
            try
            {
                //创建移动或者复制矩阵
                double[] csysMatrix = new double[12];
                ufs.Trns.CreateCsysMappingMatrix(ref_csys, dest_csys, csysMatrix, out int errorStatus);
                //第一个参数是对象的标记，第二个参数是对象的数目
                CopiesTags = new Tag[OriginalTags.Length - 1 + 1];
                int numCopies = OriginalTags.Length;
                int tranType = (int)TranType;
                int tranRefCsys = 2;
                Tag feature = new Tag();
                // errorStatus from CreateCsysMappingMatrix is overwritten here, so a failed
                // mapping is only reported if the transform itself also fails.
                ufs.Trns.TransformObjects(csysMatrix, OriginalTags, ref numCopies, ref tranType, ref DesLayer, ref tranRefCsys, CopiesTags, out feature, out errorStatus);
                if (errorStatus == 0)
                    return true;
                else
                    return false;
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 坐标系矩阵的移动
        /// </summary>
        /// <param name="ref_csys">参考坐标系</param>
        /// <param name="dest_csys">目标坐标系</param>
        /// <returns>变换后的对象标记</returns>
        public Tag[] CsysMove2(double[] ref_csys, double[] dest_csys)
        {
            try
            {
                //创建移动或者复制矩阵
                double[] csysMatrix = new double[12];
                ufs.Trns.CreateCsysMappingMatrix(ref_csys, dest_csys, csysMatrix, out int errorStatus);
                //第一个参数是对象的标记，第二个参数是对象的数目
                CopiesTags = new Tag[OriginalTags.Length - 1 + 1];
                int numCopies = OriginalTags.Length;
                int tranType = (int)TranType;
                int tranRefCsys = 2;
                Tag feature = new Tag();
                ufs.Trns.TransformObjects(csysMatrix, OriginalTags, ref numCopies, ref tranType, ref DesLayer, ref tranRefCsys, CopiesTags, out feature, out errorStatus);
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            // Returned whether or not the transform succeeded, so the caller gets no status. If an
            // exception is thrown before CopiesTags is reassigned, the previous array (initially
            // empty) is returned.
            return CopiesTags;

        }

        /// <summary>
        /// 对对象进行旋转
        /// </summary>
        /// <param name="origin">旋转的参考点</param>
        /// <param name="Vector">旋转向量</param>
        /// <param name="Angle">旋转的度数</param>
        /// <returns>成功返回真，如果失败返回假</returns>
        public bool Rotation(double[] origin, double[] Vector, double Angle)
        {
            try
            {
                double[] rotateMatrix = new double[12];
                // Angle is passed by reference, and origin together with Vector define the axis
                // that the objects turn about.
                ufs.Trns.CreateRotationMatrix(origin, Vector, ref Angle, rotateMatrix, out int errorStatus);
                //第一个参数是对象的标记，第二个参数是对象的数目
                CopiesTags = new Tag[OriginalTags.Length - 1 + 1];
                int numCopies = OriginalTags.Length;
                int tranType = (int)TranType;//复制值为2，移动值为1
                int tranRefCsys = 2;
                Tag feature = new Tag();
                ufs.Trns.TransformObjects(rotateMatrix, OriginalTags, ref numCopies, ref tranType, ref DesLayer, ref tranRefCsys, CopiesTags, out feature, out errorStatus);
                if (errorStatus == 0)
                    return true;
                else
                    return false;
            }
            catch (System.Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return false;

            }
        }
    }
}
