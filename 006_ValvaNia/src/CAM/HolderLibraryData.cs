/*
 * Keeps a working list of holders for the holder dialog and writes it back to the shared
 * configuration. LoadData fills Holders with one CloneTool.ToClone result per configured holder.
 * SaveData clears the configured list, refills it the same way and saves. The Update methods edit
 * CurrentSection and keep its taper angle and upper diameter tied by inverse formulas. LoadData
 * must run before GetHolderName, and CurrentSection must be set before any Update call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo.CAM;
using GalnoZo.Utils;

namespace ValvaNia.CAM
{
    public class HolderLibraryData
    {
        public Holder CurrentHolder { get; set; }
        public HolderSection CurrentSection { get; set; }
        public List<Holder> Holders { get; set; }

        public void LoadData()
        {
            Holders = new List<Holder>();
            foreach (var item in CamConfigData.Config.Holders)
            {
                Holders.Add(CloneTool.ToClone(item));
            }
        }
        public string GetHolderName(string initName)
        {
            string name = "Holder0";

            if (!string.IsNullOrEmpty(initName))
            {
                name = initName;
            }
            // 循环直到找到一个不冲突的名称
            bool exists;
            // The name is incremented before the first check, so initName is never returned
            // unchanged even when unused; names are compared ignoring case.
            do
            {
                name = Utils.StringTools.IncrementString(name);
                exists = Holders.Any(d => d.HolderName.Equals(name, StringComparison.OrdinalIgnoreCase));
            } while (exists);

            return name;
        }
        public void SaveData()
        {
            CamConfigData.Config.Holders.Clear();
            CamConfigData.Config.Holders.AddRange(Holders.Select(h => CloneTool.ToClone(h)));
            CamConfigData.SaveConfig();
        }
        public void UpdateLowerDiameter(double value)
        {
            CurrentSection.LowerDiameter = value;
            // Lower diameter, length and upper diameter together fix the angle, so it is
            // recomputed.
            CurrentSection.TaperAngle = ComputeAngle(CurrentSection.LowerDiameter, CurrentSection.Length, CurrentSection.UpperDiameter);
        }       

        public void UpdateLength(double value)
        {
            CurrentSection.Length = value;
        }

        public void UpdateUpperDiameter(double value)
        {
            CurrentSection.UpperDiameter = value;
            CurrentSection.TaperAngle = ComputeAngle(CurrentSection.LowerDiameter, CurrentSection.Length, CurrentSection.UpperDiameter);
        }

        public void UpdateTaperAngle(double value)
        {
            CurrentSection.TaperAngle = value;
            // 根据公式反推 upper
            CurrentSection.UpperDiameter = ComputeDiameter(CurrentSection.LowerDiameter, CurrentSection.Length, CurrentSection.TaperAngle);
        }

        public void UpdateCornerRadius(double value)
        {
            CurrentSection.CornerRadius = value;
        }

        /// <summary>
        /// 计算锥度角（度）：
        /// TaperAngle = -atan((a - c) / (2 * b)) * 180 / PI
        /// </summary>
        private double ComputeAngle(double a, double b, double c)
        {
            // A zero or negative length would divide by zero, so the angle falls back to 0.
            if (b <= 0) return 0;
            double numerator = a - c; // 可能为负
            // Example: lower 10, length 5, upper 20 gives -10/10 = -1, atan -45°, negated to 45°,
            // so a section widening upward has a positive angle.
            double ratio = numerator / (2.0 * b);
            double radians = Math.Atan(ratio);
            double degrees = -radians * (180.0 / Math.PI);
            return degrees;
        }
        // 反函数：根据角度求 upperDiameter
        // 需要根据公式反解 c： c = a - 2*b*tan(-TaperAngle_rad)
        private double ComputeDiameter(double a, double b, double tapScrewAngleDeg)
        {
            if (b <= 0) return 0;
            // Inverse check: lower 10, length 5, angle 45 gives tan(-45°) = -1, so upper = 10 + 10
            // = 20.
            double rad = -tapScrewAngleDeg * (Math.PI / 180.0);
            return a - 2 * b * Math.Tan(rad);
        }

        public List<HolderSection> CurrentHolderStep
        {
            get
            {
                // With no current holder a fresh empty list is returned each time, so items added
                // to it are not kept.
                return CurrentHolder?.HolderSections ?? new List<HolderSection>();
            }
        }


        public int GenerateNewSectionId()
        {
            // IDs start at 1; otherwise the highest plus one, so IDs 1 and 4 give 5.
            if (CurrentHolderStep.Count == 0) return 1;
            return CurrentHolderStep.Max(s => s.StepID) + 1;
        }
    }
}
