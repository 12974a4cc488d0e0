/*
 * Builds fixed sample data for the CAM model: one holder and eighteen kinds of cutting tool. Each
 * kind comes from its own static method, which creates a fresh object, assigns literal dimensions
 * and returns it. The methods share no state and need no call order. Because each call yields a
 * new instance, a caller may edit the result without changing what later calls return. Every tool
 * method follows one pattern: geometry first, then ToolNumber, AdjustRegister and CutcomRegister,
 * then a shank with DefineShank set. Properties a method does not assign keep whatever the Holder
 * or Tool constructor leaves in them.
 */
namespace GalnoZo.CAM
{
    /// <summary>
    /// Has only static factory methods and no fields, so an instance of this class carries no data.
    /// </summary>
    public class CAMTestData
    {

        #region 夹持器

        /// <summary>
        /// 获取夹持器
        /// </summary>
        /// <returns></returns>
        public static Holder GetHolderData()
        {
            // The Holder constructor already supplies an empty HolderSections list, which is why
            // sections can be added straight away without creating one here.
            Holder holder = new Holder();
            // Zero is also a double's default, so this line only makes the sample's offset
            // explicit.
            holder.Offset = 0;
            // Eight sections are appended in this fixed order, and the list keeps that order. Each
            // sets only LowerDiameter, Length, TaperAngle and CornerRadius, so StepID,
            // UpperDiameter and HolderName stay at 0, 0 and null. Only this first section has a
            // nonzero CornerRadius, 1.
            holder.HolderSections.Add(new HolderSection()
            {
                LowerDiameter = 30,
                Length =60,
                TaperAngle = 0,
                CornerRadius = 1,
            });
            holder.HolderSections.Add(new HolderSection()
            {
                LowerDiameter = 80,
                Length = 16,
                TaperAngle = 0,
                CornerRadius = 0,
            });
            holder.HolderSections.Add(new HolderSection()
            {
                LowerDiameter = 85,
                Length = 10,
                TaperAngle = 0,
                CornerRadius = 0,
            });
            holder.HolderSections.Add(new HolderSection()
            {
                LowerDiameter = 100,
                Length = 12,
                TaperAngle = 0,
                CornerRadius = 0,
            });
            // This is the only section with a nonzero TaperAngle, and its value is negative; the
            // sign is passed on as written. Its Length of 105 is the largest of the eight
            // sections, whose lengths total 60+16+10+12+105+10+20+13 = 246.
            holder.HolderSections.Add(new HolderSection()
            {
                LowerDiameter = 70,
                Length = 105,
                TaperAngle = -8.2,
                CornerRadius = 0,
            });
            holder.HolderSections.Add(new HolderSection()
            {
                LowerDiameter = 40,
                Length = 10,
                TaperAngle = 0,
                CornerRadius = 0,
            });
            holder.HolderSections.Add(new HolderSection()
            {
                LowerDiameter = 16,
                Length = 20,
                TaperAngle = 0,
                CornerRadius = 0,
            });
            holder.HolderSections.Add(new HolderSection()
            {
                LowerDiameter = 22,
                Length = 13,
                TaperAngle = 0,
                CornerRadius = 0,
            });
            // A new Holder is returned on each call, so changes a caller makes to its sections do
            // not reach the next call.
            return holder;
        }

        #endregion



        #region 刀具

