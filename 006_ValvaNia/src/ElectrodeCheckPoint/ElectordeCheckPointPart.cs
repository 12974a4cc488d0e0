using System;
using System.Collections.Generic;
using System.Linq;
using DormeTia;
using DormeTia.Server;
using GalnoZo.Config;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;

namespace ValvaNia.ElectrodeCheckPoint
{
    /// <summary>
    /// The measuring points of one electrode part: it finds the electrode body and sorts its faces
    /// into datum plane (attribute "DatumPlan"), datum sides ("DatumFace") and shape faces (the
    /// faces on the side the datum plane faces), loads the probe styli from the stylus template
    /// part, makes the points (each with a stylus that does not collide with the electrode), and
    /// saves them to / reads them from the electrode's check-point file.
    /// Point numbers: shape points from 1, reverse-side points from 501, datum plane points from
    /// 909, datum side points from 901, EDM Z points from 801.
    /// </summary>
    public class ElectordeCheckPointPart
    {
        /// <summary>Styli are bodies of the template part on layers from this one up.</summary>
        private const int CheckPinFirstLayer = 210;

        private readonly UFSession ufs = UFSession.GetUFSession();

        private readonly List<CheckPinGroup> checkPinGroups = new List<CheckPinGroup>();
        private readonly List<CheckPinData> allCheckPins = new List<CheckPinData>();
        private readonly List<Tag> deletePointTags = new List<Tag>();
        private readonly Dictionary<Tag, int> originalFaceColors = new Dictionary<Tag, int>();
        private CheckPinGroup curCheckPinGroup;
        private double[] datumPlaneNormal = new double[] { 0, 0, 1 };
        private double datumPlaneLevel;
        private bool isAutomaticPointGeneration;

        public ElectordeCheckPointPart(Part part)
        {
            this.ElectrodePart = part;
            this.WarningInfos = new List<string>();
            this.AllCheckPinNames = new List<string>();
            this.AllCheckPoints = new List<ViewCheckPoint>();
            this.ElectrodeShapePoints = new List<ViewCheckPoint>();
            this.ElectrodeReverseSideCheckPoints = new List<ViewCheckPoint>();
            this.DatumPlanePoints = new List<ViewCheckPoint>();
            this.DatumSideFacePoints = new List<ViewCheckPoint>();
            this.EDMDatumPlaneZCheckPoints = new List<ViewCheckPoint>();
            this.RoughFinePs = new List<ViewCheckPoint>();
            this.AllFaces = new List<Face>();
            this.ShapeFaces = new List<Face>();
            this.DatumPlaneTags = new List<Tag>();
            this.DatumPlaneZTags = new List<Tag>();
            this.DatumFaceTags = new List<Tag>();
            this.DatumFaceXYTags = new List<Tag>();
            this.PointTags = new List<Tag>();
            this.OriginalPartState = new OriginalPartStaus();
            if (part != null)
                this.OriginalCoordinate = part.WCS.Origin;
        }

        #region data
        public Part ElectrodePart { get; private set; }
        public Body ElectrodeBody { get; private set; }
        public ElectrodeCheckPointTemplate CheckPointConfig { get; set; }
        public ElectrodeAttribute EleAttribute { get; set; }
        public OriginalPartStaus OriginalPartState { get; set; }
        public List<string> WarningInfos { get; set; }
        public string PromptInfoation { get; set; } = string.Empty;
        public string MainProbeStylus { get; set; } = string.Empty;
        public List<string> AllCheckPinNames { get; set; }
        public bool IsSavePmiPoint { get; set; }
        public bool IsManualCheckPoint { get; set; }
        public bool IsReTest { get; set; }
        public bool IsOnlyRead { get; set; }
        public bool IsLoadDataFinish { get; set; }
        public bool UpLoad { get; set; }
        public CheckPointCraftTypeEnum CheckCraftType { get; set; } = CheckPointCraftTypeEnum.CNC;
        public double UpperTolerance { get; set; }
        public double LowerTolerance { get; set; }

        /// <summary>True when the datum plane faces along the WCS Z axis.</summary>
        public bool IsVectorZ { get; private set; } = true;

        /// <summary>The WCS origin when the part was opened; SetStartOriginalCoordinate goes back to it.</summary>
        public Point3d OriginalCoordinate { get; private set; }

        /// <summary>Centre of the datum plane: the origin shape and reverse-side points are measured from.</summary>
        public Point3d DatumBasePoint { get; private set; }

        /// <summary>Origin of a measurement without fixture: the centre of the electrode's far end (opposite the shape).</summary>
        public Point3d WithoutFixtureOrigin { get; private set; }

        public List<Face> AllFaces { get; private set; }
        public List<Face> ShapeFaces { get; private set; }
        public List<Tag> DatumPlaneTags { get; private set; }
        public List<Tag> DatumPlaneZTags { get; private set; }
        public List<Tag> DatumFaceTags { get; private set; }
        public List<Tag> DatumFaceXYTags { get; private set; }
        public List<Tag> PointTags { get; private set; }

        public List<ViewCheckPoint> AllCheckPoints { get; private set; }
        public List<ViewCheckPoint> ElectrodeShapePoints { get; private set; }
        public List<ViewCheckPoint> ElectrodeReverseSideCheckPoints { get; private set; }
        public List<ViewCheckPoint> DatumPlanePoints { get; private set; }
        public List<ViewCheckPoint> DatumSideFacePoints { get; private set; }
        public List<ViewCheckPoint> EDMDatumPlaneZCheckPoints { get; private set; }

        /// <summary>Shape points carrying a rough/fine craft although the electrode is not a rough-and-fine one.</summary>
        public List<ViewCheckPoint> RoughFinePs { get; private set; }

        private string ElectrodeId => EleAttribute == null ? string.Empty : EleAttribute.Electorde_ID ?? string.Empty;
        #endregion

