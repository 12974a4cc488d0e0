using NXOpen;
using NXOpen.UF;
using System.Collections.Generic;

namespace ValvaNia.Utils
{
    /// <summary>
    /// record the initial status of model object
    /// </summary>
    public class OriginalPartStaus
    {
        /// <summary>
        /// highest layer number
        /// </summary>
        private const int MaxLayer = 256;
        /// <summary>
        /// layer status: work layer
        /// </summary>
        private const int WorkLayerStatus = 1;
        /// <summary>
        /// layer status: selectable
        /// </summary>
        private const int SelectableLayerStatus = 2;
        /// <summary>
        /// layer status: invisible
        /// </summary>
        private const int HiddenLayerStatus = 4;

        /// <summary>
        /// Holds the display part, which can differ from the work part used when the WCS is
        /// restored.
        /// </summary>
        private NXOpen.Part WorkPart { get; set; }

        /// <summary>
        /// Original Wcs cartesian coordinate system coordinate position
        /// </summary>
        private NXOpen.Point3d OWcsCartesianCoordinates { get; set; }

        /// <summary>
        /// Original Wcs cartesian coordinate system direction
        /// </summary>
        private NXOpen.Matrix3x3 OWcsCartesianDirection { get; set; }

        /// <summary>
        /// dictionary of default " Layer "  (not include work layers)
        /// </summary>
        private Dictionary<int, int> OLayers = new Dictionary<int, int>();

        private int OWorkLayer { get; set; }

        /// <summary>
        /// recored the open layer
        /// </summary>
        public List<int> OpenLayers { get; set; } = new List<int>();
        /// <summary>
        /// recored the close layer
        /// </summary>
        public List<int> CloseLayers { get; set; } = new List<int>();

        private NXOpen.Matrix3x3 OMatrix { get; set; }

        private NXOpen.Point3d OOrigin { get; set; }

        private double OZoomOut { get; set; }

        /// <summary>
        /// Default ' Blanked ' status of assembly model parts and component occlusion surface object
        /// </summary>
        private Dictionary<NXObject, int> OBlankedObjects { get; set; } = new Dictionary<NXObject, int>();

        UFSession UFSession = UFSession.GetUFSession();

        public OriginalPartStaus()
        {
            // All state is captured at construction, so create this before changing layers, the
            // view or blanking.
            RecordOriginalStatus();
        }
        /// <summary>
        /// record the initial status of the part's layer
        /// </summary>
        private void RecordOriginalStatus()
        {
            WorkPart = Session.GetSession().Parts.Display;
            OWcsCartesianCoordinates = WorkPart.WCS.CoordinateSystem.Origin;
            OWcsCartesianDirection = WorkPart.WCS.CoordinateSystem.Orientation.Element;

            OWorkLayer = WorkPart.Layers.WorkLayer;
            if (WorkPart.ModelingViews.WorkView != null)
            {
                OMatrix = WorkPart.ModelingViews.WorkView.Matrix;
                OOrigin = WorkPart.ModelingViews.WorkView.Origin;
                OZoomOut = WorkPart.ModelingViews.WorkView.Scale;
            }
            for (int i = 1; i <= MaxLayer; i++)
            {
                // The work layer is skipped because its status is put back separately through
                // WorkLayerStatus.
                if (i == OWorkLayer) { continue; }
                int status = 0;
                UFSession.Layer.AskStatus(i, out status);
                OLayers.Add(i, status);
            }

            if (WorkPart.ComponentAssembly.RootComponent != null)
            {
                //Original component "Blanked" status
                NXOpen.Assemblies.Component[] components = WorkPart.ComponentAssembly.RootComponent.GetChildren();
                foreach (var item in components)
                {
                    //Except for suppressed assembly components and proxy components
                    if (item.IsSuppressed || item.Prototype == null) { continue; }
                    int status = 0;
                    if (item.IsBlanked)
                    {
                        status = 1;
                    }
                    // Throws on a duplicate key, so each object may be recorded only once.
                    OBlankedObjects.Add(item, status);
                }
            }

            NXOpen.Body[] bodies = WorkPart.Bodies.ToArray();
            foreach (var item in bodies)
            {
                int status = 0;
                if (item.IsBlanked)
                {
                    status = 1;
                }
                OBlankedObjects.Add(item, status);
            }
        }

