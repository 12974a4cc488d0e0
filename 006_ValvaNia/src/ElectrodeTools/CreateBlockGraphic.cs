/*
 * Keeps one parametric block feature in the work part in step with a size, centre point and
 * orientation, and sets the colour and translucency of its body. Size and position changes only
 * raise a dirty flag that UpDateGraphic applies later. Orientation, colour and translucency act as
 * soon as they are set. The first build creates the feature with expressions named from BoxName,
 * and later builds only rewrite those expressions. BoxTag and the body tag are both Tag.Null
 * whenever no box exists.
 */
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.UF;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeTools
{
    public class CreateBlockGraphic
    {
        public string BoxName { get; set; }
        /// <summary>
        /// Suffixes joined to BoxName to form expression names: BoxName "E1" gives "E1BoxLength".
        /// Creation and later updates use the same names, so two instances with one BoxName address
        /// the same expressions.
        /// </summary>
        const string ExpBoxOriginPoint = "BoxOriginPoint";
        const string ExpBoxLength = "BoxLength";
        const string ExpBoxWidth = "BoxWidth";
        const string ExpBoxHeight = "BoxHeight";
        private BlockSize _boxSize;
        /// <summary>
        /// A different size is only stored and flagged, and the feature changes when UpDateGraphic
        /// runs.
        /// </summary>
        public BlockSize BoxSize
        {
            get { return _boxSize; }
            set
            {
                if (!_boxSize.Equals(value))
                {
                    _boxSize = value;
                    IsChange = true;
                }
            }
        }
        private Point3d _boxCenterPosition;
        public Point3d BoxCenterPosition
        {
            get { return _boxCenterPosition; }
            set
            {
                if (!_boxCenterPosition.Equals(value))
                {
                    _boxCenterPosition = value;
                    IsChange = true;
                }
            }
        }
        private Matrix3x3 _DirMatrix3x3;
        /// <summary>
        /// The update path rewrites only the origin and size expressions, so a new orientation is
        /// applied by deleting the feature and building it again at once.
        /// </summary>
        public Matrix3x3 DirMatrix3x3
        {
            get { return _DirMatrix3x3; }
            set
            {
                if (!_DirMatrix3x3.Equals(value))
                {
                    _DirMatrix3x3 = value;
                    CleanBoxGraphic();
                    UpdateBox();
                }
            }
        }
        private int _Translucency;
        /// <summary>
        /// The setter stores the raw value, and the getter clamps it to 0..100 and writes it back,
        /// so UpdateTranslucency sends the clamped value: 150 becomes 100.
        /// </summary>
        public int Translucency
        {
            get
            {
                if (_Translucency < 0)
                    _Translucency = 0;
                else if (_Translucency > 100)
                    _Translucency = 100;
                return _Translucency;
            }
            set
            {
                if (_Translucency != value)
                {
                    _Translucency = value;
                    UpdateTranslucency();
                }
            }
        }

        private int _boxcolor;
        /// <summary>
        /// Clamped to 1..216 the same way on read, so setting 0 sends colour 1 and setting 300
        /// sends 216.
        /// </summary>
        public int BoxColor
        {
            get
            {
                if (_boxcolor < 1)
                    _boxcolor = 1;
                else if (_boxcolor > 216)
                    _boxcolor = 216;
                return _boxcolor;
            }
            set
            {
                if (_boxcolor != value)
                {
                    _boxcolor = value;
                    UpdateColor();
                }
            }
        }
        private Tag _BoxBodyTag;
        public Tag BoxBodyTag { get { return _BoxBodyTag; } }
        private bool IsChange = false;
        /// <summary>
        /// Tag.Null here means the next UpdateBox creates a new block feature instead of updating
        /// one.
        /// </summary>
        private Tag BoxTag { get; set; } = Tag.Null;

        UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// Fields are assigned directly rather than through the setters, and the box is built at
        /// once.
        /// </summary>
        public CreateBlockGraphic(string name, BlockSize bSize, Point3d p3d, Matrix3x3 dirm3)
        {
            this.BoxName = name;
            this._boxSize = bSize;
            this._boxCenterPosition = p3d;
            this._DirMatrix3x3 = dirm3;
            UpdateBox();
        }

        public void UpDateGraphic()
        {
            if (IsChange)
                UpdateBox();
        }

        private void UpdateBox()
        {
            // Any non-positive dimension, such as a width of 0, removes the box instead of
            // building it.
            if (_boxSize.Length <= 0 || _boxSize.Width <= 0 || _boxSize.Height <= 0)
            {
                CleanBoxGraphic();
            }
            else
            {
                if (BoxTag == Tag.Null)
                {
                    // The body is cached because colour and translucency act on the body, not on
                    // the feature.
                    BoxTag = BodyTools.CreateBlockFeature(BoxName + ExpBoxOriginPoint, _boxCenterPosition, BoxName + ExpBoxLength, BoxName + ExpBoxWidth, BoxName + ExpBoxHeight, _boxSize, DirMatrix3x3);
                    Tag bodyTag;
                    ufs.Modl.AskFeatBody(BoxTag, out bodyTag);
                    _BoxBodyTag = bodyTag;
                }
                else
                {
                    Dictionary<string, object> expValues = new Dictionary<string, object>();
                    expValues.Add(BoxName + ExpBoxOriginPoint, _boxCenterPosition);
                    expValues.Add(BoxName + ExpBoxLength, _boxSize.Length);
                    expValues.Add(BoxName + ExpBoxWidth, _boxSize.Width);
                    expValues.Add(BoxName + ExpBoxHeight, _boxSize.Height);
                    BodyTools.UpdateExpression(expValues);
                }
            }
            // Cleared on every path, including after removal, so UpDateGraphic does nothing until
            // the next size or position change.
            IsChange = false;
        }

        private void UpdateColor()
        {
            // Without a body the stored value is kept but not pushed.
            if (BoxBodyTag != Tag.Null)
                ufs.Obj.SetColor(BoxBodyTag, BoxColor);
        }
        private void UpdateTranslucency()
        {
            if (BoxBodyTag != Tag.Null)
                ufs.Obj.SetTranslucency(BoxBodyTag, Translucency);
        }

        /// <summary>
        /// Resetting both tags makes the next UpdateBox create the feature anew.
        /// </summary>
        public void CleanBoxGraphic()
        {
            if (BoxTag != Tag.Null)
            {
                ufs.Modl.DeleteFeature(new Tag[] { BoxTag });
                BoxTag = Tag.Null;
                _BoxBodyTag = Tag.Null;
            }
        }
    }
}
