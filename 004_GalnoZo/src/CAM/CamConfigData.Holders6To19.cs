/*
 * Supplies fixed shape tables for fourteen holders: each static InitHolderN method builds a new
 * list of HolderSection rows, one row per step, with StepID counting up from 1 in the order the
 * rows are added. The methods read no input and share no state, so they can be called in any order
 * and any number of times. Every call allocates new rows, so a caller that edits a returned row
 * changes only its own copy. In every row, UpperDiameter agrees to within a few thousandths with
 * LowerDiameter + 2 × Length × tan(TaperAngle), with the angle read as degrees, and rows with
 * TaperAngle 0 keep one diameter. Many methods repeat the same rows value for value, so changing a
 * shared shape means editing each method that holds it.
 */
using System.Collections.Generic;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        /// <summary>
        /// Returns ten rows named "BT40-50-L70". Laid end to end, their Lengths total 198
        /// (70+8+8+6+11+60+5+20+5+5). Steps 1, 3 and 5 have CornerRadius 1 and all the others have
        /// 0. Each row holds its own two diameters and nothing here links one row to the next, so
        /// neighbouring rows can jump: step 2 ends at 61.203 and step 3 starts at 63, then step 4
        /// drops to 53.
        /// </summary>
        public static List<HolderSection> InitHolder6()
        {
            // Rows are added in StepID order, so the row at list index i has StepID i+1. Inserting
            // a row in the middle means renumbering every later StepID by hand, because nothing
            // here derives StepID from position.
            List<HolderSection> sections = new List<HolderSection>();
            // A straight 50-wide cylinder: TaperAngle 0 means LowerDiameter and UpperDiameter must
            // stay equal.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-50-L70",
                    StepID = 1,
                    LowerDiameter = 50.0,
                    Length = 70.0,
                    UpperDiameter = 50.0,
                    TaperAngle = 0.0,
                    CornerRadius = 1.0
                }
            );
            // A widening taper, worked through: tan(35°) ≈ 0.7002, and 50 + 2 × 8 × 0.7002 ≈
            // 61.203, the UpperDiameter stored here. Nothing in this class recalculates
            // UpperDiameter. If LowerDiameter, Length or TaperAngle is changed, UpperDiameter has
            // to be recomputed the same way by hand, or the row stops agreeing with its own angle.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-50-L70",
                    StepID = 2,
                    LowerDiameter = 50.0,
                    Length = 8.0,
                    UpperDiameter = 61.203,
                    TaperAngle = 35.0,
                    CornerRadius = 0.0
                }
            );
            // Steps 3 to 5 form a 63, 53, 63 band of plain cylinders. The rounded corners,
            // CornerRadius 1, sit only on the 63-wide rows.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-50-L70",
                    StepID = 3,
                    LowerDiameter = 63.0,
                    Length = 8.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 1.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-50-L70",
                    StepID = 4,
                    LowerDiameter = 53.0,
                    Length = 6.0,
                    UpperDiameter = 53.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-50-L70",
                    StepID = 5,
                    LowerDiameter = 63.0,
                    Length = 11.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 1.0
                }
            );
            // A negative TaperAngle narrows the row: tan(10.8°) ≈ 0.1908, and 45 − 2 × 60 × 0.1908
            // ≈ 22.109. This row and the four after it appear with the same values in InitHolder8,
            // InitHolder9 and InitHolder16 to InitHolder19, and as steps 8 to 12 of InitHolder7.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-50-L70",
                    StepID = 6,
                    LowerDiameter = 45.0,
                    Length = 60.0,
                    UpperDiameter = 22.109,
                    TaperAngle = -10.8,
                    CornerRadius = 0.0
                }
            );
            // Starts at 22, about 0.109 below the 22.109 the narrowing row ends at, so the two
            // rows meet only approximately.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-50-L70",
                    StepID = 7,
                    LowerDiameter = 22.0,
                    Length = 5.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Steps 8 and 9 are both 10 wide with no taper, so together they span 25 of length as
            // two separate StepIDs. Merging them would leave nine rows and renumber the last step
            // from 10 to 9.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-50-L70",
                    StepID = 8,
                    LowerDiameter = 10.0,
                    Length = 20.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-50-L70",
                    StepID = 9,
                    LowerDiameter = 10.0,
                    Length = 5.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Last row of this holder: a 15-wide, 5-long cylinder with StepID 10, equal to the
            // list's Count.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-50-L70",
                    StepID = 10,
                    LowerDiameter = 15.0,
                    Length = 5.0,
                    UpperDiameter = 15.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // The list is returned without sorting or checks, so order and values are exactly as
            // added above.
            return sections;
        }

        /// <summary>
        /// Returns twelve rows named "BT40-L10", the longest list in this class. Only step 1 has
        /// CornerRadius 1, and only steps 1 and 8 are tapered. Lengths total 182
        /// (10+15+5+30+5+12+10+60+5+20+5+5). Steps 2 to 7 are plain cylinders that move between 73,
        /// 63 and 80, giving a stepped outline built only from zero-taper rows.
        /// </summary>
        public static List<HolderSection> InitHolder7()
        {
            // As in every method here, the list index of each row is its StepID minus 1.
            List<HolderSection> sections = new List<HolderSection>();
            // tan(26.6°) ≈ 0.5008, so 63 + 2 × 10 × 0.5008 ≈ 73.015. The next row starts at 73.0,
            // 0.015 below this upper value.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L10",
                    StepID = 1,
                    LowerDiameter = 63.0,
                    Length = 10.0,
                    UpperDiameter = 73.015,
                    TaperAngle = 26.6,
                    CornerRadius = 1.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L10",
                    StepID = 2,
                    LowerDiameter = 73.0,
                    Length = 15.0,
                    UpperDiameter = 73.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L10",
                    StepID = 3,
                    LowerDiameter = 63.0,
                    Length = 5.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // The longest plain row of this holder, 30 long and 73 wide, placed between two 5-long
            // 63-wide rows.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L10",
                    StepID = 4,
                    LowerDiameter = 73.0,
                    Length = 30.0,
                    UpperDiameter = 73.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L10",
                    StepID = 5,
                    LowerDiameter = 63.0,
                    Length = 5.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // At 80 wide, this 12-long cylinder is the widest row of this holder.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L10",
                    StepID = 6,
                    LowerDiameter = 80.0,
                    Length = 12.0,
                    UpperDiameter = 80.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L10",
                    StepID = 7,
                    LowerDiameter = 63.0,
                    Length = 10.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Same −10.8° narrowing row as InitHolder6 step 6, but here it is StepID 8 because two
            // more rows come before it. A given shape can therefore carry different StepIDs in
            // different holders, and rows cannot be matched across holders by StepID alone.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L10",
                    StepID = 8,
                    LowerDiameter = 45.0,
                    Length = 60.0,
                    UpperDiameter = 22.109,
                    TaperAngle = -10.8,
                    CornerRadius = 0.0
                }
            );
            // From this row to the end, the values match the last four rows of InitHolder6,
            // shifted by two StepIDs.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L10",
                    StepID = 9,
                    LowerDiameter = 22.0,
                    Length = 5.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L10",
                    StepID = 10,
                    LowerDiameter = 10.0,
                    Length = 20.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L10",
                    StepID = 11,
                    LowerDiameter = 10.0,
                    Length = 5.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Final row, StepID 12, a 15-wide, 5-long cylinder.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L10",
                    StepID = 12,
                    LowerDiameter = 15.0,
                    Length = 5.0,
                    UpperDiameter = 15.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Returns the twelve-row list; index 11 holds StepID 12.
            return sections;
        }

        /// <summary>
        /// Returns ten rows named "BT40-L90-SDC". Both of the first two rows are tapered. Steps 3
        /// to 10 repeat InitHolder6 value for value, except that step 3 is 64 wide here instead of
        /// 63. Lengths total 206 (80+6+8+6+11+60+5+20+5+5). CornerRadius 1 appears on steps 1, 3
        /// and 5, as in InitHolder6.
        /// </summary>
        public static List<HolderSection> InitHolder8()
        {
            List<HolderSection> sections = new List<HolderSection>();
            // A shallow widening taper: tan(3.219°) ≈ 0.05624, and 23 + 2 × 80 × 0.05624 ≈ 32.0.
            // This upper diameter equals the next row's lower diameter of 32, so these two rows
            // meet without a step.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L90-SDC",
                    StepID = 1,
                    LowerDiameter = 23.0,
                    Length = 80.0,
                    UpperDiameter = 32.0,
                    TaperAngle = 3.219,
                    CornerRadius = 1.0
                }
            );
            // tan(39.806°) ≈ 0.8333, so 32 + 2 × 6 × 0.8333 = 42. The following row starts at 64,
            // a jump of 22 that is expressed only by the separate rows.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L90-SDC",
                    StepID = 2,
                    LowerDiameter = 32.0,
                    Length = 6.0,
                    UpperDiameter = 42.0,
                    TaperAngle = 39.806,
                    CornerRadius = 0.0
                }
            );
            // 64 wide where InitHolder6 uses 63 for this step. This is the only difference from
            // InitHolder6 among steps 3 to 10.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L90-SDC",
                    StepID = 3,
                    LowerDiameter = 64.0,
                    Length = 8.0,
                    UpperDiameter = 64.0,
                    TaperAngle = 0.0,
                    CornerRadius = 1.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L90-SDC",
                    StepID = 4,
                    LowerDiameter = 53.0,
                    Length = 6.0,
                    UpperDiameter = 53.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L90-SDC",
                    StepID = 5,
                    LowerDiameter = 63.0,
                    Length = 11.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 1.0
                }
            );
            // The same −10.8° narrowing row used across the BT40 and D4 holders: 45 down to 22.109
            // over 60.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L90-SDC",
                    StepID = 6,
                    LowerDiameter = 45.0,
                    Length = 60.0,
                    UpperDiameter = 22.109,
                    TaperAngle = -10.8,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L90-SDC",
                    StepID = 7,
                    LowerDiameter = 22.0,
                    Length = 5.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L90-SDC",
                    StepID = 8,
                    LowerDiameter = 10.0,
                    Length = 20.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L90-SDC",
                    StepID = 9,
                    LowerDiameter = 10.0,
                    Length = 5.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Last of ten rows, the same 15-wide, 5-long ending as InitHolder6.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L90-SDC",
                    StepID = 10,
                    LowerDiameter = 15.0,
                    Length = 5.0,
                    UpperDiameter = 15.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Returns the ten-row list.
            return sections;
        }

        /// <summary>
        /// Returns ten rows named "BT40-L200-SDC". The layout is the same as InitHolder8, with only
        /// the first two rows changed: step 1 is twice as long (160 against 80) and ends at 40
        /// instead of 32, and step 2 grows from 40 to 42. Lengths total 286
        /// (160+6+8+6+11+60+5+20+5+5).
        /// </summary>
        public static List<HolderSection> InitHolder9()
        {
            List<HolderSection> sections = new List<HolderSection>();
            // tan(3.041°) ≈ 0.05313, and 23 + 2 × 160 × 0.05313 ≈ 40.0. Step 2 picks this up as
            // its lower diameter, so the two rows join cleanly.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L200-SDC",
                    StepID = 1,
                    LowerDiameter = 23.0,
                    Length = 160.0,
                    UpperDiameter = 40.0,
                    TaperAngle = 3.041,
                    CornerRadius = 1.0
                }
            );
            // tan(9.462°) ≈ 0.1667, so 40 + 2 × 6 × 0.1667 ≈ 42. InitHolder8's step 2 covers the
            // same 6 of length but grows by 10, which is why it needs 39.806°.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L200-SDC",
                    StepID = 2,
                    LowerDiameter = 40.0,
                    Length = 6.0,
                    UpperDiameter = 42.0,
                    TaperAngle = 9.462,
                    CornerRadius = 0.0
                }
            );
            // From here to the end, every value matches InitHolder8 steps 3 to 10, including the
            // 64 width of this step. An edit to that shared shape has to be made in both methods.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L200-SDC",
                    StepID = 3,
                    LowerDiameter = 64.0,
                    Length = 8.0,
                    UpperDiameter = 64.0,
                    TaperAngle = 0.0,
                    CornerRadius = 1.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L200-SDC",
                    StepID = 4,
                    LowerDiameter = 53.0,
                    Length = 6.0,
                    UpperDiameter = 53.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L200-SDC",
                    StepID = 5,
                    LowerDiameter = 63.0,
                    Length = 11.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 1.0
                }
            );
            // Narrowing row: 45 − 2 × 60 × tan(10.8°) ≈ 22.109.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L200-SDC",
                    StepID = 6,
                    LowerDiameter = 45.0,
                    Length = 60.0,
                    UpperDiameter = 22.109,
                    TaperAngle = -10.8,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L200-SDC",
                    StepID = 7,
                    LowerDiameter = 22.0,
                    Length = 5.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L200-SDC",
                    StepID = 8,
                    LowerDiameter = 10.0,
                    Length = 20.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L200-SDC",
                    StepID = 9,
                    LowerDiameter = 10.0,
                    Length = 5.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT40-L200-SDC",
                    StepID = 10,
                    LowerDiameter = 15.0,
                    Length = 5.0,
                    UpperDiameter = 15.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Returns the ten-row list.
            return sections;
        }

        /// <summary>
        /// Returns eight rows named "BT50-30-L60". Steps 2 to 4 (100, 85, 100) and steps 5 to 8
        /// appear again in InitHolder11 to InitHolder13. Steps 5 to 8 also appear in InitHolder15.
        /// Lengths total 246 (60+16+10+12+105+10+20+13). Only step 1 has CornerRadius 1 and only
        /// step 5 is tapered.
        /// </summary>
        public static List<HolderSection> InitHolder10()
        {
            // Eight rows, so StepIDs run from 1 to 8.
            List<HolderSection> sections = new List<HolderSection>();
            // A plain 30-wide, 60-long cylinder. This is the only row that differs from
            // InitHolder11 and InitHolder12, whose first rows are 150 long and 42 or 46 wide.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-30-L60",
                    StepID = 1,
                    LowerDiameter = 30.0,
                    Length = 60.0,
                    UpperDiameter = 30.0,
                    TaperAngle = 0.0,
                    CornerRadius = 1.0
                }
            );
            // Steps 2 to 4 run 100, 85, 100, an 85-wide band between two 100-wide rows. None of
            // them has a rounded corner.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-30-L60",
                    StepID = 2,
                    LowerDiameter = 100.0,
                    Length = 16.0,
                    UpperDiameter = 100.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-30-L60",
                    StepID = 3,
                    LowerDiameter = 85.0,
                    Length = 10.0,
                    UpperDiameter = 85.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-30-L60",
                    StepID = 4,
                    LowerDiameter = 100.0,
                    Length = 12.0,
                    UpperDiameter = 100.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Narrowing taper: tan(8.2°) ≈ 0.1441, and 70 − 2 × 105 × 0.1441 ≈ 39.739. The next
            // row is listed at 40, so the two meet to within about 0.26 rather than exactly.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-30-L60",
                    StepID = 5,
                    LowerDiameter = 70.0,
                    Length = 105.0,
                    UpperDiameter = 39.739,
                    TaperAngle = -8.2,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-30-L60",
                    StepID = 6,
                    LowerDiameter = 40.0,
                    Length = 10.0,
                    UpperDiameter = 40.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Step 7 at 16 wide is narrower than both its neighbours (40 before, 22 after).
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-30-L60",
                    StepID = 7,
                    LowerDiameter = 16.0,
                    Length = 20.0,
                    UpperDiameter = 16.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Last row; StepID 8 equals the list's Count.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-30-L60",
                    StepID = 8,
                    LowerDiameter = 22.0,
                    Length = 13.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Returns the eight-row list.
            return sections;
        }

        /// <summary>
        /// Returns eight rows named "BT50-42-L150". They are identical to InitHolder10 except step
        /// 1, which is 42 wide and 150 long instead of 30 and 60. That raises the length total by
        /// 90, from 246 to 336.
        /// </summary>
        public static List<HolderSection> InitHolder11()
        {
            List<HolderSection> sections = new List<HolderSection>();
            // Zero taper, so both diameters are 42 and the row is a straight cylinder. It keeps
            // CornerRadius 1.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-42-L150",
                    StepID = 1,
                    LowerDiameter = 42.0,
                    Length = 150.0,
                    UpperDiameter = 42.0,
                    TaperAngle = 0.0,
                    CornerRadius = 1.0
                }
            );
            // From here on, each row repeats InitHolder10 step for step with the same StepIDs.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-42-L150",
                    StepID = 2,
                    LowerDiameter = 100.0,
                    Length = 16.0,
                    UpperDiameter = 100.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-42-L150",
                    StepID = 3,
                    LowerDiameter = 85.0,
                    Length = 10.0,
                    UpperDiameter = 85.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-42-L150",
                    StepID = 4,
                    LowerDiameter = 100.0,
                    Length = 12.0,
                    UpperDiameter = 100.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // The same 70-to-39.739 narrowing row as InitHolder10 step 5. In InitHolder10 to
            // InitHolder13 and InitHolder15, this row is always StepID 5.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-42-L150",
                    StepID = 5,
                    LowerDiameter = 70.0,
                    Length = 105.0,
                    UpperDiameter = 39.739,
                    TaperAngle = -8.2,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-42-L150",
                    StepID = 6,
                    LowerDiameter = 40.0,
                    Length = 10.0,
                    UpperDiameter = 40.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-42-L150",
                    StepID = 7,
                    LowerDiameter = 16.0,
                    Length = 20.0,
                    UpperDiameter = 16.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-42-L150",
                    StepID = 8,
                    LowerDiameter = 22.0,
                    Length = 13.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Returns the eight-row list.
            return sections;
        }

        /// <summary>
        /// Returns eight rows named "BT50-46-L150". They differ from InitHolder11 only in step 1's
        /// diameter, 46 rather than 42. Lengths total 336, the same as InitHolder11 and
        /// InitHolder13.
        /// </summary>
        public static List<HolderSection> InitHolder12()
        {
            List<HolderSection> sections = new List<HolderSection>();
            // This 46-wide first row has CornerRadius 1. InitHolder13 repeats it with 0, and that
            // is the only numeric value separating the two holders.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150",
                    StepID = 1,
                    LowerDiameter = 46.0,
                    Length = 150.0,
                    UpperDiameter = 46.0,
                    TaperAngle = 0.0,
                    CornerRadius = 1.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150",
                    StepID = 2,
                    LowerDiameter = 100.0,
                    Length = 16.0,
                    UpperDiameter = 100.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150",
                    StepID = 3,
                    LowerDiameter = 85.0,
                    Length = 10.0,
                    UpperDiameter = 85.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150",
                    StepID = 4,
                    LowerDiameter = 100.0,
                    Length = 12.0,
                    UpperDiameter = 100.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Narrowing row: 70 − 2 × 105 × tan(8.2°) ≈ 39.739.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150",
                    StepID = 5,
                    LowerDiameter = 70.0,
                    Length = 105.0,
                    UpperDiameter = 39.739,
                    TaperAngle = -8.2,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150",
                    StepID = 6,
                    LowerDiameter = 40.0,
                    Length = 10.0,
                    UpperDiameter = 40.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150",
                    StepID = 7,
                    LowerDiameter = 16.0,
                    Length = 20.0,
                    UpperDiameter = 16.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150",
                    StepID = 8,
                    LowerDiameter = 22.0,
                    Length = 13.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Returns the eight-row list.
            return sections;
        }

        /// <summary>
        /// Returns eight rows named "BT50-46-L150-8". Every numeric value equals InitHolder12's
        /// except step 1's CornerRadius, which is 0 here against 1 there, so no row in this list
        /// has a rounded corner. Lengths total 336.
        /// </summary>
        public static List<HolderSection> InitHolder13()
        {
            List<HolderSection> sections = new List<HolderSection>();
            // CornerRadius 0.0 is the single numeric difference from InitHolder12. Comparing the
            // two holders by geometry alone depends on this field.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150-8",
                    StepID = 1,
                    LowerDiameter = 46.0,
                    Length = 150.0,
                    UpperDiameter = 46.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150-8",
                    StepID = 2,
                    LowerDiameter = 100.0,
                    Length = 16.0,
                    UpperDiameter = 100.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150-8",
                    StepID = 3,
                    LowerDiameter = 85.0,
                    Length = 10.0,
                    UpperDiameter = 85.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150-8",
                    StepID = 4,
                    LowerDiameter = 100.0,
                    Length = 12.0,
                    UpperDiameter = 100.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // The shared BT50 narrowing row, 70 down to 39.739 over 105 at −8.2°.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150-8",
                    StepID = 5,
                    LowerDiameter = 70.0,
                    Length = 105.0,
                    UpperDiameter = 39.739,
                    TaperAngle = -8.2,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150-8",
                    StepID = 6,
                    LowerDiameter = 40.0,
                    Length = 10.0,
                    UpperDiameter = 40.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150-8",
                    StepID = 7,
                    LowerDiameter = 16.0,
                    Length = 20.0,
                    UpperDiameter = 16.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-46-L150-8",
                    StepID = 8,
                    LowerDiameter = 22.0,
                    Length = 13.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Returns the eight-row list.
            return sections;
        }

        /// <summary>
        /// Returns eleven rows named "BT50-L10". Three rows are tapered (31°, −8.1° and 2.2°), and
        /// every CornerRadius is 0. The narrowing row uses −8.1° over 105, while InitHolder10 to
        /// InitHolder13 and InitHolder15 use −8.2°, so it shares no rows with them. Lengths total
        /// 227 (10+15+8+12+22+10+8+105+12+12+13).
        /// </summary>
        public static List<HolderSection> InitHolder14()
        {
            List<HolderSection> sections = new List<HolderSection>();
            // tan(31°) ≈ 0.6009, so 73 + 2 × 10 × 0.6009 ≈ 85.017. Step 2 carries on at 85.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L10",
                    StepID = 1,
                    LowerDiameter = 73.0,
                    Length = 10.0,
                    UpperDiameter = 85.017,
                    TaperAngle = 31.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L10",
                    StepID = 2,
                    LowerDiameter = 85.0,
                    Length = 15.0,
                    UpperDiameter = 85.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Steps 3 to 5 run 88, 85, 88 before the 100-wide step 6. Each is a zero-taper row
            // with its own Length.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L10",
                    StepID = 3,
                    LowerDiameter = 88.0,
                    Length = 8.0,
                    UpperDiameter = 88.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L10",
                    StepID = 4,
                    LowerDiameter = 85.0,
                    Length = 12.0,
                    UpperDiameter = 85.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L10",
                    StepID = 5,
                    LowerDiameter = 88.0,
                    Length = 22.0,
                    UpperDiameter = 88.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // At 100 wide and 10 long, this is the widest row of this holder.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L10",
                    StepID = 6,
                    LowerDiameter = 100.0,
                    Length = 10.0,
                    UpperDiameter = 100.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L10",
                    StepID = 7,
                    LowerDiameter = 85.0,
                    Length = 8.0,
                    UpperDiameter = 85.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // tan(8.1°) ≈ 0.1423, and 70 − 2 × 105 × 0.1423 ≈ 40.113. The −8.2° row of
            // InitHolder10 reaches 39.739 over the same length, so a 0.1° change in angle moves
            // the upper diameter by about 0.37.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L10",
                    StepID = 8,
                    LowerDiameter = 70.0,
                    Length = 105.0,
                    UpperDiameter = 40.113,
                    TaperAngle = -8.1,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L10",
                    StepID = 9,
                    LowerDiameter = 38.0,
                    Length = 12.0,
                    UpperDiameter = 38.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // A 17-wide row between the 38-wide step 9 and the 23-wide start of step 11.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L10",
                    StepID = 10,
                    LowerDiameter = 17.0,
                    Length = 12.0,
                    UpperDiameter = 17.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // The last row here is tapered, unlike the last row of every other list in this class.
            // tan(2.2°) ≈ 0.03842, and 23 + 2 × 13 × 0.03842 ≈ 23.999, just under 24.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L10",
                    StepID = 11,
                    LowerDiameter = 23.0,
                    Length = 13.0,
                    UpperDiameter = 23.999,
                    TaperAngle = 2.2,
                    CornerRadius = 0.0
                }
            );
            // Returns the eleven-row list.
            return sections;
        }

        /// <summary>
        /// Returns eight rows named "BT50-L90-SDC". Steps 5 to 8 match InitHolder10 to
        /// InitHolder13. Steps 2 to 4 keep the 100, 85, 100 diameters but use Lengths 15, 8 and 15
        /// instead of 16, 10 and 12, and step 1 is a taper. Lengths total 286, the same as
        /// InitHolder9. Only step 1 has CornerRadius 1.
        /// </summary>
        public static List<HolderSection> InitHolder15()
        {
            List<HolderSection> sections = new List<HolderSection>();
            // tan(2.862°) ≈ 0.0500, so 23 + 2 × 100 × 0.05 ≈ 33. The next row jumps from there to
            // 100.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L90-SDC",
                    StepID = 1,
                    LowerDiameter = 23.0,
                    Length = 100.0,
                    UpperDiameter = 33.0,
                    TaperAngle = 2.862,
                    CornerRadius = 1.0
                }
            );
            // Same diameter as InitHolder10 step 2 but 15 long instead of 16. Because of that,
            // these rows cannot be copied from InitHolder10 unchanged.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L90-SDC",
                    StepID = 2,
                    LowerDiameter = 100.0,
                    Length = 15.0,
                    UpperDiameter = 100.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L90-SDC",
                    StepID = 3,
                    LowerDiameter = 85.0,
                    Length = 8.0,
                    UpperDiameter = 85.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L90-SDC",
                    StepID = 4,
                    LowerDiameter = 100.0,
                    Length = 15.0,
                    UpperDiameter = 100.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Narrowing row: 70 − 2 × 105 × tan(8.2°) ≈ 39.739.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L90-SDC",
                    StepID = 5,
                    LowerDiameter = 70.0,
                    Length = 105.0,
                    UpperDiameter = 39.739,
                    TaperAngle = -8.2,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L90-SDC",
                    StepID = 6,
                    LowerDiameter = 40.0,
                    Length = 10.0,
                    UpperDiameter = 40.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L90-SDC",
                    StepID = 7,
                    LowerDiameter = 16.0,
                    Length = 20.0,
                    UpperDiameter = 16.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "BT50-L90-SDC",
                    StepID = 8,
                    LowerDiameter = 22.0,
                    Length = 13.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Returns the eight-row list.
            return sections;
        }

        /// <summary>
        /// Returns ten rows named "D4-0.5-L73". InitHolder17, InitHolder18 and InitHolder19 build
        /// the same ten rows, differing only in HolderName, so a change to this shape has to be
        /// made in all four methods. Every CornerRadius is 0. Lengths total 201
        /// (73+8+8+6+11+60+5+20+5+5).
        /// </summary>
        public static List<HolderSection> InitHolder16()
        {
            List<HolderSection> sections = new List<HolderSection>();
            // A plain 35-wide, 73-long cylinder; no taper, so both diameters are 35.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-0.5-L73",
                    StepID = 1,
                    LowerDiameter = 35.0,
                    Length = 73.0,
                    UpperDiameter = 35.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // A 45° taper is the easiest to check: tan(45°) = 1, so 35 + 2 × 8 × 1 = 51 exactly.
            // The next row then starts at 63, a jump of 12.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-0.5-L73",
                    StepID = 2,
                    LowerDiameter = 35.0,
                    Length = 8.0,
                    UpperDiameter = 51.0,
                    TaperAngle = 45.0,
                    CornerRadius = 0.0
                }
            );
            // Steps 3 to 10 repeat InitHolder6 steps 3 to 10, except that CornerRadius is 0 on
            // steps 3 and 5 here, where InitHolder6 has 1.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-0.5-L73",
                    StepID = 3,
                    LowerDiameter = 63.0,
                    Length = 8.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-0.5-L73",
                    StepID = 4,
                    LowerDiameter = 53.0,
                    Length = 6.0,
                    UpperDiameter = 53.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-0.5-L73",
                    StepID = 5,
                    LowerDiameter = 63.0,
                    Length = 11.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Narrowing row: 45 − 2 × 60 × tan(10.8°) ≈ 22.109, the same as InitHolder6 step 6.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-0.5-L73",
                    StepID = 6,
                    LowerDiameter = 45.0,
                    Length = 60.0,
                    UpperDiameter = 22.109,
                    TaperAngle = -10.8,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-0.5-L73",
                    StepID = 7,
                    LowerDiameter = 22.0,
                    Length = 5.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-0.5-L73",
                    StepID = 8,
                    LowerDiameter = 10.0,
                    Length = 20.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-0.5-L73",
                    StepID = 9,
                    LowerDiameter = 10.0,
                    Length = 5.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-0.5-L73",
                    StepID = 10,
                    LowerDiameter = 15.0,
                    Length = 5.0,
                    UpperDiameter = 15.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Returns the ten-row list.
            return sections;
        }

        /// <summary>
        /// Returns the same ten rows as InitHolder16 under the name "D4-1.5-L73". Every row repeats
        /// HolderName, so renaming means editing all ten rows.
        /// </summary>
        public static List<HolderSection> InitHolder17()
        {
            List<HolderSection> sections = new List<HolderSection>();
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1.5-L73",
                    StepID = 1,
                    LowerDiameter = 35.0,
                    Length = 73.0,
                    UpperDiameter = 35.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Same 45° taper as InitHolder16 step 2: 35 + 2 × 8 × 1 = 51.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1.5-L73",
                    StepID = 2,
                    LowerDiameter = 35.0,
                    Length = 8.0,
                    UpperDiameter = 51.0,
                    TaperAngle = 45.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1.5-L73",
                    StepID = 3,
                    LowerDiameter = 63.0,
                    Length = 8.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1.5-L73",
                    StepID = 4,
                    LowerDiameter = 53.0,
                    Length = 6.0,
                    UpperDiameter = 53.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1.5-L73",
                    StepID = 5,
                    LowerDiameter = 63.0,
                    Length = 11.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Same −10.8° narrowing row, 45 down to 22.109 over 60.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1.5-L73",
                    StepID = 6,
                    LowerDiameter = 45.0,
                    Length = 60.0,
                    UpperDiameter = 22.109,
                    TaperAngle = -10.8,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1.5-L73",
                    StepID = 7,
                    LowerDiameter = 22.0,
                    Length = 5.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1.5-L73",
                    StepID = 8,
                    LowerDiameter = 10.0,
                    Length = 20.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1.5-L73",
                    StepID = 9,
                    LowerDiameter = 10.0,
                    Length = 5.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1.5-L73",
                    StepID = 10,
                    LowerDiameter = 15.0,
                    Length = 5.0,
                    UpperDiameter = 15.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Returns the ten-row list.
            return sections;
        }

        /// <summary>
        /// Returns the ten InitHolder16 rows under the name "D4-1-L73". Names do not follow method
        /// numbers in sorted order: InitHolder17 holds "D4-1.5-L73" and this method, numbered after
        /// it, holds "D4-1-L73".
        /// </summary>
        public static List<HolderSection> InitHolder18()
        {
            List<HolderSection> sections = new List<HolderSection>();
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1-L73",
                    StepID = 1,
                    LowerDiameter = 35.0,
                    Length = 73.0,
                    UpperDiameter = 35.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // 45° taper from 35 to 51 over 8.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1-L73",
                    StepID = 2,
                    LowerDiameter = 35.0,
                    Length = 8.0,
                    UpperDiameter = 51.0,
                    TaperAngle = 45.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1-L73",
                    StepID = 3,
                    LowerDiameter = 63.0,
                    Length = 8.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1-L73",
                    StepID = 4,
                    LowerDiameter = 53.0,
                    Length = 6.0,
                    UpperDiameter = 53.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1-L73",
                    StepID = 5,
                    LowerDiameter = 63.0,
                    Length = 11.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Narrowing row: 45 − 2 × 60 × tan(10.8°) ≈ 22.109.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1-L73",
                    StepID = 6,
                    LowerDiameter = 45.0,
                    Length = 60.0,
                    UpperDiameter = 22.109,
                    TaperAngle = -10.8,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1-L73",
                    StepID = 7,
                    LowerDiameter = 22.0,
                    Length = 5.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1-L73",
                    StepID = 8,
                    LowerDiameter = 10.0,
                    Length = 20.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1-L73",
                    StepID = 9,
                    LowerDiameter = 10.0,
                    Length = 5.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-1-L73",
                    StepID = 10,
                    LowerDiameter = 15.0,
                    Length = 5.0,
                    UpperDiameter = 15.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Returns the ten-row list.
            return sections;
        }

        /// <summary>
        /// Returns the ten InitHolder16 rows under the name "D4-2-L73". No method here calls
        /// another, so any one of the four identical D4 lists can be changed without touching the
        /// others.
        /// </summary>
        public static List<HolderSection> InitHolder19()
        {
            List<HolderSection> sections = new List<HolderSection>();
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-2-L73",
                    StepID = 1,
                    LowerDiameter = 35.0,
                    Length = 73.0,
                    UpperDiameter = 35.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // 45° taper, 35 + 2 × 8 × tan(45°) = 51.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-2-L73",
                    StepID = 2,
                    LowerDiameter = 35.0,
                    Length = 8.0,
                    UpperDiameter = 51.0,
                    TaperAngle = 45.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-2-L73",
                    StepID = 3,
                    LowerDiameter = 63.0,
                    Length = 8.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-2-L73",
                    StepID = 4,
                    LowerDiameter = 53.0,
                    Length = 6.0,
                    UpperDiameter = 53.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-2-L73",
                    StepID = 5,
                    LowerDiameter = 63.0,
                    Length = 11.0,
                    UpperDiameter = 63.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Narrowing row: 45 − 2 × 60 × tan(10.8°) ≈ 22.109.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-2-L73",
                    StepID = 6,
                    LowerDiameter = 45.0,
                    Length = 60.0,
                    UpperDiameter = 22.109,
                    TaperAngle = -10.8,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-2-L73",
                    StepID = 7,
                    LowerDiameter = 22.0,
                    Length = 5.0,
                    UpperDiameter = 22.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-2-L73",
                    StepID = 8,
                    LowerDiameter = 10.0,
                    Length = 20.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-2-L73",
                    StepID = 9,
                    LowerDiameter = 10.0,
                    Length = 5.0,
                    UpperDiameter = 10.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Final row, StepID 10, the same 15-wide, 5-long ending as the other ten-row holders.
            sections.Add
            (
                new HolderSection
                {
                    HolderName = "D4-2-L73",
                    StepID = 10,
                    LowerDiameter = 15.0,
                    Length = 5.0,
                    UpperDiameter = 15.0,
                    TaperAngle = 0.0,
                    CornerRadius = 0.0
                }
            );
            // Returns the ten-row list.
            return sections;
        }
    }
}
