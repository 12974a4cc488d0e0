using System;
using System.IO;
using DormeTia;
using NXOpen;
using ValvaNia.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// PropertyTool keeps the add-in's data in the user attributes of the host's objects: each
    /// public property of a record becomes one attribute named after it, and is read back from
    /// there (through the host's stand-in, which stores attributes per object).
    /// </summary>
    public class ValvaNiaUtilsTests
    {
        public enum Finish { Rough, Fine }

        public class Record
        {
            public int Count { get; set; }
            public string Name { get; set; }
            public double Gap { get; set; }
            public bool Done { get; set; }
            public Finish Stage { get; set; }
        }

        private static Part NewPart()
        {
            return Session.GetSession().Parts.NewDisplay(Path.Combine(Path.GetTempPath(), "valva_utils_" + Guid.NewGuid().ToString("N") + ".prt"));
        }

        [Fact]
        public void PropertyTool_WritesARecordToAPartsAttributesAndReadsItBack()
        {
            Part part = NewPart();
            Record record = new Record { Count = 3, Name = "E1-01", Gap = 0.15, Done = true, Stage = Finish.Fine };

            PropertyTool.SetProperty(record, part);

            // One typed attribute per property, named after it; the enum is kept as its name.
            Assert.Equal(3, part.GetIntegerUserAttribute("Count", 0));
            Assert.Equal("E1-01", part.GetStringUserAttribute("Name", 0));
            Assert.Equal(0.15, part.GetRealUserAttribute("Gap", 0));
            Assert.True(part.GetBooleanUserAttribute("Done", 0));
            Assert.Equal("Fine", part.GetStringUserAttribute("Stage", 0));
            Assert.Equal("E1-01", PropertyTool.GetAttribute(part.Tag, "Name"));

            Record back = PropertyTool.GetProperty<Record>(part);
            Assert.Equal(3, back.Count);
            Assert.Equal("E1-01", back.Name);
            Assert.Equal(0.15, back.Gap);
            Assert.True(back.Done);
            Assert.Equal(Finish.Fine, back.Stage);

            // An object without the attributes gives a record of defaults.
            Record none = PropertyTool.GetProperty<Record>(NewPart());
            Assert.Null(none.Name);
            Assert.Equal(0, none.Count);
        }

        [Fact]
        public void PropertyTool_QuickLayoutOfAnElectrodeIsWrittenAndRecognisedAgain()
        {
            Part part = NewPart();
            ElectrodeAttribute electrode = new ElectrodeAttribute
            {
                Specs = "40*20*30",
                Material_Spec = "45*25*50",
                Rough_Count = 1,
                Rough_Materials = "Cu",
                Semi_Finish_Count = 2,
                Semi_Finish_Materials = "Cu",
                Fine_Count = 1,
                Fine_Materials = "Gr",
                Fine_Gap = 0.05
            };

            PropertyTool.SetProperty(electrode, part);

            // The quick layout joins the distinct materials of the stages in use.
            Assert.Equal("Cu\\Gr", part.GetStringUserAttribute("ELE_MATERIAL", 0));

            ElectrodeAttribute read = new ElectrodeAttribute();
            Assert.True(PropertyTool.GetEleOtherToAnew(part.Tag, read));
            Assert.Equal("40*20*30", read.Specs);
            Assert.Equal("45*25*50", read.Material_Spec);
            Assert.Equal(2, read.Semi_Finish_Count);
            Assert.Equal(0.05, read.Fine_Gap, 3);

            // An object that carries none of the layouts is no electrode.
            Assert.False(PropertyTool.GetEleOtherToAnew(NewPart().Tag, new ElectrodeAttribute()));
        }

        [Fact]
        public void CalcTools_AWcsDirectionIsTurnedBackToAbsoluteByTheWorkPartsWcs()
        {
            Part part = NewPart();
            // The WCS turned half a turn about X: its Z axis is absolute -Z.
            part.WCS.SetOriginAndMatrix(new Point3d(0, 0, 0), new Matrix3x3 { Xx = 1, Yy = -1, Zz = -1 });

            Assert.Equal(new double[] { 0, 0, -1 }, CalcTools.WcsDirToAbsDir(new double[] { 0, 0, 1 }));
        }
    }
}
