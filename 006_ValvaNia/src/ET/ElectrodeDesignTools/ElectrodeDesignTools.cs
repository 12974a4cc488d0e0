using System;
using System.Linq;
using System.Resources;
using NXOpen.BlockStyler;
using ValvaNia.Base;
using ValvaNia.ElectrodeTools;

namespace ValvaNia.ET.ElectrodeDesignTools
{
    /// <summary>
    /// 电极设计工具 (menu action Mt_Electrode_Design_Tools): one dialog that offers the electrode
    /// design tools of the menu; OK runs the chosen one.
    /// </summary>
    public class ElectrodeDesignTools
    {
        /// <summary>The tools, by their menu action name (whose label the dialog shows).</summary>
        internal static readonly Tuple<string, Action>[] Tools =
        {
            Tuple.Create<string, Action>("Mt_Create_Electrode_Body", ValvaNia.ElectrodeTools.CreateElectrodeBody.Main),
            Tuple.Create<string, Action>("Mt_Create_Electrode_Cylinder", CreateElectrodeCylinder.Main),
            Tuple.Create<string, Action>("Mt_Plane_Split_Body", SplitBodyManage.SplitBodyFaceOrPlane),
            Tuple.Create<string, Action>("Mt_Point_Split_Body", SplitBodyManage.SplitBodyPoint),
            Tuple.Create<string, Action>("Mt_Three_Point_Split_Body", SplitBodyManage.SplitBodyThreePoints),
            Tuple.Create<string, Action>("Mt_Line_Split_Body", SplitBodyManage.SplitBodyOnlyLine),
            Tuple.Create<string, Action>("Mt_Rectangular_Split_Body", SplitBodyManage.SplitBodyRectangle),
            Tuple.Create<string, Action>("Mt_Hole_Bottom_Avoiding", ReplaceFlatManage.AvoidingBottomHole),
            Tuple.Create<string, Action>("Mt_Top_Face_Replace_Plane", ReplaceFlatManage.ReplaceFlat),
            Tuple.Create<string, Action>("Mt_Flatten_The_Curve", FlattenLinesManage.FlattenCurveFace),
            Tuple.Create<string, Action>("Mt_Fast_Remove_Params", RemoveParamsDialog.Main),
            Tuple.Create<string, Action>("Mt_Delete_Body_Attributes", DeleteBodyAttributes.Main),
            Tuple.Create<string, Action>("Mt_Delete_Face_Attributes", DeleteFaceAttributes.Main),
        };

        public static void Main()
        {
            var dialog = new ElectrodeDesignToolsDialog();
            try
            {
                if (dialog.Show() != NXOpen.Selection.Response.Ok || dialog.Selected < 0) return;
            }
            finally
            {
                dialog.Dispose();
            }
            // The tool runs after the dialog has closed, as it shows dialogs of its own.
            Tools[dialog.Selected].Item2();
        }
    }

    /// <summary>The chooser: the enumeration enumTool lists the tools' menu labels.</summary>
    internal class ElectrodeDesignToolsDialog : DialogBase
    {
        private Enumeration enumTool;

        /// <summary>Index into ElectrodeDesignTools.Tools of the tool chosen on OK; -1 before.</summary>
        public int Selected { get; private set; } = -1;

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ElectrodeDesignToolsDialog;

        protected override ResourceManager DlxLableResource => null;

        internal static string Label(string action)
        {
            return PelvaLio.Language.ResourceManager.GetString(action) ?? action;
        }

        public override void initialize_cb()
        {
            enumTool = (Enumeration)theDialog.TopBlock.FindBlock("enumTool");
            enumTool.SetEnumMembers(ElectrodeDesignTools.Tools.Select(t => Label(t.Item1)).ToArray());
        }

        public override void dialogShown_cb()
        {
        }

        public override int update_cb(UIBlock block)
        {
            return 0;
        }

        public override int apply_cb()
        {
            Selected = Array.FindIndex(ElectrodeDesignTools.Tools, t => Label(t.Item1) == enumTool.ValueAsString);
            return 0;
        }
    }
}
