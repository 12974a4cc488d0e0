// Replacement for the automation server (not the real server): only the routes the add-in calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using static AutomationServer.Store;

namespace AutomationServer
{
    /// <summary>
    /// The routes DorlaRen's JvElectrodeV9 calls for the jobs of the add-in (ServerEntrance), each
    /// reading and writing the stored tables: Mk_MouldRes (electrode and part list, key ResId),
    /// El_PoleInfo (electrode barcodes), El_CheckData, El_Coordinate, El_PartCheckData,
    /// Nc_ProgramBill (program bills, key Program.BillId), PoleDemand, and uploaded files.
    /// Requests run one at a time.
    /// </summary>
    public class Routes
    {
        private readonly Store store;
        private readonly object gate = new object();
        private readonly HashSet<string> tickets = new HashSet<string>();
        private readonly Dictionary<string, Func<Request, object>> map;

        /// <summary>ResDataTypeEnum of the client: names to the numbers it sends.</summary>
        private static readonly Dictionary<string, int> ResDataTypes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        { ["Standard"] = 0, ["Mould"] = 10, ["Part"] = 20, ["Pole"] = 30, ["All"] = 40 };
        private const int Delete = 8; // DataStateEnum.Delete

        public Routes(Store store)
        {
            this.store = store;
            map = new Dictionary<string, Func<Request, object>>(StringComparer.OrdinalIgnoreCase)
            {
                ["GET /api/config/GetServerDate"] = r => DateTime.Now,
                ["GET /api/config/GetEl_SystemConfig"] = r => store.Table("El_SystemConfig"),
                ["GET /api/ElectrodeAuto/GetMk_MouldRes"] = GetMouldRes,
                ["GET /api/ElectrodeAuto/GetMk_MouldResById"] = r => MouldRes(r.Query("ResId")),
                ["POST /api/ElectrodeAuto/SaveUpdateDataByNxTool"] = SaveMouldRes,
                ["POST /api/ElectrodeAuto/SaveData"] = SaveMouldRes,
                ["POST /api/ElectrodeAuto/UpdateMk_MouldResCheck"] = UpdateMouldResCheck,
                ["POST /api/ElectrodeAuto/InsertEl_CheckData"] = r => InsertCheckData((JArray)r.Json()),
                ["GET /api/ElectrodeAuto/GetEl_CheckData"] = r => Rows("El_CheckData").Where(c => Same(Text(c, "PoleId"), r.Query("PoleId"))).ToList(),
                ["GET /api/ElectrodeAuto/GetIsCheckData"] = r => Rows("El_CheckData").Any(c => Same(Text(c, "PoleId"), r.Query("PoleId"))),
                ["GET /api/ElectrodeAuto/GetEl_CheckResult"] = r => Rows("El_CheckResult").Where(c => Same(Text(c, "BarcodeId"), r.Query("BarcodeId"))).ToList(),
                ["POST /api/ElectrodeAuto/DeleteElectrodeDetection"] = DeleteDetection,
                ["POST /api/ElectrodeAuto/InsertEl_Coordinate"] = InsertCoordinates,
                ["GET /api/ElectrodeAuto/GetElectorComponent"] = r => Rows("El_Coordinate").Where(c => Same(Text(c, "PoleId"), r.Query("PoleId")))
                    .Select(c => Text(c, "ComponentId")).Where(id => !string.IsNullOrEmpty(id)).Distinct(StringComparer.OrdinalIgnoreCase).ToList(),
                ["POST /api/ElectrodeAuto/DeleteElectorComponent"] = DeleteComponents,
                ["POST /api/ElectrodeAuto/SaveSubmitPoleDemand"] = SubmitPoleDemand,
                ["GET /api/ElectrodeAuto/SelectEl_PoleInfoByBarCode"] = r => PoleViews().FirstOrDefault(v => Same(Text(v, "BarcodeId"), r.Query("BarcodeId"))),
                ["POST /api/ElectrodeAuto/GetElectrodeList"] = GetElectrodeList,
                ["GET /api/ElectrodeAuto/GetPartCheckData"] = r => Rows("El_PartCheckData").Where(c => Same(Text(c, "PartId"), r.Query("PartId"))).ToList(),
                ["POST /api/ElectrodeAuto/InsertEl_PartCheckData"] = InsertPartCheckData,
                ["GET /api/Program/GetNewProgram"] = r => NewProgram(),
                ["POST /api/Program/SaveProgram"] = SaveProgram,
                ["POST /api/Program/GetProgram"] = GetProgram,
                ["GET /api/Program/GetProgramObject"] = r => Rows("Nc_ProgramBill").FirstOrDefault(b => Same(Text(b["Program"], "BillId"), r.Query("BillId"))),
                ["POST /api/FilePost/UploadMultipleFiles"] = UploadMultipleFiles,
                ["POST /api/FilePost/UploadFileShard"] = UploadFileShard,
                ["POST /api/FilePost/GetFileList"] = GetFileList,
                ["POST /api/FilePost/DeleteFile"] = DeleteFile,
                ["POST /api/FilePost/UploadingFile"] = UploadingFile,
            };
        }