        #region analyse
        /// <summary>
        /// Reads the electrode: attributes, body, face roles, datum base point and styli.
        /// IsLoadDataFinish tells whether it succeeded; WarningInfos says why not.
        /// </summary>
        public void Analyze()
        {
            this.IsLoadDataFinish = false;
            if (this.ElectrodePart == null)
            {
                this.WarningInfos.Add(ToolsRes.Please_open_a_file);
                return;
            }
            if (this.CheckPointConfig == null)
                this.CheckPointConfig = (ElectrodeCheckPointTemplate)ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();
            this.EleAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(this.ElectrodePart);
            if (string.IsNullOrEmpty(this.EleAttribute.Electorde_ID))
            {
                this.WarningInfos.Add(ToolsRes.No_electrode_properties);
                return;
            }
            if (this.UpperTolerance == 0 && this.LowerTolerance == 0)
            {
                this.UpperTolerance = this.EleAttribute.Tolerance_Maximum;
                this.LowerTolerance = this.EleAttribute.Tolerance_Minimum;
            }
            this.ElectrodeBody = FindElectrodeBody();
            if (this.ElectrodeBody == null)
            {
                this.WarningInfos.Add(ToolsRes.Electrode_entity_cannot_be_obtained);
                return;
            }
            if (!ReadFaces())
                return;
            if (this.IsOnlyRead)
            {
                this.IsLoadDataFinish = true;
                return;
            }
            InitCheckPinDatas();
            if (this.allCheckPins.Count == 0)
            {
                this.WarningInfos.Add(ToolsRes.No_measuring_needle);
                return;
            }
            this.IsLoadDataFinish = true;
        }

        private Body FindElectrodeBody()
        {
            Body[] bodies = this.ElectrodePart.Bodies.ToArray().Where(b => b.IsSolidBody && b.Layer < CheckPinFirstLayer).ToArray();
            return bodies.FirstOrDefault(b => PropertyTool.IsElectrode(b)) ?? bodies.FirstOrDefault();
        }

        private static double Dot(double[] a, double[] b) { return a[0] * b[0] + a[1] * b[1] + a[2] * b[2]; }

        /// <summary>
        /// Sorts the body's faces by role. The datum plane's normal points toward the shape, so
        /// shape faces are the other faces lying on that side of the plane.
        /// </summary>
        private bool ReadFaces()
        {
            this.AllFaces.Clear(); this.ShapeFaces.Clear();
            this.DatumPlaneTags.Clear(); this.DatumPlaneZTags.Clear(); this.DatumFaceTags.Clear(); this.DatumFaceXYTags.Clear();
            List<FaceData> planes = new List<FaceData>();
            List<FaceData> others = new List<FaceData>();
            foreach (Face face in this.ElectrodeBody.GetFaces())
            {
                this.AllFaces.Add(face);
                FaceData fd = new FaceData(face.Tag);
                if (PropertyTool.CheckPropertyExist(face, "DatumPlan"))
                {
                    this.DatumPlaneTags.Add(face.Tag);
                    if (Math.Abs(Math.Round(fd.WcsDirection[2], 5)) == 1)
                        this.DatumPlaneZTags.Add(face.Tag);
                    planes.Add(fd);
                }
                else if (PropertyTool.CheckPropertyExist(face, "DatumFace"))
                {
                    this.DatumFaceTags.Add(face.Tag);
                    if (Math.Abs(Math.Round(fd.WcsDirection[2], 5)) == 0)
                        this.DatumFaceXYTags.Add(face.Tag);
                }
                else
                {
                    others.Add(fd);
                }
            }
            if (planes.Count == 0)
            {
                this.WarningInfos.Add(ToolsRes.Can_not_find_the_datum_plane);
                return false;
            }
            if (this.DatumFaceTags.Count == 0)
            {
                this.WarningInfos.Add(ToolsRes.Can_not_find_the_datum_side);
                return false;
            }
            this.IsVectorZ = this.DatumPlaneZTags.Count == planes.Count;
            this.datumPlaneNormal = planes[0].WcsDirection;
            this.datumPlaneLevel = Dot(planes[0].WcsPoint, this.datumPlaneNormal);
            foreach (FaceData fd in others)
            {
                if (Dot(fd.WcsPoint, this.datumPlaneNormal) - this.datumPlaneLevel > 0.001)
                {
                    Face face = NXObjectManager.Get(fd.NxTag) as Face;
                    if (face != null)
                        this.ShapeFaces.Add(face);
                }
            }
            // Datum base point: centre of the datum plane faces' box, on the plane.
            DetailedBox planeBox = CalcTools.MergerDetailedBox(planes.Select(p => new DetailedBox(p.NxTag, Tag.Null)).ToArray());
            double[] basePoint = new double[] { planeBox.WcsMinX + planeBox.WcsLength / 2, planeBox.WcsMinY + planeBox.WcsWidth / 2, planes[0].WcsPoint[2] };
            if (!this.IsVectorZ)
                basePoint = planes[0].WcsPoint;
            this.DatumBasePoint = CalcTools.GetAbsPoint3d(basePoint);
            DetailedBox bodyBox = GetElectrodeMergerBox();
            double farZ = this.datumPlaneNormal[2] >= 0 ? bodyBox.WcsMinZ : bodyBox.WcsMaxZ;
            this.WithoutFixtureOrigin = CalcTools.GetAbsPoint3d(new double[] { basePoint[0], basePoint[1], farZ });
            return true;
        }

        /// <summary>The box of the electrode body in the WCS.</summary>
        public DetailedBox GetElectrodeMergerBox()
        {
            Body body = this.ElectrodeBody ?? FindElectrodeBody();
            return body == null ? new DetailedBox() : new DetailedBox(body.Tag, Tag.Null);
        }

