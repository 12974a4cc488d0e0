/*
 * Builds fixed CAM data: one Holder made of stacked sections, and one Tool for each cutter or
 * hole-making type. Each static method creates a new object on every call, fills it with literal
 * dimensions and returns it, so a caller can change the result without affecting later calls. The
 * methods share no state and can be called in any order. Every Tool method also sets the same
 * numbering and shank values: ToolNumber, AdjustRegister and CutcomRegister all 1, ShankDiameter
 * 20, ShankLength 60, ShankTaperLength 20 and DefineShank true. Any property a method does not set
 * keeps whatever default Tool gives it.
 */
namespace GalnoZo.CAM
{
    public class CAMTestData
    {

        /// <summary>
        /// Returns a holder with Offset 0 and eight sections, added in list order. No section sets
        /// StepID, so it stays 0 everywhere and list position is the only ordering these sections
        /// carry. Only LowerDiameter, Length, TaperAngle and CornerRadius are given, so
        /// UpperDiameter stays 0 and HolderName stays null on each section.
        /// </summary>
        public static Holder GetHolderData()
        {
            Holder holder = new Holder();
            holder.Offset = 0;
            // The first section, 30 across and 60 long, is the only one given a corner radius.
            holder.HolderSections.Add(new HolderSection {
                LowerDiameter=30,Length=60,TaperAngle=0,CornerRadius=1
            });
            holder.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 80, Length = 16, TaperAngle = 0, CornerRadius = 0
            });
            holder.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 85, Length = 10, TaperAngle = 0, CornerRadius = 0
            });
            holder.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 100, Length = 12, TaperAngle = 0, CornerRadius = 0
            });
            // This is the only tapered section: TaperAngle -8.2 starting from LowerDiameter 70
            // over Length 105. UpperDiameter is left at 0, so the taper is described only by its
            // angle, lower diameter and length.
            holder.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 70, Length = 105, TaperAngle = -8.2, CornerRadius = 0
            });
            holder.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 40, Length = 10, TaperAngle = 0, CornerRadius = 0
            });
            holder.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 16, Length = 20, TaperAngle = 0, CornerRadius = 0
            });
            holder.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 22, Length = 13, TaperAngle = 0, CornerRadius = 0
            });
            // The section lengths add up to 60+16+10+12+105+10+20+13 = 246.
            return holder;
        }
        //平底刀
        public static Tool GetMillToolData()
        {
            // Diameter 12 with LowerRadius 1, and TaperAngle and TipAngle set to 0. Of the 70
            // Length, 50 is FluteLength.
            Tool tool = new Tool();
            tool.ToolName = "D12";
            tool.Diameter = 12;
            tool.LowerRadius = 1;
            tool.TaperAngle = 0;
            tool.TipAngle = 0;
            tool.Length =70;
            tool.FluteLength = 50;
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
        //倒角刀
        public static Tool GetChamferMillData()
        {
            // This is the only method that sets ChamferLength (10). Its TaperAngle of 50 is the
            // largest in this class, paired with Diameter 35 and LowerRadius 5.
            Tool tool = new Tool();
            tool.ToolName = "Ch12";
            tool.Diameter = 35;
            tool.LowerRadius = 5;
            tool.ChamferLength = 10;
            tool.TaperAngle = 50;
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
        //球头刀
        public static Tool GetBallMillData()
        {
            // Sets Diameter 10 and TaperAngle 5 but no LowerRadius, so that value comes from
            // Tool's default.
            Tool tool = new Tool();
            tool.ToolName = "Ba12";
            tool.Diameter = 10;
            tool.TaperAngle = 5;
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
        //整体球形刀
        public static Tool GetSphericalMillData()
        {
            // NeckDiameter 13 sits below the 22 Diameter. The whole cutting part is 24 long, 20 of
            // it flute.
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
        //T型铣刀
        public static Tool GetTcutterData()
        {
            // LowerRadius and UpRadius are both 1, and NeckDiameter 10 sits under the 25 Diameter.
            // FluteLength 14 is exactly half of Length 28.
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
        public static Tool GetBarrelData()
        {
            // This is the only method that sets BarrelRadius (40) and Ycenter (13). It also sets
            // LowerRadius and UpRadius to 2.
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
        public static Tool GetThreadMillData()
        {
            // Pitch 7 is one of only two Pitch values in this class; the other is the tap's 5.
            Tool tool = new Tool();
            tool.ToolName = "T12";
            tool.Diameter = 15;
            tool.NeckDiameter = 12;
            tool.Length = 55;
            tool.FluteLength = 14;
            tool.Flutes = 3;
            tool.Pitch= 7;
            tool.ToolNumber = 1;
            tool.AdjustRegister = 1;
            tool.CutcomRegister = 1;
            tool.ShankDiameter = 20;
            tool.ShankLength = 60;
            tool.ShankTaperLength = 20;
            tool.DefineShank = true;
            return tool;
        }
        //麻花钻
        public static Tool GetStdDrillData()
        {
            // PointAngle 120 with PointLength 3 and CornerRadius 2, and FluteLength 40 out of
            // Length 85.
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
        public static Tool GetCenterdrillData()
        {
            // This is the only method that sets BellAngle and BellDiameter, both explicitly 0.
            // TipDiameter 3.15, TipLength 4, InsertAngle 118 and PointLength 0.946 are literals,
            // not derived here, and FluteLength is not set.
            Tool tool = new Tool();
            tool.ToolName = "Cd12";
            tool.Diameter = 8;
            tool.PointAngle = 60;
            tool.BellAngle = 0;
            tool.BellDiameter = 0;
            tool.TipDiameter = 3.15;
            tool.TipLength = 4;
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
        public static Tool GetCounterSinkData()
        {
            // Sets InsertAngle 85 and TipDiameter 2 on Diameter 18, but no PointAngle, PointLength
            // or FluteLength.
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
        public static Tool GetSpotDrillData()
        { 
            // PointAngle 118 and PointLength 4 on Diameter 15, with no FluteLength.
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
        public static Tool GetBoreData()
        {
            // Sets neither Flutes nor FluteLength. Diameter 70 sits over NeckDiameter 40 with
            // CornerRadius 5.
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
        public static Tool GetReamerData()
        { 
            // TaperAngle 4 goes with TaperDiameterDistance 3. Only this method and GetTapData set
            // TaperDiameterDistance.
            Tool tool = new Tool();
            tool.ToolName = "Re12";
            tool.Diameter = 10;
            tool.NeckDiameter = 8;
            tool.TipLength = 1;
            tool.TaperAngle= 4;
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
        public static Tool GetStepDrillData()
        {
            // Sets TipDiameter 8 and TipLength 35 but neither Diameter nor Length, so both keep
            // Tool's default.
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
        public static Tool GetCoreDrill()
        {
            // PointAngle 80 and PointLength 5 on Diameter 20, which equals ShankDiameter.
            // FluteLength 70 is out of Length 90.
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
        public static Tool GetCounterBoreData()
        {
            // This is the only method that sets PilotDiameter: 10, half the 20 Diameter.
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
        public static Tool GetTapData()
        {
            // Combines thread and taper values: Pitch 5, TaperAngle 2 over TaperDiameterDistance
            // 5, plus TipDiameter 6.3284 and TipLength 4 under Diameter 12 and NeckDiameter 8.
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

        public static Tool GetSpotFacingData()
        {
            // Sets only Diameter 25, CornerRadius 5, Length 60 and 3 Flutes beyond the shared
            // values, with no FluteLength.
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
    }
}