        public Func<Request, object> Find(string key) =>
            map.TryGetValue(key, out var handler) ? r => { lock (gate) return handler(r); } : (Func<Request, object>)null;

        private IEnumerable<JObject> Rows(string table) => store.Rows(table);

        private static object Result(int result, string info) => new JObject { ["Result"] = result, ["ResultInfo"] = info };

        // ---------- login ----------

        /// <summary>
        /// Hands out a ticket for {UserName, PassWord}. With a users.json ({"name": "password"}) in
        /// the data folder only those users get in; without one any non-empty user name does.
        /// </summary>
        public object Login(Request r)
        {
            var body = r.Json();
            string user = Text(body, "UserName"), password = Text(body, "PassWord");
            if (string.IsNullOrWhiteSpace(user)) throw new ApiError(401, "User name missing");
            string usersFile = Path.Combine(store.Dir, "users.json");
            if (File.Exists(usersFile) && Text(JObject.Parse(File.ReadAllText(usersFile)), user) != password)
                throw new ApiError(401, "User name or password wrong");
            string ticket = Guid.NewGuid().ToString("N");
            lock (tickets) tickets.Add(ticket);
            return new JObject { ["ticket"] = ticket };
        }

        /// <summary>The client sends "Authorization: Ba &lt;ticket&gt;".</summary>
        public bool IsTicketValid(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Ba ")) return false;
            lock (tickets) return tickets.Contains(authorization.Substring(3).Trim());
        }

        // ---------- electrode and part list (Mk_MouldRes) ----------

        private JObject MouldRes(string resId) => Rows("Mk_MouldRes").FirstOrDefault(m => Same(Text(m, "ResId"), resId));

        private object GetMouldRes(Request r)
        {
            string type = r.Query("ResDataType"), mould = r.Query("MouldId");
            return Rows("Mk_MouldRes").Where(m => Same(Text(m, "MouldId"), mould) && IsType(m, type)).ToList();
        }

        private static bool IsType(JObject m, string type)
        {
            if (string.IsNullOrEmpty(type) || Same(type, "All")) return true;
            string stored = Text(m, "ResDataType");
            return Same(stored, type) || Same(Text(m, "DataType"), type) || (ResDataTypes.TryGetValue(type, out int n) && stored == n.ToString());
        }

        /// <summary>Adds new records, updates those with a known ResId, removes those marked Delete.</summary>
        private object SaveMouldRes(Request r)
        {
            int saved = 0, deleted = 0;
            foreach (JObject m in (JArray)r.Json())
            {
                string resId = Text(m, "ResId")?.Trim();
                if (string.IsNullOrEmpty(resId)) throw new ApiError(400, "ResId missing");
                var stored = MouldRes(resId);
                if ((int)Num(m, "DataState") == Delete)
                {
                    if (stored != null) { stored.Remove(); deleted++; }
                    continue;
                }
                m["ResId"] = resId;
                m["DataState"] = 0;
                m.Remove("Id");
                if (stored != null) Merge(stored, m);
                else store.Insert("Mk_MouldRes", m);
                saved++;
            }
            store.Save("Mk_MouldRes");
            return Result(0, $"{saved} saved, {deleted} deleted");
        }

        /// <summary>Writes the check fields onto stored electrodes; an unknown ResId is an error.</summary>
        private object UpdateMouldResCheck(Request r)
        {
            var list = ((JArray)r.Json()).OfType<JObject>().ToList();
            var missing = list.Select(m => Text(m, "ResId")).Where(id => MouldRes(id) == null).ToList();
            if (missing.Count > 0) throw new ApiError(404, "Electrode not in the list: " + string.Join(", ", missing));
            foreach (var m in list)
            {
                m.Remove("Id");
                m["DataState"] = 0;
                Merge(MouldRes(Text(m, "ResId")), m);
            }
            store.Save("Mk_MouldRes");
            return true;
        }

