/*
 * Previews the electrode's discharge retreat. The electrode blocks, plus any fixture, extension
 * rod and EDM head bodies, are copied once to the offset point from the retreat data and made
 * translucent. Later calls move those copies instead of copying again. SideDistanceIsInterfere
 * drives this, choosing copy or move by whether copies already exist. Each copy or move checks
 * every copy against the steel bodies and records the result on the shared data object.
 * DelTmpEleBlocks removes the copies and empties the list, so the next preview copies afresh;
 * assigning a different block set through TmpEleBlocks triggers it.
 */
namespace ValvaNia.ElectrodeBase
{
    using NXOpen;
    using ValvaNia.Utils;
    using System;
    using System.Collections.Generic;
    using NXOpen.UF;

    /// <summary>
    /// 电极放电回退方向碰撞预览。
    /// </summary>
    public class ElectrodeEDMDirectionPreview
    {
        /// <summary>
        /// Shared with the caller: it supplies the offsets, steel bodies and fixture tags, and
        /// receives the interference flag.
        /// </summary>
        private ElectrodeRetreatDirectionData _EleData;
        private List<Tag> _TmpEleBlocks;
        /// <summary>
        /// Copies currently shown for the preview; when it is empty, the next preview call copies
        /// rather than moves.
        /// </summary>
        private List<Tag> _TmpEleBlocksMove;
        private UFSession theUfSession;
        /// <summary>
        /// 最后偏移的点保存在这点
        /// </summary>
        private double[] _LastPoint3d;
        private ElectrodeFixtureGraphic _FixtureGraphic;
        /// <summary>
        /// 造电极用到的块
        /// </summary>
        public List<Tag> TmpEleBlocks
        {
            get { return _TmpEleBlocks; }
            // A new list counts as unchanged when every tag in it is already held, so a subset of
            // the current blocks neither replaces the list nor clears the copies; otherwise the
            // copies are deleted so the next preview rebuilds them from the new blocks.
            set
            {
                bool IsTheSame = true;
                foreach (Tag thisTag in value)
                {
                    if (_TmpEleBlocks == null || !_TmpEleBlocks.Contains(thisTag))
                    {
                        IsTheSame = false;
                    }
                }

                if (_TmpEleBlocks == null || !IsTheSame)
                {
                    _TmpEleBlocks = value;

                    DelTmpEleBlocks();
                }
            }
        }

        public ElectrodeFixtureGraphic FixtureGraphic
        {
            get { return _FixtureGraphic; }
        }

        public ElectrodeEDMDirectionPreview(ElectrodeRetreatDirectionData data)
        {
            _TmpEleBlocksMove = new List<Tag>();
            theUfSession = UFSession.GetUFSession();
            _EleData = data;
            _FixtureGraphic = new ElectrodeFixtureGraphic(_EleData.BaseLength, _EleData.BaseWidth, _EleData.FixtureData, _EleData.EleLayer);
        }

        /// <summary>
        /// 预览重算状态
        /// </summary>
        /// <returns>重算状态成功返回true，失败返回false</returns>
        public bool SideDistanceIsInterfere()
        {
            // A retract distance under 0.1 ends the preview with false and leaves any existing
            // copies as they are.
            if (_EleData.ProcessingRetractDistance < 0.1)
            {
                return false;
            }

            if (!_EleData.IsPreviewDischargeRetractDirection)
            {
                //不预览放电回退方向时，清空临时体
                DelTmpEleBlocks();

                return true;
            }



            // The first call after a reset copies the bodies, and later calls only reposition the
            // existing copies; the true returned below does not reflect interference, which is
            // stored on the data object instead.
            if (_TmpEleBlocksMove.Count == 0)
            {
                //复制体
                CopyTmpEleBlocks();
            }
            else
            {
                //预览方向
                MoveTmpEleBlocks();
            }

            return true;
        }

