/*
 * Shows an NX dialog that lists electrode inspection records from the automation server, filtered
 * by a date range, a barcode, a keyword and quality-status toggles. Search fetches records into
 * searchResults, and RenderRows rebuilds the tree's top-level rows from that list without another
 * server call. Selecting a row loads its check-point children the first time it is selected, and
 * double-clicking a row opens the electrode part file. Column layout is merged from saved customer
 * data and the defaults when the dialog is shown, and widths are saved on close or cancel; the
 * column-settings menu closes the dialog so ShowReport can run the layout dialog and reopen the
 * report.
 */
using PelvaLio;
using GalnoZo.Config;
using GalnoZo.Server;
using DormeTia;
using DormeTia.Customer;
using DormeTia.Server;
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using static GalnoZo.Server.Server;

namespace ValvaNia.ElectrodeReport {
public class ElectrodeReportDialog : DialogBase {
/// <summary>
/// Customer-data key for the column setup, used for loading in EnsureTreeColumns and for saving in
/// SaveColumnWidths and ShowReport.
/// </summary>
private const string ColumnConfigKey = "c42f3b04-5d71-4e2e-a79c-electrode-report-columns";
private const int ColumnSettingsMenuId = 1;
/// <summary>
/// Default columns: the property name is the key that SetCell and the saved layout match on,
/// followed by header text, width and default order.
/// </summary>
private static readonly ColumnInfo[] DefaultColumns = new ColumnInfo[] { new ColumnInfo("PoleId", "电极编号 / 点编号", 150, 0), new ColumnInfo("Chuck", "卡盘", 95, 1), new ColumnInfo("DeviationVertical", "垂直度", 85, 2), new ColumnInfo("DeviationHorizontal", "水平度", 85, 3), new ColumnInfo("XAxis", "X轴偏置量", 105, 4), new ColumnInfo("YAxis", "Y轴偏置量", 105, 5), new ColumnInfo("ZAxis", "Z轴偏量", 105, 6), new ColumnInfo("CAxis", "C轴偏置量", 105, 7), new ColumnInfo("ElectrodeType", "电极类型", 105, 8), new ColumnInfo("Quality", "品质状态", 90, 9), new ColumnInfo("NgResult", "异常原因", 160, 10), new ColumnInfo("XAxisOverTolerance", "X轴偏置超差", 110, 11), new ColumnInfo("XBodyAxis", "X体偏置", 95, 12), new ColumnInfo("YBodyAxis", "Y形体偏置", 95, 13), new ColumnInfo("PointId", "点编号", 85, 14), new ColumnInfo("TheoryX", "理论X", 85, 15), new ColumnInfo("TheoryY", "理论Y", 85, 16), new ColumnInfo("TheoryZ", "理论Z", 85, 17), new ColumnInfo("DeviationT", "偏差T", 85, 18), new ColumnInfo("Result", "结果", 75, 19), new ColumnInfo("ToleranceMax", "上公差", 85, 20), new ColumnInfo("ToleranceMin", "下公差", 85, 21), new ColumnInfo("TheoryGap", "理论火花位", 100, 22), new ColumnInfo("ActualGap", "实测火花位", 100, 23), new ColumnInfo("FaceType", "放电面类型", 100, 24), new ColumnInfo("WorkType", "工作类型", 90, 25), new ColumnInfo("OffsetBo", "扣火花位", 85, 26), new ColumnInfo("PointType", "点类型", 85, 27), new ColumnInfo("ActualX", "实际X", 85, 28), new ColumnInfo("ActualY", "实际Y", 85, 29), new ColumnInfo("ActualZ", "实际Z", 85, 30), new ColumnInfo("ResultId", "编号", 75, 31), new ColumnInfo("ResultPoleId", "检测电极编号", 150, 32), new ColumnInfo("BarcodeId", "电极条码", 150, 33), new ColumnInfo("DataType", "数据类型", 90, 34), new ColumnInfo("CheckType", "检测类型", 85, 35), new ColumnInfo("Direction", "方向", 75, 36) };
private StringBlock barcode;
private StringBlock keyword;
private IntegerBlock sy;
private IntegerBlock sm;
private IntegerBlock sd;
private IntegerBlock ey;
private IntegerBlock em;
private IntegerBlock ed;
private Button today;
private Button twoDays;
private Button sevenDays;
private Button thirtyDays;
private Button clear;
private Button open;
private Toggle all;
private Toggle ok;
private Toggle ng;
private Toggle uncheckedStatus;
private Toggle special;
private Toggle rework;
private Tree tree;
/// <summary>
/// Maps every tree node, top-level and child, to its record; child nodes map to their parent's
/// record, so opening a check-point row opens the same electrode part.
/// </summary>
private readonly Dictionary<Node, ElectrodeInformation> rows = new Dictionary<Node, ElectrodeInformation>();
/// <summary>
/// Top-level nodes whose check points are already loaded, so OnSelect queries the server only once
/// per node.
/// </summary>
private readonly HashSet<Node> loaded = new HashSet<Node>();
private Node selectedNode;
/// <summary>
/// True while SetDays writes the date fields, so the update_cb calls those writes trigger are
/// ignored.
/// </summary>
private bool settingDates;
/// <summary>
/// Unfiltered result of the last Search; keyword and status changes filter this list locally.
/// </summary>
private List<ElectrodeInformation> searchResults = new List<ElectrodeInformation>();
/// <summary>
/// Set by the column-settings menu and read by ShowReport after Show returns.
/// </summary>
private bool showColumnSettings;
private ColumnSetupData columnSetup;
/// <summary>
/// Property name to tree column index, filled by EnsureTreeColumns; SetCell ignores keys that are
/// absent.
/// </summary>
private readonly Dictionary<string, int> columnIndexes = new Dictionary<string, int>();

/// <summary>
/// Each pass shows a fresh report dialog and disposes it. When the dialog was closed through the
/// column-settings menu, the layout dialog runs, saves only on OK, and the report opens again;
/// otherwise the method returns. Dispose exceptions with that one NX error code are swallowed.
/// </summary>
public static void ShowReport() {
while (true) {
bool showSettings = false;
ColumnSetupData settings = null;
ElectrodeReportDialog dialog = null;
try {
dialog = new ElectrodeReportDialog();
// The flag and setup are read here because the finally block disposes the dialog.
dialog.Show(); showSettings = dialog.showColumnSettings; settings = dialog.columnSetup;
} finally {
if (dialog != null) {
try { dialog.Dispose(); }
catch (NXException exception) when (exception.ErrorCode == 580013) { }
}
}
if (!showSettings) return;
using (var layout = new TreeColumnLayoutDialog { ColumnSetup = settings }) {
// Cancelling the layout dialog saves nothing, but the loop still reopens the report with the
// previous layout.
if (layout.Show() == Selection.Response.Ok) DormeTia.Customer.CustomerData.SaveCustomerData(ColumnConfigKey, layout.ColumnSetup);
}
}
}
protected override byte[] DlxResource { get { return PelvaLio.Properties.Resources.ElectrodeReportDialog; } }
protected override ResourceManager DlxLableResource { get { return null; } }
public override void initialize_cb() {
barcode = (StringBlock)Find("string0"); keyword = (StringBlock)Find("string01");
sy = (IntegerBlock)Find("integer0"); sm = (IntegerBlock)Find("integer01"); sd = (IntegerBlock)Find("integer02");
ey = (IntegerBlock)Find("integer03"); em = (IntegerBlock)Find("integer011"); ed = (IntegerBlock)Find("integer021");
today = (Button)Find("button0"); twoDays = (Button)Find("button01"); sevenDays = (Button)Find("button02");
thirtyDays = (Button)Find("button03"); clear = (Button)Find("button04"); open = (Button)Find("button05");
// The Open button stays disabled and update_cb ignores it; parts are opened by the tree's default
// action.
open.Enable = false;
all = (Toggle)Find("toggle0"); ok = (Toggle)Find("toggle01"); ng = (Toggle)Find("toggle02");
uncheckedStatus = (Toggle)Find("toggle03"); special = (Toggle)Find("toggle04"); rework = (Toggle)Find("toggle05");
tree = (Tree)Find("tree_control0");
tree.SetOnSelectHandler(OnSelect);
tree.SetOnDefaultActionHandler(OnDefaultAction);
tree.SetOnMenuHandler(OnMenu);
tree.SetOnMenuSelectionHandler(OnMenuSelection);
}

/// <summary>
/// Runs only while the tree has no columns. Each default column takes its index and visibility from
/// a saved entry with the same property name, and its width only when the saved width is at least
/// 10. Duplicate saved names keep the first entry, and unknown names are dropped. Sorting by saved
/// index, then default index, settles ties: two columns both saved at index 3 keep their default
/// relative order. The columns are then renumbered 0..n-1.
/// </summary>
private void EnsureTreeColumns() {
if (tree.NumberOfColumns != 0) return;
var saved = DormeTia.Customer.CustomerData.GetCustomerData(ColumnConfigKey) as ColumnSetupData;
var savedColumns = (saved?.ColumnInfos ?? new List<ColumnInfo>()).Where(c => c != null && !string.IsNullOrEmpty(c.PropertyName))
    .GroupBy(c => c.PropertyName).ToDictionary(g => g.Key, g => g.First());
var columns = DefaultColumns.Select(def => { savedColumns.TryGetValue(def.PropertyName, out var old); return new ColumnInfo(def.PropertyName, def.DisplayText, old != null && old.Width >= 10 ? old.Width : def.Width, old != null ? old.Index : def.Index) { Visible = old == null || old.Visible, DefaultIndex = def.Index, DefaultVisible = true }; })
    .OrderBy(c => c.Index).ThenBy(c => c.DefaultIndex).ToList();
columnSetup = new ColumnSetupData { ColumnInfos = columns };
for (int index = 0; index < columns.Count; index++) {
var column = columns[index]; column.Index = index;
// PoleId is forced visible whatever the saved setting says.
if (column.PropertyName == "PoleId") column.Visible = true;
// An NX failure is rethrown with the column position and header text.
try { tree.InsertColumn(index, column.DisplayText, column.Width); tree.SetColumnVisible(index, column.Visible); columnIndexes[column.PropertyName] = index; }
catch (NXException exception) { throw new InvalidOperationException("创建检测报告列表第 " + index.ToString() + " 列（" + column.DisplayText + "）失败，NX 错误码：" + exception.ErrorCode.ToString(), exception); }
}
}
/// <summary>
/// Copies the current tree widths into columnSetup, clamped to at least 10 to match the load
/// threshold, and persists them.
/// </summary>
private void SaveColumnWidths() {
if (columnSetup == null || tree == null) return;
foreach (ColumnInfo c in columnSetup.ColumnInfos) { int index; if (columnIndexes.TryGetValue(c.PropertyName, out index)) c.Width = Math.Max(10, tree.GetColumnWidth(index)); }
DormeTia.Customer.CustomerData.SaveCustomerData(ColumnConfigKey, columnSetup);
}
/// <summary>
/// The column-settings path closes through PerformCancel, so Cancel_cb stores the current widths in
/// columnSetup before ShowReport hands it to the layout dialog.
/// </summary>
public override int close_cb() { SaveColumnWidths(); return base.close_cb(); }
public override int Cancel_cb() { SaveColumnWidths(); return base.Cancel_cb(); }
/// <summary>
/// The same single menu item is offered whichever node or column was clicked.
/// </summary>
private void OnMenu(Tree sender, Node node, int columnId) {
var menu = sender.CreateMenu();
menu.AddMenuItem(ColumnSettingsMenuId, "列显示设置");
sender.SetMenu(menu);
}

private void OnMenuSelection(Tree sender, Node node, int menuItemId) {
if (menuItemId != ColumnSettingsMenuId) return;
showColumnSettings = true;
// Closes this dialog so ShowReport can open the layout dialog once Show returns.
theDialog.PerformCancel();
}

private void SetCell(Node node, string key, string value) {
    int index;
    if (columnIndexes.TryGetValue(key, out index)) {
        // Column index 0 is the node's own display text; other columns use per-column text. Null
        // becomes empty.
        if (index == 0) node.DisplayText = value ?? ""; else node.SetColumnDisplayText(index, value ?? "");
    }
}

private UIBlock Find(string id) { return theDialog.TopBlock.FindBlock(id); }
/// <summary>
/// Initial state: columns built, range set to today only, the all toggle on, then a first search.
/// </summary>
public override void dialogShown_cb() { EnsureTreeColumns(); SetDays(1); all.GetProperties().SetLogical("Value", true); Search(); }
public override int apply_cb() { try { Search(); return 0; } catch (Exception ex) { Error("查询失败：" + ex.Message); return 1; } }
public override int update_cb(UIBlock block) {
// Ignores events raised by SetDays' own writes to the date fields.
if (settingDates) return 0;
try {
// A shortcut button sets the dates and then falls through the chain to Search. The barcode field
// also reaches Search. Other blocks, such as the date fields themselves, return without searching.
if (block == today) SetDays(1); else if (block == twoDays) SetDays(2); else if (block == sevenDays) SetDays(7); else if (block == thirtyDays) SetDays(30);
else if (block == clear) { searchResults.Clear(); ClearTree(); return 0; }
else if (block == open) { return 0; }
else if (block == keyword || IsStatus(block)) {
// Turning on a specific status turns off the all toggle, because all short-circuits MatchesStatus.
if (block != all && IsStatus(block) && block.GetProperties().GetLogical("Value")) all.GetProperties().SetLogical("Value", false);
// Keyword and status changes only re-filter the cached searchResults.
RenderRows();
return 0;
}
else if (block != barcode) return 0;
// Reached only for the four date shortcut buttons and the barcode field.
Search();
} catch (Exception ex) { Error("查询失败：" + ex.Message); }
return 0;
}
private bool IsStatus(UIBlock b) { return b == all || b == ok || b == ng || b == uncheckedStatus || b == special || b == rework; }
/// <summary>
/// The range ends today and starts days-1 days earlier: SetDays(7) on the 10th gives the 4th to the
/// 10th.
/// </summary>
private void SetDays(int days) {
var s = DateTime.Today.AddDays(1 - days); var e = DateTime.Today; settingDates = true;
try {
sy.GetProperties().SetInteger("Value", s.Year); sm.GetProperties().SetInteger("Value", s.Month); sd.GetProperties().SetInteger("Value", s.Day);
ey.GetProperties().SetInteger("Value", e.Year); em.GetProperties().SetInteger("Value", e.Month); ed.GetProperties().SetInteger("Value", e.Day);
} finally { settingDates = false; }
}
/// <summary>
/// An impossible date, such as month 13, makes the DateTime constructor throw; apply_cb and
/// update_cb catch this and show it as an error.
/// </summary>
private static DateTime Date(IntegerBlock y, IntegerBlock m, IntegerBlock d) { return new DateTime(y.GetProperties().GetInteger("Value"), m.GetProperties().GetInteger("Value"), d.GetProperties().GetInteger("Value")); }
/// <summary>
/// Runs two queries. The first uses record-or-check dates. The second uses record dates, and its
/// extra barcodes are added only when the server returns at least one check result for them. Any
/// server failure shows an error and leaves the previous results in place.
/// </summary>
private void Search() {
var start = Date(sy, sm, sd); var end = Date(ey, em, ed);
if (end < start) { Error("结束日期不能早于开始日期。"); return; }
// The end is made inclusive: end date plus one day minus one tick is the last instant of the end
// day.
var filter = new ElectrodeInfoListFilter { FilterType = FilterTypeEnum.FilterByTime, DateType = ElectrodeListDateTypeEnum.RecordOrCheck, StartDate = start, EndDate = end.AddDays(1).AddTicks(-1) };
var list = ServerEntrance.GetElectrodeInfoList(filter, ConfigData.Config.DefaultAutomationServerConfig);
if (list.Result < 0) { Error(list.ResultInfo); return; }
var results = list.Tag ?? new List<ElectrodeInformation>();
// Barcodes are deduplicated without regard to case.
var existing = new HashSet<string>(results.Select(x => x.BarcodeId), StringComparer.OrdinalIgnoreCase);
filter.DateType = ElectrodeListDateTypeEnum.RecordDate;
var recordList = ServerEntrance.GetElectrodeInfoList(filter, ConfigData.Config.DefaultAutomationServerConfig);
if (recordList.Result < 0) { Error(recordList.ResultInfo); return; }
foreach (var x in recordList.Tag ?? new List<ElectrodeInformation>()) {
    if (string.IsNullOrWhiteSpace(x.BarcodeId) || existing.Contains(x.BarcodeId)) continue;
    var checkResult = ServerEntrance.GetElectrodeCheckResults(x.BarcodeId, ConfigData.Config.DefaultAutomationServerConfig);
    // One request per candidate barcode; a single failure aborts the whole search.
    if (checkResult.Result < 0) { Error(checkResult.ResultInfo); return; }
    if (checkResult.Tag == null || checkResult.Tag.Count == 0) continue;
    results.Add(x);
    existing.Add(x.BarcodeId);
}
searchResults = results;
RenderRows();
}
private void RenderRows() {
ClearTree();
string barcodeTerm = barcode.GetProperties().GetString("Value").Trim();
string keywordTerm = keyword.GetProperties().GetString("Value").Trim();
// Newest first, by check date, falling back to record date when CMMDate is DateTime.MinValue.
foreach (var x in searchResults.OrderByDescending(x => x.CMMDate == DateTime.MinValue ? x.RecordDate : x.CMMDate)) {
    // The barcode field matches the barcode only; the keyword matches pole name, pole id or
    // barcode. An empty term matches everything, because IndexOf of an empty string returns 0.
    if (!Contains(x.BarcodeId, barcodeTerm) || !(Contains(x.PoleName, keywordTerm) || Contains(x.PoleId, keywordTerm) || Contains(x.BarcodeId, keywordTerm))) continue;
    if (!MatchesStatus(x)) continue;
var node = tree.CreateNode("");
tree.InsertNode(node, null, null, Tree.NodeInsertOption.AlwaysLast);
SetCell(node, "PoleId", x.PoleId); SetCell(node, "Chuck", x.ClampingBlock); SetCell(node, "DeviationVertical", x.DeviationVertical.ToString("F3")); SetCell(node, "DeviationHorizontal", x.DeviationHorizontal.ToString("F3"));
SetCell(node, "XAxis", x.XAxis.ToString("F3")); SetCell(node, "YAxis", x.YAxis.ToString("F3")); SetCell(node, "ZAxis", x.ZAxis.ToString("F3")); SetCell(node, "CAxis", x.CAxis.ToString("F3"));
SetCell(node, "ElectrodeType", x.PoleType); SetCell(node, "Quality", x.Quality);
SetCell(node, "NgResult", x.NgResult); SetCell(node, "XAxisOverTolerance", GetXAxisOverTolerance(x));
SetCell(node, "XBodyAxis", x.XBodyAxis.ToString("F3")); SetCell(node, "YBodyAxis", x.YBodyAxis.ToString("F3"));
rows[node] = x;
}
}
/// <summary>
/// Returns "是" when NgResult contains either of the two phrases; otherwise returns empty, including
/// when NgResult is null.
/// </summary>
private static string GetXAxisOverTolerance(ElectrodeInformation info) {
string reason = info.NgResult ?? "";
return reason.IndexOf("X轴偏置超差", StringComparison.OrdinalIgnoreCase) >= 0 || reason.IndexOf("X轴偏移超差", StringComparison.OrdinalIgnoreCase) >= 0 ? "是" : "";
}
private static bool Contains(string text, string term) { return (text ?? "").IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0; }
/// <summary>
/// The enabled toggles are ORed. The unchecked toggle covers two labels and an empty quality, and
/// rework tests the IsRework flag rather than quality. With every toggle off, no row matches.
/// </summary>
private bool MatchesStatus(ElectrodeInformation info) {
    if (all.GetProperties().GetLogical("Value")) return true;
    string quality = (info.Quality ?? "").Trim();
    return (ok.GetProperties().GetLogical("Value") && quality == "OK")
        || (ng.GetProperties().GetLogical("Value") && quality == "NG")
        || (uncheckedStatus.GetProperties().GetLogical("Value") && (quality == "待检" || quality == "未检" || quality.Length == 0))
        || (special.GetProperties().GetLogical("Value") && quality == "特采")
        || (rework.GetProperties().GetLogical("Value") && info.IsRework);
}
/// <summary>
/// Deletes the current root node until none is left, then clears every node-keyed map so no deleted
/// node is looked up.
/// </summary>
private void ClearTree() { while (tree.RootNode != null) tree.DeleteNode(tree.RootNode); rows.Clear(); loaded.Clear(); selectedNode = null; }
/// <summary>
/// Any selected node becomes the open target; only an unloaded top-level node with a barcode
/// triggers the check-point query.
/// </summary>
private void OnSelect(Tree sender, Node node, int columnId, bool selected) {
if (!selected || node == null) return; selectedNode = node;
if (node.ParentNode != null || loaded.Contains(node)) return;
if (!rows.TryGetValue(node, out var info) || string.IsNullOrWhiteSpace(info.BarcodeId)) return;
try {
var checkResult = ServerEntrance.GetElectrodeCheckResults(info.BarcodeId, ConfigData.Config.DefaultAutomationServerConfig);
if (checkResult.Result < 0) { Error(checkResult.ResultInfo); return; }
var points = ServerEntrance.GetCheckPoints(info.PoleId, ConfigData.Config.DefaultAutomationServerConfig);
if (points.Result < 0) { Error(points.ResultInfo); return; }
var master = points.Tag ?? new List<CheckPoint>();
foreach (var result in checkResult.Tag ?? new List<ElectrodeCheckResult>()) {
    // The master point is matched on point id text and check type. When none matches, OffsetBo
    // falls back to the result's own flag and PointType is left empty.
    var point = master.FirstOrDefault(p => p.PointId.ToString() == result.PointId && p.CheckCraftType == result.CheckType);
    var child = sender.CreateNode(""); sender.InsertNode(child, node, null, Tree.NodeInsertOption.AlwaysLast);
    SetCell(child, "PoleId", "检测点 " + result.PointId); SetCell(child, "Quality", result.Result);
    SetCell(child, "PointId", result.PointId); SetCell(child, "TheoryX", result.TheoryX.ToString("F3")); SetCell(child, "TheoryY", result.TheoryY.ToString("F3")); SetCell(child, "TheoryZ", result.TheoryZ.ToString("F3"));
    SetCell(child, "DeviationT", result.DeviationT.ToString("F3")); SetCell(child, "Result", result.Result); SetCell(child, "ToleranceMax", result.ToleranceMax.ToString("F3")); SetCell(child, "ToleranceMin", result.ToleranceMin.ToString("F3"));
    SetCell(child, "TheoryGap", result.TheoryGap.ToString("F3")); SetCell(child, "ActualGap", result.ActualGap.ToString("F3")); SetCell(child, "FaceType", result.FaceType); SetCell(child, "WorkType", result.WorkType);
    SetCell(child, "OffsetBo", (point != null ? point.IsOffsetSparkGap : result.OffsetBo) ? "是" : "否"); SetCell(child, "PointType", point?.PointType); SetCell(child, "ActualX", result.ActualX.ToString("F3")); SetCell(child, "ActualY", result.ActualY.ToString("F3")); SetCell(child, "ActualZ", result.ActualZ.ToString("F3"));
    // An Id of 0 is shown blank, and a missing pole id or barcode falls back to the parent
    // record's value.
    SetCell(child, "ResultId", result.Id == 0 ? "" : result.Id.ToString()); SetCell(child, "ResultPoleId", string.IsNullOrWhiteSpace(result.PoleId) ? info.PoleId : result.PoleId); SetCell(child, "BarcodeId", string.IsNullOrWhiteSpace(result.BarcodeId) ? info.BarcodeId : result.BarcodeId);
    SetCell(child, "DataType", result.DataType); SetCell(child, "CheckType", result.CheckType); SetCell(child, "Direction", result.Direction);
    rows[child] = info;
}
// The node is marked loaded only after every child is added, so a failed query is retried on the
// next selection.
loaded.Add(node); node.Expand(Node.ExpandOption.Expand);
} catch (Exception ex) { Error("读取检测点失败：" + ex.Message); }
}
private void OnDefaultAction(Tree sender, Node node, int columnId) { selectedNode = node; OpenSelectedPart(); }
/// <summary>
/// Builds ReadOnlyFilePath/MouldId/ElectrodeFolder/PoleId.prt. MouldId and PoleId must be bare
/// names with no directory parts, so the path cannot leave the configured folder.
/// </summary>
private void OpenSelectedPart() {
    if (selectedNode == null || !rows.TryGetValue(selectedNode, out var info)) return;
    MeasurementResultTepmlate config = ConfigData.Config.DefaultElectrodeMeasurementResultConfig;
    if (config == null || string.IsNullOrWhiteSpace(config.ReadOnlyFilePath)) { Error("未配置检测图档读取路径。"); return; }
    if (string.IsNullOrWhiteSpace(info.MouldId) || string.IsNullOrWhiteSpace(info.PoleId) || Path.GetFileName(info.MouldId) != info.MouldId || Path.GetFileName(info.PoleId) != info.PoleId) { Error("电极或模具编号无效。"); return; }
    string path = Path.Combine(config.ReadOnlyFilePath, info.MouldId, config.ElectrodeFolder, info.PoleId + ".prt");
    if (!File.Exists(path)) { Error("图档不存在：" + path); return; }
    // Opens the file as the base display part and disposes the returned load status.
    try { PartLoadStatus status; theSession.Parts.OpenBaseDisplay(path, out status); status?.Dispose(); }
    catch (Exception ex) { Error("打开图档失败：" + ex.Message); }
}
/// <summary>
/// A null message is replaced by a default text before display.
/// </summary>
private static void Error(string message) { theUI.NXMessageBox.Show("查看检测报告", NXMessageBox.DialogType.Error, message ?? "未知错误"); }
}
}