        // ---------- check points, coordinates ----------

        /// <summary>
        /// The points of one electrode and check type replace those stored before; the
        /// electrode's CNCChcekdata/WEDMChcekdata date is set.
        /// </summary>
        private object InsertCheckData(JArray points)
        {
            var groups = points.OfType<JObject>().GroupBy(p => (Text(p, "PoleId") ?? "").Trim().ToUpperInvariant() + "\0" + Text(p, "CheckType")).ToList();
            foreach (var group in groups)
            {
                var first = group.First();
                string pole = Text(first, "PoleId"), checkType = Text(first, "CheckType");
                foreach (var old in Rows("El_CheckData").Where(c => Same(Text(c, "PoleId"), pole) && Text(c, "CheckType") == checkType).ToList()) old.Remove();
                foreach (var p in group) store.Insert("El_CheckData", p);
                var electrode = MouldRes(pole);
                if (electrode != null && (checkType == "CNC" || checkType == "WEDM")) electrode[checkType + "Chcekdata"] = DateTime.Now;
            }
            store.Save("El_CheckData");
            store.Save("Mk_MouldRes");
            return Result(0, points.Count + " points saved");
        }

        private object DeleteDetection(Request r)
        {
            var body = r.Json();
            var poles = (body["PoleIds"] as JArray ?? new JArray()).Select(p => p.ToString()).ToList();
            string checkType = Text(body, "CheckType");
            var gone = Rows("El_CheckData").Where(c => poles.Any(p => Same(p, Text(c, "PoleId"))) && Same(Text(c, "CheckType"), checkType)).ToList();
            gone.ForEach(c => c.Remove());
            foreach (var electrode in poles.Select(MouldRes).Where(m => m != null && (checkType == "CNC" || checkType == "WEDM")))
                electrode[checkType + "Chcekdata"] = null;
            store.Save("El_CheckData");
            store.Save("Mk_MouldRes");
            return Result(0, gone.Count + " points deleted");
        }

        /// <summary>Coordinates of one electrode component replace those stored before.</summary>
        private object InsertCoordinates(Request r)
        {
            var list = ((JArray)r.Json()).OfType<JObject>().ToList();
            foreach (var c in list)
                foreach (var old in Rows("El_Coordinate").Where(o => Same(Text(o, "PoleId"), Text(c, "PoleId")) && Same(Text(o, "ComponentId"), Text(c, "ComponentId"))).ToList())
                    old.Remove();
            foreach (var c in list)
            {
                store.Insert("El_Coordinate", c);
                var electrode = MouldRes(Text(c, "PoleId"));
                if (electrode != null) electrode["CoordinateDate"] = DateTime.Now;
            }
            store.Save("El_Coordinate");
            store.Save("Mk_MouldRes");
            return Result(0, list.Count + " coordinates saved");
        }

        private object DeleteComponents(Request r)
        {
            var body = r.Json();
            string pole = Text(body, "PoleId");
            var ids = (body["ComponentIds"] as JArray ?? new JArray()).Select(p => p.ToString()).ToList();
            var gone = Rows("El_Coordinate").Where(c => Same(Text(c, "PoleId"), pole) && ids.Any(id => Same(id, Text(c, "ComponentId")))).ToList();
            gone.ForEach(c => c.Remove());
            store.Save("El_Coordinate");
            return Result(0, gone.Count + " coordinates deleted");
        }

        // ---------- material and production demand, barcodes ----------

