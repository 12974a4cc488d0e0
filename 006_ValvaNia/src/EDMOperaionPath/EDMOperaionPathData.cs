/*
 * Collects the wall (vertical) faces that bound a face picked on a solid, orders them by
 * adjacency, and derives their bottom edges, merged bounding box and ring and hole flags for an
 * EDM path. The parameterless CalcFaceData floods out from the picked seed face through
 * neighbouring faces. RemoveFace then keeps only faces on the same side as the first face, as
 * judged by CheckPeripheralFace. CalcAllEdges sorts the faces, gathers bottom edges and boxes, and
 * sets IsFaceRing and IsInsideHoleFace. The array overload skips the flood and filtering and uses
 * the given vertical faces directly. Highlighting acts on whatever list is current, so
 * UnHighlightAllFace has to run before the list is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using PelvaLio;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using ValvaNia.Base;
using System.Windows.Forms;

namespace ValvaNia.EDMOperaionPath
{
    public class EDMOperaionPathData
    {
        /// <summary>
        /// The dialog fills its enumeration block with these names in declaration order and casts
        /// the chosen index back, so member order must match the implicit values 0, 1 and 2.
        /// </summary>
        public enum SpecifyFloorTypeEnum
        {
            Plane,
            Offset,
            Specify,
        }

        /// <summary>
        /// One UF session handle used for every modelling, display and object call in this class.
        /// </summary>
        UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// Compared against cylinder radii as Diameter/2: with Diameter 6, a cylinder of radius 3
        /// or less triggers the warning in CalcAllEdges, and RemoveFace drops faces below radius 3.
        /// </summary>
        public double Diameter { get; set; }

        /// <summary>
        /// Seed face. When it is null the parameterless CalcFaceData returns at once, and the array
        /// overload sets it to the first given face.
        /// </summary>
        public TaggedObject SelectFacetag { get; set; }

        public SpecifyFloorTypeEnum SpecifyFloorType {get; set; }

        public double PlaneOffset { get; set; }

        public Point3d SpecifyPoint { get; set; }

        /// <summary>
        /// Its WcsMinZ is the reference floor height for the horizontal flood and for choosing
        /// which faces enter VerticallyFaceBox.
        /// </summary>
        public DetailedBox SelectFaceBox { get; set; }

        /// <summary>
        /// Merged box of only those wall faces whose lowest WCS Z is at or above the seed's lowest
        /// Z.
        /// </summary>
        public DetailedBox VerticallyFaceBox { get; set; }

        /// <summary>
        /// Box of the body that owns the seed face. Its Tag is the body that CheckPeripheralFace
        /// tests its probe against.
        /// </summary>
        public DetailedBox SelectBodyBox { get; set; }

        /// <summary>
        /// Set by CheckFaceRing on the sorted wall list.
        /// </summary>
        public bool IsFaceRing { get; set; }
        /// <summary>
        /// After CalcAllEdges this list is ordered so that consecutive entries are adjacent faces.
        /// </summary>
        public List<Tag> AllVerticallyFaces { get; set; }

        public List<Tag> AllVerBotEdges { get; set; }

        /// <summary>
        /// Faces already visited and rejected during a flood, so the recursion does not return to
        /// them. It is reset on each parameterless CalcFaceData run.
        /// </summary>
        List<Tag> remfacs;

        /// <summary>
        /// True when the first sorted wall face's probe does not meet the body.
        /// </summary>
        public bool IsInsideHoleFace { get; set; }
     
        /// <summary>
        /// Both lists start empty so that UnHighlightAllFace and the dialog's ResetSelobjs can run
        /// before any calculation.
        /// </summary>
        public EDMOperaionPathData()
        {
            AllVerticallyFaces = new List<Tag>();
            AllVerBotEdges = new List<Tag>();
        }

        /// <summary>
        /// Seed-driven path: flood from the seed, filter with RemoveFace, then sort and measure in
        /// CalcAllEdges, and highlight the result.
        /// </summary>
        public void CalcFaceData()
        {
            if (SelectFacetag == null)
            {
                return;
            }
            remfacs = new List<Tag>();
            AllVerticallyFaces = new List<Tag>();
            // This must precede the flood, because GetVerticallyFaceByHorizontal reads
            // SelectFaceBox.WcsMinZ.
            initbox();
            List<DetailedBox> tmpfboxs = new List<DetailedBox>();
            if (!FaceTool.IsVerticalFace(SelectFacetag.Tag, 0))
            {//选中的不是垂直面

                GetVerticallyFaceByHorizontal(AllVerticallyFaces, SelectFacetag.Tag, tmpfboxs);
            }
            else
            {//选中的是垂直面
                // The seed goes into the list first, because GetVerticallyFaceByVertical returns
                // at once for any face that is not already in the list.
                AllVerticallyFaces.Add(SelectFacetag.Tag);
                DetailedBox sfBox=new DetailedBox(SelectFacetag.Tag);
                tmpfboxs.Add(sfBox);
                GetVerticallyFaceByVertical(AllVerticallyFaces, SelectFacetag.Tag, tmpfboxs);
            }

            // Filtering comes before CalcAllEdges so that sorting, bottom edges and the ring test
            // see only the kept faces.
            RemoveFace();
            CalcAllEdges();
            ufs.Disp.SetHighlights(AllVerticallyFaces.Count, AllVerticallyFaces.ToArray(), 1);
        }

        /// <summary>
        /// User-edited path: it keeps only the vertical faces of fts, with no flood and no
        /// RemoveFace. For null or empty input it clears the highlight and the list, then returns
        /// without touching the edges, boxes or flags.
        /// </summary>
        public void CalcFaceData(TaggedObject[] fts)
        {
            UnHighlightAllFace();
            AllVerticallyFaces = new List<Tag>();
            if (fts != null && fts.Length!=0)
            {
                // An existing seed is kept, so the boxes from the earlier seed stay in use. A new
                // seed needs initbox because CalcAllEdges reads SelectFaceBox.
                if (SelectFacetag == null)
                {
                    SelectFacetag = fts[0];
                    initbox();                
                }
                foreach (TaggedObject ft in fts)
                {
                    FaceData fd = new FaceData(ft.Tag);
                    if (FaceTool.IsVerticalFace(fd, 0))
                    {
                        AllVerticallyFaces.Add(ft.Tag);
                    }
                }                
            }
            else
            {
                return;
            }
            CalcAllEdges();
            ufs.Disp.SetHighlights(AllVerticallyFaces.Count, AllVerticallyFaces.ToArray(), 1);
        }


        void initbox()
        {
            Tag selfb;
            ufs.Modl.AskFaceBody(SelectFacetag.Tag, out selfb);
            SelectFaceBox = new DetailedBox(SelectFacetag.Tag);
            SelectBodyBox = new DetailedBox(selfb);
        }

        /// <summary>
        /// If sorting leaves no faces it returns early, so AllVerBotEdges, the boxes and the flags
        /// keep their values from the previous run.
        /// </summary>
        void CalcAllEdges()
        {
            if (!SortAllVerticallyFaces())
            {                 
                return;
            }
            List<DetailedBox> detailedBoxes = new List<DetailedBox>();
            foreach (Tag fg in AllVerticallyFaces)
            {
                detailedBoxes.Add(new DetailedBox(fg));
            }

            AllVerBotEdges = new List<Tag>();
            List<DetailedBox> vBox = new List<DetailedBox>();
            foreach (DetailedBox fb in detailedBoxes)
            {
                // Example: with the seed bottom at Z 10, a wall spanning Z 5 to 20 is left out of
                // VerticallyFaceBox, but its bottom edges are still collected below.
                if (fb.WcsMinZ >= SelectFaceBox.WcsMinZ)
                {
                    vBox.Add(fb);
                }
                Tag[] fes;
                ufs.Modl.AskFaceEdges(fb.Tag, out fes);
                foreach (Tag fe in fes)
                {
                    DetailedBox edgeBox = new DetailedBox(fe);
                    // A bottom edge is one with less than 1 of WCS height whose lowest Z matches
                    // the face's to 3 decimals. Face minZ 12.3456 and edge minZ 12.3459 both round
                    // to 12.346, so the edge qualifies, while tall side edges are excluded by the
                    // height test.
                    if (edgeBox.WcsHeight < 1 && Math.Round(edgeBox.WcsMinZ, 3) == Math.Round(fb.WcsMinZ, 3))
                    {
                        AllVerBotEdges.Add(fe);
                    }
                }
            }
            VerticallyFaceBox = CalcTools.MergerDetailedBox(vBox.ToArray());
            // This must come after edge collection, because the single-face case of CheckFaceRing
            // reads AllVerBotEdges[0].
            IsFaceRing = CheckFaceRing(AllVerticallyFaces);


            FaceData hfd = new FaceData(AllVerticallyFaces[0]);            
            IsInsideHoleFace=!CheckPeripheralFace(hfd);
            
            if (IsInsideHoleFace)
            {
                // This only warns; the data stays as computed. Example: radius 2.5 with Diameter 5
                // gives 2.5 <= 2.5, so the warning shows.
                if (hfd.FaceType == FaceTypeEnum.Cylinder && hfd.Radius <=Diameter/2)
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Error+
                        string.Format( " Face R:{0} Diameter:{1}",hfd.Radius.ToString("f2"), Diameter));
                }
                 
            }
        }

        /// <summary>
        /// Ring test by face count. With more than two faces, every face must touch exactly two
        /// others in the set. With two faces, they must share more than one edge. With one face, it
        /// must be a cylinder whose WCS box is as long and wide as its diameter at 2 decimals, and
        /// whose first bottom edge is a closed circle. In this file it is called only after
        /// SortAllVerticallyFaces has confirmed that the list is not empty.
        /// </summary>
        public bool CheckFaceRing(List<Tag> holefs)
        {
            Tag ft1 = holefs.First();
            Tag ft2 = holefs.Last();
            if (holefs.Count > 2)
            {
                bool isRing = true;
                foreach (Tag h in holefs)
                {
                    Tag[] hadfs;
                    ufs.Modl.AskAdjacFaces(h, out hadfs);
                    int neighboursInSet = 0;
                    foreach (Tag hs in hadfs)
                    {
                        if (holefs.Contains(hs))
                        {
                            neighboursInSet++;
                        }
                    }
                    // Example: the four walls of a rectangular pocket each touch two others, so
                    // the result is a ring. An open U of three walls has end faces with one
                    // neighbour, so the result is false.
                    if (neighboursInSet != 2)
                    {
                        isRing = false;
                    }
                }                            
                return isRing;
            }
            else if (holefs.Count == 2)
            {
                Tag[] ft1es;
                ufs.Modl.AskFaceEdges(ft1, out ft1es);
                Tag[] ft2es;
                ufs.Modl.AskFaceEdges(ft2, out ft2es);
                int sharedEdgeCount = 0;
                foreach (Tag t1 in ft1es)
                {
                    if (ft2es.Contains(t1))
                    {
                        sharedEdgeCount++;
                    }
                }
                // Two faces such as half cylinders close a loop through two shared edges; a single
                // shared edge means an open chain.
                if (sharedEdgeCount > 1)
                {
                    return true;
                }
            }
            else if (holefs.Count == 1)
            {
                FaceData fdata = new FaceData(ft1);
                if (fdata.FaceType == FaceTypeEnum.Cylinder)
                {
                    DetailedBox dbox = new DetailedBox(ft1);
                    // Example: a full cylinder of radius 3 has a 6 by 6 box, so it passes; a half
                    // cylinder gives 6 by 3 and fails.
                    if (Math.Round(fdata.Radius * 2, 2) == Math.Round(dbox.WcsLength, 2) &&
                        Math.Round(fdata.Radius * 2, 2) == Math.Round(dbox.WcsWidth, 2) &&
                        EdgeCurveTool.CheckCircularEdgeIsRing(AllVerBotEdges[0]))
                    {
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Lighter ring test on an already sorted list. With more than two faces, the last face
        /// must touch both the first face and 下一個, the face before the last. With one or two faces,
        /// the single-cylinder test from CheckFaceRing is applied to the first face.
        /// </summary>
        public bool CheckHoleFaceRing(List<Tag> holefs)
        {
            Tag ft1 = holefs.First();
            Tag ft2 = holefs.Last();
            if (holefs.Count > 2)
            {
                Tag 下一個 = holefs[holefs.Count-2];
                Tag[] ft2adsfs;
                ufs.Modl.AskAdjacFaces(ft2, out ft2adsfs);
                if (ft2adsfs.Contains(ft1) && ft2adsfs.Contains(下一個))
                {
                    return true;
                }

            }
            else 
            {
                FaceData fdata = new FaceData(ft1);
                if (fdata.FaceType == FaceTypeEnum.Cylinder)
                {
                    DetailedBox dbox = new DetailedBox(ft1);
                    if (Math.Round(fdata.Radius * 2, 2) == Math.Round(dbox.WcsLength, 2) &&
                        Math.Round(fdata.Radius * 2, 2) == Math.Round(dbox.WcsWidth, 2) &&
                        EdgeCurveTool.CheckCircularEdgeIsRing(AllVerBotEdges[0]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// It counts each face's neighbours inside the set. isSecRing stays true unless a face with
        /// other than two in-set neighbours has more than two adjacent faces in total, and `first`
        /// records the first face with exactly one in-set neighbour, which is a chain end. In the
        /// ring case, list[0] is appended after any end face and the walk starts from the head.
        /// With only an end, the walk starts there. Otherwise the list shrinks to its first face.
        /// Faces the walk does not reach are dropped. It returns whether any faces remain.
        /// </summary>
        bool SortAllVerticallyFaces()
        {
            List<Tag> firFfs = new List<Tag>();
            bool first = false;
            bool isSecRing = true;
            foreach (Tag ft in AllVerticallyFaces)
            {
                Tag[] adsafs;
                ufs.Modl.AskAdjacFaces(ft, out adsafs);
                int neighboursInSet = 0;
                foreach (Tag ad in adsafs)
                {
                    if (AllVerticallyFaces.Contains(ad))
                    {
                        neighboursInSet = neighboursInSet + 1;
                    }
                }
                if (neighboursInSet != 2)
                {
                    if (adsafs.Length>2)
                    {
                        isSecRing = false;
                    }                 
                }
                if (neighboursInSet == 1 && !first)
                {
                    first = true;
                    firFfs.Add(ft);
                }
            }
            if (isSecRing && AllVerticallyFaces.Count > 0)
            {
                firFfs.Add(AllVerticallyFaces[0]);
                GetSortFaces(firFfs[0], firFfs);
                AllVerticallyFaces = firFfs;
            }
            else if (first)
            {
                GetSortFaces(firFfs[0], firFfs);
                AllVerticallyFaces = firFfs;
            }
            else if (AllVerticallyFaces.Count > 0)
            {
                firFfs.Add(AllVerticallyFaces[0]);
                AllVerticallyFaces = firFfs;
            }
            return AllVerticallyFaces.Count > 0;
        }

        /// <summary>
        /// Depth-first chain walk. It takes only the first unvisited neighbour that is in
        /// AllVerticallyFaces and stops after it (break), so a branching set yields one path, and
        /// the recursion depth equals the chain length.
        /// </summary>
        void GetSortFaces(Tag ftag,List<Tag> vafs)
        {
            Tag[] adsafs;
            ufs.Modl.AskAdjacFaces(ftag, out adsafs);
            foreach (Tag ad in adsafs)
            {
                if (AllVerticallyFaces.Contains(ad) && !vafs.Contains(ad))
                {
                    vafs.Add(ad);
                    GetSortFaces(ad, vafs);                    
                    break;
                } 
            }
        }

        /// <summary>
        /// The first wall face is the reference. If its probe hits the body, every other face whose
        /// probe misses is removed, except cylinders with radius of at least Diameter/2. With
        /// Diameter 10, an inner cylinder of radius 4 goes and one of radius 6 stays. Otherwise,
        /// every face whose probe hits the body is removed. Removal runs after the loops so that
        /// the list is not changed while it is being enumerated.
        /// </summary>
        private void RemoveFace()
        {
            if (AllVerticallyFaces.Count == 0)
            {
                return;
            }
            List<Tag> remfs = new List<Tag>();
            FaceData samefd = new FaceData(AllVerticallyFaces[0]);
            if (CheckPeripheralFace(samefd))
            {
                foreach (Tag item in AllVerticallyFaces)
                {
                    if (item == samefd.NxTag)
                    {
                        continue;
                    }
                    FaceData fd = new FaceData(item);
                    
                    if (!CheckPeripheralFace(fd) && 
                        (fd.FaceType!=FaceTypeEnum.Cylinder ||fd.Radius < Diameter / 2))
                    {
                        remfs.Add(item);
                    }
                }
            }
            else
            {
                foreach (Tag item in AllVerticallyFaces)
                {
                    if (item == samefd.NxTag)
                    {
                        continue;
                    }
                    FaceData fd = new FaceData(item);
                    
                    if (CheckPeripheralFace(fd))
                    {
                        remfs.Add(item);
                    }
                }
            }           
            foreach (Tag item in remfs)
            {
                AllVerticallyFaces.Remove(item);
            }
        }

        /// <summary>
        /// Recursive flood above the seed floor, with heights rounded to 2 decimals. A neighbour
        /// must have maxZ above and minZ at or above the seed's minZ. Passing non-vertical faces
        /// are marked visited and flooded through, passing vertical ones are added and flooded
        /// from, and failing ones are marked and dropped. With the floor at Z 0, a wall from 0 to
        /// 20 is kept, and a face lying flat at Z 0 fails because maxZ is not above 0. The return
        /// value is that of the last recursive call.
        /// </summary>
        bool GetVerticallyFaceByHorizontal(List<Tag> hfs, Tag ftag, List<DetailedBox> tmpfboxs)
        {
            bool ft = false;
            Tag[] adsafs;
            ufs.Modl.AskAdjacFaces(ftag, out adsafs);
            double MinZ = Math.Round(SelectFaceBox.WcsMinZ, 2);
            foreach (Tag adsft in adsafs)
            {
                if (hfs.Contains(adsft) || remfacs.Contains(adsft))
                {
                    continue;
                }
                DetailedBox azbox = new DetailedBox(adsft);
                if (Math.Round(azbox.WcsMaxZ, 2) > MinZ && Math.Round(azbox.WcsMinZ, 2) >= MinZ)
                {
                    FaceData afd = new FaceData(adsft);
                    azbox.UserData = afd;
                    if (!FaceTool.IsVerticalFace(afd, 0))
                    {
                        remfacs.Add(adsft);
                        ft = GetVerticallyFaceByHorizontal(hfs, adsft, tmpfboxs);
                        continue;
                    }
                }
                else
                {
                    remfacs.Add(adsft);
                    continue;
                }

                hfs.Add(adsft);
                tmpfboxs.Add(azbox);
                ft = GetVerticallyFaceByHorizontal(hfs, adsft, tmpfboxs);
            }
            return ft;
        }

        /// <summary>
        /// There is no height filter here. Recursing into a non-vertical neighbour returns at the
        /// guard, because that face is only in remfacs. The flood therefore spreads only along
        /// chains of directly adjacent vertical faces.
        /// </summary>
        bool GetVerticallyFaceByVertical(List<Tag> hfs, Tag ftag, List<DetailedBox> tmpfboxs)
        {
            if (!hfs.Contains(ftag))
            {
                return false;
            } 
            bool ft = false;

            Tag[] adsafs;
            ufs.Modl.AskAdjacFaces(ftag, out adsafs);

            foreach (Tag adsft in adsafs)
            {
                if (hfs.Contains(adsft) || remfacs.Contains(adsft))
                {
                    continue;
                }
                DetailedBox azbox = new DetailedBox(adsft);
                FaceData afd = new FaceData(adsft);
                azbox.UserData = afd;
                if (!FaceTool.IsVerticalFace(afd, 0))
                {
                    remfacs.Add(adsft);
                    ft = GetVerticallyFaceByVertical(hfs, adsft, tmpfboxs);

                    continue;
                }

                hfs.Add(adsft);
                tmpfboxs.Add(azbox);

                ft = GetVerticallyFaceByVertical(hfs, adsft, tmpfboxs);
            }
            return ft;
        }

        /// <summary>
        /// For faces other than bounded planes, it first recomputes the face direction and a mid
        /// point at UV (0.5, 0.5), using a temporary point that is then deleted. It then builds a
        /// probe cylinder with BodyTools at a point 1 unit off the face along its WCS direction and
        /// returns true when that probe interferes with the seed's body. Any exception leaves the
        /// result false.
        /// </summary>
        private bool CheckPeripheralFace(FaceData fd)
        {
            bool interferes = false;
            try
            {
                if (fd.FaceType != FaceTypeEnum.BoundedPlane)
                {
                    fd.WcsDirection = FaceTool.GetFaceWcsDir(fd.NxTag);
                    fd.Direction = CalcTools.WcsDirToAbsDir(fd.WcsDirection);
                    Face fp = Session.GetSession().GetObjectManager().GetTaggedObject(fd.NxTag) as Face;
                    Point tmpp=FaceTool.CreateFacePoint(fp, 0.5, 0.5);
                    fd.AbsPoint = new double[] { tmpp.Coordinates.X, tmpp.Coordinates.Y, tmpp.Coordinates.Z };
                    fd.WcsPoint = CalcTools.GetWCSPoint(fd.AbsPoint);
                    ufs.Obj.DeleteObject(tmpp.Tag);
                }

                double[] cylpnt = new double[3] { 
                    fd.WcsPoint[0] + 1 * fd.WcsDirection[0],
                fd.WcsPoint[1] + 1 * fd.WcsDirection[1],
                fd.WcsPoint[2] + 1 * fd.WcsDirection[2] };
                Tag cylTag = BodyTools.CreateCylinder(cylpnt,1,1000, fd.Direction);

                if (BodyTools.BodyCheckInterference(SelectBodyBox.Tag, cylTag))
                {//和Body相交
                    interferes = true;
                }
                ufs.Obj.DeleteObject(cylTag);
            }
            catch (Exception)
            {}
            return interferes;
        }
        /// <summary>
        /// Clears the highlight only for the faces now in AllVerticallyFaces.
        /// </summary>
        public void UnHighlightAllFace()
        {
            ufs.Disp.SetHighlights(AllVerticallyFaces.Count, AllVerticallyFaces.ToArray(), 0);
        }
    }
}
