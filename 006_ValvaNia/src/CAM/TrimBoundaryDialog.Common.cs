/*
 * Models the trim boundaries of a CAM operation for a dialog and connects them to the operation
 * builder's boundary list. A BoundaryDisplay is filled in one of two ways: from a UF boundary
 * handle through Refresh, or from a builder BoundarySet through FromBuilderSet. Dialog edits go
 * through ChangeMethod, AddPoint, SetCurves or SetFace, which set GeometryDirty and rebuild
 * placeholder items. BoundaryDisplayList holds the shown boundaries and remembers removed ones
 * that were tied to a builder set. OperationBuilderContext maps each display onto a set in the
 * builder's list by resolving, creating, recreating, face-replacing or removing it. It records the
 * link back through AttachBuilderSet and finally commits or destroys the wrapped builder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NXOpen;
using NXOpen.CAM;
using NXOpen.Utilities;
using UF = NXOpen.UF.UFSession;
using CamBoundaryType = NXOpen.UF.CamBoundaryType;
using CamFeedrateUnit = NXOpen.UF.CamFeedrateUnit;

namespace ValvaNia.CAM;

/// <summary>
/// One trim boundary as the dialog shows and edits it; the editing methods clear the geometry lists
/// that do not belong to the method they select.
/// </summary>
public class BoundaryDisplay
{
    /// <summary>
    /// UF boundary handle; IntPtr.Zero is used both for new boundaries and for ones loaded from a
    /// builder set, and in that case Refresh only resets to defaults.
    /// </summary>
    public IntPtr Boundary { get; private set; }
    /// <summary>
    /// Position in the builder's boundary list, or -1 when unlinked; OperationBuilderContext keeps
    /// it current through AttachBuilderSet.
    /// </summary>
    public int BuilderSetIndex { get; set; } = -1;
    public BoundarySet BuilderSet { get; set; }

    public BoundarySet.BoundaryTypes BoundaryType { get; set; } = BoundarySet.BoundaryTypes.Closed;

    /// <summary>
    /// Display text: one string for Closed, the other for every other boundary type.
    /// </summary>
    public string Type => BoundaryType == BoundarySet.BoundaryTypes.Closed ? "封闭" : "开放";

    /// <summary>
    /// Holds "Inside" or "Outside" for builder-loaded and new boundaries, or the CamMaterialSideMap
    /// key after Refresh; ParseToolSide treats anything other than "Outside" as Inside.
    /// </summary>
    public string ToolSide { get; set; }

    public int ItemsCount { get; private set; }

    public string Method { get; private set; }

    public TrimBoundaryGeometryMethod GeometryMethod { get; private set; }

    /// <summary>
    /// FromBuilderSet stores 0 for a user-defined plane and 1 otherwise, new boundaries start at 1,
    /// and Refresh copies the UF plane_type unchanged.
    /// </summary>
    public int PlaneType { get; set; }

    /// <summary>
    /// The Has* fields are 0/1 flags from the UF app data or builder; Refresh overwrites the
    /// matching values only when the flag is 1, so stale values can remain behind a 0 flag.
    /// </summary>
    public int HasStock { get; set; } = 0;

    public double Stock { get; set; }

    public List<ItemDisplay> Items => _items;

    public int HasFeedRate { get; set; } = 0;

    public double FeedRate { get; set; }

    public Face Face { get; set; }

    /// <summary>
    /// True after any geometry edit; loading, Refresh and MarkGeometryClean reset it.
    /// </summary>
    public bool GeometryDirty { get; private set; }

    /// <summary>
    /// NX point objects from loading; AddPoint appends only to PointCoordinates, so after editing
    /// this list can be shorter than the coordinates.
    /// </summary>
    public List<Point> PointList { get; set; } = [];

    public List<Point3d> PointCoordinates { get; private set; } = [];

    public List<NXObject> CurveObjects { get; private set; } = [];

    private List<ItemDisplay> _items = new();

    public Plane Plane { get; set; }

    public CamFeedrateUnit FeedRateUnit { get; set; }

    public int HasTolerance { get; set; } = 0;

    public double OutTolerance { get; set; }

    public double InTolerance { get; set; }

    /// <summary>
    /// A zero handle builds an empty new boundary; otherwise all fields are read from UF at once.
    /// </summary>
    public BoundaryDisplay(IntPtr boundary)
    {
        Boundary = boundary;
        if (boundary != IntPtr.Zero)
        {
            Refresh();
        }
        else
        {
            InitializeEmpty();
        }
    }

    /// <summary>
    /// Builds a display from a builder set with no UF handle, so Boundary stays zero and the items
    /// are placeholders that carry only a count.
    /// </summary>
    public static BoundaryDisplay FromBuilderSet(BoundarySet boundarySet, int index)
    {
        if (boundarySet == null)
        {
            throw new ArgumentNullException(nameof(boundarySet));
        }

        var display = new BoundaryDisplay(IntPtr.Zero)
        {
            BuilderSet = boundarySet,
            BuilderSetIndex = index,
            ToolSide = boundarySet.ToolSide == BoundarySet.ToolSideTypes.Outside ? "Outside" : "Inside",
            BoundaryType = boundarySet.BoundaryType,
            PlaneType = boundarySet.PlaneType == BoundarySet.PlaneTypes.UserDefined ? 0 : 1,
            Plane = boundarySet.Plane
        };

        // A missing point list becomes empty, and entries that are not Points are dropped.
        var pointList = boundarySet.PointList?.GetArray() ?? [];
        display.PointList = pointList.OfType<Point>().ToList();
        display.PointCoordinates = display.PointList.Select(point => point.Coordinates).ToList();

        // A failing SelectObject read is only logged and treated as no selection, so the point and
        // member branches still decide the method.
        TaggedObject selectedObject = null;
        try
        {
            selectedObject = boundarySet.SelectObject?.Value;
        }
        catch (NXException ex)
        {
            Debug.WriteLine("读取 Builder 修剪边界选择对象失败: " + ex.Message + ex.StackTrace);
        }

        // Priority is face, then points, then members; for example, a set with a selected face and
        // three points loads as Face with one item.
        if (selectedObject is Face face)
        {
            display.Face = face;
            display.SetLoadedGeometry(TrimBoundaryGeometryMethod.Face, 1);
        }
        else if (display.PointCoordinates.Count > 0)
        {
            display.SetLoadedGeometry(TrimBoundaryGeometryMethod.Point, display.PointCoordinates.Count);
        }
        else if (boundarySet.BoundaryMemberList is { Length: > 0 })
        {
            display.SetLoadedGeometry(TrimBoundaryGeometryMethod.Curve, boundarySet.BoundaryMemberList.Length);
        }
        else
        {
            display.SetLoadedGeometry(TrimBoundaryGeometryMethod.None, 0);
        }

        // Milling sets carry no tolerances, so HasTolerance stays 0 for them; any feed unit other
        // than per revolution maps to per minute.
        if (boundarySet is BoundaryMillingSet millingSet)
        {
            display.HasStock = millingSet.CustomStock ? 1 : 0;
            display.Stock = millingSet.Stock;
            display.HasFeedRate = millingSet.CustomFeedRate ? 1 : 0;
            display.FeedRate = millingSet.FeedValue;
            display.FeedRateUnit = millingSet.FeedUnit == BoundaryMillingMemberSet.FeedUnitTypes.PerRevolution
                ? CamFeedrateUnit.CamFeedrateUnitPerRevolution
                : CamFeedrateUnit.CamFeedrateUnitPerMinute;
        }
        else if (boundarySet is BoundarySetPlanarMill planarMill)
        {
            display.HasStock = planarMill.CustomStock ? 1 : 0;
            display.Stock = planarMill.Stock;
            display.HasTolerance = planarMill.CustomTolerance ? 1 : 0;
            display.InTolerance = planarMill.InTolerance;
            display.OutTolerance = planarMill.OutTolerance;
            display.HasFeedRate = planarMill.CustomFeed ? 1 : 0;
            display.FeedRate = planarMill.FeedValue;
            display.FeedRateUnit = planarMill.FeedUnit == BoundarySetPlanarMill.FeedUnitTypes.PerRevolution
                ? CamFeedrateUnit.CamFeedrateUnitPerRevolution
                : CamFeedrateUnit.CamFeedrateUnitPerMinute;
        }

        return display;
    }

    /// <summary>
    /// Defaults for a new boundary; stock, feed and tolerance values are left as they are.
    /// </summary>
    private void InitializeEmpty()
    {
        _items.Clear();
        PointList.Clear();
        PointCoordinates.Clear();
        CurveObjects.Clear();
        Face = null;
        GeometryMethod = TrimBoundaryGeometryMethod.None;
        ToolSide = "Inside";
        ItemsCount = 0;
        Method = "新建";
        BoundaryType = BoundarySet.BoundaryTypes.Closed;
        PlaneType = 1;
        GeometryDirty = false;
    }

    /// <summary>
    /// Rebuilds all fields from the three UF queries; the item loop below also fills the geometry
    /// lists.
    /// </summary>
    public void Refresh()
    {
        if (Boundary == IntPtr.Zero)
        {
            InitializeEmpty();
            return;
        }

        _items.Clear();
        UF.GetUFSession().Cambnd.AskBoundaryData(Boundary, out var boundaryData);
        UF.GetUFSession().Cambnd.AskBoundaryItems(Boundary, out var itemNum, out var items);
        UF.GetUFSession().Cambnd.AskBoundaryAppData(Boundary, out var appData);

        ItemsCount = itemNum;
        BoundaryType = boundaryData.boundary_type == CamBoundaryType.CamBoundaryTypeOpen ? BoundarySet.BoundaryTypes.Open : BoundarySet.BoundaryTypes.Closed;
        // Reverse lookup of the UF material side in the dialog's map.
        ToolSide = TrimBoundaryDialog.CamMaterialSideMap.GetKey(boundaryData.material_side);

        HasTolerance = appData.has_tolerances;
        HasFeedRate = appData.has_feedrate;
        HasStock = appData.has_stock;

        if (HasTolerance == 1)
        {
            // Index 0 is the inside tolerance and index 1 the outside one.
            InTolerance = appData.tolerances[0];
            OutTolerance = appData.tolerances[1];
        }

        if (HasFeedRate == 1)
        {
            FeedRate = appData.feedrate_value;
            FeedRateUnit = appData.feedrate_unit;
        }

        if (HasStock == 1)
        {
            Stock = appData.stock;
        }

        PointList.Clear();
        PointCoordinates.Clear();
        CurveObjects.Clear();
        Face = null;
        GeometryMethod = TrimBoundaryGeometryMethod.None;
        Method = "新建";
        PlaneType = boundaryData.plane_type;

        // Each item gets a 1-based ItemDisplay; its entity is sorted into the point or curve
        // lists, so the method ends as the kind of the last resolved item, e.g. a point followed
        // by a line gives Curve.
        for (var index = 0; index < items.Length; index++)
        {
            var item = new ItemDisplay(items[index], index + 1);
            _items.Add(item);
            UF.GetUFSession().Cambnd.AskItemEntity(items[index], out var entityTag);
            var nxObject = NXObjectManager.Get(entityTag);
            if (nxObject is Point point)
            {
                PointList.Add(point);
                PointCoordinates.Add(point.Coordinates);
                GeometryMethod = TrimBoundaryGeometryMethod.Point;
            }
            else if (nxObject is NXObject curveObject)
            {
                CurveObjects.Add(curveObject);
                GeometryMethod = TrimBoundaryGeometryMethod.Curve;
            }
        }

        // With no resolved entities the method stays None and the text falls back to the
        // new-boundary label.
        Method = GetMethodText(GeometryMethod);
        GeometryDirty = false;
    }

    /// <summary>
    /// The action receives the UF handle; the re-read afterwards keeps the display in step with
    /// what the action changed.
    /// </summary>
    public void EditAndRefresh(Action<IntPtr> editAction)
    {
        editAction?.Invoke(Boundary);
        Refresh();
    }

    public void AttachBuilderSet(BoundarySet boundarySet, int index)
    {
        BuilderSet = boundarySet;
        BuilderSetIndex = index;
    }

    /// <summary>
    /// Same method is a no-op; any real switch discards all selected geometry and forces Closed, so
    /// switching away and back loses earlier picks.
    /// </summary>
    public void ChangeMethod(TrimBoundaryGeometryMethod method)
    {
        if (GeometryMethod == method)
        {
            return;
        }

        GeometryMethod = method;
        PointList.Clear();
        PointCoordinates.Clear();
        CurveObjects.Clear();
        Face = null;
        BoundaryType = BoundarySet.BoundaryTypes.Closed;
        GeometryDirty = true;
        RebuildItems();
    }

    /// <summary>
    /// Returns false without marking dirty when a point already lies within duplicateTolerance; a
    /// call while another method is active first discards that geometry.
    /// </summary>
    public bool AddPoint(Point3d coordinates, double duplicateTolerance)
    {
        if (GeometryMethod != TrimBoundaryGeometryMethod.Point)
        {
            ChangeMethod(TrimBoundaryGeometryMethod.Point);
        }

        // Comparing squared distances avoids square roots: with a tolerance of 0.01 the limit is
        // 0.0001, so a point 0.005 away (0.000025) counts as a duplicate.
        var toleranceSquared = duplicateTolerance * duplicateTolerance;
        var duplicated = PointCoordinates.Any(existing => DistanceSquared(existing, coordinates) <= toleranceSquared);
        if (duplicated)
        {
            return false;
        }

        PointCoordinates.Add(coordinates);
        BoundaryType = BoundarySet.BoundaryTypes.Closed;
        GeometryDirty = true;
        RebuildItems();
        return true;
    }

    /// <summary>
    /// Unlike ChangeMethod, this always replaces the curves and marks dirty, even when the method
    /// is already Curve.
    /// </summary>
    public void SetCurves(IEnumerable<NXObject> curveObjects)
    {
        GeometryMethod = TrimBoundaryGeometryMethod.Curve;
        PointList.Clear();
        PointCoordinates.Clear();
        Face = null;
        // Null input becomes empty, null entries are skipped, and objects sharing a Tag collapse
        // to the first occurrence, e.g. A, B, A again gives A, B.
        CurveObjects = (curveObjects ?? Enumerable.Empty<NXObject>())
            .Where(item => item != null)
            .GroupBy(item => item.Tag)
            .Select(group => group.First())
            .ToList();
        BoundaryType = BoundarySet.BoundaryTypes.Closed;
        GeometryDirty = true;
        RebuildItems();
    }

    /// <summary>
    /// A null face is accepted and yields zero items.
    /// </summary>
    public void SetFace(Face face)
    {
        GeometryMethod = TrimBoundaryGeometryMethod.Face;
        PointList.Clear();
        PointCoordinates.Clear();
        CurveObjects.Clear();
        Face = face;
        BoundaryType = BoundarySet.BoundaryTypes.Closed;
        GeometryDirty = true;
        RebuildItems();
    }

    public void MarkGeometryClean()
    {
        GeometryDirty = false;
    }

    /// <summary>
    /// Used only by FromBuilderSet: creates count-only placeholder items with zero handles; a
    /// negative count is clamped to 0.
    /// </summary>
    private void SetLoadedGeometry(TrimBoundaryGeometryMethod method, int itemCount)
    {
        GeometryMethod = method;
        Method = GetMethodText(method);
        ItemsCount = Math.Max(0, itemCount);
        _items.Clear();
        for (var index = 0; index < ItemsCount; index++)
        {
            _items.Add(new ItemDisplay(IntPtr.Zero, index + 1));
        }

        GeometryDirty = false;
    }

    /// <summary>
    /// Placeholder count follows the active method: points, curves, or one item when a face is set.
    /// </summary>
    private void RebuildItems()
    {
        Method = GetMethodText(GeometryMethod);
        ItemsCount = GeometryMethod switch
        {
            TrimBoundaryGeometryMethod.Point => PointCoordinates.Count,
            TrimBoundaryGeometryMethod.Curve => CurveObjects.Count,
            TrimBoundaryGeometryMethod.Face => Face == null ? 0 : 1,
            _ => 0
        };

        _items.Clear();
        for (var index = 0; index < ItemsCount; index++)
        {
            _items.Add(new ItemDisplay(IntPtr.Zero, index + 1));
        }
    }

    /// <summary>
    /// None and unknown methods share the new-boundary label.
    /// </summary>
    private static string GetMethodText(TrimBoundaryGeometryMethod method)
    {
        return method switch
        {
            TrimBoundaryGeometryMethod.Point => TrimBoundaryRes.Point,
            TrimBoundaryGeometryMethod.Curve => TrimBoundaryRes.Curve,
            TrimBoundaryGeometryMethod.Face => TrimBoundaryRes.Face,
            _ => "新建"
        };
    }

    private static double DistanceSquared(Point3d first, Point3d second)
    {
        var dx = first.X - second.X;
        var dy = first.Y - second.Y;
        var dz = first.Z - second.Z;
        return dx * dx + dy * dy + dz * dz;
    }
}

/// <summary>
/// Displayed boundaries plus the removed ones whose builder sets still need erasing.
/// </summary>
public class BoundaryDisplayList
{
    public List<BoundaryDisplay> Items => _boundaries;

    private List<BoundaryDisplay> _boundaries = [];

    private readonly List<BoundaryDisplay> _deletedBoundaries = [];

    public IReadOnlyList<BoundaryDisplay> DeletedItems => _deletedBoundaries.AsReadOnly();

    public int Count => _boundaries.Count;

    public BoundaryDisplay this[int index] => _boundaries[index];

    /// <summary>
    /// Appends a fresh, unlinked boundary and returns it for editing.
    /// </summary>
    public BoundaryDisplay AddNewItem()
    {
        var item = new BoundaryDisplay(IntPtr.Zero);
        _boundaries.Add(item);
        return item;
    }

    public void AddActualBoundary(BoundaryDisplay boundaryDisplay)
    {
        if (boundaryDisplay != null)
        {
            _boundaries.Add(boundaryDisplay);
        }
    }

    /// <summary>
    /// Only boundaries linked to a builder set are remembered as deleted, once each; unlinked ones
    /// are just dropped.
    /// </summary>
    public void Remove(BoundaryDisplay item)
    {
        if (item == null)
        {
            return;
        }

        if (item.BuilderSet != null && !_deletedBoundaries.Contains(item))
        {
            _deletedBoundaries.Add(item);
        }

        _boundaries.Remove(item);
    }

    /// <summary>
    /// Forgets pending deletions without touching the displayed list.
    /// </summary>
    public void ClearDeleted()
    {
        _deletedBoundaries.Clear();
    }

    /// <summary>
    /// Empties both the displayed and the deleted lists.
    /// </summary>
    public void Clear()
    {
        _boundaries.Clear();
        _deletedBoundaries.Clear();
    }
}

/// <summary>
/// Row for one boundary member; Item is zero for placeholders, and the name uses the 1-based index,
/// e.g. Member3.
/// </summary>
public class ItemDisplay(IntPtr item, int index)
{
    public IntPtr Item { get; set; } = item;

    public string ItemName { get; set; } = $"Member{index}";

    public int Index { get; private set; } = index;
}

/// <summary>
/// 操作构建器的包装类，用于访问通用修剪边界集合。
/// 这些类没有一个统一的接口，需要根据具体类型进行处理。
/// </summary>
public class OperationBuilderContext(int opType, object builder, Boundary boundary, BoundaryPlanarMill boundaryPlanarMill)
    : IDisposable
{
    /// <summary>
    /// Only the five builder types matched in Commit and Dispose are acted on; for any other object
    /// both do nothing.
    /// </summary>
    private readonly object _builder = builder;

    /// <summary>
    /// Stops a second Dispose from destroying the builder twice.
    /// </summary>
    private bool _disposed;

    public int OperationType { get; } = opType;

    public Boundary Boundary { get; private set; } = boundary;

    public BoundaryPlanarMill BoundaryPlanarMill { get; } = boundaryPlanarMill;

    /// <summary>
    /// Throws when no boundary list is available; a null content array becomes empty.
    /// </summary>
    public BoundarySet[] GetBoundarySets()
    {
        var list = GetBoundaryList();
        return list?.GetContents() ?? [];
    }

    /// <summary>
    /// A linked set must still be in the live list, and its index is refreshed, or this throws; an
    /// unlinked display with an in-range index reuses that set; otherwise a new set is appended.
    /// </summary>
    public BoundarySet ResolveBoundarySet(BoundaryDisplay display)
    {
        if (display == null)
        {
            throw new ArgumentNullException(nameof(display));
        }

        var boundaryList = GetBoundaryList();
        if (display.BuilderSet != null)
        {
            var liveIndex = boundaryList.FindIndex(display.BuilderSet);
            if (liveIndex >= 0)
            {
                display.AttachBuilderSet(display.BuilderSet, liveIndex);
                return display.BuilderSet;
            }

            throw new InvalidOperationException("修剪边界对象已失效，请关闭窗口后重新打开再试。");
        }

        var existingSets = GetBoundarySets();
        if (display.BuilderSetIndex >= 0 && display.BuilderSetIndex < existingSets.Length)
        {
            var builderSet = existingSets[display.BuilderSetIndex];
            display.AttachBuilderSet(builderSet, display.BuilderSetIndex);
            return builderSet;
        }

        return CreateBoundarySet(display);
    }

    /// <summary>
    /// Creates a planar-mill set when BoundaryPlanarMill is present, otherwise a milling set,
    /// appends it at the end and links the display to it.
    /// </summary>
    public BoundarySet CreateBoundarySet(BoundaryDisplay display)
    {
        if (display == null)
        {
            throw new ArgumentNullException(nameof(display));
        }

        var boundarySet = BoundaryPlanarMill == null
            ? Boundary.CreateBoundaryMillingSet()
            : BoundaryPlanarMill.CreateBoundarySetPlanarMill() as BoundarySet;
        if (boundarySet == null)
        {
            throw new InvalidOperationException("NX 未能创建修剪边界集。");
        }

        var boundaryList = GetBoundaryList();
        boundaryList.Append(boundarySet);
        display.AttachBuilderSet(boundarySet, boundaryList.FindIndex(boundarySet));
        return boundarySet;
    }

    /// <summary>
    /// The new set is appended at the end, so the display's index usually changes.
    /// </summary>
    public BoundarySet RecreateBoundarySet(BoundaryDisplay display)
    {
        RemoveBoundarySet(display);
        return CreateBoundarySet(display);
    }

    /// <summary>
    /// Erases the current set, then lets NX build sets from the face; the display links to the
    /// first one and all of them are returned.
    /// </summary>
    public BoundarySet[] ReplaceFaceBoundary(BoundaryDisplay display)
    {
        if (display == null)
        {
            throw new ArgumentNullException(nameof(display));
        }

        if (display.Face == null)
        {
            throw new InvalidOperationException("面边界尚未选择面。");
        }

        RemoveBoundarySet(display);
        var boundarySets = (BoundaryPlanarMill == null
            ? Boundary.AppendFaceBoundary(display.Face, true, false, false, ParseToolSide(display.ToolSide))
            : BoundaryPlanarMill.AppendFaceBoundary(display.Face, true, false, false, ParseToolSide(display.ToolSide), 1, 1)) ?? [];

        if (boundarySets.Length == 0)
        {
            throw new InvalidOperationException("NX 未能从所选面创建封闭修剪边界。");
        }

        var boundaryList = GetBoundaryList();
        display.AttachBuilderSet(boundarySets[0], boundaryList.FindIndex(boundarySets[0]));
        return boundarySets;
    }

    /// <summary>
    /// Prefers the linked set object and throws if it is stale; an out-of-range index is ignored
    /// silently, and the display is always unlinked afterwards.
    /// </summary>
    public void RemoveBoundarySet(BoundaryDisplay display)
    {
        if (display == null)
        {
            return;
        }

        var boundaryList = GetBoundaryList();
        var index = -1;
        if (display.BuilderSet != null)
        {
            index = boundaryList.FindIndex(display.BuilderSet);
            if (index < 0)
            {
                throw new InvalidOperationException("待删除的修剪边界对象已失效，请关闭窗口后重新打开再试。");
            }
        }
        else if (display.BuilderSetIndex >= 0)
        {
            var existingSets = boundaryList.GetContents() ?? [];
            if (display.BuilderSetIndex < existingSets.Length)
            {
                index = display.BuilderSetIndex;
            }
        }

        if (index >= 0)
        {
            // Erasing shifts later sets down, so indexes stored on other displays may no longer
            // match until they are resolved again.
            boundaryList.Erase(index, ObjectList.DeleteOption.Delete);
        }

        display.AttachBuilderSet(null, -1);
    }

    private BoundarySetList GetBoundaryList()
    {
        // The planar-mill boundary takes precedence when both are present.
        var list = BoundaryPlanarMill != null ? BoundaryPlanarMill.BoundaryList : Boundary?.BoundaryList;
        return list ?? throw new InvalidOperationException("当前工序没有可用的修剪边界列表。");
    }

    private static BoundarySet.ToolSideTypes ParseToolSide(string toolSide)
    {
        return string.Equals(toolSide, "Outside", StringComparison.OrdinalIgnoreCase)
            ? BoundarySet.ToolSideTypes.Outside
            : BoundarySet.ToolSideTypes.Inside;
    }

    /// <summary>
    /// Commits the wrapped builder only when it is one of the matched types.
    /// </summary>
    public void Commit()
    {
        switch (_builder)
        {
            case SurfaceContourBuilder surfaceContourBuilder:
                surfaceContourBuilder.Commit();
                break;
            case FaceMillingBuilder faceMillingBuilder:
                faceMillingBuilder.Commit();
                break;
            case PlanarMillingBuilder planarMillingBuilder:
                planarMillingBuilder.Commit();
                break;
            case CavityMillingBuilder cavityMillingBuilder:
                cavityMillingBuilder.Commit();
                break;
            case ZLevelMillingBuilder zLevelMillingBuilder:
                zLevelMillingBuilder.Commit();
                break;
        }
    }

    /// <summary>
    /// Destroys the wrapped builder once; the context should not be used after this.
    /// </summary>
    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        switch (_builder)
        {
            case SurfaceContourBuilder surfaceContourBuilder:
                surfaceContourBuilder.Destroy();
                break;
            case FaceMillingBuilder faceMillingBuilder:
                faceMillingBuilder.Destroy();
                break;
            case PlanarMillingBuilder planarMillingBuilder:
                planarMillingBuilder.Destroy();
                break;
            case CavityMillingBuilder cavityMillingBuilder:
                cavityMillingBuilder.Destroy();
                break;
            case ZLevelMillingBuilder zLevelMillingBuilder:
                zLevelMillingBuilder.Destroy();
                break;
        }
    }

}