        /// <summary>Puts the WCS back at the origin the part had when it was opened.</summary>
        public void SetStartOriginalCoordinate()
        {
            if (this.ElectrodePart != null)
                this.ElectrodePart.WCS.Origin = this.OriginalCoordinate;
        }
        #endregion

        #region styli
        private void InitCheckPinDatas()
        {
            if (this.checkPinGroups.Count > 0)
                return;
            string modelPath = PubTools.GetBaseParentPath() + this.CheckPointConfig.TemplateName;
            try
            {
                ImportPartModes importMode = new ImportPartModes();
                importMode.layer_mode = 1;
                this.ufs.Part.Import(modelPath, ref importMode, new double[9] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, new double[3], 1, out Tag instanceTag);
                LoadPinDatas();
                foreach (int layer in this.allCheckPins.Where(p => p.PinBody != null).Select(p => p.PinBody.Layer).Distinct().ToList())
                    this.ufs.Layer.SetStatus(layer, UFConstants.UF_LAYER_INACTIVE_LAYER);
                foreach (CheckPinData pin in this.allCheckPins)
                    pin.PinBody?.Blank();
            }
            catch (Exception err)
            {
                this.WarningInfos.Add(err.Message);
            }
        }

        /// <summary>
        /// Groups the template's styli by probe head; the "Z" stylus of a group is its main one,
        /// and the first "-Z" stylus serves every group that has none.
        /// </summary>
        private void LoadPinDatas()
        {
            CheckPinData upPin = null;
            foreach (Body body in this.ElectrodePart.Bodies.ToArray())
            {
                if (body.Layer < CheckPinFirstLayer)
                    continue;
                CheckPinAttribute property = PropertyTool.GetProperty<CheckPinAttribute>(body);
                if (string.IsNullOrEmpty(property.Check_Head_Name))
                    continue;
                CheckPinData pin = new CheckPinData { PinBody = body, PinBodyAttribute = property };
                if (!this.AllCheckPinNames.Contains(property.Check_Head_Name) && property.Use_Direction != "-Z")
                    this.AllCheckPinNames.Add(property.Check_Head_Name);
                Face sphere = body.GetFaces().FirstOrDefault(f => f.SolidFaceType == Face.FaceType.Spherical && PropertyTool.CheckPropertyExist(f, "PinSphere"));
                if (sphere == null)
                    continue;
                pin.CheckPinSphereFaceTag = sphere.Tag;
                pin.RestCenterPoint();
                if (upPin == null && property.Use_Direction == "-Z")
                    upPin = pin;
                this.allCheckPins.Add(pin);
            }
            foreach (CheckPinData pin in this.allCheckPins)
            {
                string head = pin.PinBodyAttribute.Check_Head_Name;
                CheckPinGroup group = this.checkPinGroups.FirstOrDefault(g => g.Main_Probe_Stylus_Name == head);
                if (group == null)
                {
                    group = new CheckPinGroup { Main_Probe_Stylus_Name = head };
                    this.checkPinGroups.Add(group);
                }
                string direction = pin.PinBodyAttribute.Use_Direction;
                if (direction == "Z")
                    group.MainCheckPin = pin;
                if (!group.CheckPins.ContainsKey(direction))
                    group.CheckPins.Add(direction, new List<CheckPinData>());
                group.CheckPins[direction].Add(pin);
            }
            if (upPin != null)
            {
                foreach (CheckPinGroup group in this.checkPinGroups)
                    if (!group.CheckPins.ContainsKey("-Z"))
                        group.CheckPins.Add("-Z", new List<CheckPinData> { upPin });
            }
            SetCurPinGroup();
        }

        /// <summary>The stylus group of MainProbeStylus (the template's default when empty, else the first group).</summary>
        public void SetCurPinGroup()
        {
            if (string.IsNullOrEmpty(this.MainProbeStylus) && this.CheckPointConfig != null)
                this.MainProbeStylus = this.CheckPointConfig.DefaultProbeStylus;
            this.curCheckPinGroup = this.checkPinGroups.FirstOrDefault(g => g.Main_Probe_Stylus_Name == this.MainProbeStylus) ?? this.checkPinGroups.FirstOrDefault();
        }

        /// <summary>Gives the point the first stylus (main one first, then those of its direction) that does not collide.</summary>
        private bool GetCheckPin(ViewCheckPoint point)
        {
            if (this.curCheckPinGroup == null)
                return false;
            List<CheckPinData> candidates = new List<CheckPinData>();
            if (point.DirectionName == "Z" && this.curCheckPinGroup.MainCheckPin != null)
                candidates.Add(this.curCheckPinGroup.MainCheckPin);
            if (this.curCheckPinGroup.CheckPins.TryGetValue(point.DirectionName ?? string.Empty, out List<CheckPinData> pins))
            {
                List<CheckPinData> sorted = new List<CheckPinData>(pins);
                sorted.Sort(new CheckPinCompare());
                candidates.AddRange(sorted.Where(p => !candidates.Contains(p)));
            }
            foreach (CheckPinData pin in candidates)
            {
                if (!CheckInterference(point, pin, (decimal)RetreatDistance()))
                {
                    point.CheckPin = pin;
                    return true;
                }
            }
            return false;
        }

        private double RetreatDistance()
        {
            double retreat = this.CheckPointConfig.DefaultRetreatDistance;
            if (retreat < 0.1)
                retreat = ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.DefaultRetreatDistance;
            return retreat;
        }

