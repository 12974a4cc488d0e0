/*
 * Builds temporary copies of a master electrode body on a grid of rows and columns in NX to
 * preview a multi-body electrode. It can also colour each copy by how that copy meets the steel
 * bodies. The copies are tracked in CopyEleBlocks, and each preview pass first deletes the
 * previous copies. MoveCopy then works out the offset of each grid cell from the matrix pitches
 * and copies or rotates the body. CheckInterference paints the copies. CheckPreviewIsInterfere
 * repeats the same steps and asks the user whether to continue when red or white copies are found.
 * The copies stay in the part until DelTmpEleBlocks is called.
 */
namespace ValvaNia.ElectrodeBase
{
    using System;
    using System.Collections.Generic;
    using DormeTia;
    using ValvaNia.PublicForm;
    using NXOpen;
    using NXOpen.UF;
    using ValvaNia.Utils;
    using System.Windows.Forms;

    public class MultiBodyElectrodePreview
    {
        public MultiBodyElectrodeData Data { get; set; }
        /// <summary>
        /// Tags of the preview copies made by MoveCopy; the list is emptied only by
        /// DelTmpEleBlocks.
        /// </summary>
        public List<Tag> CopyEleBlocks { get; set; } = new List<Tag>();
        private UFSession ufs = UFSession.GetUFSession();

        public MultiBodyElectrodePreview(MultiBodyElectrodeData data)
        {
            this.Data = data;
        }

        public void ToPreview()
        {
            // The old copies are removed first, so turning Preview off leaves no copies in the
            // part.
            this.DelTmpEleBlocks();
            if (Data.Preview)
            {
                this.MoveCopy();
                if (Data.InterfereCheck)
                {
                    this.CheckInterference();
                }
            }
        }

