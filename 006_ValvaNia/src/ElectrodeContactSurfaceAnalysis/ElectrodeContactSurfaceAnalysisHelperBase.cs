/*
 * Provides the shared state and steps that the accurate and fast contact-surface helpers build on.
 * It holds the analysis data, the lists of electrode and part contact-face tags, the temporary
 * body tags to delete, and the warning list that ShowInfoFrm prints after Calc. Electrode faces
 * are grouped by their "Contact" attribute. LoadAllFittags must create a group before
 * SameEleFaceCopyFitFace can add faces from other bodies into it. Faces whose colour matches an
 * exclusion colour are left out of the colouring. Interference is checked either with the UF check
 * or by building interference solids, depending on the data flags.
 */
using GalnoZo;
using GalnoZo.Config;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeContactSurfaceAnalysis
{
    public abstract class ElectrodeContactSurfaceAnalysisHelperBase
    {
        #region 输出参数

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ElectrodeContactSurfaceAnalysisData mData;
        public ElectrodeContactSurfaceAnalysisData Data { get => mData; set => mData = value; }

        protected UFSession ufs;

        #endregion

        #region 计算过程数据

        /// <summary>
        /// 临时电极,有生成的需及时删除
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<Tag> tmpEleBlocks;
        /// <summary>
        /// Tags collected here are deleted by DelTmpEleBlocks, and delete errors are ignored.
        /// </summary>
        protected List<Tag> TmpEleBlocks { get => tmpEleBlocks; set => tmpEleBlocks = value; }


        /// <summary>
        /// 所有电极分析的接触面
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<Tag> _AllEleFaceFittags;
        protected List<Tag> AllEleFaceFittags { get => _AllEleFaceFittags; set => _AllEleFaceFittags = value; }
        /// <summary>
        /// 所有零件分析的接触面
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<Tag> _AllPartFaceFittags;
        protected List<Tag> AllPartFaceFittags { get => _AllPartFaceFittags; set => _AllPartFaceFittags = value; }



        #endregion
        /// <summary>
        /// PartKey and ElectrodeKey are the two dictionary keys used in the result of
        /// GetSimpleInterferenceFace.
        /// </summary>
        protected const string PartKey = "Part";
        protected const string ElectrodeKey = "ELE";


        /// <summary>
        /// 警告消息
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<string> _waringInformations;
        public List<string> WaringInformations { get => _waringInformations; set => _waringInformations = value; }

        public abstract void Calc();


        /// <summary>
        /// All lists are created here, so subclasses can append to them without checking for null.
        /// </summary>
        public ElectrodeContactSurfaceAnalysisHelperBase(ElectrodeContactSurfaceAnalysisData data)
        {
            ufs = UFSession.GetUFSession();
            Data = data;

            TmpEleBlocks = new List<Tag>();
            AllEleFaceFittags = new List<Tag>();
            AllPartFaceFittags = new List<Tag>();
            WaringInformations = new List<string>();
        }

        /// <summary>
        /// Does nothing when there are no warnings. Otherwise it shows all warnings in one listing
        /// window, one per line.
        /// </summary>
        public void ShowInfoFrm()
        {
            if (WaringInformations.Count > 0)
            {
                PubTools.ShowListingWindow(String.Join(Environment.NewLine, WaringInformations.ToArray()));
            }
        }

        /// <summary>
        /// An electrode face the user has excluded from the analysis by giving it one of the two
        /// exclusion colours of the check-point template.
        /// </summary>
        protected bool IsExclusionFace(Tag face)
        {
            if (face == Tag.Null) return false;
            var faceObject = NXObjectManager.Get(face) as DisplayableObject;
            if (faceObject == null) return false;
            return faceObject.Color == Data.ExclusionFaceColorID || faceObject.Color == Data.ExclusionFaceColorID2;
        }

        /// <summary>
        /// Drops the excluded faces from a contact-face list.
        /// </summary>
        protected void RemoveExclusionFaces(List<Face> faces)
        {
            // Works on a null list without error. Null entries are kept.
            faces?.RemoveAll(face => face != null && IsExclusionFace(face.Tag));
        }

        /// <summary>
        /// The electrode fit faces that get the contact colour: every one found, less the excluded
        /// faces (they keep their exclusion colour).
        /// </summary>
        protected Tag[] GetColorableElectrodeFaceTags()
        {
            return AllEleFaceFittags.Where(tag => !IsExclusionFace(tag)).ToArray();
        }

        protected void AddPartFaceFittingTag(Tag partFace)
        {
            // Skips tags that are already listed, so the same part face is recorded only once.
            if (!AllPartFaceFittags.Contains(partFace)) AllPartFaceFittags.Add(partFace);
        }
        /// <summary>
        /// Asks BodyTools for the faces involved in the interference and sorts them by layer. Faces
        /// on the first body's layer go under PartKey, and faces on the second body's layer go
        /// under ElectrodeKey. If both bodies share a layer, a face lands in both lists. A face
        /// already in a list is not added to it again.
        /// </summary>
        public static Dictionary<string, List<Face>> GetSimpleInterferenceFace(Body FirstBody, Body SecondBody)
        {
            Dictionary<string, List<Face>> result = new Dictionary<string, List<Face>>();
            List<Face> InterFaces = new List<Face>();
            List<Face> SecondFaces = new List<Face>();
            result.Add(ElectrodeKey, InterFaces);
            result.Add(PartKey, SecondFaces);

            int FirstLayer = FirstBody.Layer;
            int SecondLayer = SecondBody.Layer;
            var AllFaces = BodyTools.GetSimpleInterferenceFace(FirstBody, SecondBody);
            foreach (var face in AllFaces)
            {
                if (face.Layer == FirstLayer && !SecondFaces.Contains(face)) SecondFaces.Add(face);
                if (face.Layer == SecondLayer && !InterFaces.Contains(face)) InterFaces.Add(face);
            }
            return result;
        }


        /// <summary>
        /// Groups the given electrode face tags by their "Contact" attribute text. For example,
        /// faces tagged "3", "3" and "" give {"3": [f1, f2]}. Faces with no attribute, and faces
        /// whose value is "1000", are skipped. For assembly data, nothing is done unless
        /// IsMultiMatrix is true.
        /// </summary>
        protected void LoadAllFittags(Dictionary<string, List<Tag>> elefaceFittags, List<Tag> cureleftags, bool IsMultiMatrix)
        {
            if (Data.ElectrodeData is ElectrodeDrawingDataAssemble && IsMultiMatrix == false) { return; }

            foreach (Tag electrodeFace in cureleftags)
            {
                string eleconttype = PropertyTool.GetAttribute(electrodeFace, "Contact")?.ToString() ?? string.Empty;

                if (string.IsNullOrEmpty(eleconttype)) continue;
                if (IsDouble(eleconttype) && eleconttype == "1000") continue;

                if (!elefaceFittags.ContainsKey(eleconttype))
                    elefaceFittags.Add(eleconttype, new List<Tag>());
                List<Tag> contactelefaces = elefaceFittags[eleconttype];
                if (!contactelefaces.Contains(electrodeFace))
                    contactelefaces.Add(electrodeFace);
            }

        }

        private bool IsDouble(string value)
        {
            if (double.TryParse(value, out double result)) return true;
            return false;
        }

        /// <summary>
        /// Scans every face of each given body and adds a face to a group only when its "Contact"
        /// value is already a key. Because of this, LoadAllFittags must run first. Values with no
        /// group are ignored. Each newly added face is also appended to AllEleFaceFittags. The
        /// progress counters are reset for each body.
        /// </summary>
        protected void SameEleFaceCopyFitFace(Dictionary<string, List<Tag>> elefaceFittags, List<Tag> EleBodys, bool IsMultiMatrix)
        {
            if (Data.ElectrodeData is ElectrodeDrawingDataAssemble && IsMultiMatrix == false) { return; }

            ufs.Ui.SetStatus("相同电极接触面比较");
            foreach (Tag EleBody in EleBodys)
            {
                Tag[] tags;

                ufs.Modl.AskBodyFaces(EleBody, out tags);
                // The progress display counts faces per body, from 1 up to that body's face count.
                PubTools.DalleLin.AllFaceCount = tags.Length;
                PubTools.DalleLin.IndexFace = 0;
                foreach (Tag face in tags)
                {
                    PubTools.DalleLin.IndexFace++;
                    PubTools.DalleLin.ShowAllProgress();

                    string eleconttype = PropertyTool.GetAttribute(face, "Contact")?.ToString()?? string.Empty;
                    if (string.IsNullOrEmpty(eleconttype)) continue;

                    //这个电极接触面信息
                    if (elefaceFittags.ContainsKey(eleconttype))
                    {
                        List<Tag> contactelefaces = elefaceFittags[eleconttype];
                        if (!contactelefaces.Contains(face))
                        {
                            contactelefaces.Add(face);
                            AllEleFaceFittags.Add(face);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Deletes the temporary bodies that each sheet's multi-body electrode and preview hold
        /// first, then the tags in TmpEleBlocks. A delete that throws is skipped. The list is
        /// cleared at the end, so a second call does not try those tags again.
        /// </summary>
        protected void DelTmpEleBlocks()
        {
            //精确计算中，会修改当前的原始电极实例
            foreach (SheetData sheetdata in Data.ElectrodeData.Sheets)
            {
                sheetdata.MultiBodyElectrode?.DelTmpEleBlocks();
                sheetdata.MultiPreview?.DelTmpEleBlocks();
            }

            foreach (Tag tag in TmpEleBlocks)
            {
                try
                {
                    ufs.Obj.DeleteObject(tag);
                }
                catch (Exception)
                {
                }
            }
            TmpEleBlocks.Clear();
        }

        /// <summary>
        /// 检查干涉
        /// </summary>
        protected bool CheckInterference(Tag st, Tag ele) {
            if (!Data.IsCheckInterference) return false;

            if (!Data.IsGenerateInterferometricBodies)
            {
                try
                {
                    int[] myResult = new int[1];
                    ufs.Modl.CheckInterference(st, 1, new Tag[] { ele }, myResult);
                    if (myResult[0] == 1)
                    {
                        return true;
                    }
                }
                catch (Exception) { }
            }
            else
            {
                // The arguments here are passed as electrode then target, the reverse of the UF
                // call above.
                RunResult<NXObject> runResult = BodyTools.CheckInterferenceSolid(ele, st);
                switch (runResult.Result)
                {
                    case -1:
                        PubTools.ShowListingWindow(runResult.ResultInfo);
                        break;
                    case 0:
                        break;
                    case 1:
                        break;
                    case 2:
                        List<NXObject> innerBodys = runResult.Tags;
                        if (innerBodys != null && innerBodys.Count > 0)
                        {
                            foreach (var body in innerBodys)
                            {
                                try
                                {
                                    SolidColorTool.SetObjColor(body.Tag, 211, 0);
                                    ufs.Modl.DeleteBodyParms(new Tag[] { body.Tag });
                                }
                                catch (Exception) { }

                            }
                        }
                        PubTools.ShowListingWindow("注意!电极干涉体!");
                        return true;
                    case 3:
                        break;
                }
            }
            return false;
        }
    }
}
