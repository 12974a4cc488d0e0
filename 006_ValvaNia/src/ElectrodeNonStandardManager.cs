/*
 * Processes the electrode bodies the user selects in NX, one at a time. For each body,
 * FastNonStandard reads its initial data and loads any attributes already stored on it.
 * FastEleNonStd then checks the data, builds the model, takes a thumbnail and writes the
 * attributes and a centre point back into the part. The results are grouped by mould ID into
 * material bills, and each bill is shown for confirmation. The part properties are written and the
 * parts closed only after every bill dialog returns OK, so cancelling any dialog skips the
 * property update.
 */
using PelvaLio;
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using DormeTia.Server;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

public class ElectrodeNonStandardManager
    {
        /// <summary>
        /// Runs the whole batch: it selects parts, processes each electrode, reports failures
        /// together, then shows one material bill per mould group. It returns early if an MES task
        /// is not chosen or if a bill dialog is cancelled.
        /// </summary>
        public static void FastNonStandard()
        {
            FastElectrodeNonStandardHelper fastEleNSHelp = new FastElectrodeNonStandardHelper();
            fastEleNSHelp.GetPartsBySelect();

            // The helper keeps a cursor over AllEleParts. The loop runs while a part remains after
            // CurIndex, and SetNextPart moves the cursor forward. With three parts and CurIndex
            // starting at -1, the loop runs three times.
            while (fastEleNSHelp.CurIndex + 1 < fastEleNSHelp.AllEleParts.Count)
            {
                // The WCS is reset to absolute before each part, so values read in one iteration
                // do not carry over into the next.
                CalcTools.WcsToAbs();
                fastEleNSHelp.SetNextPart();
                // A part that produced no electrode body is skipped without an error entry.
                if (fastEleNSHelp.EleTag == Tag.Null)
                {
                    continue;
                }

                // 读取元素
                AnalysisSteelElectrodeDataInitrial sderInitrial = new AnalysisSteelElectrodeDataInitrial();
                // Part bodies must be collected before GetInitDataAuto can analyse the selected
                // body.
                sderInitrial.GetPartBodys();
                Body eleBody = (Body)NXObjectManager.Get(fastEleNSHelp.EleTag);

                // 获取初始化元素
                CreateElectrodeBaseData baseData = sderInitrial.GetInitDataAuto(eleBody);
                // A body whose initial data cannot be derived is skipped silently, unlike failures
                // in FastEleNonStd, which are reported.
                if (baseData == null)
                    continue;
                // The layer defaults to 1 here. LoadOtherEleProperty replaces it with the body's
                // own layer when attributes are found on that body.
                baseData.EleLayer = 1;
                // 加载其他自制工装属性信息
                LoadOtherEleProperty(baseData, fastEleNSHelp.EleTag, true);

                // A negative Result marks a failure. Its message is collected so that all failures
                // are shown in one listing after the loop.
                RunResult runResult = FastEleNonStd(baseData);
                if (runResult.Result < 0)
                {
                    fastEleNSHelp.ErrorInfos.Add(runResult.ResultInfo);
                    continue;
                }
                // Marks the electrode as reserved when its ID is already among the names in use.
                bool isResv = baseData.UsedNames.Contains(baseData.ElectrodeId);
                fastEleNSHelp.AddToList(baseData.ElectrodeData.Attribute.Mould_ID, baseData.ElectrodeData.Attribute, isResv, baseData.ElectrodeData.ImageFile);
            }

            // The fixed retry notice is inserted at the front, so the listing starts with the
            // notice and then shows one line per failed electrode.
            if (fastEleNSHelp.ErrorInfos.Count > 0)
            {
                // 只输出出错电极的信息
                fastEleNSHelp.ErrorInfos.Insert(0, ElectrodeRemarkRes.ElectrodeProcessingErrorRetry);
                PubTools.ShowListingWindow(string.Join(Environment.NewLine, fastEleNSHelp.ErrorInfos));
            }
            // Each export entry holds the electrodes of one mould ID and becomes one material
            // bill. The bill is created by the current automation creator name, or the OS user
            // name, with a demand date seven days from now.
            List<ExportElectrodeData> exportEles = fastEleNSHelp.GetExportEle();
            foreach (ExportElectrodeData expEle in exportEles)
            {
                // 创建电极材料单
                ElectrodeMaterialBill allBill = new ElectrodeMaterialBill()
                {
                    Mould_ID = expEle.MouldId,
                    Creator = ConfigData.Config.DefaultAutomationServerConfig?.DefaultCreatorName
                              ?? Environment.UserName,
                    CreateAt = DateTime.Now,
                    DemandDate = DateTime.Now.AddDays(7),
                    OrderNumber = LocalFileManager.GetElectrodeMaterialBillID(NXOpen.Session.GetSession().Parts.Display.JournalIdentifier)
                };

                // Each attribute is copied before it goes into the bill, so the length/width swap
                // and the count reset for 镶件 do not change the stored attributes that
                // SetAllPrtProperty later writes.
                foreach (ElectrodeAttribute eleAttr in expEle.ElectrodeList)
                {
                    //更改规格信息：宽<长
                    ElectrodeAttribute newAttr = CloneChangeMaterial_Spec(eleAttr);
                    // The copied attribute is the one used both in ElectrodePropertys and for the
                    // bill rows built from it.
                    allBill.ElectrodePropertys.Add(newAttr);

                    ElectrodeMaterialBillList eleBill = new ElectrodeMaterialBillList(newAttr);
                    ElePartProperty curEleInfo = fastEleNSHelp.ElePrtPropertys[expEle.MouldId].
                        FirstOrDefault(p => p.EleProperty.Electorde_ID == eleAttr.Electorde_ID);
                    // CloneElectrodeMaterialBills may expand one electrode into several rows. Each
                    // row gets its weight calculated before it is added.
                    List<ElectrodeMaterialBillList> bills = ElectrodeMaterialList.CloneElectrodeMaterialBills(eleBill);
                    foreach (ElectrodeMaterialBillList bill in bills)
                    {
                        ElectrodeMaterialWeightCalculator.Calculate(bill);
                        allBill.Electrodes.Add(bill);
                    }
                    // When no clones come back, the original row is weighed and added instead, so
                    // every electrode yields at least one row.
                    if (bills.Count == 0)
                    {
                        ElectrodeMaterialWeightCalculator.Calculate(eleBill);
                        allBill.Electrodes.Add(eleBill);
                    }
                }
                //提交到任务计划
                if (ConfigData.Config.MESTaskType != 0)
                {
                    // When MES submission is configured, the user must pick a task. Returning null
                    // ends the whole command at this point, leaving any remaining moulds
                    // unprocessed.
                    MESTaskInfo taskInfo = MESTaskTypeSelectFrm.GetMESTaakInfo(allBill.Mould_ID);
                    if (taskInfo == null)
                        return;
                    //填写mes任务信息
                    allBill.ClassBill = taskInfo.BillId;
                    allBill.PrTaskBillId = taskInfo.PmTaskBillId;
                }
                //显示材料单
                ElectrodeMaterialListForm frm = new ElectrodeMaterialListForm();
                frm.Bill = allBill;
                frm.NeedSave = true;
                // Cancelling a bill closes all parts and returns before SetAllPrtProperty, so no
                // part properties are written for any mould.
                if (frm.ShowDialog() != DialogResult.OK)
                {
                    fastEleNSHelp.ExitCloseAllPrt();
                    return;
                }
            }
            // Reached only when every bill dialog returned OK.
            fastEleNSHelp.SetAllPrtProperty();
            fastEleNSHelp.ExitCloseAllPrt();
        }

        /// <summary>
        /// Processes one electrode and returns Result -1 with a message on any failure; otherwise
        /// it returns a default RunResult. The steps run in order: check the data, fill the
        /// attributes, build the model, take the thumbnail, save to the entity. Attributes are
        /// filled before DrawingMain, so the model step sees the final attribute values.
        /// </summary>
        static RunResult FastEleNonStd(CreateElectrodeBaseData eleData)
        {
            // The current WCS is captured here and restored in the finally block. This holds for
            // success, for each early return and for exceptions, so later parts start from the
            // same WCS.
            Point3d absOrigin = NXOpen.Session.GetSession().Parts.Work.WCS.Origin;
            Matrix3x3 absMatrix = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            ElectrodeNonStandardData dataNonSTD = new ElectrodeNonStandardData()
            {
                EleData = eleData,
                OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.QuickCam
            };
            // Initrial must run before CalcRoughcast. The blank size that CalcRoughcast works out
            // is what the attribute strings later format.
            dataNonSTD.Initrial();
            dataNonSTD.CalcRoughcast(true);
            ElectrodeNonStandardHelper nsHelper = new ElectrodeNonStandardHelper(dataNonSTD) { };
            RunResult runResult = new RunResult { };
            try
            {
                //覆盖电极顶胚号
                eleData.ElectrodeData.Attribute.Mould_ID = PropertyTool.GetMouldId(NXOpen.Session.GetSession().Parts.Work, false);
                // Before the check, the electrode's Mould_ID is overwritten with the value read
                // from the work part. A failed check reports the data's own ErrorInformation when
                // it has one, and a generic message otherwise.
                if (!dataNonSTD.CheckData())
                {
                    runResult.Result = -1;
                    runResult.ResultInfo = eleData.ErrorInformation
                                            ?? $"{ElectrodeRemarkRes.ElectrodeDatumCheckFailed}";
                    return runResult;
                }
                // 将数据赋于产品属性
                FillElectrodeAttribute(eleData, dataNonSTD);

                //  加工电极模型
                bool ischeck = nsHelper.DrawingMain();
                // A failed model build stops processing before any thumbnail is taken or anything
                // is saved.
                if (!ischeck)
                {
                    runResult.Result = -1;
                    runResult.ResultInfo = $"{ElectrodeRemarkRes.ElectrodeGenerationFailed}";
                    return runResult;
                }

                // 截取缩略图
                string pngfile = Path.Combine(Path.GetTempPath(), $"{eleData.ElectrodeId}.png");
                // Screenshot problems are only logged. The electrode still gets saved, just
                // without an image.
                try
                {
                    PubTools.SetDisPlay(NXOpen.Session.GetSession().Parts.Work);
                    //删除文件
                    if (File.Exists(pngfile))
                    {
                        try
                        {
                            File.Delete(pngfile);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Renders a 400×400 isometric view to a temp PNG named after the electrode ID.
                    // A leftover file with the same name is deleted first, and any error from that
                    // delete is ignored.
                    NxScreenImage sc = new NxScreenImage(400, 400, NXOpen.View.Canned.Isometric);
                    sc.ModelingScreen("Isometric");
                    sc.PngBitmap.Save(pngfile);
                    sc.Destroy();
                    // The PNG is read into the electrode data under the mould ID, and then the
                    // temp file is removed.
                    eleData.ElectrodeData.ImageFile = LocalFileManager.GetFileContent(pngfile,
                        eleData.ElectrodeData.Attribute.Mould_ID, FileInformationTypeEnum.Image);
                    File.Delete(pngfile);
                }
                catch (Exception e)
                {
                    PubTools.WriteNXLog($"FastNonStandard Screenshot:{e.Message + e.StackTrace};");
                }

                //保存电极至实体 
                bool issave = SaveElectrodeToEntity(eleData, dataNonSTD);
                // A failed save is reported as an error. Any exception inside
                // SaveElectrodeToEntity was already logged there.
                if (!issave)
                {
                    runResult.Result = -1;
                    runResult.ResultInfo = $"{ElectrodeRemarkRes.SaveElectrodeFailed}";
                    return runResult;
                }
            }
            catch (Exception e)
            {
                // Unexpected exceptions are reported with the electrode ID in front of the message
                // and stack trace, so each line in the error listing names its electrode.
                runResult.ResultInfo = eleData.ElectrodeData.Attribute.Electorde_ID + e.Message + e.StackTrace;
                runResult.Result = -1;
                return runResult;
            }
            finally
            {
                // 还原工作坐标系
                NXOpen.Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(absOrigin, absMatrix);
            }
            return runResult;
        }

        /// <summary>
        /// Copies the analysed electrode data into its attribute object. Counts and gaps are zeroed
        /// for any stage not in use. Process_Description gets "侧铣" and/or "线割" added with commas,
        /// and that value is then replaced by ELEMakeCraft when ELEMakeCraft is not null.
        /// Roughness, orbit mode and processing method fall back to the first entry of their
        /// semicolon- or comma-separated config lists.
        /// </summary>
        private static void FillElectrodeAttribute(CreateElectrodeBaseData d, ElectrodeNonStandardData ana)
        {
            ElectrodeAttribute aminfo = d.ElectrodeData.Attribute;
            ElectrodeBaseConfig eleConf = ConfigData.Config.DefaultElectrodeBaseConfig;
            DetailedBox box = d.ShapeBox;
            // The spark-gap remark is applied before NCRemark is copied into Processing_Remarks
            // further down, so the copy includes that remark.
            d.ApplySparkGapOffsetNCRemark();


            aminfo.Electorde_ID = d.ElectrodeId;
            aminfo.Mould_ID = d.ElectrodeData.Attribute.Mould_ID;
            aminfo.Designer = ConfigData.Config.DefaultAutomationServerConfig?.DefaultCreatorName ?? Environment.UserName;
            aminfo.CreateAt = DateTime.Now;
            aminfo.Material_Spec = GetEleRoughcastSize(d);
            aminfo.Specs = GetEleFineSize(d);
            aminfo.Depict = GetEleSize(d);

            aminfo.Fine_Materials = d.FineMaterial ?? "";
            aminfo.Rough_Materials = d.RoughMaterial ?? "";
            aminfo.Semi_Finish_Materials = d.SeimiMaterial ?? "";
            // Material comes from the first non-empty of fine, rough and semi-finish. After those,
            // it takes the first entry of the configured list, so "Cu;Graphite" gives "Cu", and
            // "铜" is used when the list is empty.
            aminfo.Materials = !string.IsNullOrEmpty(d.FineMaterial) ? d.FineMaterial :
                (!string.IsNullOrEmpty(d.RoughMaterial) ? d.RoughMaterial :
                (!string.IsNullOrEmpty(d.SeimiMaterial) ? d.SeimiMaterial : (eleConf.ElectrodeMaterialsBaseInformation
                        .Split(new[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? "铜")));

            aminfo.Rough_Count = d.UseRough ? d.RoughCount : 0;
            aminfo.Rough_Gap = d.UseRough ? d.RoughGap : 0;
            aminfo.Semi_Finish_Count = d.UseSemiFinish ? d.SeimiCount : 0;
            aminfo.Semi_Finish_Gap = d.UseSemiFinish ? d.SeimiGap : 0;
            aminfo.Fine_Count = d.UseFine ? d.FineCount : 0;
            aminfo.Fine_Gap = d.UseFine ? d.FineGap : 0;

            // Without a measured discharge area, the area is estimated from the shape box as
            // length × width / 100. For example, 40 × 30 gives 12.
            double area = d.DischargeArea > 0 ? d.DischargeArea : box.WcsLength * box.WcsWidth / 100;
            //面积
            aminfo.Processing_Area = area;
            aminfo.Datum_Plane_Z_Maximun = d.DatumPlaneMaxZ;
            aminfo.Shape_Height_Maximun = box.WcsHeight;
            // The height left above the datum plane is clamped at zero. A height of 25 with a
            // datum Z of 30 gives 0, not -5.
            aminfo.EDM_Remaining_Height = (float)Math.Max(0, box.WcsHeight - d.DatumPlaneMaxZ);
            aminfo.Fixture_Center_Offset_X = d.BaseOffsetX;
            aminfo.Fixture_Center_Offset_Y = d.BaseOffsetY;
            // 设置装夹块/200加长棒
            aminfo.Clamping_Block_Name = d.FixtureName ?? "";
            // The long-pole name is appended with a slash unless it is empty or "None". For
            // example, "F1" plus "P200" gives "F1/P200".
            if (!string.IsNullOrEmpty(d.LongPoleName) && d.LongPoleName != "None")
                aminfo.Clamping_Block_Name += $"/{d.LongPoleName}";
            aminfo.Clamping_Block_Height = d.FixtureData?.Height ?? 0.0;

            // Weight comes from the first body only, measured at density 1.
            aminfo.ObjectWeight = GetMassWeight(d.Body_tags[0]);
            aminfo.Electrode_Shape = GetIsShaped(ana);
            // 留缝（缝隙）/基准缝
            if (eleConf.GapOffsetBodyEnabled)
            {
                // BaseGapOffset applies only when gap-offset bodies are enabled in config and this
                // electrode uses a spark-gap offset. Every other case stores 0.
                if (d.IsSparkGapOffset)
                    aminfo.BaseSparkGapOffset = eleConf.BaseGapOffset;
                else
                    aminfo.BaseSparkGapOffset = 0;
            }
            else
                aminfo.BaseSparkGapOffset = 0;
            //表面粗糙度
            aminfo.Surface_Roughness = d.Roughness ?? eleConf.RoughnesBase?.Split(new[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? "";
            //摇动方式
            aminfo.Shake_Method = d.OrbitMode ?? eleConf.OrbitModeBase?.Split(new[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? "";
            //加工方式
            aminfo.Processing_Method = d.ProcessingMethod ?? eleConf.ProcessingMethodBase?.Split(new[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? "";
            //制作工艺
            if (d.IsSideMilligng)
                aminfo.Process_Description = string.IsNullOrEmpty(aminfo.Process_Description) ? $"侧铣" : $"{aminfo.Process_Description},侧铣";

            //线割   
            if (d.IsWireCut)
                aminfo.Process_Description = string.IsNullOrEmpty(aminfo.Process_Description) ? $"线割" : $"{aminfo.Process_Description},线割";

            //加工备注
            aminfo.Processing_Remarks = d.NCRemark ?? "";
            // 放、电备注/放电备注
            aminfo.EDM_Remarks = d.EDMReamrk ?? "";
            //制作工艺
            aminfo.Process_Description = d.ELEMakeCraft ?? aminfo.Process_Description;
            //公差类型
            aminfo.Tolerance_Type = d.ToleranceType ?? "";

            //顶针(测针)
            aminfo.Probe_Stylus = d.Probe_Stylus ?? "";

            //是否存在手动测量点
            aminfo.Manual_Check_Point = d.Manual_Check_Point;

            aminfo.Gap_Offset_Body = d.IsSparkGapOffset;

            aminfo.Design_Gap_Type = d.DesignGapType;

            aminfo.Processing_Side_Direction = d.SideDirectionType;
            aminfo.Processing_Retreat_Distance = d.ProcessingRetractDistance;

            //顶胚的倒角方式
            ChamferDirectionType chamferDirectionType = 0;
            // The four corner chamfers are combined as flags, so both top corners give LeftTop |
            // RightTop.
            if (d.LeftTop)
                chamferDirectionType |= ChamferDirectionType.LeftTop;
            if (d.RightTop)
                chamferDirectionType |= ChamferDirectionType.RightTop;
            if (d.LeftBot)
                chamferDirectionType |= ChamferDirectionType.LeftBottom;
            if (d.RightBot)
                chamferDirectionType |= ChamferDirectionType.RightBottom;
            aminfo.BaseChamferDirection = chamferDirectionType;
            try
            {
                // MiddleType is mapped by enum name. A name with no match in MiddleTypeEnum
                // throws, and the exception is swallowed, so the attribute keeps its previous
                // MiddleType.
                aminfo.MiddleType = (MiddleTypeEnum)Enum.Parse(typeof(MiddleTypeEnum), d.SelectMiddleType.ToString());
            }
            catch (Exception)
            {
            }

            //快速生成时精、粗放电次数默认补1
            if (ana.OtherAttributeTypeToLanrelor == OtherAttributeTypeToLanrelorEnum.QuickCam)
            {
                // In QuickCam mode, which FastEleNonStd always sets, a zero fine or rough count
                // becomes 1 with a gap of 0. The semi-finish count is left as it is.
                if (aminfo.Fine_Count == 0)
                {
                    aminfo.Fine_Count = 1;
                    aminfo.Fine_Gap =0;
                }
                if (aminfo.Rough_Count == 0)
                {
                    aminfo.Rough_Count = 1;
                    aminfo.Rough_Gap =0;
                }

            }
        }

        /// <summary>
        /// Blank size string. "n0" rounds to whole numbers using the current culture's grouping. A
        /// cylinder of length 50 and height 30 gives "D50*30"; a block of 50, 40 and 30 gives
        /// "50*40*30".
        /// </summary>
        static string GetEleRoughcastSize(CreateElectrodeBaseData d)
        {
            if (d.IsCylinderElectrode)
                return $"D{d.BlankLength:n0}*{d.BlankHeight:n0}";
            else
                return $"{d.BlankLength:n0}*{d.BlankWidth:n0}*{d.BlankHeight:n0}";
        }

        /// <summary>
        /// The shape height is floored and then increased by one, so both 12.0 and 12.3 become 13.
        /// Length and width are only rounded.
        /// </summary>
        static string GetEleFineSize(CreateElectrodeBaseData d)
        {

            double height = Math.Floor(d.ShapeBox.WcsHeight) + 1;
            return $"{d.ShapeBox.WcsLength:n0}*{d.ShapeBox.WcsWidth:n0}*{height:n0}";
        }
        /// <summary>
        /// Six comma-separated values: the three blank sizes followed by the shape length, width
        /// and adjusted height, for example "50,40,30,45,35,13".
        /// </summary>
        static string GetEleSize(CreateElectrodeBaseData d)
        {
            double height = Math.Floor(d.ShapeBox.WcsHeight) + 1;
            return $"{d.BlankLength:n0},{d.BlankWidth:n0},{d.BlankHeight:n0}," +
                   $"{d.ShapeBox.WcsLength:n0},{d.ShapeBox.WcsWidth:n0},{height:n0}";
        }

        /// <summary>
        /// Classifies the electrode by its datum faces. The Point middle type wins first, then four
        /// faces gives "Surrounded" and two faces gives "Two". Three or more faces, other than
        /// exactly four, are sorted by whether each face normal lies along X or Y. Zero or one
        /// face, or an unmatched mix, gives "None".
        /// </summary>
        static string GetIsShaped(ElectrodeNonStandardData data)
        {
            if (data.EleData.SelectMiddleType == NonStandardMiddleTypeEnum.Point)
                return "PoinetCoords";

            int count = data.DatumFaces.Count;
            if (count == 4)
                return "Surrounded";
            else if (count == 2)
                return "Two";
            else if (count == 3 || count > 2)
            {
                int xcount = 0;
                int ycount = 0;
                foreach (Tag faceTag in data.DatumFaces)
                {
                    FaceData face = new FaceData(faceTag);
                    // A face counts as X-facing when the X component of its WCS direction rounds,
                    // to three places, to ±1. Otherwise it counts as Y-facing under the same test
                    // on Y. Slanted faces count toward neither.
                    if (Math.Abs(Math.Round(face.WcsDirection[0], 3)) == 1)
                        xcount++;
                    else if (Math.Abs(Math.Round(face.WcsDirection[1], 3)) == 1)
                        ycount++;
                }
                // XThree is tested first. One X face with two Y faces gives "XThree", and two X
                // faces with one Y face gives "YThree".
                if (xcount == 1 && ycount >= 1)
                    return "XThree";
                if (ycount == 1 && xcount >= 1)
                    return "YThree";
            }
            return "None";
        }

        static double GetMassWeight(Tag bodyTag)
        {
            try
            {
                // A tag that does not resolve to a Body gives a weight of 0, which is also the
                // result when an exception occurs.
                if (!(NXObjectManager.Get(bodyTag) is Body body))
                {
                    return 0.0;
                }
                //设置实体密度为1，测试电极重量时有意义
                BodyTools.SolidDensity(body, 1.0);
                return BodyTools.GetMeasureBodyMass(body);
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog("GetMassWeight Error: " + ex.Message + ex.StackTrace);
            }
            return 0.0;
        }

        /// <summary>
        /// Names the first body after the electrode ID and puts every body on EleLayer. It writes
        /// the attributes to the first body, removes the body parameters, then marks the WCS origin
        /// with a point. Returns false after logging any exception.
        /// </summary>
        static bool SaveElectrodeToEntity(CreateElectrodeBaseData eleData, ElectrodeNonStandardData dataNonSTD)
        {
            try
            {
                UFSession session = UFSession.GetUFSession();
                Part work = NXOpen.Session.GetSession().Parts.Work;

                session.Obj.SetName(eleData.Body_tags[0], eleData.ElectrodeData.Attribute.Electorde_ID);
                foreach (Tag iterator in eleData.Body_tags)
                {
                    session.Obj.SetLayer(iterator, eleData.EleLayer);
                }
                Body body = (Body)NXObjectManager.Get(eleData.Body_tags[0]);

                PropertyTool.SetProperty(eleData.ElectrodeData.Attribute, body);

                // Parameters are removed from all of the electrode's bodies only after the name,
                // layers and properties are set.
                session.Modl.DeleteBodyParms(eleData.Body_tags.ToArray());

                //创建点以记录中心点位置 ，也可以用于特定情况下的放电部位查错
                Point3d origin = work.WCS.CoordinateSystem.Origin;
                // The point sits at the current WCS origin, before FastEleNonStd restores the WCS.
                // It is tagged with the electrode ID under "CoordinatePoint" so the discharge
                // location can be found again.
                Point point = work.Points.CreatePoint(origin);
                point.SetVisibility(SmartObject.VisibilityOption.Visible);

                //设置属性以便定位取放电部位(通过属性定位参考点，然后计算曲面中心，更新属性）
                PropertyTool.SetAttribute(point.Tag, eleData.ElectrodeData.Attribute.Electorde_ID, "CoordinatePoint");

                // 设置点的图层
                int pointLayer = ConfigData.Config.DefaultElectrodeBaseConfig.CenterPointLayer;
                // A configured point layer outside NX's 1–256 range falls back to 256.
                if (pointLayer < 1 || pointLayer > 256)
                {
                    pointLayer = 256;
                }
                session.Obj.SetLayer(point.Tag, pointLayer);

                return true;
            }
            catch (Exception e)
            {
                PubTools.WriteNXLog("SaveElectrodeToEntity Error: " + e.Message + e.StackTrace);
            }
            return false;
        }

        // 加载其他自制工装属性信息
        static bool LoadOtherEleProperty(CreateElectrodeBaseData eleData, Tag btag, bool isOther)
        {
            // The selected body is always added to Body_tags first, so Body_tags[0] is the main
            // body that gets the name, the properties and the weight measurement.
            eleData.Body_tags.Add(btag);
            // 不读取属性且不是逻辑体会跳过
            if (!ConfigData.Config.DefaultElectrodeBaseConfig.IsReadsOtherElectrodeAttribute && !isOther)
            {
                // When reading attributes is turned off in config and isOther is false, a named
                // body returns false and an unnamed one returns true, without any attributes being
                // loaded.
                if (IsSteel(btag))
                {
                    return false;
                }
                return true;
            }
            ElectrodeAttribute aminfo = new ElectrodeAttribute();
            // Existing electrode attributes are read from the body. If that read fails, aminfo is
            // cleared so that later steps can tell nothing was found.
            if (!PropertyTool.GetEleOtherToAnew(btag, aminfo))
            {
                aminfo = null;
            }

            // For non-other bodies that carry an "ID" property, the attributes are rebuilt from
            // the tool attribute strings, and empty strings become 0. The semi-finish count goes
            // through double.Parse and a cast, so "2.0" gives 2. The other counts use int.Parse.
            if (PropertyTool.CheckPropertyExist(btag, "ID") && !isOther)
            {
                NXObject nXObject = (NXObject)NXObjectManager.Get(btag);
                NxToolAttribute atinfo = PropertyTool.GetProperty(nXObject);
                aminfo = new ElectrodeAttribute()
                {
                    Electorde_ID = atinfo.Id,
                    Specs = atinfo.ElectrodeFineSize,
                    Material_Spec = atinfo.Catalog,
                    Rough_Count = string.IsNullOrEmpty(atinfo.RoughCount) ? 0 : int.Parse(atinfo.RoughCount),
                    Semi_Finish_Count = string.IsNullOrEmpty(atinfo.SemiFinishCount) ? 0 : (int)double.Parse(atinfo.SemiFinishCount),
                    Fine_Count = string.IsNullOrEmpty(atinfo.FineCount) ? 0 : int.Parse(atinfo.FineCount),
                    Rough_Gap = string.IsNullOrEmpty(atinfo.RoughGap) ? 0 : double.Parse(atinfo.RoughGap),
                    Semi_Finish_Gap = string.IsNullOrEmpty(atinfo.SemiFinishGap) ? 0 : double.Parse(atinfo.SemiFinishGap),
                    Fine_Gap = string.IsNullOrEmpty(atinfo.FineGap) ? 0 : double.Parse(atinfo.FineGap),
                    Depict = atinfo.Depict,
                };
            }

            if (aminfo != null)
            {
                // The loaded attributes replace the electrode's attributes, and the body's layer
                // becomes the layer used for saving. A non-empty body name then overrides the
                // electrode ID.
                eleData.ElectrodeData.Attribute = aminfo;
                Body otherEle = (Body)NXObjectManager.Get(btag);

                eleData.EleLayer = otherEle.Layer;

                if (!string.IsNullOrEmpty(otherEle.Name))
                {
                    eleData.ElectrodeData.Attribute.Electorde_ID = otherEle.Name;
                }

                //根据类型选择执行不同逻辑 
                if (aminfo.Depict == "Quick")
                {
                    // For "Quick" electrodes, the attribute type is reset to the enum's default
                    // value. Other bodies on the same layer that share this body's name are
                    // collected as extra electrode bodies, so they are layered and stripped of
                    // parameters along with the main body.
                    eleData.OtherAttributeTypeToLanrelor = default(OtherAttributeTypeToLanrelorEnum);
                    UFSession session = UFSession.GetUFSession();
                    Part work = NXOpen.Session.GetSession().Parts.Work;
                    //获取此元素下子元素
                    NXObject[] nXObjects = work.Layers.GetAllObjectsOnLayer(otherEle.Layer);
                    foreach (NXObject item in nXObjects)
                    {
                        if (!(item is Body) || item == otherEle)
                        {
                            continue;
                        }
                        Body body = (Body)item;
                        if (body.Name == otherEle.Name)
                        {
                            eleData.Body_tags.Add(body.Tag);
                        }
                    }
                }
            }
            else if (!isOther && IsSteel(btag))
            {
                // Without attributes, a named body on the non-other path returns false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the body has a non-empty name, and false otherwise.
        /// </summary>
        static bool IsSteel(Tag bodyTag)
        {
            Body body = (Body)NXObjectManager.Get(bodyTag);
            if (!string.IsNullOrEmpty(body.Name))
            {
                return true;
            }
            return false;
        }

        private static ElectrodeAttribute CloneChangeMaterial_Spec(ElectrodeAttribute attribute)
        {
            ElectrodeAttribute newAttribute = null;
            // The bill gets a reflection-based copy, so the changes below stay out of the
            // electrode's stored attribute.
            ReflectionTool.Clone(attribute, ref newAttribute);
            if (ConfigData.Config.DefaultElectrodeBaseConfig.IsMaterialLengthBeforWidth)
            {
                //材料规格长宽交换  
                double tempLen = 0;
                double tempWidth = 0;
                // The swap applies only to specs with exactly three "*" parts. For example,
                // "30*50*20" becomes "50*30*20". The third part is kept as written, and a part
                // that fails to parse counts as 0.
                string[] hs = newAttribute.Material_Spec?.Split(new[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
                if (hs?.Length == 3)
                {
                    double.TryParse(hs[0], out tempLen);
                    double.TryParse(hs[1], out tempWidth);
                    var lenth = Math.Max(tempLen, tempWidth);
                    var width = Math.Min(tempLen, tempWidth);
                    newAttribute.Material_Spec = $"{lenth:n0}*{width:n0}*{hs[2]}";
                }
            }
            // For the 镶件 object type, the rough and semi-finish counts are zeroed in the bill copy
            // only.
            if (newAttribute.Object_Type == ObjectTypeEnum.镶件)
            {
                newAttribute.Rough_Count = 0;
                newAttribute.Semi_Finish_Count = 0;
            }
            return newAttribute;
        }

    }
