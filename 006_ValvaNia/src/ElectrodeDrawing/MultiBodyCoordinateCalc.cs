/*
 * Expands one electrode machining coordinate into the coordinates of a multi-body electrode,
 * driven by a multi-body attribute set. The constructor keeps MultiAttribute from the attribute's
 * ToClone together with the parsed spark-gap type list. Calc then writes the shared machining
 * settings onto the incoming coordinate and, by generation mode, either fills Coords with one
 * clone per matrix cell (auto) or adds the coordinate with matrix size, pitch and range fields
 * instead of per-cell positions (manual, jump). Per-cell positions come from the angle-specific
 * offset helpers, and only the auto mode appends 180° turned copies. Call Calc before reading
 * Coords; each call rebuilds the list.
 */
using DormeTia;
using DormeTia.Server;
using GalnoZo.Utils;
using ValvaNia.ElectrodeBase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeDrawing
{
    public class MultiBodyCoordinateCalc
    {
        /// <summary>
        /// Cell gap types in cell order, read by CreateNewCoord for the Workpiece gap type; the
        /// list must hold exactly one entry per matrix cell, otherwise the range rules are used
        /// instead.
        /// </summary>
        List<string> SparkGapTypes;
        MultiBodyElectrodeAttribute MultiAttribute { get; set; }
        /// <summary>
        /// Result of the last Calc: null until Calc runs, and empty when the base coordinate is
        /// null or the generation mode is none of the three handled modes.
        /// </summary>
        public List<ElectrodeCoordinateData> Coords { get; set; }
        /// <summary>
        /// Runs the attribute constructor first, then replaces the list parsed from Spark_Gap_Types
        /// with data.SparkGapTypes when that is not null.
        /// </summary>
        public MultiBodyCoordinateCalc(MultiBodyElectrodeData data, ElectrodeCoordinateData coord) : this(data.MultiBodyAttribute, coord)
        {
            SparkGapTypes = data.SparkGapTypes ?? SparkGapTypes;
        }
        public MultiBodyCoordinateCalc(MultiBodyElectrodeAttribute attribute, ElectrodeCoordinateData coord)
        {
            // A null attribute is rejected here because every later step reads MultiAttribute.
            if (attribute == null) throw new ArgumentNullException(nameof(attribute));
            MultiAttribute = attribute.ToClone() as MultiBodyElectrodeAttribute;
            // Null becomes an empty list and empty pieces are dropped, so "R,,F" gives two
            // entries, R and F.
            SparkGapTypes = (attribute.Spark_Gap_Types ?? "").Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
            // A 180° turn works on a single cell: the matrix is forced to 1×1 on MultiAttribute so
            // the auto mode yields one cell, which IsRotate then pairs with its turned copy.
            if (MultiAttribute.Use_Rotate_180)
            {
                MultiAttribute.Matrix_Colunm = 1;
                MultiAttribute.Matrix_Row = 1;
            }
            _Coord = coord;
        }

        /// <summary>
        /// Base coordinate from the caller. Calc writes settings onto this same object, and the
        /// manual and jump modes add it to Coords directly, so the caller's instance is changed.
        /// </summary>
        ElectrodeCoordinateData _Coord;

        public void Calc()
        {
            // Coords is recreated on each call, so calling Calc twice does not double the list,
            // and a null base still leaves an empty list rather than null.
            Coords = new List<ElectrodeCoordinateData>();
            if (_Coord == null) return;
            // These shared settings go onto the base before the mode switch because every mode
            // either clones _Coord or adds it directly, so all results carry them.
            _Coord.DirectionJump = MultiAttribute.Jump_Direction.ToString();
            _Coord.Rmax = MultiAttribute.Surface_Roughness_Multi;
            _Coord.SideRmax = MultiAttribute.Surface_Roughness_Multi;
            _Coord.OrbitPattern = MultiAttribute.Shake_Method_Multi;
            _Coord.BottomOrbit = MultiAttribute.Processing_Method_Multi;
            _Coord.Dimension = (decimal)MultiAttribute.Processing_Area_Multi;
            _Coord.ElectrodeType = MultiAttribute.Electrode_Shape_Multi;
            //根据界面配置
            if (MultiAttribute.Generate_Coord_Type == MultiBodyGenerateCoordEnum.JumpCoordMove)
            {
                // JumpCoordMove sets the shape for every object type. Other modes only set it to None
                // for annular sparks and otherwise keep the incoming shape.
                if  (MultiAttribute.Object_Type == ObjectTypeEnum.Annular_Spark)
                {
                    _Coord.EDMShapeType = EDMShapeTypeEnum.Spiral.ToString();
                }
                else
                {
                    _Coord.EDMShapeType = EDMShapeTypeEnum.Circular.ToString();
                }
            }
            else
            {
                if (MultiAttribute.Object_Type == ObjectTypeEnum.Annular_Spark)
                {
                    _Coord.EDMShapeType = EDMShapeTypeEnum.None.ToString();
                }
            }

            // Workstation is the workpiece position with a W prefix, so position 2 gives "W2".
            _Coord.Workstation = "W" + MultiAttribute.WorkpiecePosition.ToString();
            // Each gap is written only when its stage is enabled; a disabled stage keeps the value
            // the base already had.
            if (MultiAttribute.Use_Rough_Multi) _Coord.GapR = (decimal)MultiAttribute.Rough_Gap_Multi;
            if (MultiAttribute.Use_Semi_Finish_Multi) _Coord.GapS = (decimal)MultiAttribute.Semi_Finish_Gap_Multi;
            if (MultiAttribute.Use_Fine_Multi) _Coord.Gap = (decimal)MultiAttribute.Fine_Gap_Multi;
            // A mode other than these three adds nothing, leaving Coords empty.
            switch (MultiAttribute.Generate_Coord_Type)
            {
                case MultiBodyGenerateCoordEnum.AutoCoordMove: CalcAutoCoordMove(); break;
                case MultiBodyGenerateCoordEnum.ManualCoordMove: ClacManualCoordMove(); break;
                case MultiBodyGenerateCoordEnum.JumpCoordMove: ClacJumpCoordMove(); break;
            }
        }
        /// <summary>
        /// 计算自动加工坐标数据
        /// </summary>
        private void CalcAutoCoordMove()
        {
            // Cells are numbered from 1 in walk order, and count is the cell total that
            // CreateNewCoord compares with the spark gap list; 2 rows × 3 columns gives 6.
            int count = MultiAttribute.Matrix_Row * MultiAttribute.Matrix_Colunm;
            int i = 1;
            int zi = 0;
            switch (MultiAttribute.Jump_Direction)
            {
                //横向
                case JumpDirectionEnum.X:
                    // X walks row by row. The Z lift index is the row, except in a single
                    // row, where it is the column so the lift still steps. For 2×3: cells 1–3 get
                    // index 0 and cells 4–6 get index 1.
                    for (int r = 0; r < MultiAttribute.Matrix_Row; r++)
                    {
                        zi = r;
                        for (int c = 0; c < MultiAttribute.Matrix_Colunm; c++)
                        {
                            if (MultiAttribute.Matrix_Row == 1)
                            {
                                zi = c;
                            }
                            // For X order on a 2×3 grid, cell 4 is row 1, column 0.
                            Coords.Add(CreateNewCoord(r, c, i, count, zi));
                            i++;
                        }
                    }
                    break;
                //纵向
                case JumpDirectionEnum.Y:
                    // Y walks column by column. The Z lift index is the column, or the row
                    // when there is only one column.
                    for (int c = 0; c < MultiAttribute.Matrix_Colunm; c++)
                    {
                        zi = c;
                        for (int r = 0; r < MultiAttribute.Matrix_Row; r++)
                        {
                            if (MultiAttribute.Matrix_Colunm == 1)
                            {
                                zi = r;
                            }
                            // In Y order a 2×3 grid is numbered down each column first, so cell 2
                            // is row 1, column 0.
                            Coords.Add(CreateNewCoord(r, c, i, count, zi));
                            i++;
                        }
                    }
                    break;
                // A jump direction other than X or Y creates no cells, and IsRotate then has
                // nothing to copy.
                default:
                    break;
            }
            // Turned copies are made only after all cells exist, so they are appended after the
            // full set.
            IsRotate();
        }
        /// <summary>
        /// 根据行列坐标创建新坐标
        /// </summary>
        private ElectrodeCoordinateData CreateNewCoord(int r, int c, int i, int count, int zi)
        {
            // Each cell starts from the base's ToClone, so fields not set below keep the base's
            // values. SortId appends the two-digit cell number: base "E1" and cell 3 give "E1-03".
            ElectrodeCoordinateData newCoord = _Coord.ToClone() as ElectrodeCoordinateData;
            newCoord.SortId = string.Format("{0}-{1}", _Coord.SortId, i.ToString("00"));
            if (MultiAttribute.Object_Type == ObjectTypeEnum.Annular_Spark)
            {
                // The range rule applies to the Model gap type, or whenever the parsed list does
                // not have one entry per cell. With Rough_Range 2, Semi_finish_Range 4 and
                // Fine_Range 6 over six cells, cells 1–2 are R, 3–4 are S and 5–6 are F; without
                // semi-finish, cells 3–6 are F. Cells past Fine_Range get an empty type.
                if (MultiAttribute.Multi_Body_Gap_Type == MultiBodyGapTypeEnum.Model || SparkGapTypes.Count != count)
                {
                    if (i <= MultiAttribute.Rough_Range)
                    {
                        newCoord.CoordinateType = "R";
                    }
                    else if (MultiAttribute.Use_Semi_Finish_Multi && i <= MultiAttribute.Semi_finish_Range)
                    {
                        newCoord.CoordinateType = "S";
                    }
                    else if (MultiAttribute.Fine_Range >= i)
                    {
                        newCoord.CoordinateType = "F";
                    }
                    else
                    {
                        newCoord.CoordinateType = "";
                    }
                }
                else if (MultiAttribute.Multi_Body_Gap_Type == MultiBodyGapTypeEnum.Workpiece)
                {
                    // Reached only when the list length equals the cell count, so index i - 1
                    // stays in range. With any other gap type and a matching list, CoordinateType
                    // is not set here.
                    newCoord.CoordinateType = SparkGapTypes[i - 1];
                }
            }
            else
            {
                // Non-annular objects have no stage, so the type is cleared.
                newCoord.CoordinateType = "";
            }
            // Side cells keep the base value on the axis normal to the side face and spread over
            // the other two; they ignore Line_Height_Z and the lift index zi. An unknown
            // SideDirection leaves the cloned position unchanged.
            if (newCoord.IsSide)
            {
                switch (newCoord.SideDirection)
                {
                    case "+X":
                        newCoord.XAxis = _Coord.XAxis;
                        // Angle is cast to int, so a fractional angle is truncated, and only 0,
                        // 90, 180 and 270 produce offsets; any other angle puts every cell at the
                        // base position.
                        newCoord.YAxis = (decimal)GetSideLeftYAxis((double)_Coord.YAxis, (int)_Coord.Angle, r, c);
                        newCoord.ZAxis = (decimal)GetSideLeftZAxis((double)_Coord.ZAxis, (int)_Coord.Angle, r, c);
                        break;
                    case "-X":
                        newCoord.XAxis = _Coord.XAxis;
                        newCoord.YAxis = (decimal)GetSideRightYAxis((double)_Coord.YAxis, (int)_Coord.Angle, r, c);
                        newCoord.ZAxis = (decimal)GetSideRightZAxis((double)_Coord.ZAxis, (int)_Coord.Angle, r, c);
                        break;
                    case "+Y":
                        newCoord.XAxis =  (decimal)GetSideFrontXAxis((double)_Coord.XAxis, (int)_Coord.Angle, r, c);
                        newCoord.YAxis = _Coord.YAxis;
                        newCoord.ZAxis = (decimal)GetSideFrontZAxis((double)_Coord.ZAxis, (int)_Coord.Angle, r, c);
                        break;
                    case "-Y":
                        newCoord.XAxis =  (decimal)GetSideBackXAxis((double)_Coord.XAxis, (int)_Coord.Angle, r, c);
                        newCoord.YAxis = _Coord.YAxis;
                        newCoord.ZAxis = (decimal)GetSideBackZAxis((double)_Coord.ZAxis, (int)_Coord.Angle, r, c);
                        break;
                    default:
                        break;
                }

            }
            else
            {
                // Top-face cells shift in X and Y by the angle-specific offsets; Z is the base
                // value, or is raised per line when Line_Height_Z is set.
                newCoord.XAxis = (decimal)GetXAxis((double)_Coord.XAxis, (int)_Coord.Angle, r, c);
                newCoord.YAxis = (decimal)GetYAxis((double)_Coord.YAxis, (int)_Coord.Angle, r, c);
                //如果是横纵排列并且Z轴要抬高 调用方法重新计算Z点位置
                if (MultiAttribute.Line_Height_Z)
                {
                    // zi comes from the walk order in CalcAutoCoordMove, not directly from r or c.
                    newCoord.ZAxis = (decimal)GetZLineHeight((double)_Coord.ZAxis, zi, MultiAttribute.Matrix_DZC);
                }
                else
                {
                    newCoord.ZAxis = _Coord.ZAxis;
                }
            }

            return newCoord;
        }
       
        /// <summary>
        /// 根据坐标方向获取X轴真实值
        /// </summary>
        private double GetXAxis(double x, int angle, int r, int c)
        {
            // Columns move along X at 0° and 180°, rows at 90° and 270°, and the sign flips
            // between opposite angles. At 0° with x 100, c 2 and Matrix_DXC 15 the result is 100 -
            // 30 = 70; at 180° it is 130. Any other angle returns x unchanged.
            double xaxis = x;
            switch (angle)
            {
                case 0:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        xaxis = x - c * MultiAttribute.Matrix_DXC;
                    break;
                case 90:
                    if (MultiAttribute.Matrix_Row > 1)
                        xaxis = x - r * MultiAttribute.Matrix_DYC;
                    break;
                case 180:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        xaxis = x + c * MultiAttribute.Matrix_DXC;
                    break;
                case 270:
                    if (MultiAttribute.Matrix_Row > 1)
                        xaxis = x + r * MultiAttribute.Matrix_DYC;
                    break;
                default:
                    break;
            }
            return xaxis;
        }
        /// <summary>
        /// 根据坐标方向获取Y轴真实值
        /// </summary>
        private double GetYAxis(double y, int angle, int r, int c)
        {
            // Counterpart of GetXAxis: rows move along Y at 0° and 180°, columns at 90° and 270°.
            // At 0°, y 50, r 1 and Matrix_DYC 20 give 30.
            double yaxis = y;
            switch (angle)
            {
                case 0:
                    if (MultiAttribute.Matrix_Row > 1)
                        yaxis = y - r * MultiAttribute.Matrix_DYC;
                    break;
                case 90:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        yaxis = y + c * MultiAttribute.Matrix_DXC;
                    break;
                case 180:
                    if (MultiAttribute.Matrix_Row > 1)
                        yaxis = y + r * MultiAttribute.Matrix_DYC;
                    break;
                case 270:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        yaxis = y - c * MultiAttribute.Matrix_DXC;
                    break;
                default:
                    break;
            }
            return yaxis;
        }
        /// <summary>
        /// 计算横向纵向升高后Z轴的值
        /// </summary>
        private double GetZLineHeight(double z, int lineIndex, double lineZ)
        {
            // The lift grows linearly with the line index: z 5, index 2 and Matrix_DZC 0.5 give 6,
            // and index 0 keeps the base height.
            double z1 = lineIndex * lineZ;
            return z + z1;
        }
        /// <summary>
        /// 判断多轴侧面+X左侧Y值
        /// </summary>
        private double GetSideLeftYAxis(double y, int angle, int r, int c)
        {
            // On the +X side face, columns spread along Y at 0° and 180° and rows at 90° and 270°.
            // The signs are the reverse of GetSideRightYAxis, so the -X face mirrors this one.
            double sideYAixs = y;
            switch (angle)
            {
                case 0:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideYAixs = y + c * MultiAttribute.Matrix_DXC;
                    break;
                case 90:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideYAixs = y + r * MultiAttribute.Matrix_DYC;
                    break;
                case 180:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideYAixs = y - c * MultiAttribute.Matrix_DXC;
                    break;
                case 270:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideYAixs = y - r * MultiAttribute.Matrix_DYC;
                    break;
                default:
                    break;
            }
            return sideYAixs;
        }
        /// <summary>
        /// 判断多轴侧面+X左侧Z值
        /// </summary>
        private double GetSideLeftZAxis(double z, int angle, int r, int c)
        {
            // Rows lower Z at 0° (z - r × Matrix_DYC) and raise it at 180°, while columns move Z
            // at 90° and 270°. All four side faces use these same Z rules.
            double sideZAixs = z;
            switch (angle)
            {
                case 0:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideZAixs = z - r * MultiAttribute.Matrix_DYC;
                    break;
                case 90:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideZAixs = z + c * MultiAttribute.Matrix_DXC;
                    break;
                case 180:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideZAixs = z + r * MultiAttribute.Matrix_DYC;
                    break;
                case 270:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideZAixs = z - c * MultiAttribute.Matrix_DXC;
                    break;
                default:
                    break;
            }
            return sideZAixs;
        }
        
        /// <summary>
        /// 判断多轴侧面-X右侧Y值
        /// </summary>
        private double GetSideRightYAxis(double y, int angle, int r, int c)
        {
            // Mirror of GetSideLeftYAxis for the -X face: at 0°, y 40, c 1 and Matrix_DXC 10 give
            // 30 here and 50 on the +X face.
            double sideYAixs = y;
            switch (angle)
            {
                case 0:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideYAixs = y - c * MultiAttribute.Matrix_DXC;
                    break;
                case 90:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideYAixs = y - r * MultiAttribute.Matrix_DYC;
                    break;
                case 180:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideYAixs = y + c * MultiAttribute.Matrix_DXC;
                    break;
                case 270:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideYAixs = y + r * MultiAttribute.Matrix_DYC;
                    break;
                default:
                    break;
            }
            return sideYAixs;
        }
        /// <summary>
        /// 判断多轴侧面-X右侧Z值
        /// </summary>
        private double GetSideRightZAxis(double z, int angle, int r, int c)
        {
            double sideZAixs = z;
            switch (angle)
            {
                case 0:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideZAixs = z - r * MultiAttribute.Matrix_DYC;
                    break;
                case 90:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideZAixs = z + c * MultiAttribute.Matrix_DXC;
                    break;
                case 180:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideZAixs = z + r * MultiAttribute.Matrix_DYC;
                    break;
                case 270:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideZAixs = z - c * MultiAttribute.Matrix_DXC;
                    break;
                default:
                    break;
            }
            return sideZAixs;
        }

        /// <summary>
        /// 判断多轴侧面+Y前侧X值
        /// </summary>
        private double GetSideFrontXAxis(double x, int angle, int r, int c)
        {
            // Uses the same offsets as GetXAxis does for the top face, applied to the +Y face.
            double sideXAixs = x;
            switch (angle)
            {
                case 0:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideXAixs = x - c * MultiAttribute.Matrix_DXC;
                    break;
                case 90:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideXAixs = x - r * MultiAttribute.Matrix_DYC;
                    break;
                case 180:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideXAixs = x + c * MultiAttribute.Matrix_DXC;
                    break;
                case 270:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideXAixs = x + r * MultiAttribute.Matrix_DYC;
                    break;
                default:
                    break;
            }
            return sideXAixs;
        }
        /// <summary>
        /// 判断多轴侧面+Y前侧Z值
        /// </summary>
        private double GetSideFrontZAxis(double z, int angle, int r, int c)
        {
            double sideZAixs = z;
            switch (angle)
            {
                case 0:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideZAixs = z - r * MultiAttribute.Matrix_DYC;
                    break;
                case 90:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideZAixs = z + c * MultiAttribute.Matrix_DXC;
                    break;
                case 180:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideZAixs = z + r * MultiAttribute.Matrix_DYC;
                    break;
                case 270:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideZAixs = z - c * MultiAttribute.Matrix_DXC;
                    break;
                default:
                    break;
            }
            return sideZAixs;
        }
        
        /// <summary>
        /// 判断多轴侧面-Y后侧X值
        /// </summary>
        private double GetSideBackXAxis(double x, int angle, int r, int c)
        {
            // Mirror of GetSideFrontXAxis for the -Y face, with every sign reversed.
            double sideXAixs = x;
            switch (angle)
            {
                case 0:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideXAixs = x + c * MultiAttribute.Matrix_DXC;
                    break;
                case 90:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideXAixs = x + r * MultiAttribute.Matrix_DYC;
                    break;
                case 180:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideXAixs = x - c * MultiAttribute.Matrix_DXC;
                    break;
                case 270:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideXAixs = x - r * MultiAttribute.Matrix_DYC;
                    break;
                default:
                    break;
            }
            return sideXAixs;
        }
        /// <summary>
        /// 判断多轴侧面-Y后侧Z值
        /// </summary>
        private double GetSideBackZAxis(double z, int angle, int r, int c)
        {
            double sideZAixs = z;
            switch (angle)
            {
                case 0:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideZAixs = z - r * MultiAttribute.Matrix_DYC;
                    break;
                case 90:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideZAixs = z + c * MultiAttribute.Matrix_DXC;
                    break;
                case 180:
                    if (MultiAttribute.Matrix_Row > 1)
                        sideZAixs = z + r * MultiAttribute.Matrix_DYC;
                    break;
                case 270:
                    if (MultiAttribute.Matrix_Colunm > 1)
                        sideZAixs = z - c * MultiAttribute.Matrix_DXC;
                    break;
                default:
                    break;
            }
            return sideZAixs;
        }
        
        /// <summary>
        /// 是否旋转180度
        /// </summary>
        private void IsRotate()
        {
            // Runs only in the auto mode, where the constructor has already forced a 1×1 matrix
            // whenever this flag is set.
            if (MultiAttribute.Use_Rotate_180)
            {
                if (Coords.Count > 0)
                {
                    // Copies are collected in a separate list and appended after the loop, because
                    // adding to Coords while enumerating it would throw. The result holds all
                    // originals first, then all copies.
                    List<ElectrodeCoordinateData> others = new List<ElectrodeCoordinateData>();
                    foreach (var item in Coords)
                    {
                        ElectrodeCoordinateData newCoord = item.ToClone() as ElectrodeCoordinateData;
                        // Copies carry the original SortId plus "-RO", e.g. "E1-01-RO".
                        newCoord.SortId = string.Format("{0}-{1}", item.SortId, "RO");
                        newCoord.Angle = (decimal)GetRotate180Angle((double)item.Angle);
                        if (MultiAttribute.Object_Type == ObjectTypeEnum.Annular_Spark)
                        {
                            // For annular sparks this overrides the range-based type: the original
                            // becomes rough and its turned copy fine.
                            item.CoordinateType = "R";
                            newCoord.CoordinateType = "F";
                        }
                        others.Add(newCoord);
                    }
                    Coords.AddRange(others);
                }
            }
        }
        /// <summary>
        /// 获取旋转180度后的角度值
        /// </summary>
        private double GetRotate180Angle(double angle)
        {
            // Adds 180° and wraps once at 360: 90 gives 270, 270 gives 90, and 180 gives 0.
            double newAngel = angle + 180;
            return newAngel >= 360 ? newAngel - 360 : newAngel;
        }

        /// <summary>
        /// 计算手动加工坐标数据
        /// </summary>
        private void ClacManualCoordMove()
        {
            // baseCoord is the same object as _Coord, so these fields are written onto the
            // caller's coordinate, and the clones below are made afterwards and inherit them.
            // Instead of one coordinate per cell, the matrix size, pitches and cell range describe
            // the whole grid.
            var baseCoord = _Coord;
            baseCoord.MatrixCol = MultiAttribute.Matrix_Colunm;
            baseCoord.MatrixRow = MultiAttribute.Matrix_Row;
            baseCoord.MatrixDXC = (decimal)MultiAttribute.Matrix_DXC;
            baseCoord.MatrixDYC = (decimal)MultiAttribute.Matrix_DYC;
            if (MultiAttribute.Line_Height_Z)
            {
                baseCoord.MatrixDZC = (decimal)MultiAttribute.Matrix_DZC;
            }
            else
            {
                // Without Z lift the line pitch is written as 0, whatever Matrix_DZC holds.
                baseCoord.MatrixDZC = 0;
            }
            baseCoord.MatrixBitSrart = 0;
            // The range spans every cell: 3 columns × 2 rows gives 0 to 6.
            baseCoord.MatrixBitEnd = MultiAttribute.Matrix_Colunm * MultiAttribute.Matrix_Row;
            baseCoord.DirectionJump = MultiAttribute.Jump_Direction.ToString();
            if (MultiAttribute.Object_Type == ObjectTypeEnum.Annular_Spark)
            {
                ElectrodeCoordinateData newCoord = null;
                // For the Model gap type each stage gets its own cell range. With Rough_Range 2,
                // Semi_finish_Range 4 and Fine_Range 6 this gives R 1–2, S 3–4 and F 5–6; without
                // semi-finish, F runs 3–6.
                if (MultiAttribute.Multi_Body_Gap_Type == MultiBodyGapTypeEnum.Model)
                {
                    newCoord = _Coord.ToClone() as ElectrodeCoordinateData;
                    newCoord.CoordinateType = "R";
                    newCoord.MatrixBitSrart = 1;
                    newCoord.MatrixBitEnd = MultiAttribute.Rough_Range;
                    Coords.Add(newCoord);
                    if (MultiAttribute.Use_Semi_Finish_Multi)
                    {
                        newCoord = _Coord.ToClone() as ElectrodeCoordinateData;
                        newCoord.CoordinateType = "S";
                        newCoord.MatrixBitSrart = MultiAttribute.Rough_Range + 1;
                        newCoord.MatrixBitEnd = MultiAttribute.Semi_finish_Range;
                        Coords.Add(newCoord);
                    }
                    newCoord = _Coord.ToClone() as ElectrodeCoordinateData;
                    newCoord.CoordinateType = "F";
                    newCoord.MatrixBitSrart = MultiAttribute.Use_Semi_Finish_Multi ? MultiAttribute.Semi_finish_Range + 1 : MultiAttribute.Rough_Range + 1;
                    newCoord.MatrixBitEnd = MultiAttribute.Fine_Range;
                    Coords.Add(newCoord);
                }
                else
                {
                    // For other gap types the stage clones keep the full 0-to-count range set on
                    // the base above.
                    newCoord = _Coord.ToClone() as ElectrodeCoordinateData;
                    newCoord.CoordinateType = "R";
                    Coords.Add(newCoord);
                    if (MultiAttribute.Use_Semi_Finish_Multi)
                    {
                        newCoord = _Coord.ToClone() as ElectrodeCoordinateData;
                        newCoord.CoordinateType = "S";
                        Coords.Add(newCoord);
                    }
                    newCoord = _Coord.ToClone() as ElectrodeCoordinateData;
                    newCoord.CoordinateType = "F";
                    Coords.Add(newCoord);
                }
            }
            else
            {
                // Non-annular objects add the base object itself, not a clone.
                Coords.Add(_Coord);
            }
        }
        /// <summary>
        /// 计算跳动加工坐标数据
        /// </summary>
        private void ClacJumpCoordMove()
        {
            // Like the manual mode, this writes onto _Coord directly, adds the quantity fields and
            // the rough range, and puts that single object into Coords; jump mode never yields
            // per-cell coordinates or turned copies.
            var baseCoord = _Coord;
            baseCoord.MatrixCol = MultiAttribute.Matrix_Colunm;
            baseCoord.MatrixRow = MultiAttribute.Matrix_Row;
            baseCoord.MatrixDXC = (decimal)MultiAttribute.Matrix_DXC;
            baseCoord.MatrixDYC = (decimal)MultiAttribute.Matrix_DYC;
            if (MultiAttribute.Line_Height_Z)
            {
                baseCoord.MatrixDZC = (decimal)MultiAttribute.Matrix_DZC;
            }
            else
            {
                baseCoord.MatrixDZC = 0;
            }
            baseCoord.MatrixBitSrart = 0;
            baseCoord.MatrixBitEnd = MultiAttribute.Matrix_Colunm * MultiAttribute.Matrix_Row;
            baseCoord.FirstQuantity = MultiAttribute.First_Quantity;
            baseCoord.MakeQuantity = MultiAttribute.Make_Quantity;
            baseCoord.MaxQuantity = MultiAttribute.Max_Quantity;
            baseCoord.MatrixRQuantity = MultiAttribute.Rough_Range;
            baseCoord.DirectionJump = MultiAttribute.Jump_Direction.ToString();
            Coords.Add(baseCoord);
        }
    }
}