        /// <summary>
        /// Keeps the demand bill, adds the demanded quantities to each electrode record (which
        /// GetMk_MouldResDemandIds reads back) and, for production, makes one barcode record
        /// (El_PoleInfo) per fine (F), rough (R) and semi-finish (S) count.
        /// </summary>
        private object SubmitPoleDemand(Request r)
        {
            var body = (JObject)r.Json();
            var lines = (body["SubmitPoleDemands"] as JArray ?? new JArray()).OfType<JObject>().ToList();
            if (lines.Count == 0) return Result(-1, "No demand lines");
            var missing = lines.Where(l => MouldRes(Text(l, "ResId")) == null).Select(l => Text(l, "ResId")).ToList();
            if (missing.Count > 0) return Result(-1, "Electrode not in the list: " + string.Join(", ", missing));
            string billId = string.IsNullOrWhiteSpace(Text(body, "BillId")) ? store.NextNumber("PD") : Text(body, "BillId").Trim();
            foreach (var line in lines)
            {
                var electrode = MouldRes(Text(line, "ResId"));
                decimal fine = Num(line, "Quantity"), rough = Num(line, "QuantityA"), semi = Num(line, "QuantityB");
                if (Flag(line, "MaterialsDemanding")) electrode["MaterialsDemand"] = Num(electrode, "MaterialsDemand") + fine + rough + semi;
                if (!Flag(line, "ProduceDemanding")) continue;
                electrode["ProduceDemand"] = Num(electrode, "ProduceDemand") + fine;
                electrode["ProduceDemandA"] = Num(electrode, "ProduceDemandA") + rough;
                electrode["ProduceDemandB"] = Num(electrode, "ProduceDemandB") + semi;
                foreach (var (type, count) in new[] { ("F", fine), ("R", rough), ("S", semi) })
                {
                    if (count <= 0) continue;
                    store.Insert("El_PoleInfo", new JObject
                    {
                        ["BarcodeId"] = billId + "-" + Text(line, "ResId") + "-" + type,
                        ["PoleId"] = Text(line, "ResId"),
                        ["PoleName"] = Text(line, "ResName"),
                        ["PoleType"] = type,
                        ["Quantity"] = count,
                        ["MouldId"] = Text(line, "MouldId"),
                        ["Material"] = Text(line, "Material"),
                        ["ClassId"] = Text(line, "ClassBill"),
                        ["RecordDate"] = DateTime.Now,
                        ["State"] = "Submit",
                        ["DataType"] = "Pole",
                    });
                }
            }
            body["BillId"] = billId;
            body["WorkDate"] = DateTime.Now;
            store.Insert("PoleDemand", body);
            store.Save("PoleDemand");
            store.Save("El_PoleInfo");
            store.Save("Mk_MouldRes");
            return new JObject { ["Result"] = 0, ["ResultInfo"] = billId, ["Tag"] = new JObject { ["BillType"] = "PoleDemand", ["PrintBarcodeData"] = null } };
        }

        /// <summary>
        /// El_vPoleInfoAndMouldRes: each barcode record over its electrode record, the electrode's
        /// own material, name, type and craft kept as ResMaterial, ResName, ResType, ResCraft.
        /// </summary>
        private IEnumerable<JObject> PoleViews()
        {
            foreach (var pole in Rows("El_PoleInfo"))
            {
                var electrode = MouldRes(Text(pole, "PoleId"));
                var view = electrode == null ? new JObject() : (JObject)electrode.DeepClone();
                if (electrode != null)
                {
                    view["ResMaterial"] = electrode["Material"];
                    view["ResName"] = electrode["ResName"];
                    view["ResType"] = electrode["ResType"];
                    view["ResCraft"] = electrode["Craft"];
                }
                Merge(view, pole);
                yield return view;
            }
        }

        /// <summary>Dates by ElectrodeListFilter.DateType (the client sends the Chinese names).</summary>
        private static readonly Dictionary<string, string> DateFields = new Dictionary<string, string>
        {
            ["提交"] = "RecordDate", ["备料"] = "PrintDate", ["加工"] = "CNCStart", ["检测"] = "CMMDate",
            ["放电"] = "EDMStart", ["入库"] = "StorageIn", ["出库"] = "StorageOut",
        };

        /// <summary>
        /// LoadType "Keyword": the keyword found in barcode, electrode, mould or name. "Search":
        /// that, and the date named by DateType between StartDate and EndDate.
        /// </summary>
        private object GetElectrodeList(Request r)
        {
            var filter = r.Json();
            string keyword = Text(filter, "Keyword");
            IEnumerable<JObject> views = PoleViews();
            if (!string.IsNullOrWhiteSpace(keyword))
                views = views.Where(v => new[] { "BarcodeId", "PoleId", "MouldId", "PoleName" }
                    .Any(f => (Text(v, f) ?? "").IndexOf(keyword.Trim(), StringComparison.OrdinalIgnoreCase) >= 0));
            if (Same(Text(filter, "LoadType"), "Search") && DateFields.TryGetValue(Text(filter, "DateType") ?? "", out string field))
            {
                DateTime start = Date(filter, "StartDate") ?? DateTime.MinValue, end = Date(filter, "EndDate") ?? DateTime.MaxValue;
                views = views.Where(v => Date(v, field) >= start && Date(v, field) <= end);
            }
            if (Flag(filter, "IsLoadRFIDNot")) views = views.Where(v => !string.IsNullOrEmpty(Text(v, "IDCodeRFID")));
            return views.ToList();
        }

