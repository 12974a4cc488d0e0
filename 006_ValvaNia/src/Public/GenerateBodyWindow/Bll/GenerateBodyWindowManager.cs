/*
 * Builds a rectangular cutting block around a measured box and subtracts it from target bodies in
 * NX. Preview maps CenterPoint into WCS, places the block corner half a length and width away and
 * a margin below the box, creates the block and stores its body in BlockBodyTag. ApplyCut then
 * subtracts that block from each interfering body in TargetBodies and deletes the block.
 * KeepTallestBody and CopyBody are static helpers that work from tags alone.
 */
using System;
using System.Collections.Generic;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using ValvaNia.Utils;
using ValvaNia.Utils.Compare;

using ValvaNia.Utils.Data;

namespace ValvaNia.Public.GenerateBodyWindow.Bll
{
    internal class GenerateBodyWindowManager
    {
        private NXOpen.UF.UFSession ufSession = UFSession.GetUFSession();

        /// <summary>
        /// Clearance applied at both ends of the box height: Preview lowers the block by this
        /// amount and makes it 2 × margin taller than the box.
        /// </summary>
        private double margin = 5.0;

        /// <summary>
        /// Kept as a field so AskFeatBody can write it as an out argument; the BlockBody property
        /// reads and writes this same tag.
        /// </summary>
        public Tag BlockBodyTag;

        private Matrix3x3 orientation;

        private Point3d origin;

        public Tag ReferenceBody { get; set; }

        public double[] FirstPoint { get; set; } = new double[3];


        public double[] SecondPoint { get; set; } = new double[3];


        public double[] ThirdPoint { get; set; } = new double[3];


        public double[] CenterPoint { get; set; } = new double[3];


        public Tag[] SelectedBodies { get; set; }

        public int enumCutType { get; set; }


        public bool toggleCutEle { get; set; }


        public List<DetailedBox> Boxes { get; set; } = new List<DetailedBox>();


        public List<Tag> TargetBodies { get; set; } = new List<Tag>();


        public DetailedBox Box { get; set; }

        public double BlockWidth { get; set; } = 0.0;

        public double BlockLength { get; set; } = 0.0;

        public Tag BlockBody
        {
            get => this.BlockBodyTag;
            set => this.BlockBodyTag = value;
        }