        public void DwgFixtureBlock(bool IsDwg)
        {
            // Drawing is handed to the fixture graphic at the fixture centre; only when drawing
            // are the fixture, extension rod and EDM head each checked against the steel, with one
            // warning per interfering part.
            FixtureGraphic.DwgClampingBlock(IsDwg, _EleData.FixtureCentetPoint);

            if (IsDwg)
            {
                if (IsBodyIntersectWithFixture(_EleData.FixtureData.FixtureTag))
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Warning, ToolsRes.The_fixture_interferes);
                if (IsBodyIntersectWithFixture(_EleData.FixtureData.LongPoleTag))
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Warning, ToolsRes.The_extension_rod_interferes);
                if (IsBodyIntersectWithFixture(_EleData.FixtureData.EDMHeadTag))
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Warning, ToolsRes.EDM_spindle_has_interference);
            }

        }

        private bool CopyTmpEleBlocks()
        {
            try
            {
                double[] offSetPoint = _EleData.GetOffsetPoint();
                if (offSetPoint == null)
                {
                    return false;
                }

                if (TmpEleBlocks == null || TmpEleBlocks.Count == 0)
                {
                    return false;
                }

                List<Tag> Tag2MoveBlocks = new List<Tag>();

                //造电极的块
                Tag2MoveBlocks.AddRange(TmpEleBlocks);

                //夹头
                if (_EleData.FixtureData.FixtureTag != Tag.Null)
                    Tag2MoveBlocks.Add(_EleData.FixtureData.FixtureTag);

                //加长杆
                if (_EleData.FixtureData.LongPoleTag != Tag.Null)
                    Tag2MoveBlocks.Add(_EleData.FixtureData.LongPoleTag);

                //放电主轴
                if (_EleData.FixtureData.EDMHeadTag != Tag.Null)
                    Tag2MoveBlocks.Add(_EleData.FixtureData.EDMHeadTag);

                // Copies start from the origin, so the first transform passes (0,0,0) and the
                // offset point; the offset is then stored so later moves pass the previous and new
                // offsets, e.g. (0,0,5) followed by (0,0,8).
                _LastPoint3d = new double[3] { 0, 0, 0 };
                List<Tag> copiedTags = BodyTools.MoveBodytags(Tag2MoveBlocks, _LastPoint3d, offSetPoint, 0, TransformObject.TransTypeEnum.copy);
                if (copiedTags != null)
                {
                    _TmpEleBlocksMove.AddRange(copiedTags);

                    foreach (Tag iTag in copiedTags)
                    {
                        int translucency = 0;
                        theUfSession.Obj.AskTranslucency(iTag, out translucency);
                        // Copies more opaque than 50 are raised to 70, e.g. 30 becomes 70 while 60
                        // is kept.
                        if (translucency < 50)
                        {
                            theUfSession.Obj.SetTranslucency(iTag, 70);
                        }
                    }
                }

                _LastPoint3d = offSetPoint;

                if (_TmpEleBlocksMove.Count == 0)
                {
                    return false;
                }
                Validata();
            }
            catch (Exception)
            {
                // Any failure removes the partial copies so the next preview starts over with a
                // fresh copy.
                DelTmpEleBlocks();
            }

            return false;
        }

        private bool MoveTmpEleBlocks()
        {
            try
            {
                double[] offSetPoint = _EleData.GetOffsetPoint();

                if (offSetPoint == null)
                {
                    // Without an offset point the copies are removed, so a later valid offset
                    // copies them again from the origin.
                    DelTmpEleBlocks();
                    return false;
                }

                BodyTools.MoveBodytags(_TmpEleBlocksMove, _LastPoint3d, offSetPoint, 0, TransformObject.TransTypeEnum.move);

                _LastPoint3d = offSetPoint;

                Validata();
            }
            catch (Exception)
            {
                DelTmpEleBlocks();
            }
            return true;
        }

        private void Validata()
        {
            // The flag written to the data is the last checked copy's result: the loop stops at
            // the first interfering copy, and with no copies the flag is left untouched.
            bool isInterfere = false;
            foreach (var item in _TmpEleBlocksMove)
            {
                isInterfere = IsBodyIntersectWithFixture(item);
                _EleData.IsEDMDirectionInterfere = isInterfere;
                if (isInterfere)
                {
                    break;
                }
            }

            if (isInterfere)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXOpen.NXMessageBox.DialogType.Warning, ToolsRes.Electrode_retraction_distance_interference);
            }
        }
        /// <summary>
        /// 检查体是否与钢料干涉
        /// </summary>
        /// <param name="iTag"></param>
        /// <returns></returns>
        private bool IsBodyIntersectWithFixture(Tag iTag)
        {
            // Each steel body is tested alone against the given body, and a flag of 1 means they
            // interfere; a null tag, no steel bodies or any exception all give false.
            try
            {
                if (iTag == Tag.Null)
                    return false;
                foreach (Tag tt in _EleData.SteelBodyTags)
                {
                    int[] IsInterferenceFlage = new int[1];
                    theUfSession.Modl.CheckInterference(tt, 1, new Tag[] { iTag }, IsInterferenceFlage);
                    if (IsInterferenceFlage[0] == 1)
                        return true;
                }

            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// 删除临时加持碰撞体
        /// </summary>
        public void DelTmpEleBlocks()
        {
            // Each delete is tried on its own so one failed delete does not stop the rest, and the
            // list is cleared afterwards so the next preview copies again.
            foreach (Tag thisTag in _TmpEleBlocksMove)
            {
                try
                {
                    theUfSession.Obj.DeleteObject(thisTag);
                }
                catch (Exception)
                {
                }
            }

            _TmpEleBlocksMove.Clear();
        }
    }
}