        /// <summary>
        /// reset display, Wcs' postion and matrix, layers and 'Blanked' status
        /// </summary>
        public void ToOrigianlState()
        {
            //Restore default attributes
            PubTools.SetDisPlay(WorkPart);
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(OWcsCartesianCoordinates, OWcsCartesianDirection);//restore original WCS coordinate system
            UnHideLayers();
        }
        /// <summary>
        /// Restore default modeling view matrix , origin and scale
        /// </summary>
        public void ToOrigianWorkView()
        {
            if (WorkPart.Views.WorkView is ModelingView && OZoomOut > 0)
            {
                View originalView = WorkPart.ModelingViews.WorkView;
                originalView?.SetRotationTranslationScale(OMatrix, OOrigin, OZoomOut);
            }
        }

        /// <summary>
        ///Remove the recorded object from the dictionary
        /// </summary>
        /// <param name="nxobj"></param>
        public void RemoveObj(NXObject nxobj)
        {
            OBlankedObjects.Remove(nxobj);
        }
        /// <summary>
        /// Restore default layer and work layer
        /// </summary>
        public void ToOrigianLayer()
        {
            if (WorkPart.Layers.WorkLayer != OWorkLayer)
            {
                // The original work layer is restored first, so the loops below never change it.
                UFSession.Layer.SetStatus(OWorkLayer, WorkLayerStatus);
            }
            foreach (var item in CloseLayers)
            {
                if (item == OWorkLayer)
                {
                    continue;
                }
                OLayers[item] = HiddenLayerStatus;
            }
            foreach (var item in OpenLayers)
            {
                if (item == OWorkLayer)
                {
                    continue;
                }
                OLayers[item] = SelectableLayerStatus;
            }
            foreach (var item in OLayers)
            {
                UFSession.Layer.SetStatus(item.Key, item.Value);
            }
        }
        /// <summary>
        /// Hide the body except for the specified layer ,Specified layers will not be changed
        /// </summary>
        /// <param name="openLayers"></param>
        public void HideOtherLayer(int[] openLayers)
        {
            if (openLayers == null || openLayers.Length == 0)
            {
                return;
            }
            UFSession.Layer.SetStatus(openLayers[0], WorkLayerStatus);
            // Runs to layer 255 only, so layer 256 is never hidden by this method.
            for (int i = 1; i < MaxLayer; i++)
            {
                // Every other listed layer keeps its status; only the first one becomes the work
                // layer.
                if (!System.Linq.Enumerable.Contains(openLayers, i))
                {
                    UFSession.Layer.SetStatus(i, HiddenLayerStatus);
                }
            }
        }
        /// <summary>
        /// reset model's layer and 'Blanked ' status
        /// </summary>
        public void UnHideLayers()
        {
            ToOrigianLayer();
            foreach (var item in OBlankedObjects)
            {
                int nowStatus = 0;
                if (item.Key is NXOpen.Body)
                {
                    try
                    {
                        NXOpen.Body t = item.Key as NXOpen.Body;
                        // Reading a property of a deleted body throws; the catch then skips that
                        // entry.
                        var isbody = t.IsConvergentBody;
                        if (t.IsBlanked)
                        {
                            nowStatus = 1;
                        }
                    }
                    catch (System.Exception)
                    {
                        continue;
                    }
                }
                else if (item.Key is NXOpen.Assemblies.Component)
                {
                    NXOpen.Assemblies.Component t = item.Key as NXOpen.Assemblies.Component;
                    //判断当前状态
                    if (t.IsBlanked)
                    {
                        nowStatus = 1;
                    }
                }
                // Only objects whose blank state has changed are written back.
                if (item.Value == nowStatus) { continue; }
                UFSession.Obj.SetBlankStatus(item.Key.Tag, item.Value);
            }
            // Clears the lists so overrides from this round do not carry over to the next restore.
            this.CloseLayers.Clear();
            this.OpenLayers.Clear();
        }
    }
}
