/*
 * Finds the datum faces of a non-standard electrode body and derives its base center, fixture
 * point, blank size and discharge area into EleData. Initrial is the entry point. It resets the
 * corner flags, collects datum faces first from face attributes and then from face geometry around
 * the top face, and only then computes points and blank size, because those steps read DatumPlans
 * and DatumFaces. The WCS is switched to a datum frame only while the base center is computed, and
 * is restored afterwards. CheckData and CheckDataOtherElectorde validate the collected faces
 * before EleData.CheckData is consulted.
 */
using GalnoZo;
using GalnoZo.NxQuickAttribute;
using DormeTia;
using ValvaNia.Utils;
using ValvaNia.Utils.Compare;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ValvaNia.ElectrodeBase
{
	public class ElectrodeNonStandardData
	{
		public OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor { get; set; }

		public CreateElectrodeBaseData EleData { get; set; }

		public List<Tag> DatumPlans { get; set; }

		public List<Tag> DatumFaces { get; set; }

		public List<Tag> DatumChamfers { get; set; }

		public Point3d SelectedPoint { get; set; }

		public bool IsCylinderElectrode { get; set; }

		public DetailedBox DatumBaseBox { get; set; }

		public List<DetailedBox> CylinderBoxs { get; set; }

		/// <summary>
		/// Taken once in the constructor; used for object lookups and adjacent-face queries.
		/// </summary>
		private UFSession ufSession;

		public ElectrodeNonStandardData()
		{
			OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.NONE;
			DatumPlans = new List<Tag>();
			DatumFaces = new List<Tag>();
			DatumChamfers = new List<Tag>();
			CylinderBoxs = new List<DetailedBox>();
			ufSession = UFSession.GetUFSession();
			// The point (999, 999, 999) means no point has been picked. CalcBaseCenterPoint and
			// CheckData compare against this exact value.
			SelectedPoint = new Point3d(999.0, 999.0, 999.0);
		}

		/// <summary>
		/// Requires EleData to be set, with at least one entry in Shapes and in Body_tags.
		/// BaseLength and BaseWidth are rounded to one decimal here, and GetDatumInformationByArea
		/// compares cylinder sizes against those rounded values.
		/// </summary>
		public void Initrial()
		{
			DetailedBox shapeBox = EleData.ShapeBox;
			EleData.ELEShapeLength = shapeBox.WcsLength;
			EleData.ELEShapeWidth = shapeBox.WcsWidth;
			EleData.ELEShapeHeight = shapeBox.WcsHeight;
			EleData.BaseLength = Math.Round(shapeBox.WcsLength, 1);
			EleData.BaseWidth = Math.Round(shapeBox.WcsWidth, 1);
			EleData.OriginalX = shapeBox.WcsMinX + shapeBox.WcsLength / 2.0;
			EleData.OriginalY = shapeBox.WcsMinY + shapeBox.WcsWidth / 2.0;
			EleData.OriginalZ = shapeBox.WcsMaxZ;
			EleData.XC = EleData.OriginalX;
			EleData.YC = EleData.OriginalY;
			EleData.ZC = EleData.OriginalZ;
			EleData.WorkLayer = EleData.PartASM.Layers.WorkLayer;
			// Corner flags are reset because GetDatumInformationByArea only ever sets them to
			// true.
			EleData.LeftBot = false;
			EleData.RightBot = false;
			EleData.LeftTop = false;
			EleData.RightTop = false;
			// Attribute-based detection runs first. The geometry pass skips its fallback search
			// when this pass has already found a plane and at least two side faces.
			GetDatumInformationByTag();
			GetDatumInformationByArea();
			CalcBaseCenterPoint();
			CalcRoughcast();
			// The discharge area is the top face area rounded to two decimals. For a non-cylinder
			// electrode, the datum plane's area is then subtracted, e.g. 400.00 - 36.0 = 364.0.
			double faceArea = EleData.Shapes[0].TopFaceData.FaceArea;
			EleData.DischargeArea = Math.Round(faceArea, 2);
			if (IsCylinderElectrode)
			{
				return;
			}
			if (DatumPlans.Count > 0)
			{
				FaceData faceData = new FaceData(DatumPlans[0]);
				EleData.DischargeArea -= faceData.FaceArea;
			}
		}

		private void GetDatumInformationByTag()
		{
			// Only the first body is scanned, and only its planar faces are considered.
			Body body = ufSession.GetObjectManager().GetTaggedObject(EleData.Body_tags[0]) as Body;
			Face[] faces = body.GetFaces();
			switch (OtherAttributeTypeToLanrelor)
			{
			// In YES mode the face role is read as a string attribute. Only the first BASE_TOP
			// face becomes the datum plane, and BASE_BOT faces are ignored.
			case OtherAttributeTypeToLanrelorEnum.YES:
				foreach (Face face in faces)
				{
					if (face.SolidFaceType != Face.FaceType.Planar)
					{
						continue;
					}
					Tag tag = face.Tag;
					string faceType = (string)PropertyTool.GetAttribute(tag, QuickBaseFaceTypeEnum.QUICK_BASE_FACE_TYPE.ToString());
					switch (faceType)
					{
					case "BASE_TOP":
						if (DatumPlans.Count == 0)
						{
							DatumPlans.Add(tag);
						}
						break;
					case "BASE_SIDE":
						DatumFaces.Add(tag);
						break;
					case "BASE_BOT":
						break;
					case "BASE_CHAMFER":
						DatumChamfers.Add(tag);
						break;
					}
				}
				break;
			case OtherAttributeTypeToLanrelorEnum.NO:
			case OtherAttributeTypeToLanrelorEnum.NONE:
				foreach (Face face2 in faces)
				{
					if (face2.SolidFaceType != Face.FaceType.Planar)
					{
						continue;
					}
					Tag tag2 = face2.Tag;
					// In NO and NONE mode the role comes from property presence. Because the
					// checks are separate, one face can land in several lists.
					if (PropertyTool.CheckPropertyExist(face2, "DatumPlan"))
					{
						if (DatumPlans.Count == 0)
						{
							DatumPlans.Add(tag2);
						}
					}
					if (PropertyTool.CheckPropertyExist(face2, "DatumFace"))
					{
						DatumFaces.Add(tag2);
					}
					if (PropertyTool.CheckPropertyExist(face2, "DatumChamfer"))
					{
						DatumChamfers.Add(tag2);
					}
				}
				break;
			}
		}

		/// <summary>
		/// Scans the faces adjacent to the first shape's top face. Cylinders detect a round
		/// electrode, 45° planes mark chamfered corners, and axis-aligned side walls are grouped by
		/// outward direction. It then appends one side face per direction and searches for a datum
		/// plane from the side faces.
		/// </summary>
		private void GetDatumInformationByArea()
		{
			DetailedBox shapeBox = EleData.ShapeBox;
			// Side-wall height limit: with a shape height of 40 it is max(10, 24) = 24; with a
			// height of 10 it is 10.
			double lengthMax = Math.Max(10.0, shapeBox.WcsHeight * 0.6);
			Tag[] adjacFaces;
			ufSession.Modl.AskAdjacFaces(EleData.Shapes[0].TopFaceData.NxTag, out adjacFaces);
			Dictionary<int, List<DetailedBox>> dictionary = new Dictionary<int, List<DetailedBox>>();
			Tag[] array = adjacFaces;
			foreach (Tag tag in array)
			{
				Face face = ufSession.GetObjectManager().GetTaggedObject(tag) as Face;
				if (face.SolidFaceType != Face.FaceType.Planar && face.SolidFaceType != Face.FaceType.Cylindrical)
				{
					continue;
				}
				FaceData faceData = new FaceData(tag);
				DetailedBox detailedBox = new DetailedBox(tag);
				double num = Math.Round(faceData.WcsDirection[0], 7);
				double num2 = Math.Round(faceData.WcsDirection[1], 7);
				double num3 = Math.Abs(Math.Round(faceData.WcsDirection[2], 7));
				if (faceData.FaceType == FaceTypeEnum.Cylinder)
				{
					// Only cylinders whose axis is parallel to WCS Z are kept.
					if (num3 != 1.0)
					{
						continue;
					}
					CylinderBoxs.Add(detailedBox);
					double num4 = Math.Round(detailedBox.WcsLength, 2);
					double num5 = Math.Round(detailedBox.WcsWidth, 2);
					if (num4 != num5)
					{
						continue;
					}
					// The cylinder's box size (rounded to two decimals) must equal a square base.
					// For example, 20.00 x 20.00 against BaseLength = BaseWidth = 20.0 marks the
					// electrode as cylindrical and switches to center mode.
					if (EleData.BaseLength == EleData.BaseWidth && num4 == EleData.BaseLength)
					{
						IsCylinderElectrode = true;
						EleData.SelectMiddleType = NonStandardMiddleTypeEnum.Center;
					}
				}
				else
				{
					// A planar face is kept if it is a bounded plane with box height in [3,
					// lengthMax], or if it carries the Datum_chamfer property.
					if ((faceData.FaceType != FaceTypeEnum.BoundedPlane || !(detailedBox.WcsHeight >= 3.0) || !(detailedBox.WcsHeight <= lengthMax)) && !PropertyTool.CheckPropertyExist(tag, DatumFaceEnum.Datum_chamfer.ToString()))
					{
						continue;
					}
					// Both X and Y components at ±0.707 indicate a 45° diagonal. The signs pick
					// the corner, e.g. (-0.707, -0.707) sets LeftBot.
					if (Math.Abs(Math.Round(num, 3)) == 0.707 && Math.Abs(Math.Round(num2, 3)) == 0.707)
					{
						DatumChamfers.Add(tag);
						if (num < 0.0 && num2 < 0.0)
						{
							EleData.LeftBot = true;
						}
						else if (num < 0.0 && num2 > 0.0)
						{
							EleData.LeftTop = true;
						}
						else if (num > 0.0 && num2 > 0.0)
						{
							EleData.RightTop = true;
						}
						else if (num > 0.0 && num2 < 0.0)
						{
							EleData.RightBot = true;
						}
					}
					else if (Math.Abs(num) == 1.0 || Math.Abs(num2) == 1.0)
					{
						// Direction keys encode the axis and the sign. X normals give -1+10 = 9 or
						// 1+10 = 11, and Y normals give -1+20 = 19 or 1+20 = 21, so the four
						// directions never collide.
						int key = (int)Math.Round(num, 1);
						int key2 = (int)Math.Round(num2, 1);
						if (key != 0)
						{
							key += 10;
							if (!dictionary.ContainsKey(key))
							{
								dictionary.Add(key, new List<DetailedBox> { detailedBox });
							}
							else
							{
								dictionary[key].Add(detailedBox);
							}
						}
						if (key2 != 0)
						{
							key2 += 20;
							if (!dictionary.ContainsKey(key2))
							{
								dictionary.Add(key2, new List<DetailedBox> { detailedBox });
							}
							else
							{
								dictionary[key2].Add(detailedBox);
							}
						}
					}
				}
			}
			// When attribute data already gave a plane and two or more sides, the geometric
			// fallback and the cylinder sort are skipped.
			if (DatumPlans.Count > 0 && DatumFaces.Count > 1)
			{
				return;
			}
			foreach (KeyValuePair<int, List<DetailedBox>> item in dictionary)
			{
				if (item.Value.Count > 1)
				{
					// Keys 19 and 21 are Y groups. Key 21 (+Y) sorts by WcsY descending and key 19
					// sorts ascending. Keys 11 and 9 do the same on WcsX. After sorting, the first
					// box in each group is taken as that direction's datum face.
					if (item.Key > 11)
					{
						int num8 = item.Key - 20;
						if (num8 > 0)
						{
							item.Value.Sort(new DetailedBoxComparer(ComparerTypeEnum.WcsY, SortTypeEnum.DESC));
						}
						else
						{
							item.Value.Sort(new DetailedBoxComparer(ComparerTypeEnum.WcsY, SortTypeEnum.ASC));
						}
					}
					else
					{
						int num9 = item.Key - 10;
						if (num9 > 0)
						{
							item.Value.Sort(new DetailedBoxComparer(ComparerTypeEnum.WcsX, SortTypeEnum.DESC));
						}
						else
						{
							item.Value.Sort(new DetailedBoxComparer(ComparerTypeEnum.WcsX, SortTypeEnum.ASC));
						}
					}
				}
				if (item.Value.Count > 0)
				{
					DatumFaces.Add(item.Value[0].Tag);
				}
			}
			CylinderBoxs.Sort(new DetailedBoxComparerLengthWidth(SortTypeEnum.DESC));
			// Stops at the first side face whose neighbourhood yields a datum plane.
			foreach (Tag datumFace in DatumFaces)
			{
				RecursionFindDatumPlan(datumFace);
				if (DatumPlans.Count > 0)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Accepts an adjacent bounded plane facing -Z (at six decimals) whose box is larger than 5
		/// in both length and width. It descends only when faceTag is itself a datum face. The
		/// neighbour it descends into is never one, so the search goes at most one level past the
		/// side faces.
		/// </summary>
		private void RecursionFindDatumPlan(Tag faceTag)
		{
			Tag[] adjacFaces;
			ufSession.Modl.AskAdjacFaces(faceTag, out adjacFaces);
			Tag[] array = adjacFaces;
			foreach (Tag tag in array)
			{
				if (DatumFaces.Contains(tag))
				{
					continue;
				}
				FaceData faceData = new FaceData(tag);
				DetailedBox detailedBox = new DetailedBox(tag);
				double num = Math.Round(faceData.WcsDirection[2], 6);
				if (faceData.FaceType == FaceTypeEnum.BoundedPlane && num == -1.0 && detailedBox.WcsLength > 5.0 && detailedBox.WcsWidth > 5.0 && DatumPlans.Count == 0)
				{
					DatumPlans.Add(tag);
				}
				if (DatumPlans.Count > 0)
				{
					break;
				}
				if (DatumFaces.Contains(faceTag))
				{
					RecursionFindDatumPlan(tag);
				}
			}
		}

		public void CalcBaseCenterPoint()
		{
			DetailedBox shapeBox = EleData.ShapeBox;
			// Datum mode needs at least one plane and one side face. Otherwise it falls back to
			// the shape's bottom center, or to the picked point.
			if (EleData.SelectMiddleType == NonStandardMiddleTypeEnum.Datum && DatumPlans.Count > 0 && DatumFaces.Count > 0)
			{
				// GetAbsPoint is called while the WCS is still in the datum frame, so the box
				// center is converted from that frame. The WCS is then restored to WorkP3 and
				// BaseM3 for later WCS-based values.
				Matrix3x3 datumFaceM = CalcTools.GetDatumFaceM3(DatumPlans[0], DatumFaces[0]);
				EleData.PartASM.WCS.SetOriginAndMatrix(EleData.WorkP3, datumFaceM);
				List<DetailedBox> list = new List<DetailedBox>();
				foreach (Tag datumPlan in DatumPlans)
				{
					list.Add(new DetailedBox(datumPlan));
				}
				foreach (Tag datumFace in DatumFaces)
				{
					list.Add(new DetailedBox(datumFace));
				}
				DetailedBox detailedBox = CalcTools.MinMergerBaseDetailedBox(list.ToArray());
				// An extent that rounds to 0.0 adds no half-offset, so a flat plane's center stays
				// on its own level.
				double num = ((Math.Round(detailedBox.WcsLength, 1) != 0.0) ? (detailedBox.WcsLength / 2.0) : 0.0);
				double num2 = ((Math.Round(detailedBox.WcsWidth, 1) != 0.0) ? (detailedBox.WcsWidth / 2.0) : 0.0);
				double num3 = ((Math.Round(detailedBox.WcsHeight, 1) != 0.0) ? (detailedBox.WcsHeight / 2.0) : 0.0);
				double[] v = new double[3]
				{
				detailedBox.WcsMinX + num,
				detailedBox.WcsMinY + num2,
				detailedBox.WcsMinZ + num3
				};
				double[] absPoint = CalcTools.GetAbsPoint(v);
				EleData.ElectrodeData.GraphicData.BaseAbsPoint = new Point3d(absPoint[0], absPoint[1], absPoint[2]);
				EleData.PartASM.WCS.SetOriginAndMatrix(EleData.WorkP3, EleData.BaseM3);
			}
			else if (SelectedPoint.Equals(new Point3d(999.0, 999.0, 999.0)))
			{
				double[] v2 = new double[3]
				{
				shapeBox.WcsMinX + shapeBox.WcsLength / 2.0,
				shapeBox.WcsMinY + shapeBox.WcsWidth / 2.0,
				shapeBox.WcsMinZ
				};
				double[] absPoint2 = CalcTools.GetAbsPoint(v2);
				EleData.ElectrodeData.GraphicData.BaseAbsPoint = new Point3d(absPoint2[0], absPoint2[1], absPoint2[2]);
			}
			else
			{
				EleData.ElectrodeData.GraphicData.BaseAbsPoint = SelectedPoint;
			}
			// The fixture point is always the top center of the shape box, whichever branch ran
			// above.
			double[] v3 = new double[3]
			{
			shapeBox.WcsMinX + shapeBox.WcsLength / 2.0,
			shapeBox.WcsMinY + shapeBox.WcsWidth / 2.0,
			shapeBox.WcsMaxZ
			};
			double[] absPoint3 = CalcTools.GetAbsPoint(v3);
			EleData.FixturePoint = new Point3d(absPoint3[0], absPoint3[1], absPoint3[2]);
		}

		/// <summary>
		/// Priority is through, then side milling, then wire cut. Wire cut marks only the base
		/// height as manual and keeps the current clamping height; the other two take their own
		/// configured clamping height.
		/// </summary>
		public void ChangeBaseHeight()
		{
			int baseClampingHeight = EleData.BaseConfig.BaseClampingHeight;
			if (EleData.IsThrough)
			{
				EleData.IsManealBaseHeight = true;
				EleData.IsManealClampHeight = true;
				baseClampingHeight = EleData.BaseConfig.BaseClampingHeightNCThrough;
			}
			else if (EleData.IsSideMilligng)
			{
				EleData.IsManealBaseHeight = true;
				EleData.IsManealClampHeight = true;
				baseClampingHeight = EleData.BaseConfig.BaseClampingHeightNCSide;
			}
			else if (EleData.IsWireCut)
			{
				EleData.IsManealBaseHeight = true;
				EleData.IsManealClampHeight = false;
			}
			else
			{
				EleData.IsManealBaseHeight = false;
				EleData.IsManealClampHeight = false;
			}
			EleData.BaseConfig.BaseClampingHeight = baseClampingHeight;
		}

		public void CalcRoughcast()
		{
			DetailedBox shapeBox = EleData.ShapeBox;
			// Blank footprint is the base plus the unilateral offset on both sides, e.g. 20.0 + 2
			// * 2.5 = 25.0.
			double num = EleData.BaseLength + EleData.BaseConfig.MaterialSizeUnilateralOffsetDistance * 2.0;
			double num2 = EleData.BaseWidth + EleData.BaseConfig.MaterialSizeUnilateralOffsetDistance * 2.0;
			EleData.BaseHeight = 0.0;
			// A manual clamp height is left untouched. Otherwise a flat fixture uses the plate
			// clamp height, with the GR increment added for GR material, and any other fixture
			// uses the global default.
			if (!EleData.IsManealClampHeight)
			{
				EleData.BaseConfig.BaseClampingHeight = ((!EleData.FixtureData.IsFlatFixture) ? GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.BaseClampingHeight : ((!EleData.IsGRMaterial) ? EleData.BaseConfig.PlateClampLockScrewClampHeight : (EleData.BaseConfig.PlateClampLockScrewClampHeight + EleData.BaseConfig.FlatClampGRScrewToIncreaseClampHeight)));
			}
			double num3 = 0.0;
			// Without auto-increment, the height is round(shape height + clamp + (BaseZC - shape
			// max Z)) + 1 when clamp >= 5, e.g. round(30.4 + 15 + 0) + 1 = 46. With
			// auto-increment, it snaps via GetIncrementalMin unless incremental sizing is off
			// overall, or off for wire cut or through electrodes.
			num3 = ((!EleData.IsBlackAutoIncremental) ? (Math.Round(shapeBox.WcsHeight + EleData.BaseHeight + (double)EleData.BaseConfig.BaseClampingHeight + (EleData.BaseZC - shapeBox.WcsMaxZ)) + (double)((EleData.BaseConfig.BaseClampingHeight >= 5) ? 1 : 0)) : (((!EleData.BaseConfig.IsHeightIncrementOfMaterialSize || (EleData.IsWireCut && !EleData.BaseConfig.IsHeightIncrementOfMaterialCut) || (EleData.IsThrough && !EleData.BaseConfig.IsHeightIncrementOfMaterialThrough)) ? Math.Round(shapeBox.WcsHeight + EleData.BaseHeight + (double)EleData.BaseConfig.BaseClampingHeight + (EleData.BaseZC - shapeBox.WcsMaxZ) + (double)((EleData.BaseConfig.BaseClampingHeight >= 5) ? 1 : 0)) : CalcTools.GetIncrementalMin(shapeBox.WcsHeight + EleData.BaseHeight + (double)EleData.BaseConfig.BaseClampingHeight + (EleData.BaseZC - shapeBox.WcsMaxZ), EleData.BaseConfig.MaterialSizeIncremental))));
			// Flat fixtures raise short blanks toward 30 by the gap to the rounded height, e.g. 26
			// becomes 30.
			if (EleData.FixtureData.IsFlatFixture && num3 < 30.0)
			{
				num3 += 30.0 - Math.Round(num3, 0);
			}
			EleData.BlankHeight = num3;
			// The lookup height is the clamp plus the cutting height plus 1. The material is the
			// last non-empty entry among the rough, seimi and fine materials.
			double num4 = (double)EleData.BaseConfig.BaseClampingHeight + EleData.CuttingHeight() + 1.0;
			List<string> source = new List<string>
			{
			EleData.RoughMaterial,
			EleData.SeimiMaterial,
			EleData.FineMaterial
			};
			StandardMaterialSpec standardMaterialSpec = null;
			// A standard spec is looked up only in NONE mode. Otherwise sizes come from
			// incremental snapping or the raw offsets.
			if (OtherAttributeTypeToLanrelor == OtherAttributeTypeToLanrelorEnum.NONE)
			{
				standardMaterialSpec = EleData.STDMaterialSpec.GetStandardSpec(num, num2, num4, source.Where((string m) => !string.IsNullOrEmpty(m)).LastOrDefault());
			}
			if (standardMaterialSpec != null)
			{
				EleData.BlankLength = standardMaterialSpec.Length;
				EleData.BlankWidth = standardMaterialSpec.Width;
				EleData.ElectrodeData.Attribute.Is_Materials_inventory = standardMaterialSpec.IsInventory;
			}
			else if (EleData.IsBlackAutoIncremental)
			{
				EleData.BlankLength = CalcTools.GetIncrementalMin(num, EleData.BaseConfig.MaterialSizeIncremental);
				EleData.BlankWidth = CalcTools.GetIncrementalMin(num2, EleData.BaseConfig.MaterialSizeIncremental);
			}
			else
			{
				EleData.BlankLength = num;
				EleData.BlankWidth = num2;
			}
			if (DatumPlans.Count > 0)
			{
				DetailedBox detailedBox = new DetailedBox(DatumPlans[0]);
				// Stores the datum plane's height above the shape's bottom, or 0 when no plane was
				// found.
				EleData.DatumPlaneMaxZ = detailedBox.WcsMinZ - shapeBox.WcsMinZ;
			}
			else
			{
				EleData.DatumPlaneMaxZ = 0.0;
			}
			UpdateFixtureCenterPoint();
		}

		public void UpdateFixtureCenterPoint()
		{
			// BaseXC and BaseYC are used only while FixturePoint is still the default point;
			// otherwise its WCS X and Y are used.
			double[] array = new double[2]
			{
			EleData.BaseXC,
			EleData.BaseYC
			};
			Point3d fixturePoint = EleData.FixturePoint;
			if (!fixturePoint.Equals(default(Point3d)))
			{
				array = CalcTools.GetWCSPoint(EleData.FixturePoint);
			}
			if (EleData.FixtureData.IsFlatFixture)
			{
				// On a flat fixture the center is lifted by the clamping height above ZC.
				EleData.FixtureCentetPoint = new double[3]
				{
				array[0],
				array[1],
				EleData.ZC + (double)EleData.BaseConfig.BaseClampingHeight
				};
			}
			else
			{
				EleData.FixtureCentetPoint = new double[3]
				{
				array[0],
				array[1],
				EleData.ZC
				};
			}
			// The graphic center takes the fixture center's X and Y at the shape's bottom Z,
			// converted to absolute coordinates.
			EleData.ElectrodeData.GraphicData.EleCenterPoint = CalcTools.GetAbsPoint(new double[3]
			{
			EleData.FixtureCentetPoint[0],
			EleData.FixtureCentetPoint[1],
			EleData.ShapeBox.WcsMinZ
			});
		}

		public bool CheckData()
		{
			// The error text is cleared first, so any failure sets a fresh message. The only
			// exception is center mode, which reports through a message box instead.
			EleData.ErrorInformation = string.Empty;
			if (EleData.SelectMiddleType == NonStandardMiddleTypeEnum.Center)
			{
				if (SelectedPoint.Equals(new Point3d(999.0, 999.0, 999.0)))
				{
					UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, ToolsRes.Please_select_the_electrode_center_point);
					return false;
				}
			}
			else
			{
				if (DatumPlans.Count < 1 || DatumFaces.Count < 2)
				{
					EleData.ErrorInformation = ToolsRes.Please_select_datum_plane_and_side_face;
					return false;
				}
				// With exactly two side faces, the angle between them about the plane normal must
				// truncate to 90 or 270. The set is also rejected when the plane faces -Z in WCS
				// and the first side's X component is neither 0 nor ±1.
				if (DatumFaces.Count < 3)
				{
					FaceData faceData = new FaceData(DatumPlans[0]);
					FaceData faceData2 = new FaceData(DatumFaces[0]);
					FaceData faceData3 = new FaceData(DatumFaces[1]);
					double num = Math.Abs(Math.Round(faceData2.WcsDirection[0], 5));
					bool flag = num == 0.0 || num == 1.0;
					int num2 = (int)CalcTools.GetAngle(faceData2.Direction, faceData3.Direction, faceData.Direction);
					if ((num2 != 90 && num2 != 270) || (!flag && Math.Round(faceData.WcsDirection[2], 5) == -1.0))
					{
						EleData.ErrorInformation = ToolsRes.Please_select_a_right_angled_datum_plane_and_a_side;
						return false;
					}
				}
				EleData.ElectrodeData.GraphicData.BaseDatumFaces = DatumFaces;
			}
			// The base center is recomputed with the validated faces before the data's own check
			// runs.
			CalcBaseCenterPoint();
			return EleData.CheckData();
		}

		public bool CheckDataOtherElectorde()
		{
			// Center mode is always rejected here. Face counts are then checked before handing
			// over to CheckData, which repeats that count check.
			if (EleData.SelectMiddleType == NonStandardMiddleTypeEnum.Center)
			{
				EleData.ErrorInformation = ToolsRes.Please_manually_set_the_shaped_electrode;
				return false;
			}
			if (DatumPlans.Count >= 1 && DatumFaces.Count >= 2)
			{
				return CheckData();
			}
			EleData.ErrorInformation = ToolsRes.Can_t_find_the_electrode_direction_and_datum_plane;
			return false;
		}
	}
}