        /// <summary>
        /// True when the stylus collides with the electrode at the point (touching, along the
        /// retreat path, or backed off by its radius plus the retreat distance). A missing stylus
        /// counts as colliding.
        /// </summary>
        public bool CheckInterference(ViewCheckPoint pointData, CheckPinData pinData, decimal retreatDistance)
        {
            if (pinData == null || pinData.PinBody == null || this.ElectrodeBody == null)
                return true;
            MoveCheckPin(pointData, pinData);
            if (BodyTools.BodyCheckInterference(this.ElectrodeBody.Tag, pinData.PinBody.Tag))
                return true;
            if (retreatDistance < 0.1M)
                retreatDistance = (decimal)RetreatDistance();
            pointData.RetreatDistance = (double)retreatDistance;
            Tag cylinder = Tag.Null;
            try
            {
                if ((double)retreatDistance > pinData.PinBodyAttribute.Check_Pin_Radius * 2)
                {
                    cylinder = BodyTools.CreateCylinder(CalcTools.GetWCSPoint(pinData.CurSpherePoint), pinData.PinBodyAttribute.Check_Pin_Radius * 2 + 0.1, (double)retreatDistance, pointData.Direction);
                    if (BodyTools.BodyCheckInterference(this.ElectrodeBody.Tag, cylinder))
                        return true;
                }
            }
            finally
            {
                if (cylinder != Tag.Null)
                    this.ufs.Obj.DeleteObject(cylinder);
            }
            double[] start = CalcTools.GetWCSPoint(pinData.CurSpherePoint);
            double[] backedOff = PointToDistance(pointData.WcsPoint, pointData.Direction, pinData.PinBodyAttribute.Check_Pin_Radius + (double)retreatDistance);
            if (BodyTools.MoveBodytag(pinData.PinBody.Tag, start, backedOff) != null)
                pinData.RestCenterPoint();
            return BodyTools.BodyCheckInterference(this.ElectrodeBody.Tag, pinData.PinBody.Tag);
        }

        /// <summary>Moves the stylus so its ball touches the point (centre one radius out along the point's direction).</summary>
        public bool MoveCheckPin(ViewCheckPoint pointData, CheckPinData pinData)
        {
            if (pinData?.PinBody == null || pinData.CurSpherePoint == null)
                return false;
            double[] start = CalcTools.GetWCSPoint(pinData.CurSpherePoint);
            double[] target = PointToDistance(pointData.WcsPoint, pointData.Direction, pinData.PinBodyAttribute.Check_Pin_Radius);
            if (BodyTools.MoveBodytag(pinData.PinBody.Tag, start, target) == null)
                return false;
            pinData.RestCenterPoint();
            return true;
        }

        private static double[] PointToDistance(double[] point, double[] direction, double distance)
        {
            return new double[] { point[0] + direction[0] * distance, point[1] + direction[1] * distance, point[2] + direction[2] * distance };
        }
        #endregion

        #region points
        /// <summary>"X", "-X", "Y", "-Y", "Z" or "-Z": the axis the WCS direction is closest to.</summary>
        private static string DirectionName(double[] wcsDirection)
        {
            double x = wcsDirection[0], y = wcsDirection[1], z = wcsDirection[2];
            if (Math.Abs(z) >= Math.Abs(x) && Math.Abs(z) >= Math.Abs(y))
                return z >= 0 ? "Z" : "-Z";
            if (Math.Abs(x) >= Math.Abs(y))
                return x >= 0 ? "X" : "-X";
            return y >= 0 ? "Y" : "-Y";
        }

        /// <summary>The face normal at the picked point (the face's direction; a cylinder points from its axis to the point).</summary>
        public Direction GetVector(Tag faceTag, Point point)
        {
            FaceData fd = new FaceData(faceTag);
            double[] v = fd.Direction;
            if (fd.FaceType == FaceTypeEnum.Cylinder && point != null)
            {
                double[] p = { point.Coordinates.X, point.Coordinates.Y, point.Coordinates.Z };
                double[] axis = fd.Direction;
                double[] d = { p[0] - fd.AbsPoint[0], p[1] - fd.AbsPoint[1], p[2] - fd.AbsPoint[2] };
                double along = Dot(d, axis);
                double[] radial = { d[0] - along * axis[0], d[1] - along * axis[1], d[2] - along * axis[2] };
                double len = Math.Sqrt(Dot(radial, radial));
                if (len > 1e-9)
                    v = new[] { radial[0] / len, radial[1] / len, radial[2] / len };
            }
            Point3d origin = point != null ? point.Coordinates : new Point3d(fd.AbsPoint[0], fd.AbsPoint[1], fd.AbsPoint[2]);
            return Session.GetSession().Parts.Work.Directions.CreateDirection(origin, new Vector3d(v[0], v[1], v[2]), SmartObject.UpdateOption.WithinModeling);
        }

        /// <summary>
        /// A point of the given WCS position and absolute direction on the face, with a stylus
        /// that does not collide; null when it lies off the face (more than 0.01), is closer than
        /// the minimum spacing to another point, or no stylus fits.
        /// </summary>
        private ViewCheckPoint CreateViewCheckPoint(double[] wcsPoint, double[] direction, FaceData faceData, string directionName, bool checkSpacing)
        {
            double[] absPoint = CalcTools.GetAbsPoint(wcsPoint);
            Point probe = Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(absPoint[0], absPoint[1], absPoint[2]));
            double distToFace;
            try
            {
                distToFace = CalcTools.GetDist(faceData.NxTag, probe.Tag);
            }
            finally
            {
                this.ufs.Obj.DeleteObject(probe.Tag);
            }
            if (distToFace > 0.01)
                return null;
            double minSpacing = this.CheckPointConfig.MinDistanceBetweenCheckPoints;
            if (checkSpacing && minSpacing > 0 && this.AllCheckPoints.Any(p => p.AbsPoint != null &&
                Math.Pow(p.AbsPoint[0] - absPoint[0], 2) + Math.Pow(p.AbsPoint[1] - absPoint[1], 2) + Math.Pow(p.AbsPoint[2] - absPoint[2], 2) < minSpacing * minSpacing))
                return null;
            ViewCheckPoint point = new ViewCheckPoint
            {
                ElectrodeId = this.ElectrodeId,
                Face = faceData,
                AbsPoint = absPoint,
                Direction = direction,
                DirectionName = directionName,
                CheckCraftType = this.CheckCraftType.ToString(),
                CreateAt = DateTime.Now,
            };
            if (!GetCheckPin(point))
                return null;
            point.ToleranceMax = this.UpperTolerance;
            point.ToleranceMin = this.LowerTolerance;
            this.ufs.Curve.CreatePoint(absPoint, out Tag pointTag);
            if (this.CheckPointConfig.PointTagColor > 0)
                this.ufs.Obj.SetColor(pointTag, this.CheckPointConfig.PointTagColor);
            point.PointTag = pointTag;
            this.PointTags.Add(pointTag);
            this.AllCheckPoints.Add(point);
            return point;
        }

