/*
 * Keeps an editable list of tool holders loaded from the CAM configuration, tracks the holder and
 * section being edited, and writes the list back on save. The section update methods keep
 * diameters and taper angle consistent through two private conversions. HolderLibrary.GetHolder
 * loads the data, shows the dialog and returns the chosen holder.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Utils;
using NXOpen;
using static NXOpen.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    public class HolderLibraryData
    {
        public Holder CurrentHolder { get; set; }
        public HolderSection CurrentSection { get; set; }

        //刀杯库
        public List<Holder> Holders { get; set; }

        /// <summary>
        /// Must run before GetHolderName or SaveData, which both read Holders.
        /// </summary>
        public void LoadData()
        {
            Holders = new List<Holder>();
            foreach (var holder in CamConfigData.Config.Holders)
            {
                Holders.Add(holder.ToClone<Holder>());
            }
        }

        /// <summary>
        /// Starts from initName, or Holder0 when it is null or empty, and always applies
        /// IncrementString at least once, repeating until no holder has that name ignoring case.
        /// </summary>
        public string GetHolderName(string initName)
        {
            string name = "Holder0";

            if (!string.IsNullOrEmpty(initName))
            {
                name = initName;
            }

            bool exist;
            do
            {
                name = ValvaNia.Utils.StringTools.IncrementString(name);
                exist = Holders.Any(d => d.HolderName.Equals(name, StringComparison.OrdinalIgnoreCase));
            } while (exist);

            return name;
        }

        /// <summary>
        /// Replaces the configuration's holder list with Holders before saving, so holders removed
        /// here are removed from the saved configuration.
        /// </summary>
        public void SaveData()
        {
            CamConfigData.Config.Holders.Clear();
            CamConfigData.Config.Holders.AddRange(Holders.Select(h => h.ToClone()));
            CamConfigData.SaveConfig();
        }

        /// <summary>
        /// These setters require CurrentSection to be set; changing a diameter recomputes
        /// TaperAngle, changing the angle recomputes UpperDiameter.
        /// </summary>
        public void UpdateLowerDiameter(double value)
        {
            CurrentSection.LowerDiameter = value;
            CurrentSection.TaperAngle = CalculateTaperAngle(CurrentSection.LowerDiameter,
                CurrentSection.Length, CurrentSection.UpperDiameter);
        }

        public void UpdateLength(double value)
        {
            CurrentSection.Length = value;
        }

        public void UpdateUpperDiameter(double value)
        {
            CurrentSection.UpperDiameter = value;
            CurrentSection.TaperAngle = CalculateTaperAngle(CurrentSection.LowerDiameter,
                CurrentSection.Length, CurrentSection.UpperDiameter);
        }

        public void UpdateTaperAngle(double value)
        {
            CurrentSection.TaperAngle = value;
            CurrentSection.UpperDiameter = CalculateUpperDiameter(CurrentSection.LowerDiameter, CurrentSection.Length, CurrentSection.TaperAngle);
        }

        public void UpdateCornerRadius(double value)
        {
            CurrentSection.CornerRadius = value;
        }

        public List<HolderSection> CurrentHolderStep
        {
            // With no current holder a new empty list is returned, so anything added to it is not
            // kept.
            get { return CurrentHolder?.HolderSections ?? new List<HolderSection>(); }
        }

        /// <summary>
        /// 生成一个新的StepID
        /// </summary>
        public int GenerateNewSectionId()
        {
            if (CurrentHolderStep.Count == 0)
                return 1;

            // For StepIDs 1 and 3 this gives 4; gaps are not reused.
            return CurrentHolderStep.Max(s => s.StepID) + 1;
        }

        /// <summary>
        /// 计算锥度角
        /// </summary>
        /// <param name="lowerDiameter">下圆直径</param>
        /// <param name="length">高度</param>
        /// <param name="upperDiameter">上圆直径</param>
        /// <returns>锥度角</returns>
        private double CalculateTaperAngle(double lowerDiameter, double length, double upperDiameter)
        {
            // Returns degrees, positive when the section widens upward: lower 20, upper 30, length
            // 10 gives atan(-0.5) = -26.57°, negated to 26.57°.
            if (length <= 0) return 0;

            // 计算上圆直径与下圆直径的差值
            double diameterDifference = lowerDiameter - upperDiameter;

            // 计算锥度角
            double taperAngle = Math.Atan(diameterDifference / (2 * length));
            return -taperAngle * (180 / Math.PI);
        }

        /// <summary>
        /// 计算上圆直径
        /// </summary>
        private double CalculateUpperDiameter(double lowerDiameter, double length, double taperAngle)
        {
            // Inverse of CalculateTaperAngle: lower 20, length 10, 26.57° gives 20 -
            // 20·tan(-26.57°) = 30.
            if (length <= 0) return 0;

            // 将锥度角从角度转换为弧度
            double taperAngleInRadians = -taperAngle * (Math.PI / 180);
            // 计算上圆直径
            return lowerDiameter - (2 * length * Math.Tan(taperAngleInRadians));
        }
    }

    public class HolderLibrary
    {
        public static Holder GetHolder()
        {
            var dialog = new HolderLibraryDialog();
            dialog.Data.LoadData();
            var result = dialog.Show();

            // Any response other than Ok returns null.
            return result == Response.Ok ? dialog.Data.CurrentHolder : null;
        }
    }
}
