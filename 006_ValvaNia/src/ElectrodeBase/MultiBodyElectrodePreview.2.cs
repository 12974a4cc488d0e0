/*
 * Builds temporary copies of an electrode body laid out as a row and column matrix relative to the
 * work coordinate system. It can also test each copy against the steel bodies. Copies are tracked
 * in CopyEleBlocks and deleted at the start of every preview or check, so copies from earlier runs
 * never pile up. The order is always delete, then copy, then check. Copies that hit steel, and
 * copies judged floating, are recolored. A floating copy also sets Data.IsCavNull.
 */
using System;
using System.Collections.Generic;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;

namespace ValvaNia.ElectrodeBase
{
    public class MultiBodyElectrodePreview
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data"></param>
        public MultiBodyElectrodePreview(MultiBodyElectrodeData data)
        {
            // Starts empty so the first DelTmpEleBlocks call has nothing to delete.
            this.CopyEleBlocks = new List<Tag>();
            this.ufSession = UFSession.GetUFSession();
            this.Data = data;
        }

        /// <summary>
        /// 参数
        /// </summary>
        public MultiBodyElectrodeData Data { get; set; }

        /// <summary>
        /// 临时电极
        /// </summary>
        public List<Tag> CopyEleBlocks { get; set; }


        /// <summary>
        /// 预览电极
        /// </summary>
        public void ToPreview()
        {
            // Old copies are removed even when Preview is off, so switching preview off clears the
            // display.
            DelTmpEleBlocks();
            if (Data.Preview)
            {
                MoveCopy();

                if (Data.InterfereCheck)
                {
                    CheckInterference();
                }
            }
        }

        /// <summary>
        /// 预览是否干涉
        /// </summary>
        /// <returns></returns>
        public bool CheckPreviewIsInterfere()
        {
            // && binds tighter than ||, so this returns false when checking is off or when the
            // object type is neither Punch nor Die.
            if (Data.InterfereCheck == false || Data.MultiBodyAttribute.Object_Type != ObjectTypeEnum.Punch && Data.MultiBodyAttribute.Object_Type != ObjectTypeEnum.Die)
            {
                return false;
            }
            // Copies are rebuilt before testing, so the result reflects the current matrix
            // settings.
            DelTmpEleBlocks();
            MoveCopy();
            return CheckInterference();
        }

        /// <summary>
        /// 检查干涉
        /// </summary>
        /// <returns></returns>
        private bool CheckInterference()
        {
            // b records that some copy met a steel body; b1 records that some copy was judged
            // floating.
            bool b = false;
            bool b1 = false;
            foreach (Tag t in CopyEleBlocks)
            {
                bool b2 = false;
                foreach (Tag t2 in Data.SteelBodyTags)
                {
                    int[] array = new int[1];
                    // One copy is tested against one steel body at a time; a result of 1 in
                    // array[0] counts as interference, and the copy is colored and the remaining
                    // steel bodies are skipped.
                    ufSession.Modl.CheckInterference(t2, 1, new Tag[] { t }, array);
                    if (array[0] == 1)
                    {
                        b = true;
                        b2 = true;
                        SolidColorTool.SetObjColor(new Tag[] { t }, 186, 60);
                        break;
                    }
                    else
                    {
                        // Without interference, b2 is still set when GetSimpleInterferenceFace
                        // returns no faces for this steel body.
                        List<Face> face = BodyTools.GetSimpleInterferenceFace(t2, t);
                        if (face.Count == 0)
                        {
                            b2 = true;
                        }
                    }
                }
                // A copy that set b2 for no steel body is treated as floating, which marks
                // Data.IsCavNull and colors it.
                if (!b2)
                {
                    b1 = true;
                    Data.IsCavNull = true;
                    SolidColorTool.SetObjColor(new Tag[] { t }, 1, 60);
                }
            }
            ufSession.Ui.SetStatus("红色体为干涉，白色体为悬空!");
            // True when any copy interfered or floated.
            return b || b1;
        }