        private static int FindUnusedId(int startId, int endId, List<ViewCheckPoint> points)
        {
            for (int i = startId; i <= endId; i++)
                if (!points.Any(p => p.PointId == i))
                    return i;
            return endId;
        }

        private ViewCheckPoint AddShapePoint(double[] absPoint, FaceData faceData, Direction direction, bool reverseSide, bool checkSpacing)
        {
            double[] dir = { direction.Vector.X, direction.Vector.Y, direction.Vector.Z };
            double[] wcsDir = CalcTools.AbsDirToWcsDir(dir);
            ViewCheckPoint point = CreateViewCheckPoint(CalcTools.GetWCSPoint(absPoint), dir, faceData, DirectionName(wcsDir), checkSpacing);
            if (point == null)
                return null;
            point.IsReverseSide = reverseSide;
            point.IsOffsetSparkGap = true;
            if (reverseSide)
            {
                point.PointId = FindUnusedId(501, 800, this.ElectrodeReverseSideCheckPoints);
                this.ElectrodeReverseSideCheckPoints.Add(point);
            }
            else
            {
                point.PointId = FindUnusedId(1, 500, this.ElectrodeShapePoints);
                this.ElectrodeShapePoints.Add(point);
            }
            return point;
        }

        public ViewCheckPoint ManualAddShapeFacePoint(double[] absPoint, FaceData faceData, Direction direction)
        {
            return AddShapePoint(absPoint, faceData, direction, false, false);
        }

        public ViewCheckPoint ManualAddShapeReverseSideFacePoint(double[] absPoint, FaceData faceData, Direction direction)
        {
            return AddShapePoint(absPoint, faceData, direction, true, false);
        }

        /// <summary>A datum plane point (WCS position) measured along the plane's normal; numbered from 909.</summary>
        public ViewCheckPoint AddPointToDatumPlane(double[] wcsPoint, FaceData faceData, string axis)
        {
            ViewCheckPoint point = CreateViewCheckPoint(wcsPoint, faceData.Direction, faceData, DirectionName(faceData.WcsDirection), this.isAutomaticPointGeneration);
            if (point == null)
                return null;
            point.IsOffsetSparkGap = false;
            point.PointCode = axis ?? string.Empty;
            point.PointId = FindUnusedId(909, 1200, this.DatumPlanePoints);
            this.DatumPlanePoints.Add(point);
            return point;
        }

        /// <summary>A datum side point (WCS position) measured along the side's normal; numbered from 901.</summary>
        public ViewCheckPoint AddPointToDatumFace(double[] wcsPoint, FaceData faceData, string axis)
        {
            ViewCheckPoint point = CreateViewCheckPoint(wcsPoint, faceData.Direction, faceData, DirectionName(faceData.WcsDirection), this.isAutomaticPointGeneration);
            if (point == null)
                return null;
            point.IsOffsetSparkGap = false;
            point.PointCode = axis ?? string.Empty;
            point.PointId = FindUnusedId(901, 908, this.DatumSideFacePoints);
            this.DatumSideFacePoints.Add(point);
            return point;
        }

        /// <summary>An EDM Z touch point on the datum plane; numbered from 801.</summary>
        public ViewCheckPoint AddEDMZPointToDatumPlane(double[] wcsPoint, FaceData faceData)
        {
            ViewCheckPoint point = CreateViewCheckPoint(wcsPoint, faceData.Direction, faceData, DirectionName(faceData.WcsDirection), false);
            if (point == null)
                return null;
            point.IsOffsetSparkGap = false;
            point.PointId = FindUnusedId(801, 900, this.EDMDatumPlaneZCheckPoints);
            this.EDMDatumPlaneZCheckPoints.Add(point);
            return point;
        }

        /// <summary>Removes a point from every list and deletes its marker.</summary>
        public void DelPoint(ViewCheckPoint pointData)
        {
            if (pointData == null)
                return;
            this.ElectrodeShapePoints.Remove(pointData);
            this.ElectrodeReverseSideCheckPoints.Remove(pointData);
            this.DatumPlanePoints.Remove(pointData);
            this.DatumSideFacePoints.Remove(pointData);
            this.EDMDatumPlaneZCheckPoints.Remove(pointData);
            this.RoughFinePs.Remove(pointData);
            this.AllCheckPoints.Remove(pointData);
            this.PointTags.Remove(pointData.PointTag);
            this.deletePointTags.Add(pointData.PointTag);
            if (pointData.PointTag != Tag.Null && NXObjectManager.Get(pointData.PointTag) != null)
                this.ufs.Obj.DeleteObject(pointData.PointTag);
        }

        public void CreateCheckPointData()
        {
            CreateCheckPointData(false);
        }