        // ---------- part check data ----------

        /// <summary>
        /// The part's check record replaces the one with the same CheckGuid (or part and check
        /// type); its points replace those of the same part and check type.
        /// </summary>
        private object InsertPartCheckData(Request r)
        {
            var body = r.Json();
            var data = body["El_PartCheckData"] as JObject ?? throw new ApiError(400, "El_PartCheckData missing");
            string guid = Text(data, "CheckGuid");
            foreach (var old in Rows("El_PartCheckData").Where(p => string.IsNullOrEmpty(guid)
                ? Same(Text(p, "PartId"), Text(data, "PartId")) && Text(p, "CheckType") == Text(data, "CheckType")
                : Text(p, "CheckGuid") == guid).ToList())
                old.Remove();
            store.Insert("El_PartCheckData", data);
            store.Save("El_PartCheckData");
            var points = body["CheckDatas"] as JArray ?? new JArray();
            InsertCheckData(points);
            return Result(0, Text(data, "PartId") + ": " + points.Count + " points saved");
        }

        // ---------- program bills ----------

        /// <summary>A new bill: a fresh BillId (NC + date + number) and BillGuid, nothing stored yet.</summary>
        private object NewProgram()
        {
            string guid = Guid.NewGuid().ToString();
            return new JObject
            {
                ["Program"] = new JObject { ["BillId"] = store.NextNumber("NC"), ["BillGuid"] = guid, ["WorkDate"] = DateTime.Now, ["DataState"] = 2 },
                ["ProgramList"] = new JArray(),
                ["DataState"] = 2,
                ["Annexs"] = new JObject { ["ResGuid"] = guid, ["AnnexList"] = new JArray() },
            };
        }

        /// <summary>
        /// Stores the bill under Program.BillId, replacing the stored one; rows and attachments
        /// marked Delete (or listed in Annexs.DeleteData) are dropped.
        /// </summary>
        private object SaveProgram(Request r)
        {
            var bill = (JObject)r.Json();
            var program = bill["Program"] as JObject ?? throw new ApiError(400, "Program missing");
            string billId = Text(program, "BillId");
            if (string.IsNullOrWhiteSpace(billId)) throw new ApiError(400, "BillId missing");
            if (string.IsNullOrWhiteSpace(Text(program, "BillGuid"))) program["BillGuid"] = Guid.NewGuid().ToString();
            Keep(bill["ProgramList"] as JArray);
            if (bill["Annexs"] is JObject annex)
            {
                var deleted = (annex["DeleteData"] as JArray ?? new JArray()).Select(d => Text(d, "Id")).ToList();
                var list = annex["AnnexList"] as JArray;
                foreach (var file in list?.OfType<JObject>().Where(f => deleted.Contains(Text(f, "Id"))).ToList() ?? new List<JObject>()) file.Remove();
                Keep(list);
                annex.Remove("DeleteData");
            }
            program["DataState"] = 0;
            program.Remove("Nc_ProgramList");
            bill["DataState"] = 0;
            foreach (var old in Rows("Nc_ProgramBill").Where(b => Same(Text(b["Program"], "BillId"), billId)).ToList()) old.Remove();
            store.Table("Nc_ProgramBill").Add(bill);
            store.Save("Nc_ProgramBill");
            return billId;
        }

        private static void Keep(JArray rows)
        {
            if (rows == null) return;
            foreach (var row in rows.OfType<JObject>().Where(x => (int)Num(x, "DataState") == Delete).ToList()) row.Remove();
            foreach (var row in rows.OfType<JObject>()) row["DataState"] = 0;
        }

        /// <summary>Bill headers of a part (ResId), with their rows; dates narrow by WorkDate when given.</summary>
        private object GetProgram(Request r)
        {
            var query = r.Json();
            string resId = Text(query, "ResId");
            DateTime start = Date(query, "StartDate") ?? DateTime.MinValue, end = Date(query, "EndDate") ?? DateTime.MinValue;
            bool dated = start.Year > 1 && end.Year > 1;
            return Rows("Nc_ProgramBill").Where(b => Same(Text(b["Program"], "ResId"), resId)).Select(b =>
            {
                var program = (JObject)b["Program"].DeepClone();
                program["Nc_ProgramList"] = b["ProgramList"]?.DeepClone() ?? new JArray();
                return program;
            }).Where(p => !dated || (Date(p, "WorkDate") >= start && Date(p, "WorkDate") <= end)).ToList();
        }

        // ---------- files ----------

