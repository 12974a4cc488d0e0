using GalnoZo.CAM;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace ValvaNia.CAM
{
    /// <summary>
    /// NX 单号快照持久化层：写入前缀 MtEpV2S1 的 User Attribute，内容版本 v=4。
    /// 分块长度 100，便于 NX User Attribute 存储。
    /// </summary>
    public static class ElectrodeProgramPageSnapshotStoreV2
    {
        /// <summary>
        /// Name of the header attribute that holds the total text length; chunk attributes are
        /// named from it, e.g. MtEpV2S1_0000.
        /// </summary>
        private const string Prefix = "MtEpV2S1";
        /// <summary>
        /// Maximum characters per chunk attribute; a 250-character text is stored as chunks of 100,
        /// 100 and 50.
        /// </summary>
        private const int ChunkLength = 100;
        /// <summary>
        /// Written as the v= token, and also used by Decode when that token cannot be parsed as an
        /// integer.
        /// </summary>
        private const int CurrentVersion = 4;

        private static readonly List<FieldSpec> ItemFields = BuildItemFields();

        /// <summary>
        /// Pairs an OperationItemData property name with the type that selects the value tag during
        /// encoding.
        /// </summary>
        private sealed class FieldSpec
        {
            public string Name;
            public Type Type;

            public FieldSpec(string name, Type type)
            {
                Name = name;
                Type = type;
            }
        }

        /// <summary>
        /// Each name must match a public instance property of OperationItemData, or EncodeItem
        /// skips it. Enum-typed entries fall through to the e tag in EncodeValue.
        /// </summary>
        private static List<FieldSpec> BuildItemFields()
        {
            List<FieldSpec> f = new List<FieldSpec>();
            f.Add(new FieldSpec("OperationName", typeof(string)));
            f.Add(new FieldSpec("Name", typeof(string)));
            f.Add(new FieldSpec("DefaultTool", typeof(string)));
            f.Add(new FieldSpec("Cutting", typeof(string)));
            f.Add(new FieldSpec("ReferenceTool", typeof(string)));
            f.Add(new FieldSpec("OperationTemplate", typeof(string)));
            f.Add(new FieldSpec("OperationTypeName", typeof(string)));
            f.Add(new FieldSpec("MachiningMethod", typeof(CuttingParameterTypeEnum)));
            f.Add(new FieldSpec("OperationStep", typeof(OperationStepEnum)));
            f.Add(new FieldSpec("SelectionStrategy", typeof(ManufacturingSchemeItem.SelectionStrategyEnum)));
            f.Add(new FieldSpec("PartSideStock", typeof(double)));
            f.Add(new FieldSpec("PartFloorStock", typeof(double)));
            f.Add(new FieldSpec("Tolerance", typeof(double)));
            f.Add(new FieldSpec("isSetReferenceTool", typeof(bool)));
            f.Add(new FieldSpec("StepIndex", typeof(int)));
            f.Add(new FieldSpec("Generate", typeof(int)));
            f.Add(new FieldSpec("RetryRequired", typeof(bool)));
            f.Add(new FieldSpec("DepthPerCut", typeof(double)));
            f.Add(new FieldSpec("SpindleSpeed", typeof(double)));
            f.Add(new FieldSpec("FeedRate", typeof(double)));
            f.Add(new FieldSpec("StepoverType", typeof(StepoverTypeEnum)));
            f.Add(new FieldSpec("Stepover", typeof(double)));
            f.Add(new FieldSpec("EngageFeed", typeof(double)));
            f.Add(new FieldSpec("EngageUnitType", typeof(FeedUnitTypeEnum)));
            f.Add(new FieldSpec("TransferFeed", typeof(double)));
            f.Add(new FieldSpec("TransferUnitType", typeof(FeedUnitTypeEnum)));
            return f;
        }

        // ---------- 编码 ----------

        public static string Encode(ElectrodeProgramPageSnapshotV2 snapshot)
        {
            // A null snapshot gives null, which SaveToObject treats as nothing to store.
            if (snapshot == null)
            {
                return null;
            }

            // Every header key is written even when its value is a default. Strings are Base64
            // encoded so that a '|', ';', ':' or '=' inside a value cannot break the later splits.
            // Base64 padding may add '=', which is harmless because Decode splits each key at the
            // first '='.
            StringBuilder sb = new StringBuilder(4096);
            sb.Append("v=").Append(CurrentVersion);
            sb.Append("|E=").Append(Base64(snapshot.ElectrodeId));
            sb.Append("|T=").Append(Base64(snapshot.ToolLibrary));
            sb.Append("|P=").Append(Base64(snapshot.ProcessingMethodKey));
            sb.Append("|m1=").Append(Base64(snapshot.RoughMaterial));
            sb.Append("|m2=").Append(Base64(snapshot.SemiFinishMaterial));
            sb.Append("|m3=").Append(Base64(snapshot.FinishMaterial));
            sb.Append("|M=").Append(Base64(snapshot.MachineTypeKey));
            // Booleans are written as 1 or 0, which ParseBool reads back.
            sb.Append("|R=").Append(Bool(snapshot.EnableRough));
            // Doubles use round-trip invariant formatting, so the value restores exactly and
            // always uses '.' as the decimal point.
            sb.Append("|RG=").Append(Double(snapshot.RoughGap));
            sb.Append("|S=").Append(Bool(snapshot.EnableSemiFinish));
            sb.Append("|SG=").Append(Double(snapshot.SemiFinishGap));
            sb.Append("|F=").Append(Bool(snapshot.EnableFinish));
            sb.Append("|FG=").Append(Double(snapshot.FinishGap));
            sb.Append("|GB=").Append(Bool(snapshot.GroupByTool));
            sb.Append("|AG=").Append(Bool(snapshot.AllowGeneration));
            sb.Append("|GC=").Append(Bool(snapshot.GougeCheck));
            sb.Append("|TC=").Append(Bool(snapshot.ToolCollisionCheck));
            sb.Append("|SR=").Append(Bool(snapshot.SphericalMillR));
            sb.Append("|PP=").Append(Bool(snapshot.Post));
            sb.Append("|SD=").Append(Bool(snapshot.ShopDocumentation));
            sb.Append("|UL=").Append(Bool(snapshot.UpLoad));
            sb.Append("|EP=").Append(Base64(snapshot.ElectrodePostTemplate));
            sb.Append("|PM=").Append(Base64(snapshot.PostMachineNames));
            sb.Append("|CS=").Append(Base64(snapshot.McsName));
            sb.Append("|DP=").Append(Double(snapshot.DatumPlaneProtection));
            // Nullable values use x for null, and Decode maps x back to null.
            sb.Append("|HU=").Append(snapshot.ScanHeightUserSet.HasValue ? Bool(snapshot.ScanHeightUserSet.Value) : "x");
            sb.Append("|HV=").Append(snapshot.ScanHeightUserValue.HasValue ? Double(snapshot.ScanHeightUserValue.Value) : "x");

            // Groups that are null or have no items are left out entirely, and null items inside a
            // group are skipped, so they do not appear after decoding.
            if (snapshot.Groups != null)
            {
                foreach (ElectrodeProgramStepGroupSnapshotV2 g in snapshot.Groups)
                {
                    if (g == null || g.Items == null || g.Items.Count == 0)
                    {
                        continue;
                    }

                    // The step type is stored by enum name and Base64 encoded; Decode parses it
                    // back without regard to case.
                    sb.Append("|G=").Append(Base64(g.StepType.ToString()));
                    sb.Append("|GN=").Append(Base64(g.DisplayName));
                    foreach (OperationItemData item in g.Items)
                    {
                        if (item == null)
                        {
                            continue;
                        }

                        // Item tokens contain ':' and ';' separators but no '|', because string
                        // values are Base64 encoded.
                        sb.Append("|I=").Append(EncodeItem(item));
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// 机加参数状态比较：忽略后处理标志本身（PP/SD/UL）和输出路径（EP/PM），
        /// 用于判断"是否有 CAM 参数变化"，使用户只改后处理而不改参数时不触发工序生成。
        /// </summary>
        public static bool HasSameMachiningSettings(string previous, string current)
        {
            // A blank text, or one without the v= header, never counts as the same, so the caller
            // sees a change.
            if (string.IsNullOrWhiteSpace(previous) || string.IsNullOrWhiteSpace(current))
            {
                return false;
            }

            if (!previous.StartsWith("v=", StringComparison.Ordinal) || !current.StartsWith("v=", StringComparison.Ordinal))
            {
                return false;
            }

            // Two texts that differ only in PP=1 versus PP=0 compare equal. A different RG value,
            // or any group or item token that differs, makes them unequal. The comparison is
            // textual, so the tokens must also be in the same order.
            return string.Equals(MachiningStateText(previous), MachiningStateText(current), StringComparison.Ordinal);
        }

        /// <summary>
        /// Rebuilds the text with each kept token preceded by '|'. The result is only used for
        /// comparison, never decoded.
        /// </summary>
        private static string MachiningStateText(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            string[] parts = text.Split('|');
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                // Post / ShopDocumentation / UpLoad / ElectrodePostTemplate / PostMachineNames 是最终工件输出控制和路径，
                // 它们本身不触发 CAM 工序重算
                if (part.StartsWith("PP=", StringComparison.Ordinal)
                    || part.StartsWith("SD=", StringComparison.Ordinal)
                    || part.StartsWith("UL=", StringComparison.Ordinal)
                    || part.StartsWith("EP=", StringComparison.Ordinal)
                    || part.StartsWith("PM=", StringComparison.Ordinal))
                {
                    continue;
                }
                sb.Append('|').Append(part);
            }

            return sb.ToString();
        }

        private static string EncodeItem(OperationItemData item)
        {
            // One cell per field spec; the extra slot is unused capacity.
            List<string> cells = new List<string>(ItemFields.Count + 1);
            foreach (FieldSpec spec in ItemFields)
            {
                // A property is looked up for each field of each item. A name with no matching
                // property is skipped, so the token then has fewer cells.
                PropertyInfo prop = typeof(OperationItemData).GetProperty(
                    spec.Name, BindingFlags.Public | BindingFlags.Instance);
                if (prop == null)
                {
                    continue;
                }

                object raw = prop.GetValue(item, null);
                // Cell format is Name:tag+value, e.g. Tolerance:d0.01 or StepIndex:i3.
                cells.Add(spec.Name + ":" + EncodeValue(raw, spec.Type));
            }

            return string.Join(";", cells);
        }

        /// <summary>
        /// A null value gives an empty cell body with no tag, and ParseFieldValue returns null for
        /// it, so the property keeps its default after decoding. Enum-typed specs and any other
        /// type not handled above use e plus ToString.
        /// </summary>
        private static string EncodeValue(object raw, Type type)
        {
            if (raw == null)
            {
                return string.Empty;
            }

            if (type == typeof(string))
            {
                // An empty string is encoded as s alone; FromBase64 of the empty body gives null,
                // so the decoded property keeps its default.
                return "s" + Base64((string)raw);
            }

            if (type == typeof(double))
            {
                return "d" + Double((double)raw);
            }

            if (type == typeof(int))
            {
                return "i" + ((int)raw).ToString(CultureInfo.InvariantCulture);
            }

            if (type == typeof(bool))
            {
                return "b" + Bool((bool)raw);
            }

            return "e" + raw.ToString();
        }

        // ---------- 解码 ----------

        public static ElectrodeProgramPageSnapshotV2 Decode(string text)
        {
            // Returns null for empty input or if anything throws during parsing, so a partly
            // decoded snapshot is never returned.
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            try
            {
                // Unknown keys fall through the switch and are ignored. A key that appears twice
                // keeps its last value.
                string[] tokens = text.Split('|');
                ElectrodeProgramPageSnapshotV2 snap = new ElectrodeProgramPageSnapshotV2();
                ElectrodeProgramStepGroupSnapshotV2 currentGroup = null;

                for (int i = 0; i < tokens.Length; i++)
                {
                    string token = tokens[i];
                    if (string.IsNullOrEmpty(token))
                    {
                        continue;
                    }

                    int equal = token.IndexOf('=');
                    string key = equal < 0 ? token : token.Substring(0, equal);
                    string value = equal < 0 ? string.Empty : token.Substring(equal + 1);

                    switch (key)
                    {
                        // The version is recorded but does not change how the remaining tokens are
                        // read.
                        case "v": snap.Version = ParseInt(value, CurrentVersion); break;
                        case "E": snap.ElectrodeId = FromBase64(value); break;
                        case "T": snap.ToolLibrary = FromBase64(value); break;
                        case "P": snap.ProcessingMethodKey = FromBase64(value); break;
                        case "m1": snap.RoughMaterial = FromBase64(value); break;
                        case "m2": snap.SemiFinishMaterial = FromBase64(value); break;
                        case "m3": snap.FinishMaterial = FromBase64(value); break;
                        case "M": snap.MachineTypeKey = FromBase64(value); break;
                        // The fallback applies only when the key is present with a value other
                        // than 1 or 0. R, GB, AG, GC, TC, PP and SD fall back to true; the others
                        // fall back to false.
                        case "R": snap.EnableRough = ParseBool(value, true); break;
                        // A malformed double becomes 0, as with every ParseDouble call.
                        case "RG": snap.RoughGap = ParseDouble(value); break;
                        case "S": snap.EnableSemiFinish = ParseBool(value, false); break;
                        case "SG": snap.SemiFinishGap = ParseDouble(value); break;
                        case "F": snap.EnableFinish = ParseBool(value, false); break;
                        case "FG": snap.FinishGap = ParseDouble(value); break;
                        case "GB": snap.GroupByTool = ParseBool(value, true); break;
                        case "AG": snap.AllowGeneration = ParseBool(value, true); break;
                        case "GC": snap.GougeCheck = ParseBool(value, true); break;
                        case "TC": snap.ToolCollisionCheck = ParseBool(value, true); break;
                        case "SR": snap.SphericalMillR = ParseBool(value, false); break;
                        case "PP": snap.Post = ParseBool(value, true); break;
                        case "SD": snap.ShopDocumentation = ParseBool(value, true); break;
                        case "UL": snap.UpLoad = ParseBool(value, false); break;
                        case "EP": snap.ElectrodePostTemplate = FromBase64(value); break;
                        case "PM": snap.PostMachineNames = FromBase64(value); break;
                        // An empty or invalid Base64 value yields WCS instead of null.
                        case "CS": snap.McsName = FromBase64(value) ?? "WCS"; break;
                        case "DP": snap.DatumPlaneProtection = ParseDouble(value); break;
                        case "HU": snap.ScanHeightUserSet = value == "x" ? (bool?)null : (bool?)ParseBool(value, false); break;
                        case "HV": snap.ScanHeightUserValue = value == "x" ? (double?)null : (double?)ParseDouble(value); break;
                        case "G":
                            currentGroup = new ElectrodeProgramStepGroupSnapshotV2();
                            currentGroup.StepType = ParseEnum(FromBase64(value), default(OperationStepEnum));
                            snap.Groups.Add(currentGroup);
                            break;
                        case "GN":
                            // A GN token that comes before any G token is dropped.
                            if (currentGroup != null)
                            {
                                currentGroup.DisplayName = FromBase64(value);
                            }
                            break;
                        case "I":
                            OperationItemData item = DecodeItem(value);
                            if (item != null)
                            {
                                // An item that comes before any G token gets a group created from
                                // its own OperationStep, and later items join that same group.
                                if (currentGroup == null)
                                {
                                    currentGroup = new ElectrodeProgramStepGroupSnapshotV2();
                                    currentGroup.StepType = item.OperationStep;
                                    snap.Groups.Add(currentGroup);
                                }

                                currentGroup.Items.Add(item);
                            }
                            break;
                    }
                }

                return snap;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Splits the token into ';' cells and each cell at its first ':'. Cells with no name,
        /// unknown properties and read-only properties are skipped. Any field not present keeps the
        /// default of a new OperationItemData.
        /// </summary>
        private static OperationItemData DecodeItem(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return null;
            }

            OperationItemData item = new OperationItemData();
            string[] cells = token.Split(';');
            foreach (string cell in cells)
            {
                if (string.IsNullOrEmpty(cell))
                {
                    continue;
                }

                int colon = cell.IndexOf(':');
                if (colon <= 0)
                {
                    continue;
                }

                string name = cell.Substring(0, colon);
                string value = cell.Substring(colon + 1);

                PropertyInfo prop = typeof(OperationItemData).GetProperty(
                    name, BindingFlags.Public | BindingFlags.Instance);
                if (prop == null || !prop.CanWrite)
                {
                    continue;
                }

                // The parse type comes from the actual property type, not from ItemFields.
                object parsed = ParseFieldValue(value, prop.PropertyType);
                if (parsed != null)
                {
                    // A failing assignment is swallowed so that one bad cell does not lose the
                    // whole item.
                    try
                    {
                        prop.SetValue(item, parsed, null);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// The first character is the type tag. For strings the tag is not checked and the rest is
        /// read as Base64. Other types need their matching tag or give null: d1.5 for a double
        /// gives 1.5, while i3 for a double gives null and leaves the property unchanged.
        /// </summary>
        private static object ParseFieldValue(string value, Type type)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            if (type == typeof(string))
            {
                return FromBase64(value.Substring(1));
            }

            char tag = value[0];
            string body = value.Substring(1);
            if (type == typeof(double))
            {
                return tag == 'd' ? (object)ParseDouble(body) : null;
            }

            if (type == typeof(int))
            {
                return tag == 'i' ? (object)ParseInt(body, 0) : null;
            }

            if (type == typeof(bool))
            {
                // Only 1 yields true; any other body yields false.
                return tag == 'b' ? (object)(body == "1") : null;
            }

            if (type.IsEnum)
            {
                // Enum names are matched without regard to case; an unknown name gives null, so
                // the property is left unchanged.
                return tag == 'e' ? ParseEnumRaw(type, body) : null;
            }

            return null;
        }

        private static object ParseEnumRaw(Type type, string name)
        {
            try
            {
                // Returns an object rather than a typed value because the enum type is only known
                // at run time from the property.
                return string.IsNullOrEmpty(name) ? null : Enum.Parse(type, name, true);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static T ParseEnum<T>(string name, T fallback)
        {
            try
            {
                // Used for group step types, which are parsed to a fixed type with a fallback
                // instead of null.
                return string.IsNullOrEmpty(name) ? fallback : (T)Enum.Parse(typeof(T), name, true);
            }
            catch (Exception)
            {
                return fallback;
            }
        }

        // ---------- NXObject 读写 ----------

        public static void SaveToObject(NXObject anchor, string text)
        {
            // Nothing is written for a null anchor or empty text. The header holds the length as
            // an invariant integer string and is written before the chunks.
            if (anchor == null || string.IsNullOrEmpty(text))
            {
                return;
            }

            anchor.SetUserAttribute(Prefix, -1, text.Length.ToString(CultureInfo.InvariantCulture), Update.Option.Now);
            // Ceiling division: a length of 250 with a chunk length of 100 gives (250+99)/100 = 3
            // chunks.
            int chunkCount = (text.Length + ChunkLength - 1) / ChunkLength;
            for (int i = 0; i < chunkCount; i++)
            {
                int start = i * ChunkLength;
                // Only the last chunk can be shorter, e.g. 250 - 200 = 50.
                int length = Math.Min(ChunkLength, text.Length - start);
                string chunk = text.Substring(start, length);
                anchor.SetUserAttribute(ChunkName(i), -1, chunk, Update.Option.Now);
            }
        }

        /// <summary>
        /// Returns null if there is no header, the header cannot be read, its length is not between
        /// 1 and 1048576, or the chunks run out before that length is reached.
        /// </summary>
        public static string LoadFromObject(NXObject anchor)
        {
            if (anchor == null)
            {
                return null;
            }

            // 关键：先用 HasUserAttribute 严格区分"真无属性"与"NX 默认值"。
            if (!anchor.HasUserAttribute(Prefix, NXObject.AttributeType.String, -1))
            {
                return null;
            }

            string head;
            try
            {
                head = anchor.GetStringUserAttribute(Prefix, -1);
            }
            catch (Exception)
            {
                return null;
            }

            int totalLen;
            if (!int.TryParse(head, NumberStyles.Integer, CultureInfo.InvariantCulture, out totalLen) || totalLen <= 0 || totalLen > 1048576)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder(totalLen);
            int idx = 0;
            // Chunks are read in index order until the total length is reached, so chunks with
            // higher indexes than needed are never read. A missing or unreadable chunk stops the
            // loop.
            while (sb.Length < totalLen)
            {
                string name = ChunkName(idx);
                if (!anchor.HasUserAttribute(name, NXObject.AttributeType.String, -1))
                {
                    break;
                }

                try
                {
                    sb.Append(anchor.GetStringUserAttribute(name, -1));
                }
                catch (Exception)
                {
                    break;
                }

                idx++;
            }

            // A short result is treated as corrupt and discarded rather than decoded partially.
            if (sb.Length < totalLen)
            {
                return null;
            }

            // Trims any surplus if the chunks together are longer than the header length.
            return sb.ToString().Substring(0, totalLen);
        }

        /// <summary>
        /// Index 7 gives MtEpV2S1_0007. Indexes above 9999 simply get five digits, so names stay
        /// unique up to the 1048576-character limit (10486 chunks).
        /// </summary>
        private static string ChunkName(int index) => Prefix + "_" + index.ToString("D4", CultureInfo.InvariantCulture);

        // ---------- 底层编码工具 ----------

        private static string Base64(string value)
        {
            // Null becomes an empty string, and FromBase64 turns an empty value back into null, so
            // null and empty strings both decode as null.
            if (value == null)
            {
                return string.Empty;
            }

            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        private static string FromBase64(string value)
        {
            // Malformed Base64 gives null instead of throwing, so one bad field does not abort the
            // whole Decode.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(value));
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string Bool(bool value) => value ? "1" : "0";

        /// <summary>
        /// The R format preserves the exact value, e.g. 0.1 decodes back to the same double.
        /// </summary>
        private static string Double(double value) => value.ToString("R", CultureInfo.InvariantCulture);

        /// <summary>
        /// Accepts only the exact strings 1 and 0; anything else, including x or empty, returns the
        /// caller's fallback.
        /// </summary>
        private static bool ParseBool(string value, bool fallback)
        {
            if (value == "1")
            {
                return true;
            }

            if (value == "0")
            {
                return false;
            }

            return fallback;
        }

        private static double ParseDouble(string value)
        {
            // Invariant culture matches the Double writer; an unparsable or empty value gives 0.
            double parsed;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : 0d;
        }

        private static int ParseInt(string value, int fallback)
        {
            int parsed;
            // Used for the version, with CurrentVersion as fallback, and for item int cells, with
            // 0 as fallback.
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) ? parsed : fallback;
        }
    }
}