        /// <summary>
        /// Makes the points anew: four datum plane points inset DatumPlaneCheckPointToEdgeDistance
        /// from the plane's corners, one point per datum side (mid-width, DatumSideCheckPointToTopEdgeDistance
        /// from the plane), an EDM Z point at the plane's centre when configured, and one point at the
        /// centre of each shape face (at most LimitTheNumberCheckPoints). Shape faces that got no
        /// point take UncreatedPointsFaceColor.
        /// </summary>
        public void CreateCheckPointData(bool isDialogLoad)
        {
            foreach (ViewCheckPoint point in this.AllCheckPoints.ToList())
                DelPoint(point);
            FaceColorToOriginal();
            SetCurPinGroup();
            this.isAutomaticPointGeneration = true;
            CheckPointTiming timing = CheckPointTiming.Begin(this.ElectrodeId);
            try
            {
                CreateDatumPlanePoints();
                CreateDatumSidePoints();
                int limit = this.CheckPointConfig.LimitTheNumberCheckPoints;
                foreach (Face face in this.ShapeFaces)
                {
                    if (limit > 0 && this.ElectrodeShapePoints.Count >= limit)
                        break;
                    CheckPointTiming.Snapshot before = timing.Capture();
                    FaceData fd = new FaceData(face.Tag);
                    timing.CandidateCount++;
                    ViewCheckPoint point = AddShapePoint(fd.AbsPoint, fd, GetVector(face.Tag, null), false, true);
                    if (point != null)
                        timing.AcceptedCount++;
                    else
                        MarkFace(face.Tag, this.CheckPointConfig.UncreatedPointsFaceColor);
                    timing.RecordFace(face.Tag, point == null ? 0 : 1, before);
                }
                if (this.ShapeFaces.Count > 0 && this.ElectrodeShapePoints.Count * 10 < this.ShapeFaces.Count * 9)
                    this.WarningInfos.Add(ToolsRes.More_than_10_of_the_surfaces_of_the_shape_do_not_have_points_created_Please_create_points_manually);
            }
            finally
            {
                this.isAutomaticPointGeneration = false;
                timing.Finish();
            }
            ElectrodeShapePointsSort();
        }

        private IEnumerable<FaceData> DatumPlanes()
        {
            return (this.IsVectorZ ? this.DatumPlaneTags : this.DatumPlaneZTags.Count > 0 ? this.DatumPlaneZTags : this.DatumPlaneTags).Select(t => new FaceData(t));
        }

        private void CreateDatumPlanePoints()
        {
            double inset = this.CheckPointConfig.DatumPlaneCheckPointToEdgeDistance;
            foreach (FaceData plane in DatumPlanes())
            {
                if (this.DatumPlanePoints.Count >= 4)
                    break;
                DetailedBox box = new DetailedBox(plane.NxTag, Tag.Null);
                double z = plane.WcsPoint[2];
                double[][] corners =
                {
                    new[] { box.WcsMinX + inset, box.WcsMinY + inset, z },
                    new[] { box.WcsMaxX - inset, box.WcsMinY + inset, z },
                    new[] { box.WcsMaxX - inset, box.WcsMaxY - inset, z },
                    new[] { box.WcsMinX + inset, box.WcsMaxY - inset, z },
                };
                foreach (double[] corner in corners)
                {
                    if (this.DatumPlanePoints.Count >= 4)
                        break;
                    AddPointToDatumPlane(corner, plane, Math.Abs(corner[0]) > Math.Abs(corner[1]) ? (corner[0] > 0 ? "X" : "-X") : (corner[1] > 0 ? "Y" : "-Y"));
                }
            }
            if (this.CheckPointConfig.IsEDMAutomaticMiddleZPoint)
            {
                FaceData plane = DatumPlanes().FirstOrDefault();
                if (plane != null)
                    AddEDMZPointToDatumPlane(CalcTools.GetWCSPoint(new[] { this.DatumBasePoint.X, this.DatumBasePoint.Y, this.DatumBasePoint.Z }), plane);
            }
        }

        private void CreateDatumSidePoints()
        {
            double fromPlane = this.CheckPointConfig.DatumSideCheckPointToTopEdgeDistance;
            foreach (Tag tag in this.IsVectorZ ? this.DatumFaceXYTags : this.DatumFaceTags)
            {
                FaceData side = new FaceData(tag);
                string name = DirectionName(side.WcsDirection);
                if (this.DatumSideFacePoints.Any(p => p.DirectionName == name))
                    continue;
                DetailedBox box = new DetailedBox(tag, Tag.Null);
                double z = this.datumPlaneNormal[2] >= 0 ? box.WcsMaxZ - fromPlane : box.WcsMinZ + fromPlane;
                double[] point = Math.Abs(side.WcsDirection[0]) >= Math.Abs(side.WcsDirection[1])
                    ? new[] { side.WcsPoint[0], box.WcsMinY + box.WcsWidth / 2, z }
                    : new[] { box.WcsMinX + box.WcsLength / 2, side.WcsPoint[1], z };
                AddPointToDatumFace(point, side, name);
            }
        }

        /// <summary>Numbers the shape points 1, 2 ... from the highest along the shape direction, then by X and Y.</summary>
        public void ElectrodeShapePointsSort()
        {
            List<ViewCheckPoint> sorted = this.ElectrodeShapePoints
                .OrderByDescending(p => Math.Round(Dot(p.WcsPoint, this.datumPlaneNormal), 3))
                .ThenBy(p => Math.Round(p.X, 3)).ThenBy(p => Math.Round(p.Y, 3)).ToList();
            this.ElectrodeShapePoints.Clear();
            this.ElectrodeShapePoints.AddRange(sorted);
            for (int i = 0; i < sorted.Count; i++)
                sorted[i].PointId = i + 1;
        }

