/*
 * Builds the setup data for a non-standard electrode base from the electrode's shape box and
 * faces. It finds a datum top plane, datum side faces and chamfer faces, computes the discharge
 * and fixture points, clamping height and blank size, and validates the user's choice before
 * creation. Initrial drives the order: attribute-tagged faces first (CalcOtherBaseDatum), then a
 * geometric search around the shape's top face (GetBaseDatumFaces), then CalcBaseCenterPoint, an
 * optional ChangeBaseHeight, and CalcRoughcast, which ends in UpdateFixtureCenterPoint. The three
 * face lists are shared state filled by these steps and read again by CheckData and ReLoadChamfer.
 * EleData must be set before any method runs, since every method reads and writes it.
 */
using GalnoZo;
using static GalnoZo.NxQuickAttribute;
using DormeTia;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeBase
{
    public class ElectrodeNonStandardData
    {
        public CreateElectrodeBaseData EleData { get; set; }

        /// <summary>
        /// 选择的中心点
        /// </summary>
        public Point3d SelectedPoint { get; set; }

        /// <summary>
        /// 参考平面列表
        /// </summary>
        public List<Tag> DatumPlans { get; set; } = new List<Tag>();
        /// <summary>
        /// 参考侧面列表
        /// </summary>
        public List<Tag> DatumFaces { get; set; } = new List<Tag>();
        /// <summary>
        ///  角度列表
        /// </summary>
        public List<Tag> DatumChamfers { get; set; } = new List<Tag>();
        /// <summary>
        /// Boxes of cylindrical faces next to the shape's top face whose direction has a z
        /// component of ±1; filled in GetBaseDatumFaces and sorted largest first.
        /// </summary>
        public List<DetailedBox> CylinderBoxs { get; set; } = new List<DetailedBox>();
        /// <summary>
        /// Set when one of those cylinders has a square box equal to the square base size; when
        /// true, Initrial keeps the full top-face area as the discharge area.
        /// </summary>
        public bool IsCylinderElectrode { get; set; }
        public DetailedBox DatumBaseBox { get; set; }

        /// <summary>
        /// 锥度属性出边的角度类型
        /// </summary>
        public OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor { get; set; } = OtherAttributeTypeToLanrelorEnum.None;

        private UFSession ufs = UFSession.GetUFSession();

        public ElectrodeNonStandardData()
        {
            // (999, 999, 999) is the "no center point picked" marker; CalcBaseCenterPoint and
            // CheckData compare against this exact value, so a real pick at that point would read
            // as no pick.
            SelectedPoint = new Point3d(999, 999, 999);
        }
        public void Initrial()
        {
            // Shape sizes are copied unrounded, while the base length and width are rounded to
            // 0.1, e.g. a WcsLength of 25.37 gives BaseLength 25.4.
            DetailedBox shapeBox = EleData.ShapeBox;
            EleData.ELEShapeLength = shapeBox.WcsLength;
            EleData.ELEShapeWidth = shapeBox.WcsWidth;
            EleData.ELEShapeHeight = shapeBox.WcsHeight;
            EleData.BaseLength = Math.Round(shapeBox.WcsLength, 1);
            EleData.BaseWidth = Math.Round(shapeBox.WcsWidth, 1);
            // The origin is the XY center of the shape box at its top, e.g. WcsMinX 10 and length
            // 20 give OriginalX 20.
            EleData.OriginalX = shapeBox.WcsMinX + (shapeBox.WcsLength / 2.0);
            EleData.OriginalY = shapeBox.WcsMinY + (shapeBox.WcsWidth / 2.0);
            EleData.OriginalZ = shapeBox.WcsMaxZ;
            EleData.XC = EleData.OriginalX;
            EleData.YC = EleData.OriginalY;
            EleData.ZC = EleData.OriginalZ;
            EleData.WorkLayer = EleData.PartASM.Layers.WorkLayer;
            // The corner chamfer flags are cleared here because GetBaseDatumFaces and
            // ReLoadChamfer only ever set them to true.
            EleData.LeftBot = false;
            EleData.RightBot = false;
            EleData.LeftTop = false;
            EleData.RightTop = false;
            // Attribute-driven lists are filled first so GetBaseDatumFaces can stop early when
            // attributes already gave a plane and two or more sides; the center point needs the
            // final lists.
            CalcOtherBaseDatum();
            GetBaseDatumFaces();
            CalcBaseCenterPoint();
            // The clamping height is overridden only for a new electrode that uses one of the
            // special process flags; an edited electrode keeps its current value.
            if (!EleData.IsEdit && (EleData.IsWireCut || EleData.IsAvoid || EleData.IsThrough || EleData.IsSideMilligng))
            {
                ChangeBaseHeight();
            }

            // false suppresses the missing-material prompt during this automatic first pass.
            CalcRoughcast(false);

            // Shapes must hold at least one entry; the area is rounded to two decimals before the
            // first datum plane's area is subtracted.
            var tmpArea = EleData.Shapes[0].TopFaceData.FaceArea;
            EleData.DischargeArea = Math.Round(tmpArea, 2);     

            if (!IsCylinderElectrode)
            {
                if (DatumPlans.Count > 0)
                {
                    FaceData excludeFaceData = new FaceData(DatumPlans[0]);
                    EleData.DischargeArea -= excludeFaceData.FaceArea;
                }
            }
            // Roughness is matched only after the discharge area is final.
            EleData.AutoMatchRoughnessByProjectedArea();
        }
        /// <summary>
        ///  计算特征属性来设置参考面
        /// </summary>
        private void CalcOtherBaseDatum()
        {
            // Only the first body in Body_tags is scanned, and in both modes non-planar faces are
            // skipped.
            var body = NXOpen.Utilities.NXObjectManager.Get(EleData.Body_tags[0]) as Body;
            var allFaces = body.GetFaces();
            // Any enum value other than QuickCam and None adds nothing here.
            switch (OtherAttributeTypeToLanrelor)
            {
                case OtherAttributeTypeToLanrelorEnum.QuickCam:
                   
                    foreach (var face in allFaces)
                    {
                        if(face.SolidFaceType!= Face.FaceType.Planar)
                            continue;
                        var faceTag = face.Tag;
                        // The face-type string is read from the attribute titled QUICK_BASE_FACE_TYPE.
                        // Only the first BASE_TOP face is kept, and BASE_BOT faces are ignored.
                        var baseFaceType = (string)PropertyTool.GetAttribute(faceTag, QuickBaseFaceTypeEnum.QUICK_BASE_FACE_TYPE.ToString());
                        switch (baseFaceType)
                        {
                            case "BASE_TOP":
                                if (DatumPlans.Count == 0)
                                {
                                    DatumPlans.Add(faceTag);
                                }
                                break;
                            case "BASE_SIDE":
                                // Side and chamfer faces accumulate every match in the order
                                // GetFaces returns them.
                                DatumFaces.Add(faceTag);
                                break;
                            case "BASE_BOT":
                                break;
                            case "BASE_CHAMFER":
                                DatumChamfers.Add(faceTag);
                                break;
                        }
                    }
                  break;
                case OtherAttributeTypeToLanrelorEnum.None:
                    // In this mode, presence of a named attribute decides membership. One face
                    // can land in several lists.
                    foreach (var face in allFaces)
                    {
                        if (face.SolidFaceType != Face.FaceType.Planar)
                            continue;
                        var faceTag = face.Tag;
                        if (Utils.PropertyTool.CheckPropertyExist(face, "DatumPlan"))
                        {
                            // As in QuickCam mode, only the first face tagged DatumPlan becomes
                            // the datum plane.
                            if (DatumPlans.Count == 0)
                            {
                                DatumPlans.Add(faceTag);
                            }
                        }
                        if (Utils.PropertyTool.CheckPropertyExist(face, "DatumFace"))
                        {
                            DatumFaces.Add(faceTag);
                        }
                        if (Utils.PropertyTool.CheckPropertyExist(face, "DatumChamfer"))
                        {
                            DatumChamfers.Add(faceTag);
                        }
                    }
                    break;
            }
           
        }
        /// <summary>
        ///  自动选取参考面及倒角，不是基准面
        /// </summary>
        private void GetBaseDatumFaces()
        {           
            var box = EleData.ShapeBox;          
            // A side face counts only if its box height is between 3 and maxH; e.g. a shape 30
            // high gives maxH 18, while one 12 high gives 7.2, which is raised to 10.
            var maxH = Math.Max(10d, box.WcsHeight * 0.6);
            // Only faces adjacent to the top face of the first shape are candidates for sides,
            // chamfers and cylinders.
            ufs.Modl.AskAdjacFaces(EleData.Shapes[0].TopFaceData.NxTag, out Tag[] tags);
            // 获取每个侧面边界盒信息
            var allSideFaces = new Dictionary<int, List<DetailedBox>>();
            foreach (var tmpTag in tags)
            {
                var sideFace = NXOpen.Utilities.NXObjectManager.Get(tmpTag) as Face;
                // 过滤非区域面、或非圆柱
                if (sideFace.SolidFaceType != Face.FaceType.Planar
                    && sideFace.SolidFaceType != Face.FaceType.Cylindrical)
                    continue;

                var sideFaceData = new FaceData(tmpTag);
                var sideBox = new DetailedBox(tmpTag, Tag.Null);
                // Direction components are rounded to 7 decimals so the exact comparisons with 1
                // and 0.707 below can match; z is taken as an absolute value.
                var mx = Math.Round(sideFaceData.WcsDirection[0], 7);
                var my = Math.Round(sideFaceData.WcsDirection[1], 7);
                var mz = Math.Abs(Math.Round(sideFaceData.WcsDirection[2], 7));
                if (sideFaceData.FaceType == FaceTypeEnum.Cylinder)
                {
                    // Example: a cylinder box of 20.00 × 20.00 with a 20.0 × 20.0 base marks a
                    // cylinder electrode and switches the middle type to Point.
                    if (mz == 1)
                    {
                        CylinderBoxs.Add(sideBox);
                        var cLength = Math.Round(sideBox.WcsLength, 2);
                        var cWidth = Math.Round(sideBox.WcsWidth, 2);
                        if (cLength == cWidth
                            && EleData.BaseLength== EleData.BaseWidth
                            && cLength== EleData.BaseLength)
                        {
                            IsCylinderElectrode = true;
                            EleData.IsCylinderElectrode = true;
                            EleData.SelectMiddleType = NonStandardMiddleTypeEnum.Point;
                        }
                    }
                    // Cylindrical faces never reach the side-face groups below.
                    continue;
                }

                // A planar face qualifies by height range, or by carrying the DatumFace attribute
                // regardless of its height.
                if ((sideFaceData.FaceType == FaceTypeEnum.BoundedPlane
                    && (sideBox.WcsHeight >= 3)
                    && (sideBox.WcsHeight <= maxH))
                    || PropertyTool.CheckPropertyExist(tmpTag, DatumFaceEnum.DatumFace.ToString()))
                {
                    // Components of about 0.707 mean a face at 45° in XY, treated as a chamfer;
                    // the signs pick the corner, e.g. mx -0.7071 and my 0.7071 set LeftTop.
                    if (Math.Abs(Math.Round(mx, 3)) == 0.707 && Math.Abs(Math.Round(my, 3)) == 0.707)
                    {
                        DatumChamfers.Add(tmpTag);
                        if (mx < 0 && my < 0) { EleData.LeftBot = true; }
                        else if (mx < 0 && my > 0) { EleData.LeftTop = true; }
                        else if (mx > 0 && my > 0) { EleData.RightTop = true; }
                        else if (mx > 0 && my < 0) { EleData.RightBot = true; }
                    }
                    else if (Math.Abs(mx) == 1 || Math.Abs(my) == 1)
                    {                       
                        // Axis-aligned faces are grouped by key: X-facing faces get 9 or 11,
                        // Y-facing faces 19 or 21, e.g. direction (0, -1, 0) gives oy -1 and key
                        // 19.
                        var ox = (int)Math.Round(mx, 1);
                        var oy = (int)Math.Round(my, 1);
                        
                        if (ox != 0)
                        {
                            ox += 10;
                            if (!allSideFaces.ContainsKey(ox))
                            {
                                allSideFaces.Add(ox, new List<DetailedBox>() { sideBox });
                            }
                            else
                            {
                                allSideFaces[ox].Add(sideBox);
                            }
                        }
                        if (oy != 0)
                        {
                            oy += 20;
                            if (!allSideFaces.ContainsKey(oy))
                            {
                                allSideFaces.Add(oy, new List<DetailedBox>() { sideBox });
                            }
                            else
                            {
                                allSideFaces[oy].Add(sideBox);
                            }
                        }
                    }
                }
            }
            // When attributes already supplied a plane and at least two sides, the geometric
            // sides, the cylinder sort and the plane search are all skipped.
            if (DatumPlans.Count > 0 && DatumFaces.Count > 1) return; //有属性的已经找到，对应的一个基准面有两个或以上的基准侧面
            foreach (var allSideFace in allSideFaces)
            {
                if (allSideFace.Value.Count > 1)
                {
                    // Keys above 11 are the Y groups. Sorting puts the face lying furthest out in
                    // the group's direction first: +Y by WcsMaxY descending, -Y ascending, and the
                    // same on WcsMaxX for X.
                    if (allSideFace.Key > 11)
                    {
                        var multiplier = allSideFace.Key - 20;
                        if (multiplier > 0)
                        {
                            allSideFace.Value.Sort(new ValvaNia.Utils.Compare.DetailedBoxComparer(ComparerTypeEnum.WcsMaxY, SortTypeEnum.Desc));
                        }
                        else
                        {
                            allSideFace.Value.Sort(new ValvaNia.Utils.Compare.DetailedBoxComparer(ComparerTypeEnum.WcsMaxY, SortTypeEnum.Asc));
                        }
                    }
                    else
                    {
                        var multiplier = allSideFace.Key - 10;
                        if (multiplier > 0)
                        {                         
                            allSideFace.Value.Sort(new ValvaNia.Utils.Compare.DetailedBoxComparer(ComparerTypeEnum.WcsMaxX, SortTypeEnum.Desc));
                        }
                        else
                        {                          
                            allSideFace.Value.Sort(new ValvaNia.Utils.Compare.DetailedBoxComparer(ComparerTypeEnum.WcsMaxX, SortTypeEnum.Asc));
                        }
                    }
                }
                // Only the first face of each group is added, so the geometric search appends at
                // most four sides after any attribute-tagged ones.
                if (allSideFace.Value.Count > 0)
                {
                    DatumFaces.Add(allSideFace.Value[0].Tag);
                }
            }
            CylinderBoxs.Sort(new ValvaNia.Utils.Compare.DetailedBoxComparerLengthWidth(SortTypeEnum.Desc));
            //检索基准面          
            foreach (var tmpFace in DatumFaces)
            {
                GetBaseDatumPlanes(tmpFace);
                if (DatumPlans.Count > 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Searches the neighbors of a datum side for a plane, then each neighbor's own neighbors.
        /// Recursion goes one level only, because the faces passed down are never in DatumFaces.
        /// </summary>
        private void GetBaseDatumPlanes(Tag datumFace)
        {
            //检索基准面
            ufs.Modl.AskAdjacFaces(datumFace, out Tag[] tags);
            foreach (var tmpTag in tags)
            {
                if (DatumFaces.Contains(tmpTag))
                    continue;
                var sideFaceData = new FaceData(tmpTag);
                var sideBox = new DetailedBox(tmpTag, Tag.Null);
                var mz = Math.Round(sideFaceData.WcsDirection[2], 6);
                // A datum plane must be a bounded plane facing exactly -Z after rounding to 6
                // decimals, with a box longer and wider than 5; only the first such face is kept.
                if (sideFaceData.FaceType == FaceTypeEnum.BoundedPlane
                     && mz == -1
                     && sideBox.WcsLength > 5
                     && sideBox.WcsWidth > 5
                    )
                {
                    if (DatumPlans.Count == 0)
                    {
                        DatumPlans.Add(tmpTag);
                    }
                }
                if (DatumPlans.Count > 0)
                {
                    break;
                }

                if (DatumFaces.Contains(datumFace))
                {
                    GetBaseDatumPlanes(tmpTag);
                }
            }
        }

        /// <summary>
        /// 计算放电点坐标
        /// </summary>
        public void CalcBaseCenterPoint()
        {
            var box = EleData.ShapeBox;
            // In Face mode the WCS is reoriented from the first plane and first side, the
            // discharge point is taken there, and the WCS is then reset to WorkP3 and BaseM3 so
            // later WCS-based values use the base orientation.
            if (EleData.SelectMiddleType == NonStandardMiddleTypeEnum.Face && DatumPlans.Count > 0 && DatumFaces.Count > 0)
            {
                var m3 = CalcTools.GetDatumFaceM3(DatumPlans[0], DatumFaces[0]);
                EleData.PartASM.WCS.SetOriginAndMatrix(EleData.WorkP3, m3);
                List<DetailedBox> allBoxs = new List<DetailedBox>();
                foreach (var tmpTag in DatumPlans)
                {
                    allBoxs.Add(new DetailedBox(tmpTag, Tag.Null));
                }
                foreach (var tmpTag in DatumFaces)
                {
                    allBoxs.Add(new DetailedBox(tmpTag, Tag.Null));
                }
                // The discharge point is the center of the merged box of all datum plane and side
                // faces.
                var dBox = CalcTools.MinMergerBaseDetailedBox(allBoxs.ToArray());
                // A dimension that rounds to 0.0 contributes no half-size, e.g. a merged length of
                // 0.04 leaves the point at WcsMinX.
                var tmpHalfLength = Math.Round(dBox.WcsLength, 1) != 0 ? dBox.WcsLength / 2 : 0;
                var tmpHalfWidth = Math.Round(dBox.WcsWidth, 1) != 0 ? dBox.WcsWidth / 2 : 0;
                var tmpHalfHeight = Math.Round(dBox.WcsHeight, 1) != 0 ? dBox.WcsHeight / 2 : 0;
                var tmpPoint = new double[]
                {
                    dBox.WcsMinX + tmpHalfLength,
                    dBox.WcsMinY + tmpHalfWidth,
                    dBox.WcsMinZ+tmpHalfHeight,
                };
                var absP = CalcTools.GetAbsPoint(tmpPoint);
                EleData.ElectrodeData.GraphicData.BaseAbsPoint = new Point3d(absP[0], absP[1], absP[2]);
                EleData.PartASM.WCS.SetOriginAndMatrix(EleData.WorkP3, EleData.BaseM3);
            }else if (SelectedPoint.Equals(new Point3d(999, 999, 999)))
            {
                var pt = new double[]
                {
                    box.WcsMinX + (box.WcsLength / 2),
                    box.WcsMinY + (box.WcsWidth / 2),
                    box.WcsMinZ
                };
                var absP = CalcTools.GetAbsPoint(pt);
                EleData.ElectrodeData.GraphicData.BaseAbsPoint = new Point3d(absP[0], absP[1], absP[2]);
            }
            else
            {
                EleData.ElectrodeData.GraphicData.BaseAbsPoint = SelectedPoint;
            }           
            // The fixture point is always the top center of the shape box, whichever branch ran
            // above.
            var fixP = new double[]
            {
                box.WcsMinX + (box.WcsLength / 2),
                box.WcsMinY + (box.WcsWidth / 2),
                box.WcsMaxZ
            };
            var fixAbsP = CalcTools.GetAbsPoint(fixP);
            EleData.FixturePoint = new Point3d(fixAbsP[0], fixAbsP[1], fixAbsP[2]);
        }
        /// <summary>
        /// 天地高度更新
        /// </summary>
        public void ChangeBaseHeight()
        {
            // Takes the largest configured clamping height among the active Through, SideMilling
            // and Avoid processes, e.g. Through 15 and Avoid 20 give 20. Wire cut alone marks the
            // base height as manual but keeps the configured clamping height.
            int clampingHeight = EleData.BaseConfig.BaseClampingHeight;
            var isManealClampHeightChanged = false;
            var processClampingHeight = 0;
            if (EleData.IsThrough)
            {
                processClampingHeight = Math.Max(processClampingHeight, EleData.BaseConfig.BaseClampingHeightNCThrough);
                isManealClampHeightChanged = true;
            }
            if (EleData.IsSideMilligng)
            {
                processClampingHeight = Math.Max(processClampingHeight, EleData.BaseConfig.BaseClampingHeightNCSide);
                isManealClampHeightChanged = true;
            }
            if (EleData.IsAvoid)
            {
                processClampingHeight = Math.Max(processClampingHeight, EleData.BaseConfig.BaseClampingHeightAvoidMilling);
                isManealClampHeightChanged = true;
            }

            EleData.IsManealBaseHeight = EleData.IsThrough || EleData.IsSideMilligng || EleData.IsWireCut || EleData.IsAvoid;
            EleData.IsManealClampHeight = isManealClampHeightChanged;
            if (isManealClampHeightChanged)
            {
                clampingHeight = processClampingHeight;
            }
            // The result is written back into BaseConfig, where CalcRoughcast reads it.
            EleData.BaseConfig.BaseClampingHeight = clampingHeight;
        }
        /// <summary>
        /// 计算毛坯大小和装夹高
        /// </summary>
        public void CalcRoughcast(bool showMissingMaterialPrompt = true)
        {
            var referenceBox = EleData.ShapeBox;
            double unilateralValue = EleData.BlankUnilateralOffsetDistance;
            // Blank length and width add the one-sided offset on both sides, e.g. base 25.4 with
            // offset 2 gives 29.4.
            double rawBaseLength = EleData.BaseLength + unilateralValue * 2;
            double rawBaseWidth = EleData.BaseWidth + unilateralValue * 2;
            EleData.BaseHeight = 0;

            // Called before any of the reads of BaseClampingHeight below.
            EleData.ApplyAutomaticClampingHeight();
            double rawBlankHeight = 0;
            //计算坯料高度
            if (EleData.IsBlackAutoIncremental)
            {
                // The plain rounded height is used when increments are off for material size, or
                // off for the active wire-cut or through process.
                if (!EleData.BaseConfig.IsHeightIncrementOfMaterialSize
                    || (EleData.IsWireCut && !EleData.BaseConfig.IsHeightIncrementOfMaterialCut)
                    || (EleData.IsThrough && !EleData.BaseConfig.IsHeightIncrementOfMaterialThrough))
                {
                    // Example: shape height 30.2, clamping height 15 and BaseZC equal to WcsMaxZ
                    // give 45.2 + 1 = 46.2, rounded to 46; a clamping height under 5 adds no extra
                    // 1.
                    rawBlankHeight = Math.Round(referenceBox.WcsHeight + EleData.BaseHeight + EleData.BaseConfig.BaseClampingHeight + (EleData.BaseZC - referenceBox.WcsMaxZ)
                        + (EleData.BaseConfig.BaseClampingHeight < 5 ? 0 : 1), 0); //偏心修改
                }
                else
                {
                    rawBlankHeight = CalcTools.GetIncrementalMin(referenceBox.WcsHeight + EleData.BaseHeight + EleData.BaseConfig.BaseClampingHeight + (EleData.BaseZC - referenceBox.WcsMaxZ), EleData.BaseConfig.MaterialSizeIncremental);
                }
                
            }
            else
            {
                rawBlankHeight = Math.Round(referenceBox.WcsHeight + EleData.BaseHeight + EleData.BaseConfig.BaseClampingHeight + (EleData.BaseZC - referenceBox.WcsMaxZ)) + (EleData.BaseConfig.BaseClampingHeight < 5 ? 0 : 1);
            }
            // A blank height set by hand is kept.
            if (!EleData.IsManualBlankHeight)
            {
                EleData.BlankHeight = EleData.ApplyMinimumBlankHeight(rawBlankHeight);
            }

            // The height passed to the standard-spec lookup is clamping height plus cutting height
            // plus 1.
            double requiredBlankHeight = EleData.BaseConfig.BaseClampingHeight + EleData.CuttingHeight() + 1;
            bool useIncrementalFallback = EleData.IsManualBlankLength || EleData.IsManualBlankWidth
                || EleData.IsManualBlankHeight;

            string materialName = EleData.GetActiveMaterial();
            StandardMaterialSpec matchedMaterial = null;
            // The standard material table is used only in None attribute mode and only when no
            // blank dimension is set by hand; otherwise, or when no spec matches, the raw sizes
            // are used.
            if (OtherAttributeTypeToLanrelor == OtherAttributeTypeToLanrelorEnum.None && !useIncrementalFallback)
            {
                matchedMaterial = EleData.STDMaterialSpec.GetStandardSpec(rawBaseLength, rawBaseWidth, requiredBlankHeight, materialName, showMissingMaterialPrompt);
            }

            if (matchedMaterial != null)
            {
                EleData.BlankLength = matchedMaterial.Length;
                EleData.BlankWidth = matchedMaterial.Width;
                EleData.ElectrodeData.Attribute.Is_Materials_inventory = matchedMaterial.IsInventory;
            }
            else
            {
                if (EleData.IsBlackAutoIncremental)
                {
                    // Hand-set length or width is never overwritten in this fallback.
                    if (!EleData.IsManualBlankLength) EleData.BlankLength = CalcTools.GetIncrementalMin(rawBaseLength, EleData.BaseConfig.MaterialSizeIncremental);
                    if (!EleData.IsManualBlankWidth) EleData.BlankWidth = CalcTools.GetIncrementalMin(rawBaseWidth, EleData.BaseConfig.MaterialSizeIncremental);
                }
                else
                {
                    if (!EleData.IsManualBlankLength) EleData.BlankLength = rawBaseLength;
                    if (!EleData.IsManualBlankWidth) EleData.BlankWidth = rawBaseWidth;
                }
            }

            if (DatumPlans.Count > 0)
            {
                var datumBox = new DetailedBox(DatumPlans[0], NXOpen.Tag.Null);
                // The datum plane's bottom is stored relative to the shape's bottom, e.g. plane
                // WcsMinZ 12 over shape WcsMinZ 0 gives 12; 0 means no plane was found.
                EleData.DatumPlaneMaxZ = datumBox.WcsMinZ - referenceBox.WcsMinZ;
            }
            else
            {
                // 没找到，
                EleData.DatumPlaneMaxZ = 0;
            }

            UpdateFixtureCenterPoint();

        }
        /// <summary>
        /// 更新夹点坐标，及节点
        /// </summary>
        public void UpdateFixtureCenterPoint()
        {
            // BaseXC and BaseYC are used only while FixturePoint is still the default point;
            // otherwise only the XY of the fixture point in WCS is taken.
            var nowPoint = new double[] { EleData.BaseXC, EleData.BaseYC };
            var tmpP = EleData.FixturePoint;
            if (!tmpP.Equals(default(Point3d)))
            {
                nowPoint = CalcTools.GetWCSPoint(EleData.FixturePoint);
            }
            // A flat fixture raises the center by the clamping height, e.g. ZC 30 and clamping
            // height 15 give 45.
            if (EleData.FixtureData.IsFlatFixture)
            {
                EleData.FixtureCentetPoint = new double[] { nowPoint[0], nowPoint[1], EleData.ZC + EleData.BaseConfig.BaseClampingHeight };
            }
            else
            {
                EleData.FixtureCentetPoint = new double[] { nowPoint[0], nowPoint[1], EleData.ZC };
            }

            // The electrode center uses the fixture XY at the bottom of the shape box.
            EleData.ElectrodeData.GraphicData.EleCenterPoint = CalcTools.GetAbsPoint(new double[] { EleData.FixtureCentetPoint[0], EleData.FixtureCentetPoint[1], EleData.ShapeBox.WcsMinZ });
        }

        /// <summary>
        /// 检查数据,按定位点生成电极用。
        /// </summary>
        public bool CheckData()
        {
            EleData.ErrorInformation = string.Empty;
            // Point mode fails with a warning dialog when no point was picked, leaving
            // ErrorInformation empty.
            if (EleData.SelectMiddleType == NonStandardMiddleTypeEnum.Point)
            {
                if (SelectedPoint.Equals(new Point3d(999, 999, 999)))
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Please_select_the_electrode_center_point);
                    return false;
                }
            }
            else
            {
                // Face mode needs one datum plane and at least two sides.
                if (DatumPlans.Count < 1 || DatumFaces.Count < 2)
                {
                    EleData.ErrorInformation = ToolsRes.Please_select_datum_plane_and_side_face;
                    return false;
                }
                // With exactly two sides, the angle between them about the plane's direction, cut
                // to an integer, must be 90 or 270, e.g. 89.6 becomes 89 and fails.
                if (DatumFaces.Count < 3)
                {
                    FaceData datumPlane = new FaceData(DatumPlans[0]);
                    FaceData face1 = new FaceData(DatumFaces[0]);
                    FaceData face2 = new FaceData(DatumFaces[1]);
                    var mx = Math.Abs(Math.Round(face1.WcsDirection[0], 5));
                    bool isAxisAligned = mx == 0.0 || mx == 1;
                    int angle = (int)CalcTools.GetAngle(face1.Direction, face2.Direction, datumPlane.Direction);
                    // A first side that is not axis-aligned is also rejected when the plane faces
                    // exactly -Z.
                    if ((angle != 90 && angle != 270) || (!isAxisAligned && Math.Round(datumPlane.WcsDirection[2], 5) == -1))
                    {
                        EleData.ErrorInformation = ToolsRes.Please_select_a_right_angled_datum_plane_and_a_side;
                        return false;
                    }
                }
                // The list object itself is assigned, so later changes to DatumFaces show up in
                // GraphicData too.
                EleData.ElectrodeData.GraphicData.BaseDatumFaces = DatumFaces;
            }
            // The discharge point is recomputed and chamfers filled in before EleData's own check
            // gives the final result.
            CalcBaseCenterPoint();
            ReLoadChamfer();
            return EleData.CheckData();
        }
        /// <summary>
        /// 根据坐标列表，读取缺失的斜度
        /// </summary>
        private void ReLoadChamfer()
        {
            // Runs only when no chamfer was found earlier; it scans faces next to each datum side
            // for 45° faces.
            if (DatumChamfers.Count > 0) return;
            foreach (var face in DatumFaces)
            {
                ufs.Modl.AskAdjacFaces(face, out Tag[] tags);
                foreach (var adjacentTag in tags)
                {
                    var adjacentObject = NXOpen.Utilities.NXObjectManager.Get(adjacentTag);
                    if (!(adjacentObject is Face sideFace))
                        continue;
                    // 过滤非区域面、或非圆柱
                    if (sideFace.SolidFaceType != Face.FaceType.Planar
                        && sideFace.SolidFaceType != Face.FaceType.Cylindrical)
                        continue;

                    var sideFaceData = new FaceData(adjacentTag);
                    var mx = Math.Round(sideFaceData.WcsDirection[0], 7);
                    var my = Math.Round(sideFaceData.WcsDirection[1], 7);
                    var mz = Math.Abs(Math.Round(sideFaceData.WcsDirection[2], 7));
                    if (Math.Abs(Math.Round(mx, 3)) == 0.707 && Math.Abs(Math.Round(my, 3)) == 0.707)
                    {
                        // Each chamfer face is added once even if it borders several datum sides.
                        if (DatumChamfers.Contains(adjacentTag)) continue;
                        DatumChamfers.Add(adjacentTag);
                        if (mx < 0 && my < 0) { EleData.LeftBot = true; }
                        else if (mx < 0 && my > 0) { EleData.LeftTop = true; }
                        else if (mx > 0 && my > 0) { EleData.RightTop = true; }
                        else if (mx > 0 && my < 0) { EleData.RightBot = true; }
                    }
                }
            }
        }

        /// <summary>
        /// 检查数据,按定位点生成电极用。
        /// </summary>
        public bool CheckDataOtherElectorde()
        {
            // Rejects Point mode and a missing plane or sides with its own messages, then runs
            // CheckData for the rest of the checks.
            if (EleData.SelectMiddleType == NonStandardMiddleTypeEnum.Point)
            {
                EleData.ErrorInformation = ToolsRes.Please_manually_set_the_shaped_electrode;
                return false;
            }
            if (DatumPlans.Count < 1 || DatumFaces.Count < 2)
            {
                EleData.ErrorInformation= ToolsRes.Can_t_find_the_electrode_direction_and_datum_plane;
                return false;
            }
            return CheckData();
        }
    }
}
