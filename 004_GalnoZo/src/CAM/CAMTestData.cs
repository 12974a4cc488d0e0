namespace GalnoZo.CAM
{
    /// <summary>
    /// Fixed sample holder and tool definitions. Every method builds a new object on each call, so
    /// a caller may change the result without affecting the next call.
    /// </summary>
    public class CAMTestData
    {

        /// <summary>
        /// Builds a holder from eight sections. The order of the Add calls is the order kept in
        /// HolderSections, so moving a call changes which section follows which. The section
        /// lengths add up to 60+16+10+12+105+10+20+13 = 246.
        /// </summary>
        public static Holder GetHolderData()
        {
            Holder _data = new Holder();
            // UpperDiameter and StepID are never set here, so every section keeps them at 0.
            _data.Offset = 0;
            // The first section is the only one with a corner radius, 1.
            _data.HolderSections.Add(new HolderSection {
                LowerDiameter=30,Length=60,TaperAngle=0,CornerRadius=1
            });
            _data.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 80, Length = 16, TaperAngle = 0, CornerRadius = 0
            });
            _data.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 85, Length = 10, TaperAngle = 0, CornerRadius = 0
            });
            _data.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 100, Length = 12, TaperAngle = 0, CornerRadius = 0
            });
            // This is the only tapered section: TaperAngle -8.2 over length 105, starting from
            // lower diameter 70. All other sections use TaperAngle 0.
            _data.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 70, Length = 105, TaperAngle = -8.2, CornerRadius = 0
            });
            _data.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 40, Length = 10, TaperAngle = 0, CornerRadius = 0
            });
            _data.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 16, Length = 20, TaperAngle = 0, CornerRadius = 0
            });
            _data.HolderSections.Add(new HolderSection
            {
                LowerDiameter = 22, Length = 13, TaperAngle = 0, CornerRadius = 0
            });
            return _data;
        }
        //平底刀
        public static Tool GetMillToolData()
        {
            // Flat end mill: FluteLength 50 lies within Length 70, leaving 20 beyond the flutes.
            // LowerRadius 1 sits on Diameter 12.
            Tool _data = new Tool();
            _data.ToolName = "D12";
            _data.Diameter = 12;
            _data.LowerRadius = 1;
            _data.TaperAngle = 0;
            _data.TipAngle = 0;
            _data.Length =70;
            _data.FluteLength = 50;
            _data.Flutes = 4;
            // All samples share ToolNumber 1, AdjustRegister 1 and CutcomRegister 1. They also
            // share one shank: diameter 20, length 60, taper length 20, with DefineShank true.
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        //倒角刀
        public static Tool GetChamferMillData()
        {
            // ChamferLength 10 and TaperAngle 50 shape this tool. TipAngle is left at the Tool
            // default here, whereas the flat mill sets it to 0.
            Tool _data = new Tool();
            _data.ToolName = "Ch12";
            _data.Diameter = 35;
            _data.LowerRadius = 5;
            _data.ChamferLength = 10;
            _data.TaperAngle = 50;
            _data.Length = 80;
            _data.FluteLength = 55;
            _data.Flutes = 3;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        //球头刀
        public static Tool GetBallMillData()
        {
            // Only Diameter 10 and TaperAngle 5 describe the cutting end. LowerRadius keeps the
            // Tool default.
            Tool _data = new Tool();
            _data.ToolName = "Ba12";
            _data.Diameter = 10;
            _data.TaperAngle = 5;
            _data.Length = 80;
            _data.FluteLength = 55;
            _data.Flutes = 3;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        //整体球形刀
        public static Tool GetSphericalMillData()
        {
            Tool _data = new Tool();
            _data.ToolName = "Sp12";
            // NeckDiameter 13 is narrower than Diameter 22, and FluteLength 20 covers most of
            // Length 24.
            _data.Diameter = 22;
            _data.NeckDiameter = 13;
            _data.Length = 24;
            _data.FluteLength = 20;
            _data.Flutes = 3;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        //T型铣刀
        public static Tool GetTcutterData()
        {
            // NeckDiameter 10 is under Diameter 25, with equal LowerRadius and UpRadius of 1.
            Tool _data = new Tool();
            _data.ToolName = "T12";
            _data.Diameter = 25;
            _data.NeckDiameter = 10;
            _data.LowerRadius = 1;
            _data.UpRadius = 1;
            _data.Length = 28;
            _data.FluteLength = 14;
            _data.Flutes = 4;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        public static Tool GetBarrelData()
        {
            Tool _data = new Tool();
            _data.ToolName = "B12";
            _data.Diameter = 30;
            _data.NeckDiameter = 10;
            // BarrelRadius 40 with Ycenter 13; the barrel radius is larger than half the diameter,
            // 15.
            _data.BarrelRadius = 40;
            _data.Ycenter = 13;
            _data.LowerRadius = 2;
            _data.UpRadius = 2;
            _data.Length = 42;
            _data.FluteLength = 27;
            _data.Flutes = 3;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        public static Tool GetThreadMillData()
        {
            Tool _data = new Tool();
            _data.ToolName = "T12";
            _data.Diameter = 15;
            _data.NeckDiameter = 12;
            _data.Length = 55;
            _data.FluteLength = 14;
            _data.Flutes = 3;
            _data.Pitch= 7;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        //麻花钻
        public static Tool GetStdDrillData()
        {
            Tool _data = new Tool();
            _data.ToolName = "Std12";
            _data.Diameter = 10;
            _data.PointAngle = 120;
            _data.PointLength = 3;
            _data.CornerRadius = 2;
            _data.Length = 85;
            _data.FluteLength = 40;
            _data.Flutes = 4;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        public static Tool GetCenterdrillData()
        {
            Tool _data = new Tool();
            _data.ToolName = "Cd12";
            _data.Diameter = 8;
            _data.PointAngle = 60;
            _data.BellAngle = 0;
            _data.BellDiameter = 0;
            // TipDiameter, InsertAngle and PointLength depend on each other; see the next note
            // before changing one of them.
            _data.TipDiameter = 3.15;
            _data.TipLength = 4;
            _data.InsertAngle = 118;
            // 0.946 equals (3.15 / 2) / tan(118° / 2), that is 1.575 / 1.664. Changing TipDiameter
            // or InsertAngle without recomputing PointLength breaks that agreement.
            _data.PointLength = 0.946;
            _data.Length = 50;
            _data.Flutes = 2;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        public static Tool GetCounterSinkData()
        {
            Tool _data = new Tool();
            _data.ToolName = "CS12";
            _data.Diameter = 18;
            _data.InsertAngle = 85;
            _data.TipDiameter = 2;
            _data.Length = 64;
            _data.Flutes = 3;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        public static Tool GetSpotDrillData()
        { 
            Tool _data = new Tool();
            _data.ToolName = "B12";
            _data.Diameter = 15;
            _data.PointAngle = 118;
            _data.PointLength = 4;
            _data.Length = 100;
            _data.Flutes = 2;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        public static Tool GetBoreData()
        {
            Tool _data = new Tool();
            _data.ToolName = "B12";
            // Diameter 70 sits above NeckDiameter 40. Flutes and FluteLength are not set, so they
            // keep the Tool defaults.
            _data.Diameter = 70;
            _data.NeckDiameter = 40;
            _data.CornerRadius = 5;
            _data.Length = 120;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        public static Tool GetReamerData()
        { 
            Tool _data = new Tool();
            _data.ToolName = "Re12";
            _data.Diameter = 10;
            _data.NeckDiameter = 8;
            _data.TipLength = 1;
            _data.TaperAngle= 4;
            // TaperAngle 4 applies over TaperDiameterDistance 3.
            _data.TaperDiameterDistance = 3;
            _data.Length = 100;
            _data.FluteLength = 30;
            _data.Flutes = 2;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        public static Tool GetStepDrillData()
        {
            Tool _data = new Tool();
            _data.ToolName = "SD12";
            // This sample sets only TipDiameter 8 and TipLength 35. Diameter and Length keep the
            // Tool defaults.
            _data.TipDiameter = 8;
            _data.TipLength = 35;
            _data.PointAngle = 115;
            _data.PointLength = 3;
            _data.CornerRadius = 5; 
            _data.FluteLength = 25;
            _data.Flutes = 2;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        public static Tool GetCoreDrill()
        {
            Tool _data = new Tool();
            _data.ToolName = "CD12";
            _data.Diameter = 20;
            _data.CornerRadius = 5;
            _data.PointAngle = 80;
            _data.PointLength = 5; 
            _data.Length = 90;
            _data.FluteLength = 70;
            _data.Flutes = 4;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        public static Tool GetCounterBoreData()
        {
            Tool _data = new Tool();
            _data.ToolName = "CB12";
            _data.Diameter = 20;
            _data.CornerRadius = 5;
            // PilotDiameter 10 is half of Diameter 20.
            _data.PilotDiameter = 10;
            _data.CornerRadius = 5; 
            _data.Length = 80;
            _data.FluteLength = 18;
            _data.Flutes = 4;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
        public static Tool GetTapData()
        {
            Tool _data = new Tool();
            _data.ToolName = "Tap12";
            _data.Diameter = 12;
            _data.NeckDiameter = 8;
            _data.InsertAngle = 70;
            _data.TipDiameter = 6.3284;
            _data.TipLength = 4;
            // A 2° taper over TaperDiameterDistance 5, used together with Pitch 5.
            _data.TaperAngle = 2;
            _data.TaperDiameterDistance = 5;
            _data.Length = 90;
            _data.FluteLength = 25;
            _data.Flutes = 3;
            _data.Pitch = 5;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }

        public static Tool GetSpotFacingData()
        {
            Tool _data = new Tool();
            _data.ToolName = "SF12";
            // Only Diameter, CornerRadius, Length and Flutes describe this tool; FluteLength keeps
            // the Tool default.
            _data.Diameter = 25;
            _data.CornerRadius = 5;
            _data.Length = 60; 
            _data.Flutes = 3;
            _data.ToolNumber = 1;
            _data.AdjustRegister = 1;
            _data.CutcomRegister = 1;
            _data.ShankDiameter = 20;
            _data.ShankLength = 60;
            _data.ShankTaperLength = 20;
            _data.DefineShank = true;
            return _data;
        }
    }
}
