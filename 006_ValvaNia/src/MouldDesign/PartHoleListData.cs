using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.Utilities;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// Data of one pin hole list (Mt_Part_Hole_List): the part's hole faces, the faces picked for
    /// each role, the view and ordinate origin the list is measured from, and the rows built.
    /// A face's role is kept on the face as an integer attribute titled after the list type:
    /// 0 pin hole, 1 clearance (empty) hole, 2 counterbore hole.
    /// </summary>
    public class PartHoleListData
    {
        private const int PinHoleRole = 0;
        private const int EmptyHoleRole = 1;
        private const int CbHoleRole = 2;

        /// <summary>底面 (picked face; its body holds the holes)</summary>
        public Tag ButtomFace { get; set; }

        /// <summary>Every hole face (inward cylinder) of the body</summary>
        public List<Face> AllHoleFaces { get; } = new List<Face>();

        /// <summary>True once the list dialog is open: the selection dialog then edits it</summary>
        public bool EditDataState { get; set; }

        public PinHoleTypeEnum SelectPinHoleState { get; set; }

        public List<TaggedObject> PinholeFaces { get; } = new List<TaggedObject>();
        public List<TaggedObject> EmptyHoleFaces { get; } = new List<TaggedObject>();
        public List<TaggedObject> CbEjPinHoleFaces { get; } = new List<TaggedObject>();

        public int PinHoleColor { get; set; }
        public int EmptyHoleColor { get; set; }
        public int CbEjPinHoleColor { get; set; }

        public string HoleTitle { get; set; }

        /// <summary>Column title -> property name, in column order</summary>
        public Dictionary<string, string> ColumnNames { get; set; } = new Dictionary<string, string>();

        public List<EjectorPinHole> EjPinHoleS { get; } = new List<EjectorPinHole>();
        public List<InsertPinHole> InsPinHoleS { get; } = new List<InsertPinHole>();
        public List<CbEjectorPinHole> CbEjPinHoleS { get; } = new List<CbEjectorPinHole>();

        public List<LeaderNoteObject> LeaderNotes { get; } = new List<LeaderNoteObject>();

        /// <summary>主视图</summary>
        public NXOpen.Drawings.DraftingView BaseV { get; set; }

        /// <summary>The view's ordinate origin dimension</summary>
        public NXOpen.Annotations.OrdinateOriginDimension OrdinateDim { get; set; }

        /// <summary>Box of the body in the view's WCS</summary>
        public DetailedBox Box { get; set; }

        /// <summary>Part longer in Y than in X: rows run along Y</summary>
        public bool IsYComp { get; set; }

        /// <summary>图纸比例</summary>
        public double Scale { get; set; }

        public Point3d BaseVP3 { get; set; }

        /// <summary>Ordinate origin in absolute coordinates</summary>
        public Point3d OrdDimAbsP3 { get; set; }

        /// <summary>
        /// Collects the hole faces of the bottom face's body: cylinders whose normal points
        /// inward (UF norm_dir -1).
        /// </summary>
        public void GetAllHoleFace()
        {
            AllHoleFaces.Clear();
            Body body = (NXObjectManager.Get(ButtomFace) as Face)?.GetBody();
            if (body == null)
                return;
            foreach (Face face in body.GetFaces())
            {
                FaceData faceData = new FaceData(face.Tag);
                if (faceData.FaceType == FaceTypeEnum.Cylinder && faceData.Norm_Dir == -1)
                    AllHoleFaces.Add(face);
            }
        }

        /// <summary>
        /// Makes the body's other faces see-through (true) or puts them back (false) so the
        /// hole faces can be picked.
        /// </summary>
        public void SetFactTranint(bool isTranint)
        {
            Body body = (NXObjectManager.Get(ButtomFace) as Face)?.GetBody();
            if (body == null)
                return;
            Tag[] others = body.GetFaces().Where(f => !AllHoleFaces.Contains(f)).Select(f => f.Tag).ToArray();
            SolidColorTool.SetFaceTranslucency(others, isTranint);
        }

        /// <summary>
        /// Sorts the hole faces marked for the current list type into the three role lists.
        /// </summary>
        public void GetPinHoleFace()
        {
            PinholeFaces.Clear();
            EmptyHoleFaces.Clear();
            CbEjPinHoleFaces.Clear();
            string title = SelectPinHoleState.ToString();
            foreach (Face face in AllHoleFaces)
            {
                if (!PropertyTool.CheckPropertyExist(face.Tag, title))
                    continue;
                switch (ReadRole(face.Tag, title))
                {
                    case PinHoleRole: PinholeFaces.Add(face); break;
                    case EmptyHoleRole: EmptyHoleFaces.Add(face); break;
                    case CbHoleRole: CbEjPinHoleFaces.Add(face); break;
                }
            }
        }

        public void SetPinHoleProperty(TaggedObject[] faces)
        {
            SetRole(faces, PinHoleRole, PinholeFaces, PinHoleColor);
        }

        public void SetEmptyPinHoleProperty(TaggedObject[] faces)
        {
            SetRole(faces, EmptyHoleRole, EmptyHoleFaces, EmptyHoleColor);
        }

        public void SetCbEjPinHoleProperty(TaggedObject[] faces)
        {
            SetRole(faces, CbHoleRole, CbEjPinHoleFaces, CbEjPinHoleColor);
        }

        /// <summary>
        /// The selection is the role's whole set: faces dropped from it lose the mark and their
        /// colour, the faces in it get the mark and the role's colour.
        /// </summary>
        private void SetRole(TaggedObject[] faces, int role, List<TaggedObject> roleFaces, int color)
        {
            string title = SelectPinHoleState.ToString();
            faces = faces ?? new TaggedObject[0];
            foreach (TaggedObject old in roleFaces.ToList())
            {
                if (faces.Any(f => f.Tag == old.Tag))
                    continue;
                PropertyTool.DeleteAttribute(old.Tag, title);
                SolidColorTool.CencelFaceColor((DisplayableObject)old);
            }
            roleFaces.Clear();
            foreach (TaggedObject face in faces)
            {
                PropertyTool.SetAttribute(face.Tag, title, role);
                roleFaces.Add(face);
            }
            if (faces.Length > 0)
                SolidColorTool.SetObjColor(faces, color, -1);
        }

        private static int ReadRole(Tag faceTag, string title)
        {
            object value = PropertyTool.GetAttribute(faceTag, title);
            if (value == null)
                return -1;
            if (value is int)
                return (int)value;
            return int.TryParse(value.ToString(), out int result) ? result : -1;
        }
    }
}
