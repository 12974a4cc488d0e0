/*
 * Keeps one parametric block feature in the NX work part in step with a size, a centre position,
 * an orientation, a colour and a translucency. The size and position setters only mark the block
 * as changed, and UpDateGraphic applies those changes later by editing the block's expressions. An
 * orientation change deletes and rebuilds the feature at once, because the expression update
 * carries only the origin and the three lengths. Colour and translucency go straight to the body.
 * The feature and body tags are always cleared together, so the next build creates a new feature.
 */
using System;
using System.Collections.Generic;
using NXOpen;
using NXOpen.UF;
using ValvaNia.Utils;
using ValvaNia.Entity;

namespace ValvaNia.ElectrodeTools
{
    public class CreateBlockGraphic
    {
        /// <summary>
        /// Set by the size and position setters and cleared at the end of CreateBox, so
        /// UpDateGraphic rebuilds only after a real change.
        /// </summary>
        private bool blockChange = false;
        private BlockSize blockS;
        private Point3d blockPosition;
        private Matrix3x3 blockMatrix3;
        private int blockClarity;
        private int blockColor;
        private Tag blockFeatureTag;
        private Tag blockBodyTag;
        private UFSession UFS;

        public string BoxName { get; set; }
        public BlockSize BoxSize
        {
            get { return blockS; }
            set
            {
                if (!blockS.Equals(value))
                {
                    blockS = value;
                    blockChange = true;
                }
            }
        }
        public Point3d BoxCenterPosition
        {
            get { return blockPosition; }
            set
            {
                if (!blockPosition.Equals(value))
                {
                    blockPosition = value;
                    blockChange = true;
                }
            }
        }
        public Matrix3x3 DirMatrix3x3
        {
            get { return blockMatrix3; }
            set
            {
                // The matrix is not among the updated expressions, so a new orientation takes
                // effect only by deleting the feature and creating it again.
                if (!blockMatrix3.Equals(value))
                {
                    blockMatrix3 = value;
                    CleanBoxGraphic();
                    CreateBox();
                }
            }
        }
        /// <summary>
        /// The getter clamps the stored value into 0 to 100, but the setter stores the raw value.
        /// Setting 150 stores 150, and BodyTransparentUpdate, which reads through the getter,
        /// applies 100.
        /// </summary>
        public int Translucency
        {
            get
            {
                if (blockClarity < 0)
                {
                    blockClarity = 0;
                }
                else if (blockClarity > 100)
                {
                    blockClarity = 100;
                }
                return blockClarity;
            }
            set
            {
                if (blockClarity != value)
                {
                    blockClarity = value;
                    BodyTransparentUpdate();
                }
            }
        }
        /// <summary>
        /// This follows the Translucency pattern with a range of 1 to 216. A stored 0, as in a
        /// fresh instance, reads back as 1.
        /// </summary>
        public int BoxColor
        {
            get
            {
                if (blockColor < 1)
                {
                    blockColor = 1;
                }
                else if (blockColor > 216)
                {
                    blockColor = 216;
                }
                return blockColor;
            }
            set
            {
                if (blockColor != value)
                {
                    blockColor = value;
                    BodyColorUpdate();
                }
            }
        }
        public Tag BoxBodyTag
        {
            get
            {
                return blockBodyTag;
            }
        }

        /// <summary>
        /// The block is built right away. The feature tag starts as null, so CreateBox takes its
        /// create branch.
        /// </summary>
        public CreateBlockGraphic(string name, BlockSize bSize, Point3d p3d, Matrix3x3 dirm3)
        {
            blockChange = false;
            blockFeatureTag = Tag.Null;
            UFS = UFSession.GetUFSession();

            BoxName = name;
            blockS = bSize;
            blockPosition = p3d;
            blockMatrix3 = dirm3;
            CreateBox();
        }

        public void UpDateGraphic()
        {
            if (blockChange)
            {
                CreateBox();
            }
        }

        private void CreateBox()
        {
            // A dimension that is zero or negative removes the existing block instead of building
            // it. For example, Height 0 deletes the feature, and a later call with positive sizes
            // creates a new one because the tag is null again.
            if (BoxSize.Length <= 0 || BoxSize.Width <= 0 || BoxSize.Height <= 0)
            {
                CleanBoxGraphic();//判断输入异常视为清除几何体后回退
            }
            else if (blockFeatureTag == Tag.Null)
            {
                // The expressions are named from BoxName, and the update branch below finds them
                // again by these same names.
                blockFeatureTag = BodyTools.CreateBlockFeature(BoxName + "BoxOriginPoint", blockPosition,
                    BoxName + "BoxLength", BoxName + "BoxWidth", BoxName + "BoxHeight", BoxSize, DirMatrix3x3);
                // The body tag is kept so that colour, translucency and callers can address the
                // solid rather than the feature.
                UFS.Modl.AskFeatBody(blockFeatureTag, out Tag bodyT);
                blockBodyTag = bodyT;
            }
            else
            {
                //已经创建过特征体，则更新原点与长度宽度高度表达式的值
                Dictionary<string, object> lMap = new Dictionary<string, object>();
                lMap.Add(BoxName + "BoxOriginPoint", blockPosition);
                lMap.Add(BoxName + "BoxLength", BoxSize.Length);
                lMap.Add(BoxName + "BoxWidth", BoxSize.Width);
                lMap.Add(BoxName + "BoxHeight", BoxSize.Height);
                BodyTools.UpdateExpression(lMap);
            }
            // This also runs after the clearing branch, so an invalid size is not retried until it
            // changes again.
            blockChange = false;
        }

        private void BodyColorUpdate()
        {
            // Nothing happens when no body exists, for example after the block was cleared for a
            // non-positive size.
            if ((BoxBodyTag & BoxBodyTag) != Tag.Null)
            {
                UFS.Obj.SetColor(BoxBodyTag, BoxColor);
            }
        }

        private void BodyTransparentUpdate()
        {
            if ((BoxBodyTag & BoxBodyTag) != Tag.Null)
            {
                UFS.Obj.SetTranslucency(BoxBodyTag, Translucency);
            }
        }

        public void CleanBoxGraphic()
        {
            // Both tags are reset after deletion, so a later CreateBox makes a new feature instead
            // of updating the expressions of a deleted one.
            if ((blockFeatureTag & blockFeatureTag) != Tag.Null)
            {
                UFS.Modl.DeleteFeature(new Tag[] { blockFeatureTag });
                blockFeatureTag = Tag.Null;
                blockBodyTag = Tag.Null;
            }
        }
    }
}