        /// <summary>
        /// Box and CenterPoint must be set before calling. Any exception is shown in an NX error
        /// box instead of being thrown.
        /// </summary>
        public void Preview()
        {
            try
            {
                Tag blockFeature;
                // Edge order is length, width, height. For example, WcsMinZ 10 and WcsHeight 20
                // give a corner Z of 5 and a height of 30, so the block spans WCS Z 5 to 35.
                string[] edgeLengths = new string[3]
                {
                    BlockLength.ToString(),
                    BlockWidth.ToString(),
                    (Box.WcsHeight + margin * 2.0).ToString()
                };
                FeatureSigns first = FeatureSigns.Nullsign;
                double[] centerWcs = new double[3];
                // Maps the centre from absolute to WCS coordinates so Z can be set below
                // the box.
                ufSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, CenterPoint, UFConstants.UF_CSYS_ROOT_WCS_COORDS, centerWcs);
                // Example: a centre X of 50 and a BlockLength of 40 give a corner X of 30, so the
                // block spans X 30 to 70.
                double[] cornerWcs = new double[3]
                {
                    centerWcs[0] - BlockLength / 2.0,
                    centerWcs[1] - BlockWidth / 2.0,
                    Box.WcsMinZ - margin
                };
                double[] blockOrigin = new double[3]
                {
                        CenterPoint[0],
                        CenterPoint[1],
                        Box.WcsMinZ
                };
                // Maps the corner back from WCS to absolute coordinates, overwriting blockOrigin before
                // it is used as the block origin.
                ufSession.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, cornerWcs, UFConstants.UF_CSYS_ROOT_COORDS, blockOrigin);
                ufSession.Modl.CreateBlock1(first, blockOrigin, edgeLengths, out blockFeature);
                ufSession.Modl.AskFeatBody(blockFeature, out BlockBodyTag);
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("GenerateBodyWindowManager", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Only cut type 0 does anything. An exception inside the loop ends it, so later targets
        /// stay uncut, but the block deletion below has its own try and still runs.
        /// </summary>
        public void ApplyCut()
        {
            if (enumCutType == 0)
            {
                try
                {
                    foreach (Tag item in TargetBodies)
                    {
                        // Only targets that CheckInterference reports as interfering with the
                        // block are cut.
                        if (CheckInterference(BlockBody, item))
                        {
                            Tag a;
                             ufSession.Modl.SubtractBodiesWithRetainedOptions(item, BlockBody,false, true, out a);
                        }
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                     ufSession.Modl.DeleteBodyParms(new Tag[1]
                    {
                        BlockBody
                    });
                     ufSession.Obj.DeleteObject(BlockBody);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns the body in a with the greatest DetailedBox height in the WCS and deletes every
        /// other body. An empty array gives Tag.Null, and a single body is returned without any WCS
        /// lookup. Failed deletes are ignored.
        /// </summary>
        public static Tag KeepTallestBody(Tag[] a)
        {
            UFSession uFSession = UFSession.GetUFSession();
            if (a.Length < 1)
            {
                return Tag.Null;
            }
            if (a.Length == 1)
            {
                return a[0];
            }
            Tag wcsTag = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Tag;
            List<DetailedBox> boxes = new List<DetailedBox>();

            foreach (var item in a) {
                boxes.Add(new DetailedBox(item, wcsTag));
            }
            // Descending height puts the tallest body at index 0. List.Sort is not stable, so
            // among equal heights the input order does not decide which body survives.
            boxes.Sort(new DetailedBoxComparer(GalnoZo.ComparerTypeEnum.Height, GalnoZo.SortTypeEnum.Desc));
            for (int i = 1; i < boxes.Count; i++)
            {
                try
                {
                    uFSession.Obj.DeleteObject(boxes[i].Tag);
                }
                catch (Exception)
                {
                }
            }
            return boxes[0].Tag;
        }

        /// <summary>
        /// Only result code 1 counts as interference; any other code returns false.
        /// </summary>
        public bool CheckInterference(Tag target, Tag tool)
        {
            int[] interferenceResults = new int[1];
            ufSession.Modl.CheckInterference(target, 1, new Tag[1]
            {
                tool
            }, interferenceResults);
            return interferenceResults[0] == 1;
        }

        /// <summary>
        /// Copy-pastes the body's first feature into the work part and returns the body of the
        /// pasted feature. A body with no features yields Tag.Null.
        /// </summary>
        public static Tag CopyBody(Tag a)
        {
            UFSession uFSession = UFSession.GetUFSession();
            Tag[] featBodies = new Tag[0];
            uFSession.Modl.AskBodyFeats(a, out featBodies);
            if (featBodies.Length < 1)
            {
                return Tag.Null;
            }
            NXObject firstFeature = (NXObject)NXOpen.Utilities.NXObjectManager.Get(featBodies[0]);
            Part work = NXOpen.Session.GetSession().Parts.Work;
            NXOpen.Features.CopyPasteBuilder copyPasteBuilder = work.Features.CreateCopyPasteBuilder2(new NXObject[]
            {
                firstFeature
            });
            copyPasteBuilder.SetBuilderVersion(NXOpen.Features.CopyPasteBuilder.BuilderVersion.Nx7);
            NXObject pastedFeature = copyPasteBuilder.Commit();
            copyPasteBuilder.Destroy();
            Tag result;
            uFSession.Modl.AskFeatBody(pastedFeature.Tag, out result);
            return result;
        }
    }
}
