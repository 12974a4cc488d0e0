/*
 * Builds a block solid around a main body and uses it as a cutting tool, alongside two static body
 * helpers and a Block Styler dialog. Preview creates the block from Length, Width and the main box
 * height and stores its body tag. When the cut type is CutAll, Drawing subtracts that block from
 * each listed body it interferes with and then deletes it, so Preview has to run first. DelBodys
 * keeps one body of several, and CopyBody pastes a copy of a body's first feature. The dialog only
 * looks up its two blocks.
 */
using ValvaNia.Public.GenerateBodyWindow;
using System;
using System.Collections.Generic;
using NXOpen;
using NXOpen.UF;
using NXOpen.BlockStyler;
using ValvaNia.Utils.Data;
using ValvaNia.Utils.Compare;
using GalnoZo;

namespace ValvaNia.Public.GenerateBodyWindow
{
    class GenerateBodyWindowData
    {
        private UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// Clearance added below and above the main body, so the block is 2 * offset taller than
        /// it.
        /// </summary>
        private double offset = 5;
        public NXOpen.Tag view_tag { get; set; }
        public NXOpen.Tag[] SelectedFaces { get; set; }
        public double[] pos1 { get; set; } = new double[3];
        public double[] pos2 { get; set; } = new double[3];
        public double[] pos3 { get; set; } = new double[3];
        /// <summary>
        /// pos4 supplies the absolute X/Y of the block corner in Preview.
        /// </summary>
        public double[] pos4 { get; set; } = new double[3];
        private NXOpen.Matrix3x3 matrix1;
        private NXOpen.Point3d origin1;

        //拔模方式
        public int enumCutType { get; set; }

        //切除所有零件
        public bool toggleCutEle { get; set; }

        public List<DetailedBox> boxs { get; set; } = new List<DetailedBox>();
        public DetailedBox MainBox { get; set; }
        public List<Tag> bodyTags { get; set; } = new List<Tag>();
        public NXOpen.Tag _block_body_tag;
        public double Width { get; set; }
        public double Length { get; set; }
        public NXOpen.Tag Block_body_tag { get => _block_body_tag; set => _block_body_tag = value; }


