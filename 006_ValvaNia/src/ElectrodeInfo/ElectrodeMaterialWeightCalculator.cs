/*
 * Sets a material row's weight from the density of its material and the volume of its blank spec,
 * and sets 0 whenever either value cannot be found. Density comes from the configured material
 * table first, then from copper or graphite name patterns; the volume comes from a box or round
 * spec string.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using GalnoZo.Config;
using DormeTia.Server;

namespace ValvaNia.ElectrodeInfo
{
  public static class ElectrodeMaterialWeightCalculator
  {
    public static void Calculate(ElectrodeMaterialBillList item)
    {
      if (item == null)
        return;
      double density;
      double blankVolume;
      // CalcWeight runs only when both lookups succeed; otherwise the weight is forced to 0 rather
      // than left at an older value.
      if (TryGetDensity(item.Materials, out density) &&
          TryGetBlankVolume(item.Material_Spec, out blankVolume))
        item.CalcWeight(density, blankVolume);
      else
        item.Weight = 0.0;
    }

    /// <summary>
    /// Splits on '*', '×', 'x' or 'X' with surrounding spaces allowed. "50x30x20" is a box with
    /// volume 30000. "D20*50" (or a Φ/φ/Ø/⌀ prefix) is a cylinder of diameter 20 and length 50,
    /// giving π·20²/4·50 ≈ 15708.
    /// </summary>
    private static bool TryGetBlankVolume(string specification, out double volume)
    {
      volume = 0.0;
      if (string.IsNullOrWhiteSpace(specification))
        return false;
      string[] specParts = Regex.Split(specification.Trim(), "\\s*[*×xX]\\s*");
      bool isRoundBlank = specParts[0].StartsWith("D", StringComparison.OrdinalIgnoreCase) ||
                  specParts[0].StartsWith("Φ") || specParts[0].StartsWith("φ") || specParts[0].StartsWith("Ø") ||
                  specParts[0].StartsWith("⌀");
      // A round spec needs exactly two parts and a box spec exactly three; the prefix letter is
      // stripped before the diameter is parsed.
      if (!isRoundBlank && specParts.Length != 3 || isRoundBlank && specParts.Length != 2 ||
          (!TryParseDimension(isRoundBlank ? specParts[0].Substring(1) : specParts[0], out double dimension1) ||
           !TryParseDimension(specParts[1], out double dimension2)))
        return false;
      if (isRoundBlank)
        volume = Math.PI * dimension1 * dimension1 / 4.0 * dimension2;
      else if (!TryParseDimension(specParts[2], out double dimension3))
        return false;
      else
        volume = dimension1 * dimension2 * dimension3;

      return !double.IsInfinity(volume) && !double.IsNaN(volume);
    }

    /// <summary>
    /// Tries the current culture first, then the invariant culture with thousands separators
    /// allowed; zero, negative, infinite and NaN values are rejected.
    /// </summary>
    private static bool TryParseDimension(string value, out double dimension)
    {
      return (double.TryParse(value,
                NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign |
                NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent,
                CultureInfo.CurrentCulture, out dimension) ||
              double.TryParse(value,
                NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign |
                NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent,
                CultureInfo.InvariantCulture, out dimension)) && dimension > 0.0 && !double.IsInfinity(dimension) &&
             !double.IsNaN(dimension);
    }

    public static bool TryGetDensity(string materialName, out double density)
    {
      density = 0.0;
      ElectrodeBaseConfig template = ConfigData.Config == null
        ? null
        : ConfigData.Config.DefaultElectrodeBaseConfig;
      if (template != null && template.TryGetMaterialDensity(materialName, out density))
        return true;
      // Copper is chosen only if the name does not also match graphite, so "CU" gives 8.95 but
      // "GR-CU" falls through to 2.25.
      if (!string.IsNullOrWhiteSpace(materialName) && CopperPattern.IsMatch(materialName) &&
          !GraphitePattern.IsMatch(materialName))
      {
        density = 8.95;
        return true;
      }

      if (string.IsNullOrWhiteSpace(materialName) || !GraphitePattern.IsMatch(materialName))
        return false;
      density = 2.25;
      return true;
    }

    /// <summary>
    /// Both patterns are case-insensitive substring matches, so "cu" anywhere in the name counts.
    /// </summary>
    private static readonly Regex CopperPattern = new Regex("铜|CU", RegexOptions.IgnoreCase);
    private static readonly Regex GraphitePattern = new Regex("GP|GR|石墨", RegexOptions.IgnoreCase);
  }
}