        /// <summary>
        /// Numbers the shape points and checks their craft: a rough-and-fine electrode needs a
        /// craft (PointType R/S/F) on every shape point (false, with the point names in PromptInfoation); on any
        /// other electrode, points carrying a rough/fine craft are gathered in RoughFinePs.
        /// </summary>
        public bool CheckDataSort()
        {
            ElectrodeShapePointsSort();
            this.RoughFinePs.Clear();
            // The dialog marks shape points "R" (rough), "S" (semi-finish) or "F" (fine) in PointType.
            string[] roughFine = { "R", "S", "F" };
            bool isRoughFine = this.EleAttribute != null && this.EleAttribute.Object_Type == ObjectTypeEnum.RoughAndFineElectrode;
            if (isRoughFine)
            {
                List<ViewCheckPoint> missing = this.ElectrodeShapePoints.Where(p => !roughFine.Contains(p.PointType)).ToList();
                if (missing.Count > 0)
                {
                    this.PromptInfoation = ToolsRes.Please_specify_the_coarse_and_fine_types_for_the_following_points + Environment.NewLine + string.Join(",", missing.Select(p => p.PointIDName));
                    return false;
                }
            }
            else
            {
                this.RoughFinePs.AddRange(this.ElectrodeShapePoints.Where(p => roughFine.Contains(p.PointType)));
            }
            return true;
        }

