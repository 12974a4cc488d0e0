/*
 * Builds fixed, hard-coded holder profiles, each returned as a list of HolderSection records with
 * one record per axial step. Each InitHolderN method is static, takes no input, shares no state
 * and can be called in any order. Every call allocates a new list filled with new objects, so a
 * caller can change what it gets without affecting later calls. Within a list, StepID runs upward
 * from 1 in the order sections are added, and every section carries the same HolderName. In every
 * tapered section, TaperAngle matches the arctangent, in degrees, of half the diameter change over
 * Length, so a shrinking diameter gives a negative angle; straight sections have equal diameters
 * and a zero angle.
 */
using System.Collections.Generic;
using NXOpen;
using System.Security.Policy;
using Mapster;
using static GalnoZo.CAM.SimUtils;
using NXOpen.Manufacturing.AdaptiveMilling;
using NXOpen.Utilities;
using NXOpen.Manufacturing.Machine;
using DormeTia;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        /// <summary>
        /// Returns ten sections named BT30-15-L60, with StepID 1 to 10. Diameters grow to 45 over
        /// the first two steps, alternate between 45 and 35, narrow along one long taper, and end
        /// in short straight sections of 22, 10 and 15.
        /// </summary>
        public static List<HolderSection> InitHolder1()
        {
            // A new list is created on each call and nothing is cached, so every caller gets its
            // own instances and can edit them without changing what other callers receive.
            List<HolderSection> holder1 = new List<HolderSection>();
            // Step 1 tapers outward: (20 − 15) / 2 = 2.5 of radial growth over Length 60 gives
            // atan(2.5 / 60) ≈ 2.386 degrees, the stored TaperAngle.
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 1, LowerDiameter = 15, Length = 60, UpperDiameter = 20, TaperAngle = 2.386, CornerRadius = 1});
            // A steep flare: (45 − 20) / 2 = 12.5 over Length 8 gives atan(1.5625) ≈ 57.381
            // degrees. Its LowerDiameter of 20 starts where step 1's UpperDiameter ends.
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 2, LowerDiameter = 20, Length = 8, UpperDiameter = 45, TaperAngle = 57.381, CornerRadius = 0 });
            // Steps 3 to 5 are straight, with equal diameters and a zero angle. The change from 45
            // to 35 and back to 45 happens between sections, not within one, so no taper is
            // recorded for it.
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 3, LowerDiameter = 45, Length = 8, UpperDiameter = 45, TaperAngle =0, CornerRadius = 1 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 4, LowerDiameter = 35, Length = 6, UpperDiameter = 35, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 5, LowerDiameter = 45, Length = 11, UpperDiameter = 45, TaperAngle = 0, CornerRadius = 1 });
            // This is the only narrowing taper in this list, so its angle is negative: (22.109 −
            // 35) / 2 ≈ −6.446 over Length 45 gives atan(−0.1432) ≈ −8.151 degrees.
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 6, LowerDiameter = 35, Length = 45, UpperDiameter = 22.109, TaperAngle = -8.151, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 7, LowerDiameter = 22, Length = 5, UpperDiameter = 22, TaperAngle = 0, CornerRadius = 0 });
            // Steps 7 to 10 (22 by 5, 10 by 20, 10 by 5, 15 by 5) recur unchanged as the last four
            // sections of every method up to and including InitHolder9.
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 8, LowerDiameter = 10, Length = 20, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 9, LowerDiameter = 10, Length = 5, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 10, LowerDiameter = 15, Length = 5, UpperDiameter = 15, TaperAngle = 0, CornerRadius = 0 });
            // The list comes back in insertion order, so in every method here a section's StepID
            // equals its list index plus one.
            return holder1;
        }
        /// <summary>
        /// Returns the same HolderName and the same ten section values as InitHolder1, but as
        /// separate objects, so the two results share no instances.
        /// </summary>
        public static List<HolderSection> InitHolder2()
        {
            List<HolderSection> holder1 = new List<HolderSection>();
            // Uses the same derivation as InitHolder1's step 1: 2.5 over 60 gives about 2.386
            // degrees. If a diameter or Length here is changed, the angle stops matching unless it
            // is recomputed the same way.
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 1, LowerDiameter = 15, Length = 60, UpperDiameter = 20, TaperAngle = 2.386, CornerRadius = 1 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 2, LowerDiameter = 20, Length = 8, UpperDiameter = 45, TaperAngle = 57.381, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 3, LowerDiameter = 45, Length = 8, UpperDiameter = 45, TaperAngle = 0, CornerRadius = 1 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 4, LowerDiameter = 35, Length = 6, UpperDiameter = 35, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 5, LowerDiameter = 45, Length = 11, UpperDiameter = 45, TaperAngle = 0, CornerRadius = 1 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 6, LowerDiameter = 35, Length = 45, UpperDiameter = 22.109, TaperAngle = -8.151, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 7, LowerDiameter = 22, Length = 5, UpperDiameter = 22, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 8, LowerDiameter = 10, Length = 20, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 9, LowerDiameter = 10, Length = 5, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT30-15-L60", StepID = 10, LowerDiameter = 15, Length = 5, UpperDiameter = 15, TaperAngle = 0, CornerRadius = 0 });
            return holder1;
        }
        /// <summary>
        /// Returns ten sections named BT40-30-L120. A long straight first section and a flare come
        /// first; steps 3 to 10 are the same values that InitHolder4 to InitHolder6 also use.
        /// </summary>
        public static List<HolderSection> InitHolder3()
        {
            List<HolderSection> holder1 = new List<HolderSection>();
            // A straight 30 by 120 section: the diameters are equal, so TaperAngle is 0. Its
            // CornerRadius of 1 matches step 1 of every method except InitHolder13.
            holder1.Add(new HolderSection()
            { HolderName = "BT40-30-L120",StepID = 1, LowerDiameter = 30,Length = 120, UpperDiameter = 30,TaperAngle = 0,CornerRadius = 1 });
            // Flares from 30 to 44.007 over 8: 7.0035 / 8 ≈ 0.875, and atan of that is about 41.2
            // degrees. The next section then starts at 63, not at 44.007.
            holder1.Add(new HolderSection()
            { HolderName = "BT40-30-L120",StepID = 2, LowerDiameter = 30,Length = 8, UpperDiameter = 44.007, TaperAngle = 41.2, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-30-L120",StepID = 3, LowerDiameter = 63,Length = 8, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-30-L120",StepID = 4, LowerDiameter = 53,Length = 6, UpperDiameter = 53, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-30-L120",StepID = 5, LowerDiameter = 63,Length = 11, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
            // A narrowing row: (22.109 − 45) / 2 ≈ −11.446 over 60 gives atan(−0.1908) ≈ −10.8
            // degrees. The identical row reappears in InitHolder4 to InitHolder9.
            holder1.Add(new HolderSection()
            { HolderName = "BT40-30-L120",StepID = 6, LowerDiameter = 45,Length = 60, UpperDiameter = 22.109, TaperAngle = -10.8, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-30-L120",StepID = 7, LowerDiameter = 22,Length = 5, UpperDiameter = 22, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-30-L120",StepID = 8, LowerDiameter = 10,Length = 20, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-30-L120",StepID = 9, LowerDiameter = 10,Length = 5, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-30-L120",StepID = 10, LowerDiameter = 15,Length = 5, UpperDiameter = 15, TaperAngle = 0, CornerRadius = 0 });
            return holder1;
        }
        /// <summary>
        /// Returns ten sections named BT40-35-L73. Apart from the name, it differs from InitHolder3
        /// only in its first two sections.
        /// </summary>
        public static List<HolderSection> InitHolder4()
        {
            List<HolderSection> holder1 = new List<HolderSection>();
            holder1.Add(new HolderSection()
            { HolderName = "BT40-35-L73",StepID = 1, LowerDiameter = 35,Length = 73, UpperDiameter = 35,TaperAngle = 0,CornerRadius = 1 });
            // An exact 45-degree flare: (51 − 35) / 2 = 8 of radial growth over Length 8 gives
            // atan(1) = 45.
            holder1.Add(new HolderSection()
            { HolderName = "BT40-35-L73",StepID = 2, LowerDiameter = 35,Length = 8, UpperDiameter = 51, TaperAngle = 45, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-35-L73",StepID = 3, LowerDiameter = 63,Length = 8, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-35-L73",StepID = 4, LowerDiameter = 53,Length = 6, UpperDiameter = 53, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-35-L73",StepID = 5, LowerDiameter = 63,Length = 11, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-35-L73",StepID = 6, LowerDiameter = 45,Length = 60, UpperDiameter = 22.109, TaperAngle = -10.8, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-35-L73",StepID = 7, LowerDiameter = 22,Length = 5, UpperDiameter = 22, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-35-L73",StepID = 8, LowerDiameter = 10,Length = 20, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-35-L73",StepID = 9, LowerDiameter = 10,Length = 5, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-35-L73",StepID = 10, LowerDiameter = 15,Length = 5, UpperDiameter = 15, TaperAngle = 0, CornerRadius = 0 });
            return holder1;
        }
        /// <summary>
        /// Returns ten sections named BT40-42-L93. Within the group InitHolder3 to InitHolder6,
        /// this is the only one whose first section is tapered rather than straight.
        /// </summary>
        public static List<HolderSection> InitHolder5()
        {
            List<HolderSection> holder1 = new List<HolderSection>();
            // A slight outward taper: (43.597 − 41) / 2 ≈ 1.299 over 93 gives about 0.8 degrees.
            holder1.Add(new HolderSection()
            { HolderName = "BT40-42-L93",StepID = 1, LowerDiameter = 41,Length = 93, UpperDiameter = 43.597,TaperAngle = 0.8,CornerRadius = 1 });
            // This section starts at 43.5, not at the 43.597 where step 1 ends, and its angle
            // follows its own diameters: (48.998 − 43.5) / 2 ≈ 2.749 over 3 gives about 42.5
            // degrees.
            holder1.Add(new HolderSection()
            { HolderName = "BT40-42-L93",StepID = 2, LowerDiameter = 43.5,Length = 3, UpperDiameter = 48.998, TaperAngle = 42.5, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-42-L93",StepID = 3, LowerDiameter = 63,Length = 8, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-42-L93",StepID = 4, LowerDiameter = 53,Length = 6, UpperDiameter = 53, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-42-L93",StepID = 5, LowerDiameter = 63,Length = 11, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-42-L93",StepID = 6, LowerDiameter = 45,Length = 60, UpperDiameter = 22.109, TaperAngle = -10.8, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-42-L93",StepID = 7, LowerDiameter = 22,Length = 5, UpperDiameter = 22, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-42-L93",StepID = 8, LowerDiameter = 10,Length = 20, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-42-L93",StepID = 9, LowerDiameter = 10,Length = 5, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-42-L93",StepID = 10, LowerDiameter = 15,Length = 5, UpperDiameter = 15, TaperAngle = 0, CornerRadius = 0 });
            return holder1;
        }
        /// <summary>
        /// Returns ten sections named BT40-50-L70. Like InitHolder3, it has a straight first
        /// section followed by a flare, and it shares steps 3 to 10 with that method.
        /// </summary>
        public static List<HolderSection> InitHolder6()
        {
            List<HolderSection> holder1 = new List<HolderSection>();
            holder1.Add(new HolderSection()
            { HolderName = "BT40-50-L70",StepID = 1, LowerDiameter = 50,Length = 70, UpperDiameter = 50,TaperAngle = 0,CornerRadius = 1 });
            // (61.203 − 50) / 2 ≈ 5.602 over 8 gives atan(0.700) ≈ 35 degrees.
            holder1.Add(new HolderSection()
            { HolderName = "BT40-50-L70",StepID = 2, LowerDiameter = 50,Length = 8, UpperDiameter = 61.203, TaperAngle = 35, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-50-L70",StepID = 3, LowerDiameter = 63,Length = 8, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-50-L70",StepID = 4, LowerDiameter = 53,Length = 6, UpperDiameter = 53, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-50-L70",StepID = 5, LowerDiameter = 63,Length = 11, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-50-L70",StepID = 6, LowerDiameter = 45,Length = 60, UpperDiameter = 22.109, TaperAngle = -10.8, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-50-L70",StepID = 7, LowerDiameter = 22,Length = 5, UpperDiameter = 22, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-50-L70",StepID = 8, LowerDiameter = 10,Length = 20, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-50-L70",StepID = 9, LowerDiameter = 10,Length = 5, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
            holder1.Add(new HolderSection()
            { HolderName = "BT40-50-L70",StepID = 10, LowerDiameter = 15,Length = 5, UpperDiameter = 15, TaperAngle = 0, CornerRadius = 0 });
            return holder1;
        }
        /// <summary>
        /// Returns twelve sections named BT40-L10, the only list here with more than ten. A stepped
        /// run of straight 63, 73 and 80 diameters takes the place of the shared steps 2 to 5 and
        /// comes before the common narrowing tail.
        /// </summary>
        public static List<HolderSection> InitHolder7()
        {
            List<HolderSection> holder1 = new List<HolderSection>();
            // The list opens with a short outward taper: (73.015 − 63) / 2 ≈ 5.008 over 10 gives
            // about 26.6 degrees.
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L10" , StepID = 1, LowerDiameter = 63 ,Length = 10,UpperDiameter = 73.015,TaperAngle = 26.6,CornerRadius = 1});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L10" ,StepID = 2, LowerDiameter = 73 ,Length = 15,UpperDiameter = 73,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L10" ,StepID = 3, LowerDiameter = 63 ,Length = 5,UpperDiameter = 63,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L10" ,StepID = 4, LowerDiameter = 73 ,Length = 30,UpperDiameter = 73,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L10", StepID = 5, LowerDiameter = 63 ,Length = 5,UpperDiameter = 63,TaperAngle = 0,CornerRadius = 0});
            // The widest diameter in this list, 80, over a straight Length of 12.
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L10", StepID = 6, LowerDiameter = 80 ,Length = 12,UpperDiameter = 80,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L10" ,StepID = 7, LowerDiameter = 63 ,Length = 10,UpperDiameter = 63,TaperAngle = 0,CornerRadius = 0});
            // The same −10.8 degree narrowing row as in InitHolder3, here at StepID 8 because this
            // list has two more sections ahead of it.
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L10" ,StepID = 8, LowerDiameter = 45 ,Length = 60,UpperDiameter = 22.109,TaperAngle = -10.8,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L10" ,StepID = 9, LowerDiameter = 22 ,Length = 5,UpperDiameter = 22,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L10" ,StepID = 10, LowerDiameter = 10 , Length = 20, UpperDiameter = 10,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L10" ,StepID = 11, LowerDiameter = 10 , Length = 5, UpperDiameter = 10,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L10" ,StepID = 12, LowerDiameter = 15 , Length = 5, UpperDiameter = 15,TaperAngle = 0,CornerRadius = 0});
            return holder1;
        }
        /// <summary>
        /// Returns ten sections named BT40-L90-SDC. Its steps 4 to 10 match InitHolder3; the first
        /// two steps differ, and step 3 is 64 instead of 63.
        /// </summary>
        public static List<HolderSection> InitHolder8()
        {
            List<HolderSection> holder1 = new List<HolderSection>();
            // (32 − 23) / 2 = 4.5 over 80 gives atan(0.05625) ≈ 3.219 degrees.
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L90-SDC", StepID = 1, LowerDiameter = 23 ,Length = 80,UpperDiameter = 32,TaperAngle = 3.219 ,CornerRadius = 1});
            // (42 − 32) / 2 = 5 over 6 gives atan(0.833) ≈ 39.806 degrees.
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L90-SDC", StepID = 2, LowerDiameter = 32 ,Length = 6,UpperDiameter = 42,TaperAngle = 39.806,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L90-SDC", StepID = 3, LowerDiameter = 64 ,Length = 8,UpperDiameter = 64,TaperAngle = 0,CornerRadius = 1});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L90-SDC", StepID = 4, LowerDiameter = 53 ,Length = 6,UpperDiameter = 53,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L90-SDC", StepID = 5, LowerDiameter = 63 ,Length = 11,UpperDiameter = 63,TaperAngle = 0,CornerRadius = 1});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L90-SDC", StepID = 6, LowerDiameter = 45 ,Length = 60,UpperDiameter = 22.109,TaperAngle = -10.8,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L90-SDC", StepID = 7, LowerDiameter = 22 ,Length = 5,UpperDiameter = 22,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L90-SDC", StepID = 8, LowerDiameter = 10 ,Length = 20,UpperDiameter = 10,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L90-SDC", StepID = 9, LowerDiameter = 10 ,Length = 5,UpperDiameter = 10,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L90-SDC", StepID = 10, LowerDiameter = 15 ,Length = 5,UpperDiameter = 15,TaperAngle = 0,CornerRadius = 0});
            return holder1;
        }
        /// <summary>
        /// Returns ten sections named BT40-L200-SDC, laid out like InitHolder8 but with a longer
        /// first taper and a gentler second one.
        /// </summary>
        public static List<HolderSection> InitHolder9()
        {
            List<HolderSection> holder1 = new List<HolderSection>();
            // (40 − 23) / 2 = 8.5 over 160 gives atan(0.0531) ≈ 3.041 degrees.
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L200-SDC", StepID = 1, LowerDiameter = 23 ,Length = 160,UpperDiameter = 40,TaperAngle = 3.041,CornerRadius = 1});
            // (42 − 40) / 2 = 1 over 6 gives atan(1 / 6) ≈ 9.462 degrees.
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L200-SDC", StepID = 2, LowerDiameter = 40 ,Length = 6,UpperDiameter = 42,TaperAngle = 9.462,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L200-SDC", StepID = 3, LowerDiameter = 64 ,Length = 8,UpperDiameter = 64,TaperAngle = 0,CornerRadius = 1});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L200-SDC", StepID = 4, LowerDiameter = 53 ,Length = 6,UpperDiameter = 53,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L200-SDC", StepID = 5, LowerDiameter = 63 ,Length = 11,UpperDiameter = 63,TaperAngle = 0,CornerRadius = 1});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L200-SDC", StepID = 6, LowerDiameter = 45 ,Length = 60,UpperDiameter = 22.109,TaperAngle = -10.8,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L200-SDC", StepID = 7, LowerDiameter = 22 ,Length = 5,UpperDiameter = 22,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L200-SDC", StepID = 8, LowerDiameter = 10 ,Length = 20,UpperDiameter = 10,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L200-SDC", StepID = 9, LowerDiameter = 10 ,Length = 5,UpperDiameter = 10,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT40-L200-SDC", StepID = 10, LowerDiameter = 15 ,Length = 5,UpperDiameter = 15,TaperAngle = 0,CornerRadius = 0});
            return holder1;
        }
        /// <summary>
        /// Returns eight sections named BT50-30-L60. This method and the next three share a body of
        /// 100, 85 and 100 diameters and a tail that differs from the longer lists above.
        /// </summary>
        public static List<HolderSection> InitHolder10()
        {
            List<HolderSection> holder1 = new List<HolderSection>();
            // A straight 30 by 60 section. It is the only value that differs from InitHolder11 and
            // InitHolder12, apart from the name.
            holder1.Add(new HolderSection()
            {HolderName = "BT50-30-L60", StepID = 1, LowerDiameter = 30 ,Length = 60,UpperDiameter = 30,TaperAngle = 0,CornerRadius = 1});
            // The diameter jumps from 30 to 100 between sections with no flare row in between,
            // unlike InitHolder1 to InitHolder6, InitHolder8 and InitHolder9, which all taper at
            // step 2.
            holder1.Add(new HolderSection()
            {HolderName = "BT50-30-L60", StepID = 2, LowerDiameter = 100 ,Length = 16,UpperDiameter = 100,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-30-L60",StepID = 3, LowerDiameter = 85 ,Length = 10,UpperDiameter = 85,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-30-L60",StepID = 4, LowerDiameter = 100 ,Length = 12,UpperDiameter = 100,TaperAngle = 0,CornerRadius = 0});
            // (39.739 − 70) / 2 ≈ −15.131 over 105 gives atan(−0.1441) ≈ −8.2 degrees. This row is
            // identical in InitHolder10 to InitHolder13.
            holder1.Add(new HolderSection()
            {HolderName = "BT50-30-L60", StepID = 5, LowerDiameter = 70 ,Length = 105,UpperDiameter = 39.739,TaperAngle = -8.2,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-30-L60", StepID = 6, LowerDiameter = 40 ,Length = 10,UpperDiameter = 40,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-30-L60", StepID = 7, LowerDiameter = 16 ,Length = 20,UpperDiameter = 16,TaperAngle = 0,CornerRadius = 0});
            // Steps 6 to 8 (40 by 10, 16 by 20, 22 by 13) form the tail shared by InitHolder10 to
            // InitHolder13, so the last diameter is wider than the one before it.
            holder1.Add(new HolderSection()
            {HolderName = "BT50-30-L60", StepID = 8, LowerDiameter = 22 ,Length = 13,UpperDiameter = 22,TaperAngle = 0,CornerRadius = 0});
            return holder1;
        }
        /// <summary>
        /// Returns eight sections named BT50-42-L150, matching InitHolder10 except for its 42 by
        /// 150 first section.
        /// </summary>
        public static List<HolderSection> InitHolder11()
        {
            List<HolderSection> holder1 = new List<HolderSection>();
            holder1.Add(new HolderSection()
            {HolderName = "BT50-42-L150", StepID = 1, LowerDiameter = 42 ,Length = 150,UpperDiameter = 42,TaperAngle = 0,CornerRadius = 1});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-42-L150", StepID = 2, LowerDiameter = 100 ,Length = 16,UpperDiameter = 100,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-42-L150",StepID = 3, LowerDiameter = 85 ,Length = 10,UpperDiameter = 85,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-42-L150",StepID = 4, LowerDiameter = 100 ,Length = 12,UpperDiameter = 100,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-42-L150", StepID = 5, LowerDiameter = 70 ,Length = 105,UpperDiameter = 39.739,TaperAngle = -8.2,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-42-L150", StepID = 6, LowerDiameter = 40 ,Length = 10,UpperDiameter = 40,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-42-L150", StepID = 7, LowerDiameter = 16 ,Length = 20,UpperDiameter = 16,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-42-L150", StepID = 8, LowerDiameter = 22 ,Length = 13,UpperDiameter = 22,TaperAngle = 0,CornerRadius = 0});
            return holder1;
        }
        /// <summary>
        /// Returns eight sections named BT50-46-L150, matching InitHolder11 except that the first
        /// section is 46 wide.
        /// </summary>
        public static List<HolderSection> InitHolder12()
        {
            List<HolderSection> holder1 = new List<HolderSection>();
            // Step 1 is 46 by 150 with CornerRadius 1; the rest of the list copies InitHolder11
            // row for row.
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150", StepID = 1, LowerDiameter = 46 ,Length = 150,UpperDiameter = 46,TaperAngle = 0,CornerRadius = 1});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150", StepID = 2, LowerDiameter = 100 ,Length = 16,UpperDiameter = 100,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150",StepID = 3, LowerDiameter = 85 ,Length = 10,UpperDiameter = 85,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150",StepID = 4, LowerDiameter = 100 ,Length = 12,UpperDiameter = 100,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150", StepID = 5, LowerDiameter = 70 ,Length = 105,UpperDiameter = 39.739,TaperAngle = -8.2,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150", StepID = 6, LowerDiameter = 40 ,Length = 10,UpperDiameter = 40,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150", StepID = 7, LowerDiameter = 16 ,Length = 20,UpperDiameter = 16,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150", StepID = 8, LowerDiameter = 22 ,Length = 13,UpperDiameter = 22,TaperAngle = 0,CornerRadius = 0});
            return holder1;
        }
        /// <summary>
        /// Returns eight sections named BT50-46-L150-8. Every value matches InitHolder12 except the
        /// name and the first section's CornerRadius.
        /// </summary>
        public static List<HolderSection> InitHolder13()
        {
            List<HolderSection> holder1 = new List<HolderSection>();
            // CornerRadius is 0 here; in every other method, the first section has a radius of 1.
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150-8", StepID = 1, LowerDiameter = 46 ,Length = 150,UpperDiameter = 46,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150-8", StepID = 2, LowerDiameter = 100 ,Length = 16,UpperDiameter = 100,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150-8",StepID = 3, LowerDiameter = 85 ,Length = 10,UpperDiameter = 85,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150-8",StepID = 4, LowerDiameter = 100 ,Length = 12,UpperDiameter = 100,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150-8", StepID = 5, LowerDiameter = 70 ,Length = 105,UpperDiameter = 39.739,TaperAngle = -8.2,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150-8", StepID = 6, LowerDiameter = 40 ,Length = 10,UpperDiameter = 40,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150-8", StepID = 7, LowerDiameter = 16 ,Length = 20,UpperDiameter = 16,TaperAngle = 0,CornerRadius = 0});
            holder1.Add(new HolderSection()
            {HolderName = "BT50-46-L150-8", StepID = 8, LowerDiameter = 22 ,Length = 13,UpperDiameter = 22,TaperAngle = 0,CornerRadius = 0});
            // None of these methods checks its values, so step order, diameters and angles are
            // exactly the literals above.
            return holder1;
        }
    }
}
