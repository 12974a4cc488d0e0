/*
 * Turns the operations in config.OperationApplications into fourteen CAM machining schemes, in two
 * stages. First, each configured operation becomes one step of the master scheme 通用电极, numbered in
 * configuration order. Every later scheme is then built by searching the master's steps by
 * OperationName, taking a ToClone copy, changing tool, stock, name or stage on that copy, and
 * appending it. The master must be complete before the first search, and each scheme's StepIndex
 * loop must run after its last Add. The locals appPath, image and manufacturingSchemeItem are
 * reused from one scheme to the next, and so is config, which supplies both the operations and the
 * tool library names.
 */
using GalnoZo.Utils;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        /// <summary>
        /// Builds the fixed set of built-in schemes and returns them in this order: 通用电极, 铜电极通用,
        /// 2.0, 2.1, 2.2, 2.3, 3.0, 3.1, 3.2, 3.3, 4.0, 5.0, 5.1, 6.0 (14 schemes). The first
        /// scheme is the source for all others. Every later step is found in its item list by
        /// OperationName, cloned, and then given scheme-specific overrides. Any exception here,
        /// such as a missing picture file, a missing operation name or too few tool libraries, ends
        /// the whole call, so no list is returned.
        /// </summary>
        public static List<ManufacturingScheme> InitManufacturingSchemes()
        {
            // Holds the schemes in the order of the Add calls, and nothing sorts it afterwards.
            // The master is therefore at index 0, 铜电极通用 at index 1, and 6.0 at index 13, the last
            // of the 14 entries.
            List<ManufacturingScheme> manufacturingSchemes = new List<ManufacturingScheme>();
            // One local holds whichever step is being built, for every scheme. Each block
            // reassigns it with a lookup, writes that step's overrides and adds it. An override
            // written after the next FirstOrDefault line would change the following step instead
            // of the intended one.
            ManufacturingSchemeItem manufacturingSchemeItem = new ManufacturingSchemeItem();
            // The path is built by plain string concatenation with no separator added, so the
            // prefix from GetApplicationPath is used exactly as it is returned. The same pattern
            // is used for every scheme picture below.
            string appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_f88b0bbc_b9f4_4898_9700_3f9ba282530a"+".png";
            // Image.FromFile throws if the file is missing or is not a valid image. That aborts
            // the whole list, not only this scheme.
            System.Drawing.Image image = System.Drawing.Image.FromFile(appPath);
            // The library name is the entry at zero-based index 5 of config.ToolLibrarys, so at
            // least six libraries must be configured. With exactly six, it is the last one. With
            // five or fewer, the indexer throws IndexOutOfRangeException before the master is
            // added. Every numbered scheme repeats this lookup, so all of them get the same
            // library name as the master.
            ManufacturingScheme masterScheme = new ManufacturingScheme
            {
                Name = "通用电极",
                Guid = "e3fe46a6-b46c-4ac2-a9c2-f3d236a880a6",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5],
                Picture = ImageHelper.ImageToBase64(image)
            };
            // The master scheme goes in at index 0. Its steps are filled in after this Add, but
            // they are added to this same scheme's list, so they still appear in the result.
            manufacturingSchemes.Add(masterScheme);
            // The master gets one step per configured operation, in configuration order. Nothing
            // is filtered or deduplicated here, so a duplicate OperationName in the configuration
            // would make FirstOrDefault below always pick the earlier one.
            foreach (var operation in config.OperationApplications)
            {
                // A new target is created on each pass before CloneTool.Clone fills it, so each
                // master step starts from its own object rather than from the one built on the
                // previous pass.
                ManufacturingSchemeItem masterItem = new ManufacturingSchemeItem();
                // Each step starts as a fresh item that CloneTool.Clone fills from the configured
                // operation. All later lookups by OperationName read from these items, not from
                // config.OperationApplications directly.
                CloneTool.Clone(operation, ref masterItem);
                // The master's list order follows the configuration. That order decides both the
                // StepIndex written below and which entry FirstOrDefault finds first when two
                // configured operations share a name.
                masterScheme.ManufacturingSchemeItems.Add(masterItem);
            }
            // Numbering is 1-based and follows list order. With n configured operations, the
            // master ends up with StepIndex 1..n.
            for (int i = 0; i < masterScheme.ManufacturingSchemeItems.Count; i++)
            {
                // A worked example: with four configured operations, the loop writes 1, 2, 3 and
                // 4. With an empty OperationApplications, the master has no steps. The TOP_ROUGH
                // lookup below then yields null, and the DefaultTool assignment after it throws
                // before 铜电极通用 is added.
                masterScheme.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // This scheme sets no Picture, so that property keeps whatever default
            // ManufacturingScheme gives it. It has the most steps: 25, numbered 1..25 below.
            ManufacturingScheme copperGeneralScheme = new ManufacturingScheme
            {
                Name = "铜电极通用",
                Guid = "f017ed12-39da-46a0-a9e3-b6f95b99cc52",
                ToolLibraryName = "上海虹鋆电极"
            };
            // Every OperationName looked up from here on must exist among the master's steps. If
            // it does not, FirstOrDefault gives null, ?. keeps it null, and the next property
            // assignment throws NullReferenceException. Where no property is set, the null is
            // added instead, and the StepIndex loop for that scheme throws.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            // 铜电极通用 names its library directly as 上海虹鋆电极 instead of indexing config.ToolLibrarys,
            // so its own initializer does not depend on how many libraries exist. Its tool names,
            // starting with D10_R, are plain strings that this method never checks against any
            // library.
            manufacturingSchemeItem.DefaultTool = "D10_R";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // CONTOUR_TESTING becomes step 2 and uses the same D10_R as TOP_ROUGH. Its side stock
            // stays as configured.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10_R";
            // Only the stock values set here are overridden; every other setting keeps the value
            // cloned from the configured operation.
            manufacturingSchemeItem.PartFloorStock = 0.0;
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // CONTOUR_ROUGH (step 3) keeps every configured allowance and changes only its tool.
            // In 4.0, 5.0 and 5.1 it is the other way round: the tool stays as configured and the
            // side stock is set to 1.0.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10_R";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10_R";
            // Side stock 0.1 and floor stock 0.0 replace the configured allowances for this step
            // only. The master's DATUM_ROUGH is not touched by these assignments.
            manufacturingSchemeItem.PartSideStock = 0.1;
            manufacturingSchemeItem.PartFloorStock = 0.0;
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // CONTOUR_ROUGH_REF becomes step 5 of 25. Its stock values are not touched, so only
            // the two tool names differ from the configured step.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH_REF")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D4_R";
            // This step sets both the cutting tool (D4_R) and a reference tool (D12_R). The other
            // steps of this scheme only set DefaultTool.
            manufacturingSchemeItem.ReferenceTool = "D12_R";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // PLANAR_FINISH (step 6) and PLANAR_FINISH_SELECT (step 7) get the same pair of
            // overrides, D10 and side stock 0.3, and floor stock stays as configured.
            // PLANAR_FINISH is used by no other scheme in this method.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            manufacturingSchemeItem.PartSideStock = 0.3;
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // PLANAR_FINISH_SELECT is step 7 here. In 6.0 it is also taken from the master but
            // left without overrides.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SELECT")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            manufacturingSchemeItem.PartSideStock = 0.3;
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // DATUM_PLANAR_FINISH becomes step 8 with side stock 0.4, against 0.3 on the two
            // PLANAR_FINISH steps above. Here the stock is written before the tool. Both
            // assignments reach the same clone before the Add, so their order has no effect.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            manufacturingSchemeItem.PartSideStock = 0.4;
            manufacturingSchemeItem.DefaultTool = "D10";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // DATUM_FINISH (step 9) and VERTICAL_PLANAR_FINISH (step 10) both take D10 and floor
            // stock 0.1. Their side stock is left as configured, the reverse of the side-only
            // change on step 8.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            manufacturingSchemeItem.PartFloorStock = 0.1;
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // VERTICAL_PLANAR_FINISH is step 10. 2.0 to 2.2 also set D10 on it, while 3.0 to 3.2
            // and 6.0 keep its configured tool, and 2.3, 3.3, 4.0, 5.0 and 5.1 leave it out.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "VERTICAL_PLANAR_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            manufacturingSchemeItem.PartFloorStock = 0.1;
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // PLANAR_BASE3D occurs only in this scheme, as step 11 with D6. A configuration that
            // lacks it still makes the whole call throw here, before any numbered scheme is built.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_BASE3D")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D6";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // DATUM_DEBURRING is step 12 with D10. 2.0 to 2.3 set the same tool on it, while 3.0
            // and every scheme after it keep the configured one.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // PLANAR_FINISH_SEL_SURF is step 13, with D4R0.2 and side stock 0.4. In this scheme it
            // appears once and is not renamed, whereas 2.x and 3.x add a second use as _Copy0.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D4R0.2";
            manufacturingSchemeItem.PartSideStock = 0.4;
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // CONTOUR_FINISH appears twice in this scheme. This first use is renamed to
            // CONTOUR_FINISH_Copy0, and the second use keeps the plain name, so each OperationName
            // stays distinct within the scheme. The renamed copy comes first and so gets the lower
            // StepIndex (14, against 16 for the plain one).
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            // The new name exists only on this clone. The master keeps the plain CONTOUR_FINISH,
            // which is why the second lookup for the plain name further down still finds a step.
            manufacturingSchemeItem.OperationName = "CONTOUR_FINISH_Copy0";            
            // Only this copy is switched to SemiFinishing with its own Cutting label. The plain
            // CONTOUR_FINISH added later keeps the configured OperationStep and Cutting.
            manufacturingSchemeItem.OperationStep = OperationStepEnum.SemiFinishing;
            // The Cutting text is stored exactly as written. The plain CONTOUR_FINISH and every
            // other scheme keep the configured Cutting value.
            manufacturingSchemeItem.Cutting = "中光曲面";
            manufacturingSchemeItem.DefaultTool = "R2";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // This is the same pattern as CONTOUR_FINISH above. ZLEVEL_NOT_STEEP_FINISH_Copy0
            // (step 15) gets SemiFinishing, D4_R and 0.05 side and floor stock. The plain
            // ZLEVEL_NOT_STEEP_FINISH (step 19) gets only D4R0.2.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_NOT_STEEP_FINISH")?.ToClone();
            // Like CONTOUR_FINISH_Copy0 above, this copy gets both a new name and a new stage.
            // With both stocks at 0.05, it leaves the same allowance as the plain CONTOUR_FINISH
            // that follows as step 16.
            manufacturingSchemeItem.OperationName = "ZLEVEL_NOT_STEEP_FINISH_Copy0";
            manufacturingSchemeItem.OperationStep = OperationStepEnum.SemiFinishing;
            manufacturingSchemeItem.Cutting = "中光轮廓";
            manufacturingSchemeItem.DefaultTool = "D4_R";
            manufacturingSchemeItem.PartSideStock = 0.05;
            manufacturingSchemeItem.PartFloorStock = 0.05;
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // This is the second, unrenamed use of CONTOUR_FINISH. It has the same R2 tool as
            // Copy0 but different stock overrides: 0.05 side and 0.05 floor.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "R2";
            manufacturingSchemeItem.PartSideStock = 0.05;
            manufacturingSchemeItem.PartFloorStock = 0.05;
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // DefaultTool is not set here, so the configured tool is kept. Only the reference tool
            // and the floor stock (0.002) are replaced.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH_FLOW_CUT")?.ToClone();
            // An empty string, not null, is stored as ReferenceTool. Floor stock 0.002 is the
            // smallest non-zero allowance set anywhere in this method, and CONTOUR_FINISH_FLOW_CUT
            // becomes step 17.
            manufacturingSchemeItem.ReferenceTool = "";
            manufacturingSchemeItem.PartFloorStock = 0.002;
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // From ZLEVEL_STEEP_FINISH (step 18) to ZLEVEL_HYBRID_DIRECTION (step 24), every step
            // gets D4R0.2 and nothing else, so their stock values are the configured ones.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_STEEP_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D4R0.2";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // This is the plain ZLEVEL_NOT_STEEP_FINISH, the second use in this scheme. Its
            // renamed copy was added earlier as step 15.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_NOT_STEEP_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D4R0.2";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // ZLEVEL_STEEP_FINISH, ZLEVEL_SELECT_FINISH, ZLEVEL_FINISH_ENGAGE_RETRACT and
            // ZLEVEL_FINISH_PLANE are used only in this scheme. Even so, each must exist among the
            // master's steps, or the whole list fails at this point.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_SELECT_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D4R0.2";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_FINISH_ENGAGE_RETRACT")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D4R0.2";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_IN_OUT")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D4R0.2";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_FINISH_PLANE")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D4R0.2";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_HYBRID_DIRECTION")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D4R0.2";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // PLANAR_TEXT is the last step in every scheme built here, so it always has the
            // highest StepIndex.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            // This is the only scheme that replaces PLANAR_TEXT's tool. Every numbered scheme
            // clones it with the configured tool.
            manufacturingSchemeItem.DefaultTool = "R0.3";
            copperGeneralScheme.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // Scheme order in the result is the order of these Add calls, not of the Guid or Name
            // values.
            manufacturingSchemes.Add(copperGeneralScheme);

            // The clones carry the StepIndex they had in the master. This loop must run after the
            // last Add for the scheme, so that numbering follows this scheme's own order. For
            // example, TOP_ROUGH becomes 1 here whatever its position in the master. Any step
            // added after the loop would keep its master number.
            for (int i = 0; i < copperGeneralScheme.ManufacturingSchemeItems.Count; i++)
            {
                // A worked example from this loop: the 25 items receive 1 to 25, so
                // CONTOUR_FINISH_Copy0 gets 14, the plain CONTOUR_FINISH 16 and PLANAR_TEXT 25.
                // These are the values the later comments count against.
                copperGeneralScheme.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Schemes 2.0 to 2.3 share the same first steps and set D10 on DATUM_PLANAR_FINISH,
            // DATUM_FINISH, VERTICAL_PLANAR_FINISH and DATUM_DEBURRING. Steps without an override
            // keep their configured tools and stock.
            ManufacturingScheme scheme2_0 = new ManufacturingScheme
            {
                Name = "2.0",
                Guid = "10593ccd-4ca2-43ad-8dc5-975756720fe0",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5],
            };

            // Each numbered scheme repeats the same three steps: build the file path, load the
            // image, and store its Base64 form on Picture. Picture is set after the initializer,
            // so a missing file throws after the scheme object exists but before it is added to
            // the list.
            appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_2d44f988_b08b_43e9_acfc_986dd0989554" + ".png";
            // The shared image variable is replaced here. The previous scheme's picture was
            // already passed to ImageToBase64 before this reassignment.
            image = System.Drawing.Image.FromFile(appPath);
            scheme2_0.Picture = ImageHelper.ImageToBase64(image);
            // Unlike 铜电极通用, the first four steps here are cloned without overrides, so they use
            // the configured tool and stock.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            // TOP_ROUGH is appended first in every scheme, so after numbering it is step 1
            // everywhere.
            scheme2_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            scheme2_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            scheme2_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();
            scheme2_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // In 2.0, the plain PLANAR_FINISH_SEL_SURF is step 5, right after the roughing steps,
            // and keeps its configured tool and side stock. 铜电极通用 places it at step 13 instead,
            // with D4R0.2 and side stock 0.4.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            scheme2_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // Steps 6 to 8 (DATUM_PLANAR_FINISH, DATUM_FINISH, VERTICAL_PLANAR_FINISH) change only
            // DefaultTool, to D10. Unlike in 铜电极通用, no side or floor stock is replaced on them.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "VERTICAL_PLANAR_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // The lookup still uses the plain name, because "_Copy0" exists only on the clone and
            // never in the master. In 2.0 this copy ends up as step 9 of 11.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            // Renaming changes OperationName only. The copy keeps the same configured tool and
            // stock as the plain step, so steps 5 and 9 of 2.0 differ by name alone.
            manufacturingSchemeItem.OperationName = "PLANAR_FINISH_SEL_SURF_Copy0";
            scheme2_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // DATUM_DEBURRING becomes step 10 with D10, just before PLANAR_TEXT closes the scheme
            // as step 11.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            scheme2_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // Scheme 2.0 has 11 steps: TOP_ROUGH (1) to PLANAR_TEXT (11).
            manufacturingSchemes.Add(scheme2_0);

            // The loop renumbers the step list of the scheme just added, so numbering after the
            // Add still appears in the returned list.
            for (int i = 0; i < scheme2_0.ManufacturingSchemeItems.Count; i++)
            {
                scheme2_0.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Scheme 2.1 is the same as 2.0 with CONTOUR_FINISH inserted before PLANAR_TEXT: 12
            // steps, with CONTOUR_FINISH as 11 and PLANAR_TEXT as 12.
            ManufacturingScheme scheme2_1 = new ManufacturingScheme
            {
                Name = "2.1",
                Guid = "9e225ade-0ce0-4a9f-9309-c08bd9d17d20",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5],
            };

            // Each scheme reads its own picture file, so a missing file for 2.1 aborts the call
            // even though 2.0 loaded successfully.
            appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_13b680e8_8881_4c2b_b04a_df686fd7aee4" + ".png";
            image = System.Drawing.Image.FromFile(appPath);
            scheme2_1.Picture = ImageHelper.ImageToBase64(image);
            // 2.1 writes out 2.0's first ten steps again in full, with the same D10 overrides.
            // Each scheme lists its own steps, so an edit to 2.0's block does not carry over to
            // 2.1.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            scheme2_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            scheme2_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            scheme2_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();
            scheme2_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            scheme2_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "VERTICAL_PLANAR_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // PLANAR_FINISH_SEL_SURF_Copy0 is step 9 here, as in 2.0, because everything before it
            // is unchanged.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.OperationName = "PLANAR_FINISH_SEL_SURF_Copy0";
            scheme2_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // CONTOUR_FINISH keeps its configured tool and stock here. Only 铜电极通用, 4.0, 5.0 and
            // 5.1 override them.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            scheme2_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // PLANAR_TEXT moves from step 11 in 2.0 to step 12 here, only because CONTOUR_FINISH
            // is inserted before it.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            scheme2_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemes.Add(scheme2_1);

            for (int i = 0; i < scheme2_1.ManufacturingSchemeItems.Count; i++)
            {
                scheme2_1.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Scheme 2.2 is the same as 2.1 with ZLEVEL_HYBRID_DIRECTION added before PLANAR_TEXT:
            // 13 steps.
            ManufacturingScheme scheme2_2 = new ManufacturingScheme
            {
                Name = "2.2",
                Guid = "c9d5de1e-c33f-4eee-aa3b-dfe2d6105937",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5]
            };

            // 2.2 also uses the library at index 5 and its own picture file. Its initializer has
            // no trailing comma, which makes no difference to the result.
            appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_1119d91c_5232_49b5_a108_9c16a74f9881" + ".png";
            image = System.Drawing.Image.FromFile(appPath);
            scheme2_2.Picture = ImageHelper.ImageToBase64(image);
            // Steps 1 to 11 of 2.2 match 2.1 step for step: the four roughing steps, the plain and
            // _Copy0 PLANAR_FINISH_SEL_SURF with configured tools, D10 on DATUM_PLANAR_FINISH,
            // DATUM_FINISH, VERTICAL_PLANAR_FINISH and DATUM_DEBURRING, and CONTOUR_FINISH as step
            // 11.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();

            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "VERTICAL_PLANAR_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.OperationName = "PLANAR_FINISH_SEL_SURF_Copy0";
            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // CONTOUR_FINISH is step 11 with its configured tool. ZLEVEL_HYBRID_DIRECTION follows
            // as step 12, and PLANAR_TEXT is step 13.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // ZLEVEL_HYBRID_DIRECTION is taken with its configured tool. Only 铜电极通用 sets D4R0.2 on
            // it.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_HYBRID_DIRECTION")?.ToClone();
            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            scheme2_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemes.Add(scheme2_2);

            for (int i = 0; i < scheme2_2.ManufacturingSchemeItems.Count; i++)
            {
                scheme2_2.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Scheme 2.3 has no VERTICAL_PLANAR_FINISH step. After CONTOUR_FINISH it adds two more
            // PLANAR_FINISH_SEL_SURF copies around ZLEVEL_NOT_STEEP_FINISH, for 14 steps in all.
            ManufacturingScheme scheme2_3 = new ManufacturingScheme
            {
                Name = "2.3",
                Guid = "bfd42dcb-867e-40ef-9d68-018646a65266",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5]
            };

            // 2.3 uses its own picture and the same library lookup as the other numbered schemes.
            appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_333f31a2_1dc7_4404_9781_acd3963af2bc" + ".png";
            image = System.Drawing.Image.FromFile(appPath);
            scheme2_3.Picture = ImageHelper.ImageToBase64(image);
            // Steps 1 to 5 match the other 2.x schemes. Because VERTICAL_PLANAR_FINISH is dropped,
            // DATUM_DEBURRING and CONTOUR_FINISH each sit one place earlier than in 2.2, as steps
            // 9 and 10.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // DATUM_PLANAR_FINISH (step 6) and DATUM_FINISH (step 7) keep the D10 override from
            // the other 2.x schemes.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // _Copy0 directly follows DATUM_FINISH here, because this scheme has no
            // VERTICAL_PLANAR_FINISH step.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.OperationName = "PLANAR_FINISH_SEL_SURF_Copy0";
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D10";
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // CONTOUR_FINISH is step 10 with its configured tool. Copy1, ZLEVEL_NOT_STEEP_FINISH
            // and Copy2 follow as steps 11 to 13.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // PLANAR_FINISH_SEL_SURF appears four times in this scheme, as the plain name, _Copy0,
            // _Copy1 and _Copy2. The suffix counts up so that no two steps share an OperationName.
            // Copy1 and Copy2 get D4R0.3, while the plain step and Copy0 keep the configured tool.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.OperationName = "PLANAR_FINISH_SEL_SURF_Copy1";
            manufacturingSchemeItem.DefaultTool = "D4R0.3";
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // This step sits between the two D4R0.3 copies and keeps its configured tool.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_NOT_STEEP_FINISH")?.ToClone();
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            // Copy2 is cloned again from the master, not from Copy1, so it does not inherit
            // Copy1's name or tool. Its suffix and its D4R0.3 are set again on this new clone.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.OperationName = "PLANAR_FINISH_SEL_SURF_Copy2";
            manufacturingSchemeItem.DefaultTool = "D4R0.3";
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // PLANAR_TEXT ends 2.3 as step 14.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            scheme2_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemes.Add(scheme2_3);

            for (int i = 0; i < scheme2_3.ManufacturingSchemeItems.Count; i++)
            {
                scheme2_3.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Schemes 3.0 to 3.3 differ from the 2.x series in CONTOUR_ROUGH_REF (D6C) and in D6
            // on both PLANAR_FINISH_SEL_SURF steps. They set no D10 overrides, so the DATUM_* and
            // VERTICAL_PLANAR_FINISH steps keep their configured tools.
            ManufacturingScheme scheme3_0 = new ManufacturingScheme
            {
                Name = "3.0",
                Guid = "f7bf1d82-07bf-4db6-a500-716c6c28e2e2",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5]
            };

            // The 3.x schemes keep the same library lookup and per-scheme picture pattern as 2.x.
            appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_7b8b0a98_3dcb_4697_9e9d_875373371dc1" + ".png";
            image = System.Drawing.Image.FromFile(appPath);
            scheme3_0.Picture = ImageHelper.ImageToBase64(image);
            // 3.0 adds CONTOUR_ROUGH_REF as step 5, right after DATUM_ROUGH. That moves the plain
            // PLANAR_FINISH_SEL_SURF to step 6, one place later than in 2.0.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            scheme3_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            scheme3_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            scheme3_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();
            scheme3_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // Only DefaultTool is replaced here. The ReferenceTool cloned from the configured
            // operation is kept, unlike in 铜电极通用 where it is set to D12_R.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH_REF")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D6C";
            scheme3_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // Both the plain step and the _Copy0 step of PLANAR_FINISH_SEL_SURF get D6 in the 3.x
            // schemes. 2.x leaves both on the configured tool.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D6";
            scheme3_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // From here the DATUM_* steps are cloned without a tool override, in contrast to the
            // D10 set in 2.x.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            scheme3_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            scheme3_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "VERTICAL_PLANAR_FINISH")?.ToClone();
            scheme3_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // D6 is set on Copy0 separately from the plain step above. Both assignments are
            // needed, because each clone starts from the master step's tool, not from the earlier
            // D6 clone.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.OperationName = "PLANAR_FINISH_SEL_SURF_Copy0";
            manufacturingSchemeItem.DefaultTool = "D6";
            scheme3_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // DATUM_DEBURRING (step 11) has no override either, so every DATUM_* step in 3.0 uses
            // the configured tool.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            scheme3_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            scheme3_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // Scheme 3.0 has 12 steps, with PLANAR_FINISH_SEL_SURF_Copy0 as step 10.
            manufacturingSchemes.Add(scheme3_0);

            for (int i = 0; i < scheme3_0.ManufacturingSchemeItems.Count; i++)
            {
                scheme3_0.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Scheme 3.1 is 3.0 with CONTOUR_FINISH inserted before PLANAR_TEXT: 13 steps.
            ManufacturingScheme scheme3_1 = new ManufacturingScheme
            {
                Name = "3.1",
                Guid = "174d6705-3e92-4d02-a002-f991f4f06d0b",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5]
            };

            // 3.1 reads its own picture. Apart from its name, Guid and picture, it differs from
            // 3.0 only by the extra CONTOUR_FINISH step.
            appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_d96c5060_4bc4_4b93_aed0_82654e6e8c99" + ".png";
            image = System.Drawing.Image.FromFile(appPath);
            scheme3_1.Picture = ImageHelper.ImageToBase64(image);
            // 3.1 lists 3.0's first eleven steps again in full, including the D6C and D6
            // overrides. Each is a new clone taken from the master, not a step taken from 3.0.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH_REF")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D6C";
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D6";
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "VERTICAL_PLANAR_FINISH")?.ToClone();
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.OperationName = "PLANAR_FINISH_SEL_SURF_Copy0";
            manufacturingSchemeItem.DefaultTool = "D6";
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // CONTOUR_FINISH becomes step 12 with its configured tool, and PLANAR_TEXT follows as
            // step 13.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            scheme3_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemes.Add(scheme3_1);

            for (int i = 0; i < scheme3_1.ManufacturingSchemeItems.Count; i++)
            {
                scheme3_1.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Scheme 3.2 is 3.1 with ZLEVEL_HYBRID_DIRECTION inserted before PLANAR_TEXT: 14
            // steps.
            ManufacturingScheme scheme3_2 = new ManufacturingScheme
            {
                Name = "3.2",
                Guid = "0c4e1945-08b7-412c-a920-1ef6bbb921af",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5]
            };

            // 3.2 follows the same picture and library pattern. Its steps 1 to 12 are the same as
            // 3.1's.
            appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_676d9458_2fc2_4125_8b35_6179627f6ce5" + ".png";
            image = System.Drawing.Image.FromFile(appPath);
            scheme3_2.Picture = ImageHelper.ImageToBase64(image);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH_REF")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D6C";
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D6";
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "VERTICAL_PLANAR_FINISH")?.ToClone();
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.OperationName = "PLANAR_FINISH_SEL_SURF_Copy0";
            manufacturingSchemeItem.DefaultTool = "D6";
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // ZLEVEL_HYBRID_DIRECTION is step 13, the only addition over 3.1, and keeps its
            // configured tool as in 2.2.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_HYBRID_DIRECTION")?.ToClone();
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            scheme3_2.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemes.Add(scheme3_2);

            for (int i = 0; i < scheme3_2.ManufacturingSchemeItems.Count; i++)
            {
                scheme3_2.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Scheme 3.3 follows the 2.3 pattern on top of the 3.x tools. It has no
            // VERTICAL_PLANAR_FINISH, and after CONTOUR_FINISH it has two D4R0.3 copies around
            // ZLEVEL_NOT_STEEP_FINISH, for 15 steps.
            ManufacturingScheme scheme3_3 = new ManufacturingScheme
            {
                Name = "3.3",
                Guid = "2cb55bea-7c9f-4348-97ef-0c236bae05e3",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5]
            };

            // 3.3 is the last of the 3.x schemes and the longest numbered one, with 15 steps.
            appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_05b22697_2768_4349_ab93_f8ab7e8c51e8" + ".png";
            image = System.Drawing.Image.FromFile(appPath);
            scheme3_3.Picture = ImageHelper.ImageToBase64(image);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH_REF")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D6C";
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D6";
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // DATUM_PLANAR_FINISH and DATUM_FINISH are steps 7 and 8. With no
            // VERTICAL_PLANAR_FINISH after them, _Copy0 becomes step 9 instead of step 10 as in
            // 3.0 to 3.2.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // Here _Copy0 directly follows DATUM_FINISH, as in 2.3, and still gets D6 like the
            // other 3.x schemes.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.OperationName = "PLANAR_FINISH_SEL_SURF_Copy0";
            manufacturingSchemeItem.DefaultTool = "D6";
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // DATUM_DEBURRING is step 10 and CONTOUR_FINISH step 11, both with configured tools.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // Copy1, ZLEVEL_NOT_STEEP_FINISH and Copy2 take steps 12 to 14, one place later than
            // in 2.3 because CONTOUR_ROUGH_REF adds a step at 5. Copy1 and Copy2 use D4R0.3, while
            // the plain step and Copy0 use D6.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.OperationName = "PLANAR_FINISH_SEL_SURF_Copy1";
            manufacturingSchemeItem.DefaultTool = "D4R0.3";
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_NOT_STEEP_FINISH")?.ToClone();
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SEL_SURF")?.ToClone();
            manufacturingSchemeItem.OperationName = "PLANAR_FINISH_SEL_SURF_Copy2";
            manufacturingSchemeItem.DefaultTool = "D4R0.3";
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // PLANAR_TEXT ends 3.3 as step 15.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            scheme3_3.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemes.Add(scheme3_3);

            for (int i = 0; i < scheme3_3.ManufacturingSchemeItems.Count; i++)
            {
                scheme3_3.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Scheme 4.0 has no PLANAR_FINISH_SEL_SURF and no VERTICAL_PLANAR_FINISH step. It uses
            // two R1 CONTOUR_FINISH steps instead, for 11 steps.
            ManufacturingScheme scheme4_0 = new ManufacturingScheme
            {
                Name = "4.0",
                Guid = "c6ac953d-9a92-480c-b74d-65163c58514c",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5]
            };

            // 4.0 reads its own picture and, like the 2.x and 3.x schemes, uses the library at
            // index 5.
            appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_24728bc4_78ba_42cd_922b_eb9cef7f1504" + ".png";
            image = System.Drawing.Image.FromFile(appPath);
            scheme4_0.Picture = ImageHelper.ImageToBase64(image);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            scheme4_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            scheme4_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            // Side stock 1.0 replaces the configured value for CONTOUR_ROUGH in 4.0, 5.0 and 5.1
            // only. The other schemes keep the configured allowance.
            manufacturingSchemeItem.PartSideStock = 1.0;
            scheme4_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();
            scheme4_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // The plain CONTOUR_FINISH comes first here (step 5) with side stock 0.05. The renamed
            // _Copy0 follows as step 6 with only R1 set, so its stock stays as configured. This is
            // the reverse of the order in 铜电极通用.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            // Both CONTOUR_FINISH steps get R1. Side stock 0.05 on the plain one leaves its floor
            // stock as configured, unlike 铜电极通用, which sets both to 0.05.
            manufacturingSchemeItem.DefaultTool = "R1";
            manufacturingSchemeItem.PartSideStock = 0.05;
            scheme4_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // Renaming the second use keeps the two CONTOUR_FINISH steps distinct by
            // OperationName. The rename does not change OperationStep here, unlike in 铜电极通用.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            manufacturingSchemeItem.OperationName = "CONTOUR_FINISH_Copy0";
            manufacturingSchemeItem.DefaultTool = "R1";
            scheme4_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // DATUM_PLANAR_FINISH (7), DATUM_FINISH (8) and DATUM_DEBURRING (9) keep their
            // configured tools. Unlike in 2.x and 3.x, the CONTOUR_FINISH steps come before these
            // DATUM_* steps here.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            scheme4_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            scheme4_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            scheme4_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // ZLEVEL_IN_OUT appears only here and in 铜电极通用.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_IN_OUT")?.ToClone();
            scheme4_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // PLANAR_TEXT is step 11, after ZLEVEL_IN_OUT as step 10.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            scheme4_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemes.Add(scheme4_0);

            for (int i = 0; i < scheme4_0.ManufacturingSchemeItems.Count; i++)
            {
                scheme4_0.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Scheme 5.0 is 4.0 without the CONTOUR_FINISH copy, with ZLEVEL_NOT_STEEP_FINISH in
            // place of ZLEVEL_IN_OUT: 10 steps.
            ManufacturingScheme scheme5_0 = new ManufacturingScheme
            {
                Name = "5.0",
                Guid = "84bca42f-b9ba-42a0-92b9-c0c632f7c2be",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5]
            };

            // 5.0 reads its own picture and uses the same library lookup as 4.0.
            appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_a33a88c5_1b06_4bbb_b3b8_9f95fbc8aae0" + ".png";
            image = System.Drawing.Image.FromFile(appPath);
            scheme5_0.Picture = ImageHelper.ImageToBase64(image);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            scheme5_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            scheme5_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // CONTOUR_ROUGH (step 3) gets the same side stock 1.0 as in 4.0. It has to be set
            // again, because this clone is taken from the master step, not from 4.0's.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            manufacturingSchemeItem.PartSideStock = 1.0;
            scheme5_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();
            scheme5_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // With only one CONTOUR_FINISH (step 5, R1, side stock 0.05), DATUM_PLANAR_FINISH
            // moves up to step 6, one place earlier than in 4.0.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "R1";
            manufacturingSchemeItem.PartSideStock = 0.05;
            scheme5_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            scheme5_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            scheme5_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            scheme5_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // ZLEVEL_NOT_STEEP_FINISH (step 9) keeps its configured tool and stock. Of all the
            // schemes here, only 铜电极通用 changes it.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_NOT_STEEP_FINISH")?.ToClone();
            scheme5_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // PLANAR_TEXT is step 10, so 5.0 has the fewest steps of any scheme built here.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            scheme5_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemes.Add(scheme5_0);

            for (int i = 0; i < scheme5_0.ManufacturingSchemeItems.Count; i++)
            {
                scheme5_0.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Scheme 5.1 adds CONTOUR_ROUGH_REF (D6C) after DATUM_ROUGH, and moves CONTOUR_FINISH
            // after DATUM_DEBURRING with R2 instead of R1: 11 steps.
            ManufacturingScheme scheme5_1 = new ManufacturingScheme
            {
                Name = "5.1",
                Guid = "cb4a71e6-a858-4ad0-b530-ac9ef8b654ca",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5]
            };

            // 5.1 reads its own picture and keeps the same library lookup.
            appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_8fe76281_ac65_4481_9e76_85a962852722" + ".png";
            image = System.Drawing.Image.FromFile(appPath);
            scheme5_1.Picture = ImageHelper.ImageToBase64(image);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            scheme5_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            scheme5_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            manufacturingSchemeItem.PartSideStock = 1.0;
            scheme5_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();
            scheme5_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // CONTOUR_ROUGH_REF is step 5 with D6C, as in the 3.x schemes, and its ReferenceTool
            // stays as configured.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH_REF")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "D6C";
            scheme5_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // 5.1 has no PLANAR_FINISH_SEL_SURF step, so DATUM_PLANAR_FINISH, DATUM_FINISH and
            // DATUM_DEBURRING follow directly as steps 6, 7 and 8.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            scheme5_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            scheme5_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            scheme5_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // Same side stock as in 5.0 (0.05), but with tool R2. Its position after
            // DATUM_DEBURRING makes it step 9 rather than step 5.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            manufacturingSchemeItem.DefaultTool = "R2";
            manufacturingSchemeItem.PartSideStock = 0.05;
            scheme5_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_NOT_STEEP_FINISH")?.ToClone();
            scheme5_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // PLANAR_TEXT is step 11, after ZLEVEL_NOT_STEEP_FINISH as step 10.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            scheme5_1.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemes.Add(scheme5_1);

            for (int i = 0; i < scheme5_1.ManufacturingSchemeItems.Count; i++)
            {
                scheme5_1.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Scheme 6.0 sets no overrides at all. Every one of its 14 steps keeps the tool, stock
            // and names cloned from the configured operations.
            ManufacturingScheme scheme6_0 = new ManufacturingScheme
            {
                Name = "6.0",
                Guid = "6dbbc273-1b26-48df-ab4b-88a8a0b52040",
                ToolLibraryName = config.ToolLibrarys.Select(t => t.Name).ToArray()[5]
            };

            // 6.0 is the last picture read. A missing file here still discards the thirteen
            // schemes already built, because the exception leaves the method before the return.
            appPath = GetApplicationPath(string.Empty) + "ManufacturingScheme_62da0725_358e_4c6a_87b9_d7cf3a3eeb26" + ".png";
            image = System.Drawing.Image.FromFile(appPath);
            scheme6_0.Picture = ImageHelper.ImageToBase64(image);
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "TOP_ROUGH")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_TESTING")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_ROUGH")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // CONTOUR_ROUGH_REF is step 5 with the DefaultTool and ReferenceTool from the
            // configuration. The 3.x schemes and 5.1 set D6C on it, and 铜电极通用 sets D4_R with
            // D12_R.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_ROUGH_REF")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // Apart from 铜电极通用, 6.0 is the only scheme that uses PLANAR_FINISH_SELECT and
            // CONTOUR_FINISH_FLOW_CUT.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_FINISH_SELECT")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_PLANAR_FINISH")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_FINISH")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "VERTICAL_PLANAR_FINISH")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "DATUM_DEBURRING")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // CONTOUR_FINISH_FLOW_CUT is step 12 and keeps its configured ReferenceTool and floor
            // stock. 铜电极通用 empties the reference tool and sets floor stock 0.002.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "CONTOUR_FINISH_FLOW_CUT")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "ZLEVEL_NOT_STEEP_FINISH")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            // PLANAR_TEXT is step 14. That is the same count as 2.3 and 3.2, though the steps
            // themselves differ.
            manufacturingSchemeItem = masterScheme.ManufacturingSchemeItems.FirstOrDefault(x => x.OperationName == "PLANAR_TEXT")?.ToClone();
            scheme6_0.ManufacturingSchemeItems.Add(manufacturingSchemeItem);

            manufacturingSchemes.Add(scheme6_0);

            // After this loop, 6.0 runs from TOP_ROUGH at 1 to PLANAR_TEXT at 14, and the list
            // holds all 14 schemes.
            for (int i = 0; i < scheme6_0.ManufacturingSchemeItems.Count; i++)
            {
                scheme6_0.ManufacturingSchemeItems[i].StepIndex = (i + 1);
            }

            // Each scheme's steps are numbered from 1 in its own order. The master's numbering
            // follows the configuration order.
            return manufacturingSchemes;
        }
    }
}
