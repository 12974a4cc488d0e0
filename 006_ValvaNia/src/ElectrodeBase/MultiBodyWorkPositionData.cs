using System;
using System.Collections.Generic;
using System.Linq;
using DormeTia;
using GalnoZo.Config;
using NXOpen;
using ValvaNia.Utils;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// The work positions of a multi-body electrode: which faces of the electrode body belong to
    /// which position (W1, W2 ...), kept on each face as the integer attribute named
    /// WorkpiecePosAttribute, together with the discharge area of the set and the colours used to
    /// mark rough, semi-finish and fine faces.
    /// </summary>
    public class MultiBodyWorkPositionData
    {
        /// <summary>The face attribute holding the face's work position id.</summary>
        public const string WorkpiecePosAttribute = "WorkpiecePos";

        /// <summary>The electrode body whose faces are assigned.</summary>
        public Body ElectrodeBody { get; }

        /// <summary>The other bodies of the multi-body set.</summary>
        public List<Body> MultiBodyElectrodeBodys { get; set; } = new List<Body>();

        /// <summary>The faces of each work position as read from the body, by position id.</summary>
        public Dictionary<int, List<NXObject>> FaceObjs { get; } = new Dictionary<int, List<NXObject>>();

        /// <summary>The faces of each work position as the dialog leaves them, by position id.</summary>
        public Dictionary<int, List<NXObject>> SaveFaceObjs { get; } = new Dictionary<int, List<NXObject>>();

        /// <summary>The discharge area of the set.</summary>
        public double DischargeArea { get; private set; }

        /// <summary>True once UpdateDischargeArea has changed the area.</summary>
        public bool IsDischargeAreaChanged { get; private set; }

        public int RoughColor { get; set; }

        public int SemiFinishColor { get; set; }

        public int FineColor { get; set; }

        /// <param name="electrodeBody">The electrode body.</param>
        /// <param name="dischargeArea">The set's discharge area; null takes the electrode's own processing area.</param>
        public MultiBodyWorkPositionData(Body electrodeBody, double? dischargeArea)
        {
            ElectrodeBody = electrodeBody;
            DischargeArea = dischargeArea ?? PropertyTool.GetProperty<ElectrodeAttribute>(electrodeBody).Processing_Area;

            var checkPointConfig = ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig;
            RoughColor = checkPointConfig.RoughFaceColor;
            SemiFinishColor = checkPointConfig.SemiFinishFaceColor;
            FineColor = checkPointConfig.FineFaceColor;

            foreach (Face face in electrodeBody.GetFaces())
            {
                if (!PropertyTool.CheckPropertyExist(face, WorkpiecePosAttribute)) continue;
                int id = Convert.ToInt32(PropertyTool.GetAttribute(face, WorkpiecePosAttribute));
                if (!FaceObjs.TryGetValue(id, out List<NXObject> faces))
                {
                    faces = new List<NXObject>();
                    FaceObjs.Add(id, faces);
                }
                faces.Add(face);
            }
        }

        /// <summary>Takes a new discharge area; a value equal to the current one changes nothing.</summary>
        public void UpdateDischargeArea(double area)
        {
            if (area == DischargeArea) return;
            DischargeArea = area;
            IsDischargeAreaChanged = true;
        }

        /// <summary>
        /// Writes the work positions of SaveFaceObjs onto the faces: every face of the body loses
        /// its old position, then each saved face gets its position id.
        /// </summary>
        public void SetFaceAttribute()
        {
            foreach (Face face in ElectrodeBody.GetFaces())
            {
                if (PropertyTool.CheckPropertyExist(face, WorkpiecePosAttribute))
                {
                    PropertyTool.DeleteAttribute(face, WorkpiecePosAttribute);
                }
            }
            foreach (var position in SaveFaceObjs.OrderBy(p => p.Key))
            {
                foreach (NXObject face in position.Value)
                {
                    PropertyTool.SetAttribute(face, WorkpiecePosAttribute, position.Key);
                }
            }
        }
    }
}
