/*
 * Opens an engraving-text dialog on the work part and builds the text for it as drafting notes.
 * The dialog data is seeded from the part's "Id" attribute, or the journal identifier if that is
 * missing, plus the WCS origin and axes and the default electrode program template. In the nested
 * helper, Preview deletes earlier notes and then, for each enabled F, SF and R string, lays out an
 * XItem by YRow grid. Each cell's text is split into lines centred on the cell point, with one
 * note per line. Per electrode type, the helper records the tags from the first cell that produced
 * notes. The WCS captured at the start is written back in the finally block after Show returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.UF;

namespace ValvaNia.CAM
{
    public class CreateTextNodeManage
    {
        public static void CreateTextNode()
        {
            Part workPart = Session.GetSession().Parts.Work;
            // Without a work part there is nothing to annotate, so the user is told to open a part
            // and the method returns.
            if (null == workPart)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.OpenPartFileFirst);
                return;
            }

            // 从part属性中获取Electrode ID
            string electrodeId = GetElectrodeId(workPart);
            if (string.IsNullOrEmpty(electrodeId))
            {
                // Used when the attribute is missing, empty or unreadable, so the F/SF/R strings
                // always have a base.
                electrodeId = workPart.JournalIdentifier;
            }

            // The origin and orientation are saved so the finally block can set the WCS back to
            // them, whether Show returns normally or throws.
            Point3d p3d = workPart.WCS.CoordinateSystem.Origin;
            Matrix3x3 matrix = workPart.WCS.CoordinateSystem.Orientation.Element;

            CreateTextNodeDialog theDialog = null;
            try
            {
                GalnoZo.Config.ElectrodeProgramTemplate config = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate;
                // A FontColor setting that is empty or not an integer leaves the colour at 0. For
                // example, "6" gives 6 and "abc" gives 0.
                int fontColor = 0;
                int configFontColor;
                if (!string.IsNullOrEmpty(config.FontColor) && int.TryParse(config.FontColor, out configFontColor))
                {
                    fontColor = configFontColor;
                }

                // Each string is the base id plus a type suffix, and Id equals the F string. F and
                // R start enabled, SF keeps its default, and the grid starts as one cell with
                // spacing 10.
                CreateTextNodeData data = new CreateTextNodeData
                {
                    P3d = p3d,
                    VectorX = new Vector3d(matrix.Xx, matrix.Xy, matrix.Xz),
                    VectorY = new Vector3d(matrix.Yx, matrix.Yy, matrix.Yz),
                    StringF = electrodeId + "F",
                    StringSF = electrodeId + "SF",
                    StringR = electrodeId + "R",
                    Id = electrodeId + "F",
                    IsFEnabled = true,
                    IsREnabled = true,
                    TextSize = config.FontSize,
                    AspectRatio = config.FontAspectRatio,
                    TextSpacingFactor = config.FontSpacingFactor,
                    LineSpacingFactor = config.FontLineSpacingFactor,
                    FontAngle = config.FontAngle,
                    FontName = config.FontTypeName ?? "blockfont",
                    FontColor = fontColor,
                    FontWidth = config.FontWidth,
                    FontMargin = config.FontMargin,
                    FontMaxHeight = config.FontMaxHeight,
                    FontMinHeight = config.FontMinHeight,
                    FontMinMargin = config.FontMinMargin,
                    AutoFindTwoLineEngravingSpace = config.AutoFindTwoLineEngravingSpace,
                    Layer = config.FontLayer,
                    XItem = 1,
                    YRow = 1,
                    Dxc = 10,
                    Dyc = 10,
                };
                theDialog = new CreateTextNodeDialog();
                theDialog.Data = data;
                theDialog.Show();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                // This runs even when building or showing the dialog threw, so the WCS is restored
                // and the dialog disposed in every case.
                workPart.WCS.SetOriginAndMatrix(p3d, matrix);
                if (theDialog != null)
                {
                    theDialog.Dispose();
                    theDialog = null;
                }
            }
        }

        /// <summary>
        /// Returns the part's "Id" attribute text, or null when the attribute is absent or empty or
        /// reading it throws. Exceptions are only written to debug output.
        /// </summary>
        private static string GetElectrodeId(Part workPart)
        {
            try
            {
                if (PropertyTool.CheckPropertyExist(workPart.Tag, "Id"))
                {
                    object idAttr = PropertyTool.GetAttribute(workPart.Tag, "Id");
                    if (idAttr != null && !string.IsNullOrEmpty(idAttr.ToString()))
                    {
                        return idAttr.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ElectrodeProgramRes.GetElectrodeIdFailed + ": " + ex.Message + ex.StackTrace);
            }
            return null;
        }

        public class CreateTextNodeHelper
        {
            private CreateTextNodeData _data;
            private List<TaggedObject> _texts;
            private UFSession _ufs = UFSession.GetUFSession();
            private string _tmpId;
            private int _currentEleType; // 2:F碳公；1:软碳公；0:支撑
            /// <summary>
            /// Holds the first note tag for each electrode type. Only the first cell of a pass that
            /// produced notes is recorded.
            /// </summary>
            private Dictionary<int, Tag> _eleTypeTagMap = new Dictionary<int, Tag>();
            /// <summary>电极类型-标记组（F碳公:2；SF软碳公:1；R支撑:0）</summary>
            private Dictionary<int, List<Tag>> _eleTypeTagGroupMap = new Dictionary<int, List<Tag>>();

            /// <summary>构造方法</summary>
            public CreateTextNodeHelper(CreateTextNodeData data)
            {
                _data = data;
                _texts = new List<TaggedObject>();
            }

            /// <summary>
            /// Each call rebuilds from scratch. Preview(false) only removes the previous notes and
            /// empties both maps.
            /// </summary>
            public void Preview(bool isPreview)
            {
                try
                {
                    // Earlier notes are deleted first so repeated previews don't pile up, and the
                    // maps are cleared so they describe only this run.
                    Delete();
                    _eleTypeTagMap.Clear();
                    _eleTypeTagGroupMap.Clear();

                    if (!isPreview) return; // 预览为否则直接退出

                    // Passes run in the order F, SF, R. Each pass restarts numbering from its own
                    // string in _tmpId and tags its notes with _currentEleType.
                    if (_data.IsFEnabled && !string.IsNullOrEmpty(_data.StringF))
                    {
                        _tmpId = _data.StringF;
                        _currentEleType = 2;
                        CreateTexts();
                    }
                    if (_data.IsSFEnabled && !string.IsNullOrEmpty(_data.StringSF))
                    {
                        _tmpId = _data.StringSF;
                        _currentEleType = 1;
                        CreateTexts();
                    }
                    if (_data.IsREnabled && !string.IsNullOrEmpty(_data.StringR))
                    {
                        _tmpId = _data.StringR;
                        _currentEleType = 0;
                        CreateTexts();
                    }

                    // 设置字体颜色
                    if (_texts.Count > 0)
                    {
                        // One colour call covers the notes from all three passes.
                        SolidColorTool.SetObjColor(_texts.ToArray(), _data.FontColor, 0);
                    }
                }
                catch (Exception ex)
                {
                    PubTools.ShowListingWindow("BatchCreateNote Preview: " + ex.Message + ex.StackTrace);
                }
            }

            /// <summary>
            /// IsHorizontal fills row by row, otherwise column by column, which sets the numbering
            /// order. With a 2×2 grid, horizontal visits (1,1),(2,1),(1,2),(2,2) and vertical
            /// visits (1,1),(1,2),(2,1),(2,2).
            /// </summary>
            private void CreateTexts()
            {
                if (_data.IsHorizontal)
                {
                    for (int r = 1; r <= _data.YRow; r++)
                    {
                        for (int c = 1; c <= _data.XItem; c++)
                            CalcXYText(c, r);
                    }
                }
                else
                {
                    for (int c = 1; c <= _data.XItem; c++)
                    {
                        for (int r = 1; r <= _data.YRow; r++)
                            CalcXYText(c, r);
                    }
                }
            }

            private void CalcXYText(int c, int r)
            {
                Point3d p = GetPoint(c, r);
                string id;
                // The first cell keeps the base string. Each later cell derives its id from the
                // last cell that produced notes.
                if (_data.IsNumIncrement && !(1 == c && 1 == r))
                    id = CreateGroup.CreateGroup.GetAutoIncrease(_tmpId);
                else
                    id = _tmpId;
                var notes = AddTexts(id, p);
                // A cell with no notes returns before _tmpId is updated, so the next cell derives
                // its id from the same previous value.
                if (notes.Count == 0) return;
                _texts.AddRange(notes);
                _tmpId = id;
                // 添加电极类型与标记映射
                if (!_eleTypeTagMap.ContainsKey(_currentEleType))
                {
                    // 只取第一个文本对象（第一行）
                    _eleTypeTagMap.Add(_currentEleType, notes[0].Tag);
                    // 取所有文本对象
                    _eleTypeTagGroupMap.Add(_currentEleType, notes.Select(textObject => textObject.Tag).ToList());
                }
            }

            public Dictionary<int, Tag> GetEleTypeTagMap()
            {
                return _eleTypeTagMap;
            }

            public Dictionary<int, List<Tag>> GetEleTypeTagGroupMap()
            {
                return _eleTypeTagGroupMap;
            }

            /// <summary>生成文本（支持多行，每行单独生成DraftingNoteBuilder）</summary>
            /// <param name="id">内容（可包含换行符）</param>
            /// <param name="centerPoint">中心点</param>
            private List<NXObject> AddTexts(string id, Point3d centerPoint)
            {
                List<NXObject> textObjects = new List<NXObject>();
                // Splits on CRLF or LF, trims each line and drops blank lines. For example, "A\n\n
                // B " becomes ["A","B"].
                string[] lines = (id ?? string.Empty)
                    .Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)
                    .Select(line => line == null ? string.Empty : line.Trim())
                    .Where(line => !string.IsNullOrWhiteSpace(line))
                    .ToArray();

                // An empty list tells CalcXYText to skip the cell.
                if (lines.Length == 0)
                {
                    PubTools.ShowListingWindow("BatchCreateNote AddText: " + ElectrodeProgramRes.TextContentEmpty);
                    return textObjects;
                }

                double angleRad = _data.FontAngle * Math.PI / 180;
                // Line pitch is TextSize times LineSpacingFactor, and the factor is floored at
                // 0.0001 so zero or negative values can't give zero or negative spacing. For
                // example, size 5 with factor 1.5 gives 7.5.
                double lineSpacing = _data.TextSize * Math.Max(_data.LineSpacingFactor, 0.0001);

                // 让整个文本块围绕中心点做垂直排布（中心对齐）
                double centerOffset = (lines.Length - 1) / 2.0;
                for (int i = 0; i < lines.Length; i++)
                {
                    double verticalOffset = (centerOffset - i) * lineSpacing;
                    // The offset is applied perpendicular to the text direction in absolute X/Y.
                    // At 0° only Y moves; at 90°, X shifts by minus the offset.
                    Point3d linePoint = new Point3d(
                        centerPoint.X - Math.Sin(angleRad) * verticalOffset,
                        centerPoint.Y + Math.Cos(angleRad) * verticalOffset,
                        centerPoint.Z);

                    NXObject textObject = AddSingleText(lines[i], linePoint);
                    // One failed line undoes the lines already made for this cell, so a cell is
                    // created whole or not at all.
                    if (textObject == null)
                    {
                        foreach (NXObject created in textObjects)
                        {
                            try
                            {
                                _ufs.Obj.DeleteObject(created.Tag);
                            }
                            catch (Exception)
                            {
                                // ignore
                            }
                        }

                        textObjects.Clear();
                        return textObjects;
                    }

                    textObjects.Add(textObject);
                }

                return textObjects;
            }

            /// <summary>生成单行文本</summary>
            private NXObject AddSingleText(string id, Point3d origin)
            {
                Part workPart = Session.GetSession().Parts.Work;
                DraftingNoteBuilder draftingNoteBuilder = null;
                try
                {
                    SimpleDraftingAid nullAnn_SimpleDraftingAid = null;
                    // A new builder is made for each line and destroyed in the finally block
                    // whether or not the commit succeeds.
                    draftingNoteBuilder = workPart.Annotations.CreateDraftingNoteBuilder(nullAnn_SimpleDraftingAid);
                    draftingNoteBuilder.Origin.Plane.PlaneMethod = NXOpen.Annotations.PlaneBuilder.PlaneMethodType.XyPlane;
                    draftingNoteBuilder.Text.TextBlock.SetText(new[] { id });
                    
                    draftingNoteBuilder.Style.LetteringStyle.GeneralTextSize = _data.TextSize;
                    draftingNoteBuilder.Style.LetteringStyle.GeneralTextAspectRatio = _data.AspectRatio;
                    draftingNoteBuilder.Style.LetteringStyle.GeneralTextCharSpaceFactor = _data.TextSpacingFactor;
                    draftingNoteBuilder.Style.LetteringStyle.GeneralTextLineSpaceFactor = _data.LineSpacingFactor;

                    // 设置文本与X轴的夹角
                    draftingNoteBuilder.Style.LetteringStyle.Angle = _data.FontAngle;
                    
                    // 设置字体
                    if (!string.IsNullOrEmpty(_data.FontName))
                    {
                        try
                        {
                            // The collection type is looked up by font name. If the name is not
                            // listed, FirstOrDefault yields the type's default value.
                            var fontType = UGFontStytle.UGFonts
                                .Where(uft => uft.FontName == _data.FontName)
                                .Select(uft => uft.FontCollectionType)
                                .FirstOrDefault();
                            int fontIndex = workPart.Fonts.AddFont(_data.FontName, fontType);
                            draftingNoteBuilder.Style.LetteringStyle.GeneralTextFont = fontIndex;
                        }
                        catch (Exception ex)
                        {
                            // Font errors are only logged, so the note is still created with the
                            // builder's default font.
                            System.Diagnostics.Debug.WriteLine("设置字体失败: " + ex.Message + ex.StackTrace);
                        }
                    }

                    // The origin is the absolute point computed for this line.
                    draftingNoteBuilder.Origin.Origin.SetValue(null, null, origin);
                    NXObject note = draftingNoteBuilder.Commit();
                    if (null != note)
                    {
                        // The layer is set on the committed note, so the layer setting in the data
                        // applies to every line.
                        _ufs.Obj.SetLayer(note.Tag, _data.Layer);
                        return note;
                    }
                }
                catch (Exception ex)
                {
                    PubTools.ShowListingWindow("BatchCreateNote AddText Error: " + ex.Message + ex.StackTrace);
                }
                finally
                {
                    if (null != draftingNoteBuilder)
                        draftingNoteBuilder.Destroy();
                }
                // Null here means the commit returned null or something threw. AddTexts treats
                // that as failure for the whole cell.
                return null;
            }

            private void Delete()
            {
                if (_texts.Count > 0)
                {
                    // Removes every note made by the previous preview before the list is reset.
                    PubTools.DeleteNxObjs(_texts.ToArray());
                    _texts.Clear();
                }
            }

            /// <summary>获取点位</summary>
            private Point3d GetPoint(int c, int r)
            {
                // The base point is mapped from absolute coordinates into the current WCS, shifted
                // by grid steps along WCS X and Y, then mapped back. For example, with Dxc=Dyc=10,
                // cell c=3, r=2 moves +20 in X and +10 in Y, and IsReverse makes the X step -20.
                double[] p = { _data.P3d.X, _data.P3d.Y, _data.P3d.Z };
                double[] wp = new double[3];
                _ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, p, UFConstants.UF_CSYS_ROOT_WCS_COORDS, wp);
                if (_data.IsReverse)
                {
                    wp[0] -= (c - 1) * _data.Dxc;
                    wp[1] += (r - 1) * _data.Dyc;
                }
                else
                {
                    wp[0] += (c - 1) * _data.Dxc;
                    wp[1] += (r - 1) * _data.Dyc;
                }
                double[] rp = new double[3];
                _ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, wp, UFConstants.UF_CSYS_ROOT_COORDS, rp);
                return new Point3d(rp[0], rp[1], rp[2]);
            }
        }
    }
}
