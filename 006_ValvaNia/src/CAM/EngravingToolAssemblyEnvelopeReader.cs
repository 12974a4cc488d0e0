using System;
using System.Globalization;
using NXOpen;
using NXOpen.CAM;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Reads the tool assembly of an engraving operation (its tool's cutter and shank diameters
    /// and holder) into an envelope whose signature changes whenever any of them changes.
    /// </summary>
    internal static class EngravingToolAssemblyEnvelopeReader
    {
        public static EngravingToolAssemblyEnvelope Read(Operation operation)
        {
            if (operation == null) throw new ArgumentNullException(nameof(operation));
            // The tool is the operation's parent in the machine tool view. An operation without a
            // tool is rejected with its name in the message.
            var tool = operation.GetParent(CAMSetup.View.MachineTool) as NXOpen.CAM.Tool;
            if (tool == null) throw new InvalidOperationException("工序“" + operation.Name + "”没有刀具。");

            Part workPart = Session.GetSession().Parts.Work;
            // The builder is only read from here, and the finally block destroys it on every path,
            // including when a read throws.
            MillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);
            try
            {
                double cutter = builder.TlDiameterBuilder.Value;
                // With a tapered shank, the tapered diameter takes the place of the straight shank
                // diameter.
                double shank = builder.UseTaperedShank ? builder.TaperedShankDiameterBuilder.Value : builder.TlShankDiaBuilder.Value;
                int holderSections = builder.HolderSectionBuilder.NumberOfSections;
                double holderOffset = builder.HolderSectionBuilder.TlHolderOffsetBuilder.Value;
                // For example, a cutter of 6 and a shank of 4 give a MaximumDiameter of 6.
                var envelope = new EngravingToolAssemblyEnvelope
                {
                    Tool = tool,
                    CutterDiameter = cutter,
                    ShankDiameter = shank,
                    MaximumDiameter = Math.Max(cutter, shank),
                };
                // The "R" format with the invariant culture keeps values exact and
                // locale-independent. Tool T1 with 6, 4, 2 sections and 0.5 gives "T1|6|4|2|0.5".
                // The holder values go into the signature only.
                envelope.Signature = string.Join("|",
                    tool.Name,
                    cutter.ToString("R", CultureInfo.InvariantCulture),
                    shank.ToString("R", CultureInfo.InvariantCulture),
                    holderSections.ToString(CultureInfo.InvariantCulture),
                    holderOffset.ToString("R", CultureInfo.InvariantCulture));
                return envelope;
            }
            finally
            {
                builder.Destroy();
            }
        }
    }
}