        /// <summary>
        /// 计算差集后X向建面量
        /// </summary>
        /// <param name="row"></param>
        /// <param name="colnuv"></param>
        /// <returns></returns>
        private double GetXVariable(int row, int colnuv)
        {
            // Only the column index matters here. With more than one column the result is -column
            // × Matrix_DXC, so column 2 with a pitch of 30 gives -60; with one column it is 0.
            double yy = 0;
            double xx = yy;
            if (Data.MultiBodyAttribute.Matrix_Colunm > 1)
            {
                xx = yy + (0 - colnuv) * Data.MultiBodyAttribute.Matrix_DXC;
            }
            else
            {
                xx = yy;
            }
            return xx;
        }

        /// <summary>
        /// 计算差集后Y向建面量
        /// </summary>
        /// <param name="row"></param>
        /// <param name="colnuv"></param>
        /// <returns></returns>
        private double GetYVariable(int row, int colnuv)
        {
            // With more than one row the result is -row × Matrix_DYC, so row 1 with a pitch of 25
            // gives -25; with one row it is 0.
            double yy = 0;
            double xx = yy;
            if (Data.MultiBodyAttribute.Matrix_Row > 1)
            {
                xx = yy + (0 - row) * Data.MultiBodyAttribute.Matrix_DYC;
            }
            else
            {
                xx = yy;
            }
            return xx;
        }

        /// <summary>
        /// 复制电极块
        /// </summary>
        public void MoveCopy()
        {
            // Reset here; CheckInterference sets it again when a copy floats.
            Data.IsCavNull = false;
            Point3d workCenter = Session.GetSession().Parts.Work.WCS.Origin;
            Matrix3x3 workOrientation = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            Tag poselectrodeTag = Data.ElectrodeData.BodyObject.Tag;

            // With no electrode body, no copies are made and CopyEleBlocks stays empty.
            if (poselectrodeTag == NXOpen.Tag.Null)
            {
                return;
            }
            int count = 0;
            for (int i = 0; i < Data.MultiBodyAttribute.Matrix_Row; i++)
            {
                for (var j = 0; j < Data.MultiBodyAttribute.Matrix_Colunm; j++)
                {
                    count++;

                    double xx = GetXVariable(i, j);
                    double yy = GetYVariable(i, j);

                    // A cell with both offsets zero, such as row 0 and column 0, is skipped unless
                    // Use_Rotate_180 is set. In that case the cell gets a copy turned 180 degrees
                    // about the WCS Z axis through the WCS origin.
                    if (!Data.MultiBodyAttribute.Use_Rotate_180)
                    {
                        if (xx == 0 && yy == 0)
                        {
                            continue;
                        }
                    }

                    double[] offset = { xx, yy, 0 };

                    TransformObject trans = new TransformObject(new Tag[] { poselectrodeTag }, TransformObject.TransTypeEnum.copy, 0);

                    // The point from GetAbsPoint has the WCS origin subtracted, turning it into
                    // the displacement that MoveCopy takes.
                    double[] pt = CalcTools.GetAbsPoint(offset);
                    offset = new double[] { pt[0] - workCenter.X, pt[1] - workCenter.Y, pt[2] - workCenter.Z };

                    if (xx == 0 && yy == 0)
                    {
                        if (trans.Rotation(new double[] { workCenter.X, workCenter.Y, workCenter.Z }, new double[] { workOrientation.Zx, workOrientation.Zy, workOrientation.Zz }, 180))
                        {
                            // Tags are added only when the transform reports success, so a failed
                            // cell leaves nothing to delete later.
                            CopyEleBlocks.AddRange(trans.CopiesTags);
                        }
                    }
                    else
                    {
                        if (trans.MoveCopy(offset))
                        {
                            CopyEleBlocks.AddRange(trans.CopiesTags);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 删除电极
        /// </summary>
        public void DelTmpEleBlocks()
        {
            // Each delete is guarded on its own, so one failure does not stop the rest, and the
            // list is cleared afterwards in every case.
            foreach (Tag oldTodelTag in CopyEleBlocks)
            {
                try
                {
                    ufSession.Obj.DeleteObject(oldTodelTag);
                }
                catch (Exception)
                {

                }
            }
            CopyEleBlocks.Clear();
        }

        #region UF
        private readonly UFSession ufSession;
        #endregion
    }
}