        public bool CheckPreviewIsInterfere()
        {
            // Returns false without building anything unless interference checking is on and the
            // object type is multi-body or rough-and-fine.
            if (!Data.InterfereCheck || !(Data.MultiBodyAttribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode ||
                Data.MultiBodyAttribute.Object_Type == ObjectTypeEnum.RoughAndFineElectrode))
            {
                return false;
            }

            DelTmpEleBlocks();
            MoveCopy();

            string prompt = CreateElectrodeBaseRes.RedInterferenceWhiteSuspended + ToolsRes.Do_you_want_to_continue;
            // Returns true only when CheckInterference reports red or white copies and the user
            // then presses Cancel; the copies are left in the part in every case.
            if (CheckInterference() && MessageBox.Show(prompt, ToolsRes.Prompt, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk,
                   MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
            {
                return true;
            }
            return false;
        }
        

        /// <summary>
        /// Each copy is checked against the steel bodies in turn. A body interference paints the
        /// copy red and ends the inner loop. Otherwise, a non-empty list of simple interference
        /// faces marks the copy as touching. A copy that touches no steel body is painted white and
        /// sets Data.IsCavNull. The result is true if any copy is red or white, so a grid in which
        /// every copy only touches the steel returns false.
        /// </summary>
        private bool CheckInterference()
        {
            bool IsInterfere = false;
            bool IsCavNull = false;
            foreach (var item in CopyEleBlocks)
            {
                bool InterfereFace = false;
                foreach (var sbTag in Data.SteelBodyTags)
                {
                    if (BodyTools.BodyCheckInterference(sbTag, item))
                    {
                        IsInterfere = true;
                        InterfereFace = true;
                        SolidColorTool.SetObjColor(new Tag[] { item }, 186, 60); //干涉区域，涂红
                        break;
                    }

                    var InterfereFaces = BodyTools.GetSimpleInterferenceFace(sbTag, item);
                    if (InterfereFaces.Count > 0)
                    {
                        InterfereFace = true;
                    }
                }
                if (!InterfereFace)
                {
                    IsCavNull = true;
                    this.Data.IsCavNull = true;
                    SolidColorTool.SetObjColor(new Tag[] { item }, 1, 60); //无干涉，涂白
                }
            }
            ufs.Ui.SetStatus(CreateElectrodeBaseRes.RedInterferenceWhiteSuspended);
            return IsInterfere || IsCavNull;
        }

        /// <summary>
        /// Columns step in the negative X direction by Matrix_DXC, and a single column gives 0; for
        /// example, with a DXC of 20, column 2 is offset by -40.
        /// </summary>
        private double GetXAxis(int r, int c)
        {
            double IntialX = 0;
            double x = IntialX;

            if (Data.MultiBodyAttribute.Matrix_Colunm > 1)
            {
                x = IntialX - c * Data.MultiBodyAttribute.Matrix_DXC;
            }
            else
            {
                x = IntialX;
            }

            return x;
        }

        /// <summary>
        /// Rows step in the negative Y direction by Matrix_DYC, and a single row gives 0; for
        /// example, with a DYC of 15, row 3 is offset by -45.
        /// </summary>
        private double GetYAxis(int r, int c)
        {
            double IntialY = 0;
            double y = IntialY;

            if (Data.MultiBodyAttribute.Matrix_Row > 1)
            {
                y = IntialY - r * Data.MultiBodyAttribute.Matrix_DYC;
            }
            else
            {
                y = IntialY;
            }

            return y;
        }
        
        /// <summary>
        /// The Z offset grows linearly with the index; for example, z 0, index 3 and a step of 5
        /// give 15.
        /// </summary>
        private double GetZLineHeight(double z, int lineIndex, double lineZ)
        {
            double offset = lineIndex * lineZ;
            return z + offset;
        }

        public void MoveCopy()
        {
            // Reset before any copies are built, so only this pass's copies can set it back to
            // true in CheckInterference.
            this.Data.IsCavNull = false;

            var origin = Session.GetSession().Parts.Work.WCS.Origin;
            var m3x3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element; 
            Tag ElectrodeBodyTag = this.Data.ElectrodeData.BodyObject.Tag;
            // With no electrode body tag no copies are made, and CopyEleBlocks keeps whatever it
            // held.
            if (ElectrodeBodyTag == Tag.Null)
            {
                return;
            }

            int peopleCount = 0;//编辑电极数量
            int lineHeightIndex = 0;//Z向射流高的位置
            //生成电极
            for (int r = 0; r < Data.MultiBodyAttribute.Matrix_Row; r++)
            {
                for (int c = 0; c < Data.MultiBodyAttribute.Matrix_Colunm; c++)
                {
                    peopleCount++;
                    //计算电极位置
                    double renderOffsetX = GetXAxis(r, c);
                    double renderOffsetY = GetYAxis(r, c);

                    //计算Z向射流高
                    double renderOffsetZ = 0;
                    if (Data.MultiBodyAttribute.Line_Height_Z)
                    {
                        if (Data.MultiBodyAttribute.Jump_Direction == JumpDirectionEnum.Y)
                        {
                            // With a Y jump direction, the Z step follows the row index, except
                            // that a single-row grid uses the column index; the X branch mirrors
                            // this. For example, a 1x4 grid with a Y jump and a DZC of 2 gives
                            // column 3 a Z offset of 6.
                            lineHeightIndex = Data.MultiBodyAttribute.Matrix_Row == 1 ? c : r;
                            renderOffsetZ = GetZLineHeight(0, lineHeightIndex, Data.MultiBodyAttribute.Matrix_DZC);
                        }
                        else
                        {
                            lineHeightIndex = Data.MultiBodyAttribute.Matrix_Colunm == 1 ? r : c;
                            renderOffsetZ = GetZLineHeight(0, lineHeightIndex, Data.MultiBodyAttribute.Matrix_DZC);
                        }
                    }

                    //初始位置由控制器重新设置，故第一个电极可以不重定位，这样可以最小化对 CAM 机工坐标的干扰
                    if (!Data.MultiBodyAttribute.Use_Rotate_180 && renderOffsetX == 0 && renderOffsetY == 0)
                    {
                        // The cell at zero X and Y offset is skipped unless Use_Rotate_180 is set,
                        // so any Z offset computed for it is not applied.
                        continue;
                    }

                    double[] constructionOffset = new double[3] { renderOffsetX, renderOffsetY, renderOffsetZ };
                    //方阵避让功能下，第一个电极不能跳过编辑
                    {
                        TransformObject trans = new TransformObject(new Tag[] { ElectrodeBodyTag },
                            TransformObject.TransTypeEnum.copy, 0);
                        double[] constructionOffset2 = CalcTools.GetAbsPoint(constructionOffset); //将偏移转换为在当前WCS中的坐标
                        constructionOffset = new double[] { constructionOffset2[0] - origin.X, constructionOffset2[1] - origin.Y, constructionOffset2[2] - origin.Z }; //计算偏移点相对WCS原点的偏移量
                        // The zero X/Y cell is reached only with Use_Rotate_180 set. It gets a
                        // copy rotated 180 degrees about the WCS Z axis through the WCS origin,
                        // with no translation.
                        if (renderOffsetX == 0 && renderOffsetY == 0)
                        {
                            if (trans.Rotation(new double[] { origin.X, origin.Y, origin.Z },
                                              new double[] { m3x3.Zx, m3x3.Zy, m3x3.Zz }, 180))
                            {
                                this.CopyEleBlocks.AddRange(trans.CopiesTags);
                            }
                        }
                        else if (trans.MoveCopy(constructionOffset))
                        {
                            this.CopyEleBlocks.AddRange(trans.CopiesTags);
                        }
                    }
                }
            }
            return;
        }

        public void DelTmpEleBlocks()
        {
            // Each delete is tried on its own and failures are swallowed, so one failing delete
            // does not stop the rest; the list is cleared afterwards in every case.
            foreach (var tag in CopyEleBlocks)
            {
                try
                {
                    ufs.Obj.DeleteObject(tag);
                }
                catch (Exception )
                {
                }
            }
            CopyEleBlocks.Clear();
        }
    }
}