        /// <summary>
        /// At most four datum plane points, at least one datum side point and at most one per side
        /// direction, and an EDM Z point when the template asks for automatic centering.
        /// </summary>
        public bool CheckDatumPointData()
        {
            if (this.DatumPlanePoints.Count > 4)
            {
                this.PromptInfoation = ToolsRes.The_datum_plane_can_only_have_four_measurement_points;
                return false;
            }
            if (this.DatumSideFacePoints.Count < 1)
            {
                this.PromptInfoation = string.Format(ToolsRes.The_datum_side_requires_at_least_num_detection_points, 1);
                return false;
            }
            if (this.DatumSideFacePoints.GroupBy(p => p.DirectionName).Any(g => g.Count() > 1))
            {
                this.PromptInfoation = ToolsRes.The_direction_on_the_datum_side_can_only_have_measurement_point;
                return false;
            }
            if (this.CheckPointConfig.IsEDMAutomaticMiddleZPoint && this.EDMDatumPlaneZCheckPoints.Count == 0)
            {
                this.PromptInfoation = ToolsRes.EDM_automatic_centering_The_Z_touch_surface_requires_at_least_one_measuring_point;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Without fixture (template option): a datum plane point is not needed, so when the
        /// template adds base face points anyway the datum plane points count as shape points.
        /// </summary>
        public void WithoutFixtureAddShapeFacePoint()
        {
            if (!this.CheckPointConfig.IsDefaultElectrodeWithoutFixtureMeasurement || !this.CheckPointConfig.IsNotFixtureAddBaseFacePoint)
                return;
            foreach (ViewCheckPoint point in this.DatumPlanePoints)
                point.IsWithoutFixture = true;
        }
        #endregion

        #region colours, preview, dialog start
        private void MarkFace(Tag face, int color)
        {
            if (color <= 0 || face == Tag.Null)
                return;
            if (!this.originalFaceColors.ContainsKey(face))
            {
                this.ufs.Obj.AskDisplayProperties(face, out UFObj.DispProps props);
                this.originalFaceColors[face] = props.color;
            }
            this.ufs.Obj.SetColor(face, color);
        }

        /// <summary>Gives the faces coloured by this check their colours back.</summary>
        public void FaceColorToOriginal()
        {
            foreach (KeyValuePair<Tag, int> pair in this.originalFaceColors)
            {
                if (NXObjectManager.Get(pair.Key) != null)
                    this.ufs.Obj.SetColor(pair.Key, pair.Value);
            }
            this.originalFaceColors.Clear();
        }

        /// <summary>Shows the points read from the file (or made now when there are none) as markers.</summary>
        public void Preview()
        {
            if (!this.IsLoadDataFinish)
                return;
            if (this.AllCheckPoints.Count == 0 && !LoadSavedPoints())
                CreateCheckPointData();
        }

        /// <summary>
        /// Prepares the single-electrode dialog: the WCS at the original coordinate and the
        /// points ready (made now unless they came from the file).
        /// </summary>
        public void UISingleCheckPoint()
        {
            SetStartOriginalCoordinate();
            SetCurPinGroup();
            // Saved points are taken as they are when the template says so, else when the user
            // agrees; a retest always makes new points.
            bool hasSaved = !this.IsReTest && SavedPoints().Count > 0;
            if (this.AllCheckPoints.Count == 0 && hasSaved &&
                (this.CheckPointConfig.IsDirectlyLoadSavedCheckPoint ||
                 UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Question, ToolsRes.Load_saved_points) == (int)NXMessageBox.Response.Yes))
                LoadSavedPoints();
            if (this.AllCheckPoints.Count == 0 && !this.IsManualCheckPoint)
                CreateCheckPointData();
        }

        private List<CheckPoint> SavedPoints()
        {
            return this.loadedPacket?.CheckBills?.LastOrDefault()?.CheckPoints ?? new List<CheckPoint>();
        }

        /// <summary>
        /// Rebuilds the points of the saved file (their marker, stylus and list by number range);
        /// false when the file holds none.
        /// </summary>
        private bool LoadSavedPoints()
        {
            List<CheckPoint> saved = SavedPoints();
            if (saved.Count == 0)
                return false;
            foreach (CheckPoint source in saved)
            {
                ViewCheckPoint point = new ViewCheckPoint();
                foreach (System.Reflection.PropertyInfo property in typeof(CheckPoint).GetProperties())
                {
                    if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                        property.SetValue(point, property.GetValue(source));
                }
                point.AbsPoint = CalcTools.GetAbsPoint(new[] { source.X, source.Y, source.Z });
                point.Direction = new[] { source.I, source.J, source.K };
                CheckPinData pin = this.allCheckPins.FirstOrDefault(p => p.PinBodyAttribute.Check_Head_Name == source.CheckHeadName && p.PinBodyAttribute.Check_Pin_Name == source.CheckPinName);
                if (pin != null)
                    point.CheckPin = pin;
                this.ufs.Curve.CreatePoint(point.AbsPoint, out Tag pointTag);
                if (this.CheckPointConfig.PointTagColor > 0)
                    this.ufs.Obj.SetColor(pointTag, this.CheckPointConfig.PointTagColor);
                point.PointTag = pointTag;
                this.PointTags.Add(pointTag);
                this.AllCheckPoints.Add(point);
                if (point.PointId >= 909)
                    this.DatumPlanePoints.Add(point);
                else if (point.PointId >= 901)
                    this.DatumSideFacePoints.Add(point);
                else if (point.PointId >= 801)
                    this.EDMDatumPlaneZCheckPoints.Add(point);
                else if (point.PointId >= 501)
                {
                    point.IsReverseSide = true;
                    this.ElectrodeReverseSideCheckPoints.Add(point);
                }
                else
                    this.ElectrodeShapePoints.Add(point);
            }
            return true;
        }
        #endregion

        #region file
        private CheckDataPacket loadedPacket;

        /// <summary>Reads the electrode's saved check-point file (craft, stylus, tolerances); Preview and the dialog start rebuild its points.</summary>
        public void OpenCheckPointFromFile()
        {
            if (this.ElectrodePart == null)
                return;
            ElectrodeAttribute attribute = PropertyTool.GetProperty<ElectrodeAttribute>(this.ElectrodePart);
            if (string.IsNullOrEmpty(attribute.Electorde_ID))
                return;
            this.loadedPacket = LocalFileManager.ReadNxFacePointData(attribute.Electorde_ID);
            CheckBill bill = this.loadedPacket?.CheckBills?.LastOrDefault();
            if (bill == null)
                return;
            this.CheckCraftType = bill.MainCheckCraftType;
            if (string.IsNullOrEmpty(this.MainProbeStylus))
                this.MainProbeStylus = bill.Measuring_Needle_Name ?? string.Empty;
            CheckPoint first = bill.CheckPoints?.FirstOrDefault();
            if (first != null && !this.IsReTest)
            {
                this.UpperTolerance = first.ToleranceMax;
                this.LowerTolerance = first.ToleranceMin;
            }
        }

        /// <summary>Writes the points (as one check bill) to the electrode's check-point file.</summary>
        public void SaveCheckPointToFile()
        {
            if (this.EleAttribute == null || string.IsNullOrEmpty(this.EleAttribute.Electorde_ID))
                return;
            CheckDataPacket packet = new CheckDataPacket
            {
                Electorde_ID = this.EleAttribute.Electorde_ID,
                Datum_Plane_Z_Maximun = this.DatumPlanePoints.Count == 0 ? 0 : this.DatumPlanePoints.Max(p => p.Z),
                Shape_Height_Maximun = this.ElectrodeShapePoints.Count == 0 ? 0 : this.ElectrodeShapePoints.Max(p => Math.Abs(Dot(p.WcsPoint, this.datumPlaneNormal) - this.datumPlaneLevel)),
                ElectrodeEDMZPoint = string.Join(";", this.EDMDatumPlaneZCheckPoints.Select(p => p.PositionName)),
            };
            CheckBill bill = new CheckBill
            {
                MainCheckCraftType = this.CheckCraftType,
                WorkDate = DateTime.Now,
                Measuring_Needle_Name = this.MainProbeStylus,
                IsWithoutFixture = this.CheckPointConfig != null && this.CheckPointConfig.IsDefaultElectrodeWithoutFixtureMeasurement,
            };
            foreach (ViewCheckPoint point in this.DatumPlanePoints.Concat(this.DatumSideFacePoints).Concat(this.EDMDatumPlaneZCheckPoints)
                .Concat(this.ElectrodeShapePoints).Concat(this.ElectrodeReverseSideCheckPoints))
            {
                point.ElectrodeId = this.EleAttribute.Electorde_ID;
                bill.CheckPoints.Add(ToCheckPoint(point));
            }
            packet.CheckBills.Add(bill);
            this.EleAttribute.Tolerance_Maximum = this.UpperTolerance;
            this.EleAttribute.Tolerance_Minimum = this.LowerTolerance;
            PropertyTool.SetProperty(this.EleAttribute, this.ElectrodePart);
            LocalFileManager.SaveNxFacePointData(packet);
            // With Upload ticked the saved points go to the server as well.
            if (this.UpLoad)
                new Upload.UploadManager().UploadBills(new Upload.UploadData { CheckDataPackets = new List<CheckDataPacket> { packet } });
        }
        #endregion

        /// <summary>
        /// A plain CheckPoint copy of a view point: the file holds CheckPoint records only (the
        /// serializer does not know the view point type).
        /// </summary>
        private static CheckPoint ToCheckPoint(ViewCheckPoint point)
        {
            CheckPoint copy = new CheckPoint();
            foreach (System.Reflection.PropertyInfo property in typeof(CheckPoint).GetProperties())
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                    property.SetValue(copy, property.GetValue(point));
            }
            return copy;
        }

        /// <summary>Removes the markers and styli and restores face colours and the part's view.</summary>
        public void Destroy()
        {
            FaceColorToOriginal();
            this.OriginalPartState?.ToOrigianWorkView();
            foreach (Tag tag in this.PointTags.Concat(this.deletePointTags).Distinct().ToList())
            {
                if (tag != Tag.Null && NXObjectManager.Get(tag) != null)
                    this.ufs.Obj.DeleteObject(tag);
            }
            foreach (CheckPinData pin in this.allCheckPins)
            {
                if (pin.PinBody != null && NXObjectManager.Get(pin.PinBody.Tag) != null)
                    this.ufs.Obj.DeleteObject(pin.PinBody.Tag);
            }
            this.PointTags.Clear();
            this.deletePointTags.Clear();
            this.allCheckPins.Clear();
            this.checkPinGroups.Clear();
        }
    }
}
