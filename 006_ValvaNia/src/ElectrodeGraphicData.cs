/*
 * Holds one electrode's attribute, bodies, coordinates, drawing sheet and layer, and derives two
 * values from them. CalcCoordinate turns the work part's WCS to the electrode's back orientation
 * flipped 180° about Y. It then measures the first body in that WCS and stores the fixture point
 * with the matrix in Coordinates. CalcMultiWorkGaps reads each body's own attribute and writes a
 * per-workpiece gap summary into Attribute.MultiWorkGaps. Both need Attribute and Bodys set first,
 * and CalcCoordinate leaves the WCS reoriented after it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DormeTia;
using ValvaNia.ElectrodeInputOut;
using ValvaNia;
using NXOpen;
using NXOpen.Drawings;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;

namespace ValvaNia
{
    namespace ElectrodeInfo
    {
        public class ElectrodeGraphicData
        {
            private ElectrodeAttribute attribute;
            private List<Body> bodys;
            private CoordinatesData coordinates;
            private DrawingSheet sheet;
            private int electrodeLayer;

            public ElectrodeAttribute Attribute {
                get { return attribute; }
                set { attribute = value; }
            }

			public List<Body> Bodys {
                get { return bodys; }
                set { bodys = value; }
            }

			/// <summary>The electrode's components, when electrodes are kept as assembly components.</summary>
			public List<NXOpen.Assemblies.Component> Components { get; set; }

			public CoordinatesData Coordinates {
                get { return coordinates; }
                set { coordinates = value; }
            }

			public DrawingSheet Sheet {
                get { return sheet; }
                set { sheet = value; }
            }

			public int ElectrodeLayer {
                get { return electrodeLayer; }
                set { electrodeLayer = value; }
            }

            public void CalcCoordinate()
            {
                // Only the first body is used; an empty Bodys list throws here.
                Body electrode = Bodys[0];
                Matrix3x3 m3x3;
                Part workPart = Session.GetSession().Parts.Work;
                Point3d origin = workPart.WCS.CoordinateSystem.Origin;

                // On failure the method returns before the WCS is touched, and Coordinates keeps
                // its previous value.
                if (!CalcTools.GetElectrodeBackM3x3(electrode.Tag, out m3x3))
                {
                    return;
                }
                m3x3 = CalcTools.GetYAxisRotate180(m3x3);
                // The WCS origin is kept and only its orientation is replaced. This must come
                // before DetailedBox, which measures in the current WCS.
                workPart.WCS.SetOriginAndMatrix(origin, m3x3);

                DetailedBox detailedBox = new DetailedBox(electrode.Tag, Tag.Null);
                // The X offset is subtracted and the Y offset added. For example, WcsMinX 10,
                // length 40 and X offset 2 give 28. WcsMinY 0, width 30 and Y offset 1 give 16. Z
                // is the box top.
                double[] points = new double[3] { detailedBox.WcsMinX + (detailedBox.WcsLength / 2) - attribute.Fixture_Center_Offset_X,
                    detailedBox.WcsMinY + (detailedBox.WcsWidth / 2) + attribute.Fixture_Center_Offset_Y,
                detailedBox.WcsMaxZ };
                // The point above is in WCS terms; it is converted before storing.
                double[] absolutePoints = CalcTools.GetAbsPoint(points);
                Point3d point = new Point3d(absolutePoints[0], absolutePoints[1], absolutePoints[2]);
                Coordinates = new CoordinatesData(point, m3x3);
            }

            //Calculate the gap parameters of every workpiece position and store them into Attribute.MultiWorkGaps
            public void CalcMultiWorkGaps()
            {
                // Only MultiBodiesElectrode and GeneralElectrode objects get a gap summary; for
                // any other type MultiWorkGaps is left as it was, not cleared.
                if (Attribute.Object_Type != ObjectTypeEnum.MultiBodiesElectrode &&
                    Attribute.Object_Type != ObjectTypeEnum.GeneralElectrode)
                {
                    return;
                }
                List<int> calculatedPosition = new List<int>();
                Dictionary<int, string> resultDictionary = new Dictionary<int, string>();

                foreach (Body bodyElectrode in Bodys)
                {
                    string param = string.Empty;
                    List<string> multiWorkGaps = new List<string>();
                    MultiBodyElectrodeAttribute electrodeAttribute = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(bodyElectrode);
                    int position = electrodeAttribute.WorkpiecePosition;
                    // The first body met for a position decides its gaps; later bodies with the
                    // same position are ignored, which also keeps the dictionary Add below from
                    // meeting a duplicate key.
                    if (calculatedPosition.Contains(position))
                        continue;
                    calculatedPosition.Add(position);
                    if (electrodeAttribute.Use_Fine_Multi)
                    {
                        multiWorkGaps.Add(electrodeAttribute.Fine_Gap_Multi.ToString() + "F");
                    }
                    if (electrodeAttribute.Use_Semi_Finish_Multi)
                    {
                        multiWorkGaps.Add(electrodeAttribute.Semi_Finish_Gap_Multi.ToString() + "S");
                    }
                    if (electrodeAttribute.Use_Rough_Multi)
                    {
                        multiWorkGaps.Add(electrodeAttribute.Rough_Gap_Multi.ToString() + "R");
                    }
                    // For example, position 2 with fine 0.1 and rough 0.3 enabled gives
                    // "W2:0.1F/0.3R"; with no gap enabled it gives "W2:".
                    param = string.Format("W{0}:{1}", position, string.Join("/", multiWorkGaps));
                    resultDictionary.Add(position, param);
                }

                // A summary is written only for two or more distinct positions, in order of first
                // appearance, such as "W1:0.1F,W2:0.2S". One position, or no bodies, clears it.
                if (calculatedPosition.Count > 1)
                {
                    List<string> multiParams = new List<string>();
                    foreach (int item in calculatedPosition)
                    {
                        multiParams.Add(resultDictionary[item]);
                    }
                    Attribute.MultiWorkGaps = string.Join(",", multiParams);
                }
                else
                {
                    Attribute.MultiWorkGaps = string.Empty;
                }
            }
        }
    }
}
