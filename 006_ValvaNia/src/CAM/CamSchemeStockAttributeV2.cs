/*
 * Reads and writes the side and floor stock of a scheme PART operation. Save and TryRead keep the
 * values as two real user attributes on the operation. TryReadEffectiveStock instead reads the
 * values held in the operation's NX parameters, through two fixed parameter indexes.
 */
using System;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Side and floor stock of an existing scheme PART operation.
    /// </summary>
    internal static class CamSchemeStockAttributeV2
    {
        /// <summary>
        /// Parameter indexes passed to UF Param.AskDoubleValue for side and floor stock.
        /// </summary>
        private const int SideStockParamIndex = 265;
        private const int FloorStockParamIndex = 264;

        /// <summary>
        /// A null operation is ignored. Index -1 marks a non-array attribute, and Update.Option.Now
        /// applies each write at once.
        /// </summary>
        public static void Save(Operation operation, double sideStock, double floorStock)
        {
            if (operation == null)
                return;

            operation.SetUserAttribute("MtSchemePartSideStock", -1, sideStock,
                global::NXOpen.Update.Option.Now);
            operation.SetUserAttribute("MtSchemePartFloorStock", -1, floorStock,
                global::NXOpen.Update.Option.Now);
        }

        /// <summary>
        /// Returns true only when both real attributes exist; if either is missing or a read
        /// throws, both outputs are 0.
        /// </summary>
        public static bool TryRead(Operation operation, out double sideStock, out double floorStock)
        {
            sideStock = 0;
            floorStock = 0;
            if (operation == null) return false;
            try
            {
                if (!operation.HasUserAttribute("MtSchemePartSideStock",
                        global::NXOpen.NXObject.AttributeType.Real, -1)
                    || !operation.HasUserAttribute("MtSchemePartFloorStock",
                        global::NXOpen.NXObject.AttributeType.Real, -1))
                    return false;

                sideStock = operation.GetUserAttribute("MtSchemePartSideStock",
                    global::NXOpen.NXObject.AttributeType.Real, -1).RealValue;
                floorStock = operation.GetUserAttribute("MtSchemePartFloorStock",
                    global::NXOpen.NXObject.AttributeType.Real, -1).RealValue;
                return true;
            }
            catch (Exception)
            {
                sideStock = 0; floorStock = 0;
                return false;
            }
        }

        /// <summary>
        /// Reads the actually effective side and floor stock from the operation parameters.
        /// </summary>
        public static bool TryReadEffectiveStock(Operation operation,
            out double sideStock,
            out double floorStock)
        {
            sideStock = 0;
            floorStock = 0;
            if (operation == null)
                return false;

            // An exception from either parameter query makes the method return false.
            try
            {
                UFSession ufSession = UFSession.GetUFSession();
                ufSession.Param.AskDoubleValue(operation.Tag,
                    SideStockParamIndex, out sideStock);
                ufSession.Param.AskDoubleValue(operation.Tag,
                    FloorStockParamIndex, out floorStock);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