        public void Preview()
        {
            try
            {
                NXOpen.Tag blockbody;
                // Block size as strings: length, width, and main height plus both clearances, e.g.
                // height 30 gives "40".
                string[] blockpar = { Length.ToString(), Width.ToString(), (MainBox.WcsHeight + offset * 2).ToString() };
                FeatureSigns nullSign = FeatureSigns.Nullsign;
                double[] pos5 = new double[3];
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, pos4, UFConstants.UF_CSYS_ROOT_WCS_COORDS, pos5);
                // Map absolute coords to WCS  UF_CSYS_ROOT_WCS_COORDS
                double[] pos6 = { pos5[0], pos5[1], MainBox.WcsMinZ - offset };
                // These values are overwritten when pos6 is mapped back to absolute coordinates on
                // the next line.
                double[] pos7 = { pos4[0], pos4[1], MainBox.WcsMinZ };
                ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, pos6, UFConstants.UF_CSYS_ROOT_COORDS, pos7);
                ufs.Modl.CreateBlock1(nullSign, pos7, blockpar, out blockbody);
                // CreateBlock1 returns a feature; Drawing and the delete need its body tag.
                ufs.Modl.AskFeatBody(blockbody, out _block_body_tag);

            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("GenerateBodyWindowManager", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public void Drawing()
        {
            NXOpen.Tag result_tag = Tag.Null;
            // Any cut type other than CutAll leaves the bodies and the block untouched.
            if (enumCutType == (int)CutTypeEnum.CutAll)
            {
                foreach (NXOpen.Tag boxtag in bodyTags)
                {
                    if (CheckInterference(_block_body_tag, boxtag))
                    {
                        try
                        {
                           // The retain flags keep the tool block, so the same block cuts each
                           // later body. A failed subtraction skips only that body.
                           ufs.Modl.SubtractBodiesWithRetainedOptions(boxtag, _block_body_tag, false, true, out result_tag);
                        }
                        catch (Exception)
                        {
                        }

                    }

                }

                try
                {
                    // Strips the block's feature parameters and deletes the block; failures are ignored.
                    ufs.Modl.DeleteBodyParms(new NXOpen.Tag[1] { _block_body_tag });
                    ufs.Obj.DeleteObject(_block_body_tag);
                }
                catch (Exception)
                {

                }
            }
        }



        /// <summary>
        /// 将Tag数组加入DetailedBox后，根据特定条件排序后，将最需要的体(第一个)保存，其余删除后返回
        /// </summary>
        /// <param name="SubTags"></param>
        /// <returns></returns>
        public static NXOpen.Tag DelBodys(Tag[] SubTags)
        {
            UFSession ufs = UFSession.GetUFSession();
            // Empty input yields Tag.Null, and a single body is returned as is without building
            // any box.
            if (SubTags.Length < 1) return Tag.Null;
            if (SubTags.Length == 1) return SubTags[0];


            Tag WcsTag = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Tag;
            List<DetailedBox> dbs = new List<DetailedBox>();
            foreach (Tag SubTag in SubTags)
            {
                dbs.Add(new DetailedBox(SubTag, WcsTag));
            }

            DetailedBoxComparer detailedBoxComparer = new DetailedBoxComparer(ComparerTypeEnum.Height, SortTypeEnum.Desc);
            // Sorted with a Height, Desc comparer; the first entry is kept and every later one is
            // deleted, e.g. heights 25, 15 and 10 keep the 25 body. Delete failures are ignored.
            dbs.Sort(detailedBoxComparer);
            for (int i = 1; i < dbs.Count; i++)
            {
                try
                {
                    ufs.Obj.DeleteObject(dbs[i].Tag);
                }
                catch (Exception)
                {

                }
            }
            return dbs[0].Tag;
        }

        //计算干涉
        public bool CheckInterference(Tag target, Tag tool)
        {
            int[] nErrs = new int[1];
            // One tool is checked; result code 1 means the bodies interfere, and any other code
            // returns false.
            ufs.Modl.CheckInterference(target, 1, new Tag[] { tool }, nErrs);
            return nErrs[0] == 1 ? true : false;
        }

        //拷贝实体
        public static NXOpen.Tag CopyBody(Tag original)
        {
            UFSession ufs = UFSession.GetUFSession();
            Tag[] features = new Tag[] { };
            ufs.Modl.AskBodyFeats(original, out features);
            // A body without features yields Tag.Null; otherwise only its first feature is copied.
            if (features.Length < 1) return Tag.Null;
            NXObject oldObject = (NXObject)NXOpen.Utilities.NXObjectManager.Get(features[0]);
            NXOpen.Features.CopyPasteBuilder copyBuilder = Session.GetSession().Parts.Work.Features.CreateCopyPasteBuilder2(new NXObject[] { oldObject });
            copyBuilder.SetBuilderVersion(NXOpen.Features.CopyPasteBuilder.BuilderVersion.Nx9);
            NXObject clone = copyBuilder.Commit();
            // The builder is destroyed after Commit, and the body of the pasted feature is
            // returned.
            copyBuilder.Destroy();
            Tag newObject;
            ufs.Modl.AskFeatBody(clone.Tag, out newObject);
            return newObject;
        }
    }

    /// <summary>
    /// Styler界面
    /// </summary>
    public class GenerateBodyWindowDialog : Base.DialogBase
    {
        #region UI块属性
        //拔模方式
        private Enumeration enumCutType;
        private Toggle toggleCutEle;
        #endregion

        protected override byte[] DlxResource => null;

        protected override System.Resources.ResourceManager DlxLableResource => null;

        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
        }

        public override void initialize_cb()
        {
            try
            {
                // Block names must match the dialog layout; a failed lookup is shown in a message
                // box.
                enumCutType = (Enumeration)theDialog.TopBlock.FindBlock("enumCutType");
                toggleCutEle = (Toggle)theDialog.TopBlock.FindBlock("toggleCutEle");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int update_cb(UIBlock block)
        {
            return 0;
        }
    }


}