        /// <summary>
        /// 铣刀
        /// </summary>
        /// <returns></returns>
        public static Tool GetMillToolData()
        {
            // General end mill: Diameter 12 with LowerRadius 1. Of its Length of 70, FluteLength
            // covers 50, leaving 20. It is the only builder here that sets TipAngle.
            Tool tool = new Tool();
            tool.ToolName = "D12";
            tool.Diameter = 12;
            tool.LowerRadius = 1;
            tool.TaperAngle = 0;
            tool.TipAngle = 0;
            tool.Length = 70;
            tool.FluteLength = 50;
            tool.Flutes = 4;
            // ToolNumber, AdjustRegister and CutcomRegister are 1 in every tool builder in this
            // class, so these values do not tell the sample tools apart.
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            // Every tool builder ends with this same shank: ShankDiameter 20, ShankLength 60,
            // ShankTaperLength 20 and DefineShank true. This holds even where the cutting Diameter
            // is larger than 20, as with the 70 of the bore tool.
            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 倒角铣刀
        /// </summary>
        /// <returns></returns>
        public static Tool GetChamferMillData()
        {
            // Chamfer mill: ChamferLength is assigned only here. It sits alongside LowerRadius 5,
            // Diameter 35 and a TaperAngle of 50.
            Tool tool = new Tool();
            tool.ToolName = "Ch12";
            tool.Diameter = 35;
            tool.LowerRadius = 5;
            tool.ChamferLength = 10;
            tool.TaperAngle = 50;      // 度
            tool.Length = 80;
            tool.FluteLength = 55;
            tool.Flutes = 3;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 球头铣刀
        /// </summary>
        /// <returns></returns>
        public static Tool GetBallMillData()
        {
            // Ball mill: only Diameter 10 and a TaperAngle of 5 describe the cutting end, and no
            // radius property is assigned.
            Tool tool = new Tool();
            tool.ToolName = "Ba12";
            tool.Diameter = 10;
            tool.TaperAngle = 5;      // 度
            tool.Length = 80;
            tool.FluteLength = 55;
            tool.Flutes = 3;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 球头铣刀
        /// </summary>
        /// <returns></returns>
        public static Tool GetSphericalMillData()
        {
            // Spherical mill: a Diameter of 22 on a NeckDiameter of 13. FluteLength 20 out of
            // Length 24 leaves 4 unfluted.
            Tool tool = new Tool();
            tool.ToolName = "Sp12";
            tool.Diameter = 22;
            tool.NeckDiameter = 13;
            tool.Length = 24;
            tool.FluteLength = 20;
            tool.Flutes = 3;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// t型铣刀
        /// </summary>
        /// <returns></returns>
        public static Tool GetTcutterData()
        {
            // T-shaped cutter: Diameter 25 over a NeckDiameter of 10, with LowerRadius and
            // UpRadius both 1. UpRadius is assigned only here and in the barrel tool.
            Tool tool = new Tool();
            tool.ToolName = "T12";
            tool.Diameter = 25;
            tool.NeckDiameter = 10;
            tool.LowerRadius = 1;
            tool.UpRadius = 1;
            tool.Length = 28;
            tool.FluteLength = 14;
            tool.Flutes = 4;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 鼓形铣刀
        /// </summary>
        /// <returns></returns>
        public static Tool GetBarrelData()
        {
            // Barrel tool: BarrelRadius 40 and Ycenter 13 are assigned only here. Both corner
            // radii are 2, and the Diameter of 30 is three times the NeckDiameter of 10.
            Tool tool = new Tool();
            tool.ToolName = "B12";
            tool.Diameter = 30;
            tool.NeckDiameter = 10;
            tool.BarrelRadius = 40;
            tool.Ycenter = 13;
            tool.LowerRadius = 2;
            tool.UpRadius = 2;
            tool.Length = 42;
            tool.FluteLength = 27;
            tool.Flutes = 3;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 螺纹铣刀
        /// </summary>
        /// <returns></returns>
        public static Tool GetThreadMillData()
        {
            // Thread mill: one of only two builders that set Pitch, with 7 here and 5 on the tap.
            Tool tool = new Tool();
            tool.ToolName = "T12";
            tool.Diameter = 15;
            tool.NeckDiameter = 12;
            tool.Length = 55;
            tool.FluteLength = 14;
            tool.Flutes = 3;
            tool.Pitch = 7;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 标准麻花钻
        /// </summary>
        /// <returns></returns>
        public static Tool GetStdDrillData()
        {
            // Standard drill: PointAngle 120 with PointLength 3 and CornerRadius 2. Of its Length
            // of 85, 40 is fluted.
            Tool tool = new Tool();
            tool.ToolName = "Std12";
            tool.Diameter = 10;
            tool.PointAngle = 120;
            tool.PointLength = 3;
            tool.CornerRadius = 2;
            tool.Length = 85;
            tool.FluteLength = 40;
            tool.Flutes = 4;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 中心钻
        /// </summary>
        /// <returns></returns>
        public static Tool GetCenterdrillData()
        {
            // Center drill: BellAngle and BellDiameter are assigned only here, both as 0, and no
            // FluteLength is set. TipDiameter and PointLength are fractional literals and are used
            // as written.
            Tool tool = new Tool();
            tool.ToolName = "Cd12";
            tool.Diameter = 8;
            tool.PointAngle = 60;
            tool.BellAngle = 0;
            tool.BellDiameter = 0;
            tool.TipDiameter = 3.15;
            tool.TipLength = 4;
            // InsertAngle is set by three builders: 118 here, 85 on the countersink and 70 on the
            // tap.
            tool.InsertAngle = 118;
            tool.PointLength = 0.946;
            tool.Length = 50;
            tool.Flutes = 2;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 埋头钻
        /// </summary>
        /// <returns></returns>
        public static Tool GetCounterSinkData()
        {
            // Countersink: no PointAngle or FluteLength is set. Its cutting values are Diameter
            // 18, InsertAngle 85 and TipDiameter 2.
            Tool tool = new Tool();
            tool.ToolName = "CS12";
            tool.Diameter = 18;
            tool.InsertAngle = 85;
            tool.TipDiameter = 2;
            tool.Length = 64;
            tool.Flutes = 3;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 点钻
        /// </summary>
        /// <returns></returns>
        public static Tool GetSpotDrillData()
        {
            // Spot drill: PointAngle 118 and PointLength 4 on a Diameter of 15, with a Length of
            // 100.
            Tool tool = new Tool();
            tool.ToolName = "B12";
            tool.Diameter = 15;
            tool.PointAngle = 118;
            tool.PointLength = 4;
            tool.Length = 100;
            tool.Flutes = 2;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 镗孔
        /// </summary>
        /// <returns></returns>
        public static Tool GetBoreData()
        {
            // Bore tool: at 70, its Diameter is the largest in this class, on a NeckDiameter of
            // 40. It sets neither Flutes nor FluteLength.
            Tool tool = new Tool();
            tool.ToolName = "B12";
            tool.Diameter = 70;
            tool.NeckDiameter = 40;
            tool.CornerRadius = 5;
            tool.Length = 120;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 铰刀
        /// </summary>
        /// <returns></returns>
        public static Tool GetReamerData()
        {
            // Reamer: TaperDiameterDistance is set only here (3) and on the tap (5), each time
            // together with a TaperAngle.
            Tool tool = new Tool();
            tool.ToolName = "Re12";
            tool.Diameter = 10;
            tool.NeckDiameter = 8;
            tool.TipLength = 1;
            tool.TaperAngle = 4;
            tool.TaperDiameterDistance = 3;
            tool.Length = 100;
            tool.FluteLength = 30;
            tool.Flutes = 2;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 阶梯钻
        /// </summary>
        /// <returns></returns>
        public static Tool GetStepDrillData()
        {
            // Step drill: assigns TipDiameter 8 and TipLength 35. It is the only tool builder here
            // that leaves Diameter and Length unassigned, so both keep the values Tool itself
            // gives them.
            Tool tool = new Tool();
            tool.ToolName = "SD12";
            tool.TipDiameter = 8;
            tool.TipLength = 35;
            tool.PointAngle = 115;
            tool.PointLength = 3;
            tool.CornerRadius = 5;
            tool.FluteLength = 25;
            tool.Flutes = 2;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 钻槽铣刀
        /// </summary>
        /// <returns></returns>
        public static Tool GetCoreDrill()
        {
            // Core drill: Diameter 20 with CornerRadius 5, PointAngle 80 and PointLength 5. Of its
            // Length of 90, 70 is fluted.
            Tool tool = new Tool();
            tool.ToolName = "CD12";
            tool.Diameter = 20;
            tool.CornerRadius = 5;
            tool.PointAngle = 80;
            tool.PointLength = 5;
            tool.Length = 90;
            tool.FluteLength = 70;
            tool.Flutes = 4;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 锪孔铣刀
        /// </summary>
        /// <returns></returns>
        public static Tool GetCounterBoreData()
        {
            // Counterbore: PilotDiameter is assigned only here, at 10, which is half the Diameter
            // of 20.
            Tool tool = new Tool();
            tool.ToolName = "CB12";
            tool.Diameter = 20;
            tool.CornerRadius = 5;
            tool.PilotDiameter = 10;
            tool.CornerRadius = 5;
            tool.Length = 80;
            tool.FluteLength = 18;
            tool.Flutes = 4;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 丝锥
        /// </summary>
        /// <returns></returns>
        public static Tool GetTapData()
        {
            // Tap: Pitch 5, InsertAngle 70, and a TaperAngle of 2 with TaperDiameterDistance 5.
            // TipDiameter is a fractional literal used as given.
            Tool tool = new Tool();
            tool.ToolName = "Tap12";
            tool.Diameter = 12;
            tool.NeckDiameter = 8;
            tool.InsertAngle = 70;
            tool.TipDiameter = 6.3284;
            tool.TipLength = 4;
            tool.TaperAngle = 2;
            tool.TaperDiameterDistance = 5;
            tool.Length = 90;
            tool.FluteLength = 25;
            tool.Flutes = 3;
            tool.Pitch = 5;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }

        /// <summary>
        /// 平底锪
        /// </summary>
        /// <returns></returns>
        public static Tool GetSpotFacingData()
        {
            // Spot-facing tool: only Diameter 25, CornerRadius 5, Length 60 and 3 flutes describe
            // it, with no FluteLength.
            Tool tool = new Tool();
            tool.ToolName = "SF12";
            tool.Diameter = 25;
            tool.CornerRadius = 5;
            tool.Length = 60;
            tool.Flutes = 3;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;

            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;

            return tool;
        }
        #endregion


    }
}
