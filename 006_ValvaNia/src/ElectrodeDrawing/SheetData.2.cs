/*
 * Holds the state of one electrode drawing sheet. The constructor stores the given attribute and
 * parent drawing data and creates every collection empty. All other members keep their defaults
 * until outside code assigns them. The class has no behavior of its own, so its callers decide the
 * order in which views, NX objects, layout boxes and dimension anchor points are filled in. They
 * share this one instance as the record for the sheet.
 */
using DocumentFormat.OpenXml.EMMA;
using PelvaLio.Quotation.Entity;
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.Utils.Data;
using ValvaNia.Utils.Extension;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeDrawing
{
    public class SheetData
    {
        /// <summary>
        /// Both arguments are stored as passed, with no null check. Creating every list and the
        /// dictionary here lets callers add to them right away. SheetName stays null and PageNumber
        /// stays zero until assigned.
        /// </summary>
        public SheetData(ElectrodeAttribute attribute, ElectrodeDrawingData parentDrawingData)
        {
            this.DrawingSheets = new List<DrawingSheet>();
            this.ElectrodeViewTypes = new List<ViewTypeEnum>();
            this.CheckAttributes = new List<ElectrodeAttribute>();
            // Keys use the dictionary's default equality for NXObject. Adding the same object
            // twice with Add throws ArgumentException, while the indexer overwrites the existing
            // entry instead.
            this.ElectrodeNxObjectsData = new Dictionary<NXObject, ElectrodeBodyData>();
            this.Attribute = attribute;
            this.Views = new List<ViewData>();
            this.ElectrodeNxObjects = new List<NXObject>();
            this.ElectrodeBodyTags = new List<Tag>();
            this.ElectrodeCoordinates = new List<ElectrodeCoordinate>();
            this.HideElectrodeComponents = new List<NXObject>();
            this.EraseObjects = new List<DisplayableObject>();
            this.SheetPoints = new List<DimensionPoint>();
            this.ParentDrawingData = parentDrawingData;
            this.ExistMultiBody = false;
        }

        public string SheetName { get; set; }

        public int PageNumber { get; set; }

        public List<ViewData> Views { get; set; }

        /// <summary>
        /// This is a public field rather than a property, as is ElectrodeViewTypes. Because the
        /// constructor creates it, reading it before any other assignment gives an empty list
        /// rather than null.
        /// </summary>
        public List<DrawingSheet> DrawingSheets;

        public ElectrodeAreaLayout electrodeArea { get; set; }

        public ElectordePartAreaLayout partAreaLayout { get; set; }

        public List<ViewTypeEnum> ElectrodeViewTypes;

        public ElectrodeDrawingData ParentDrawingData { get; set; }

        public DetailedBox PartsViewBox { get; set; }

        public DetailedBox PartIsometricViewBox { get; set; }

        public ElectrodeAttribute Attribute { get; set; }

        /// <summary>
        /// Starts empty and is separate from Attribute. Nothing in this class copies the
        /// constructor's attribute into this list.
        /// </summary>
        public List<ElectrodeAttribute> CheckAttributes { get; set; }

        /// <summary>
        /// NX object
        /// </summary>
        public List<NXObject> ElectrodeNxObjects { get; set; }

        /// <summary>
        /// NX object data
        /// </summary>
        public Dictionary<NXObject, ElectrodeBodyData> ElectrodeNxObjectsData { get; set; }

        /// <summary>
        /// body tags
        /// </summary>
        public List<Tag> ElectrodeBodyTags { get; set; }

        /// <summary>
        /// body coordinates
        /// </summary>
        public List<ElectrodeCoordinate> ElectrodeCoordinates { get; set; }

        /// <summary>
        /// Not set in the constructor, so it reads 0 until a caller assigns a layer.
        /// </summary>
        public int MainElectrodeLayer { get; set; }

        public DetailedBox ElectrodeViewBox { get; set; }

        public DetailedBox ElectrodeShapeBox { get; set; }

        public DetailedBox ElectrodeBaseBox { get; set; }

        public DetailedBox ElectrodeBaseMaxBox { get; set; }

        public DetailedBox ElectrodeIsometricViewBox { get; set; }

        public DetailedBox ElectrodeDatumZoomBox { get; set; }

        public Tag CylinderAndConeFaceTag { get; set; }

        public FaceData AngleDimensionsCylinderAndConeFaceData { get; set; }

        public SheetCoordinatesData SheetCoordinates { get; set; }

        /// <summary>
        /// Hide the electrode components
        /// </summary>
        public List<NXObject> HideElectrodeComponents { get; set; }

        /// <summary>
        /// Erase the NX object
        /// </summary>
        public List<DisplayableObject> EraseObjects { get; set; }

        public DimensionPoint PartCenterDimPoint { get; set; }

        public DimensionPoint PartCenterMaxZPoint { get; set; }

        public DimensionPoint PartCenterMinZPoint { get; set; }

        public DimensionPoint PartLeftTopPoint { get; set; }

        public DimensionPoint PartLeftBottomPoint { get; set; }

        public DimensionPoint PartRightTopPoint { get; set; }

        public DimensionPoint PartZDatumPoint { get; set; }

        /// <summary>
        /// Point3d is a struct, so these angle line endpoints read as (0,0,0) until assigned. An
        /// unset value cannot be told apart from a real point at the origin.
        /// </summary>
        public Point3d PartAngleCenterlineStart { get; set; }

        public Point3d PartAngleCenterlineEnd { get; set; }

        public Point3d PartAngleLineStart { get; set; }

        public Point3d PartAngleLineEnd { get; set; }

        public Point3d PartAngleDimensionLocation { get; set; }

        public DimensionPoint ElectrodeGeometryStartPoint { get; set; }

        public DimensionPoint ElectrodeCenterTopPoint { get; set; }

        public DimensionPoint ElectrodeCenterBottomPoint { get; set; }

        public DimensionPoint ElectrodeBaseBackPoint { get; set; }

        public DimensionPoint ElectrodeBaseFrontPoint { get; set; }

        public DimensionPoint ElectrodeBaseLeftPoint { get; set; }

        public DimensionPoint ElectrodeBaseRightPoint { get; set; }

        public DimensionPoint ElectrodeShapeBackPoint { get; set; }

        public DimensionPoint ElectrodeShapeFrontPoint { get; set; }

        public DimensionPoint ElectrodeShapeLeftPoint { get; set; }

        public DimensionPoint ElectrodeShapeRightPoint { get; set; }

        public DimensionPoint ElectrodeCNCFixturePoint { get; set; }

        /// <summary>
        /// Like the other Point3d members, this has no null state, so an unset CNC point reads as
        /// the origin.
        /// </summary>
        public Point3d ElectrodeCNCPoint { get; set; }

        public Point3d ElectrodeAngleCenterlineStart { get; set; }

        public Point3d ElectrodeAngleCenterlineEnd { get; set; }

        public Point3d ElectrodeAngleLineStart { get; set; }

        public Point3d ElectrodeAngleLineEnd { get; set; }

        public Point3d ElectrodeAngleDimensionLocation { get; set; }

        /// <summary>
        /// Created empty in the constructor and kept apart from the single point properties above.
        /// Nothing in this class adds those points to this list.
        /// </summary>
        public List<DimensionPoint> SheetPoints { get; set; }

        /// <summary>
        /// Starts false. This class does not link it to MultiBodyElectrode or MultiPreview, so a
        /// caller that sets one of them has to keep the others consistent.
        /// </summary>
        public bool ExistMultiBody { get; set; }

        public ValvaNia.ElectrodeBase.MultiBodyElectrodeData MultiBodyElectrode { get; set; }

        public ValvaNia.ElectrodeBase.MultiBodyElectrodePreview MultiPreview { get; set; }
    }
}