        /// <summary>
        /// Each part carries the file, with headers FileName (UTF-8 name in Base64), RelatedID and
        /// FileInformationType; stored as Files/&lt;type&gt;/&lt;RelatedID&gt;/&lt;name&gt;.
        /// </summary>
        private object UploadMultipleFiles(Request r)
        {
            var parts = Part.Parse(r.Raw.ContentType, r.Body).Where(p => p.Header("FileName") != null).ToList();
            if (parts.Count == 0) return Result(-1, "No files");
            foreach (var part in parts)
            {
                string name = SafeName(Encoding.UTF8.GetString(Convert.FromBase64String(part.Header("FileName"))));
                string folder = store.FileFolder(part.Header("FileInformationType"), part.Header("RelatedID"));
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(Path.Combine(folder, name), part.Data);
            }
            return Result(0, parts.Count + " files saved");
        }

        /// <summary>
        /// One shard (index of total) of a big file; form fields data, index, total, FileName
        /// (Base64), RelatedID, FileInformationType. The file is put together when all are in.
        /// </summary>
        private object UploadFileShard(Request r)
        {
            var form = Part.Parse(r.Raw.ContentType, r.Body).ToDictionary(p => p.Name ?? "", StringComparer.OrdinalIgnoreCase);
            Part Field(string n) => form.TryGetValue(n, out var p) ? p : throw new ApiError(400, n + " missing");
            int index = int.Parse(Field("index").Text), total = int.Parse(Field("total").Text);
            string name = SafeName(Encoding.UTF8.GetString(Convert.FromBase64String(Field("FileName").Text)));
            string folder = store.FileFolder(Field("FileInformationType").Text, Field("RelatedID").Text);
            string shards = Path.Combine(store.Dir, "Shards", Math.Abs((folder + "/" + name).GetHashCode()).ToString());
            Directory.CreateDirectory(shards);
            File.WriteAllBytes(Path.Combine(shards, index.ToString()), Field("data").Data);
            if (Enumerable.Range(0, total).Any(i => !File.Exists(Path.Combine(shards, i.ToString()))))
                return Result(0, $"shard {index + 1} of {total} received");
            Directory.CreateDirectory(folder);
            using (var target = File.Create(Path.Combine(folder, name)))
                for (int i = 0; i < total; i++)
                {
                    var bytes = File.ReadAllBytes(Path.Combine(shards, i.ToString()));
                    target.Write(bytes, 0, bytes.Length);
                }
            Directory.Delete(shards, true);
            return Result(0, name + " saved");
        }

        /// <summary>The files stored under {RelatedID, FileInformationType}.</summary>
        private object GetFileList(Request r)
        {
            var q = r.Json();
            var folder = new DirectoryInfo(store.FileFolder(Text(q, "FileInformationType"), Text(q, "RelatedID")));
            if (!folder.Exists) return new List<JObject>();
            return folder.GetFiles().Select(f => new JObject
            {
                ["FileName"] = f.Name, ["FileSize"] = f.Length, ["ContentType"] = "application/octet-stream",
                ["LastModified"] = f.LastWriteTime, ["SupportsRangeRequests"] = false,
            }).ToList();
        }

        private object DeleteFile(Request r)
        {
            var q = r.Json();
            string file = Path.Combine(store.FileFolder(Text(q, "FileInformationType"), Text(q, "RelatedID")), SafeName(Text(q, "FileName")));
            if (!File.Exists(file)) return Result(-1, "File not found: " + Text(q, "FileName"));
            File.Delete(file);
            return Result(0, Text(q, "FileName") + " deleted");
        }

        /// <summary>
        /// A Base64 file for a path on the server (FilePath, e.g. DwgFilePath\mould\QC\name);
        /// kept under Files/Path/ with that path's folders. Without FilePath it is the picture of
        /// ItemId: Files/Image/&lt;ItemId&gt;&lt;FileSuffix&gt;.
        /// </summary>
        private object UploadingFile(Request r)
        {
            var dto = r.Json();
            string target = Text(dto, "FilePath");
            string file = string.IsNullOrWhiteSpace(target)
                ? Path.Combine(store.FileFolder("Image"), SafeName(Text(dto, "ItemId") + Text(dto, "FileSuffix")))
                : Path.Combine(store.FileFolder("Path", Path.GetDirectoryName(target.Replace('\\', '/'))), SafeName(target));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, Convert.FromBase64String(Text(dto, "FileContent") ?? ""));
            return Result(0, Path.GetFileName(file) + " saved");
        }
    }
}
