/*
 * Checks that a CAM template and the NX objects an operation needs are usable, and packs the
 * checked objects into a context for creating the operation. The static TryLoadTemplateDefinition
 * resolves a bare template name, confirms a non-empty .prt file exists in the application folder,
 * reloads the NX CAM option file and reads the template's operation subtypes. An instance holds a
 * work part, a CAM setup, a template name and a set of subtypes. Its TryBuildContext runs a fixed
 * chain of checks and stops at the first failure. Every Try method reports problems through an out
 * error string instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PelvaLio;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Version 2 guard for CAM operation creation.
    /// Validates the template and the NX objects before an operation is inserted.
    /// It does not delete created operations.
    /// </summary>
    internal sealed class CamOperationCreateGuardV2
    {
        private readonly global::NXOpen.Part _workPart;
        private readonly CAMSetup _camSetup;
        private readonly string _templateName;
        /// <summary>
        /// Compared ignoring case; the constructor trims entries and drops blank ones.
        /// </summary>
        private readonly HashSet<string> _operationSubtypes;

        public CamOperationCreateGuardV2(global::NXOpen.Part workPart,
            CAMSetup camSetup,
            string templateName,
            IEnumerable<string> operationSubtypes)
        {
            _workPart = workPart;
            _camSetup = camSetup;
            _templateName = templateName;
            // A null sequence gives an empty set, so every TryBuildContext call then fails at the
            // subtype lookup. Example: {" Rough ", "", "FINISH"} becomes {"Rough", "FINISH"}.
            _operationSubtypes = new HashSet<string>(
                (operationSubtypes ?? Enumerable.Empty<string>())
                    .Where(name => !string.IsNullOrWhiteSpace(name))
                    .Select(name => name.Trim()),
                StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// On success, resolvedTemplateName is the bare name without extension and subtypes is the
        /// cleaned list read from NX.
        /// </summary>
        public static bool TryLoadTemplateDefinition(string configuredTemplateName,
            out string resolvedTemplateName,
            out string[] subtypes,
            out string error)
        {
            resolvedTemplateName = null;
            subtypes = new string[0];
            error = null;

            if (string.IsNullOrWhiteSpace(configuredTemplateName))
            {
                error = "CAM 模板名称为空。";
                return false;
            }

            string trimmedTemplateName = configuredTemplateName.Trim();
            string fileName = Path.GetFileName(trimmedTemplateName);
            // Any directory part is rejected: for "dir\\Mold.prt", GetFileName gives "Mold.prt",
            // which differs from the input.
            if (!string.Equals(fileName, trimmedTemplateName, StringComparison.Ordinal))
            {
                error = "CAM 模板名称不能包含目录路径：" + configuredTemplateName;
                return false;
            }

            // The extension is stripped: "Mold.prt" gives "Mold", while ".prt" gives an empty
            // name, which is rejected below.
            resolvedTemplateName = Path.GetFileNameWithoutExtension(fileName);
            if (string.IsNullOrWhiteSpace(resolvedTemplateName))
            {
                error = "CAM 模板名称无效：" + configuredTemplateName;
                return false;
            }

            // The lookup always uses the .prt extension, whatever extension was configured:
            // "Mold.txt" is looked for as "Mold.prt".
            string expectedTemplatePath = Path.Combine(Tools.GetApplicationPath(), resolvedTemplateName + ".prt");
            if (!File.Exists(expectedTemplatePath))
            {
                error = "未找到 CAM 模板文件：" + expectedTemplatePath;
                return false;
            }

            try
            {
                FileInfo templateFileInfo = new FileInfo(expectedTemplatePath);
                if (templateFileInfo.Length <= 0)
                {
                    error = "CAM 模板文件为空：" + expectedTemplatePath;
                    return false;
                }
            }
            catch (Exception ex)
            {
                error = "无法读取 CAM 模板文件：" + ex.Message + ex.StackTrace;
                return false;
            }

            try
            {
                UFCam ufCam = UFSession.GetUFSession().Cam;
                string camGeneralOptPath = NxInit.GetCamGeneralOptPath();
                if (!File.Exists(camGeneralOptPath))
                {
                    error = "未找到 NX CAM 模板注册文件：" + camGeneralOptPath;
                    return false;
                }

                // Reloads the CAM general option file before the query, so OptAskSubtypes reads
                // what that file currently registers.
                ufCam.ReinitOpt(camGeneralOptPath);
                int subtypeCount;
                string[] readSubtypes;
                ufCam.OptAskSubtypes(resolvedTemplateName,
                    UFCam.OptStypeCls.OptStypeCamTemplateOp,
                    out subtypeCount,
                    out readSubtypes);

                // Entries are trimmed, blank ones dropped and duplicates removed ignoring case,
                // keeping the first spelling.
                subtypes = (readSubtypes ?? new string[0])
                    .Where(name => !string.IsNullOrWhiteSpace(name))
                    .Select(name => name.Trim())
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToArray();

                // Fails if NX reports a count of zero or if nothing is left after cleaning.
                if (subtypeCount <= 0 || subtypes.Length == 0)
                {
                    error = "NX 未从模板中读取到任何工序子类型：" + resolvedTemplateName;
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                error = "NX 重新加载或读取 CAM 模板工序子类型失败：" + ex.Message + ex.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// On any failure, context stays null and error holds the reason of the first check that
        /// failed.
        /// </summary>
        public bool TryBuildContext(string operationDisplayName,
            string electrodeId,
            NCGroup programGroup,
            global::NXOpen.CAM.Tool tool,
            out CamOperationCreateContextV2 context,
            out string error)
        {
            context = null;
            error = null;

            // Checked first because TryValidateCamObject compares each object's owning part with
            // _workPart.Tag.
            if (_workPart == null || _workPart.Tag == Tag.Null)
            {
                error = "当前工作部件无效。";
                return false;
            }

            // A null setup is caught here, before its collections are read on the next line.
            if (!TryValidateCamObject(_camSetup, "CAM Setup", out error))
                return false;

            if (_camSetup.CAMOperationCollection == null || _camSetup.CAMGroupCollection == null)
            {
                error = "CAM Setup 中的工序集合或组集合无效。";
                return false;
            }

            if (string.IsNullOrWhiteSpace(operationDisplayName))
            {
                error = "工序显示名称为空。";
                return false;
            }

            // The loop in NormalizeGeneratedOperationName strips copy and numbering suffixes:
            // "ROUGH_2_COPY" loses "_COPY", then "_2", leaving "ROUGH".
            string normalizedName = NormalizeGeneratedOperationName(operationDisplayName);
            // Returns the spelling stored in the set, so the context carries the template's own
            // casing rather than the caller's.
            string templateSubtype = _operationSubtypes.FirstOrDefault(
                name => string.Equals(name, normalizedName, StringComparison.OrdinalIgnoreCase));
            if (string.IsNullOrWhiteSpace(templateSubtype))
            {
                error = string.Format(
                    "NX 注册模板“{0}”中不存在工序子类型“{1}”（原工序名：{2}）。",
                    _templateName,
                    normalizedName,
                    operationDisplayName);
                return false;
            }

            // The electrode id names the geometry group looked up below.
            if (string.IsNullOrWhiteSpace(electrodeId))
            {
                error = "电极编号为空，无法确定电极几何组。";
                return false;
            }

            if (!TryValidateCamObject(programGroup, "目标程序组", out error))
                return false;

            // The program group must not be a method, tool or feature geometry group; any other
            // NCGroup type passes.
            if (programGroup is Method || programGroup is global::NXOpen.CAM.Tool
                || programGroup is FeatureGeometry)
            {
                error = "目标程序组的 NX 对象类型错误：" + programGroup.Name;
                return false;
            }

            if (!TryValidateCamObject(tool, "刀具", out error))
                return false;

            Method method;
            // The method group is looked up under the fixed name "METHOD".
            if (!TryFindGroup("METHOD", out method, out error))
                return false;

            FeatureGeometry featureGeometry;
            // The geometry group name is the electrode id plus "-W": "E12" gives "E12-W".
            if (!TryFindGroup(electrodeId + "-W", out featureGeometry, out error))
                return false;

            context = new CamOperationCreateContextV2
            {
                TemplateName = _templateName,
                TemplateSubtype = templateSubtype,
                ProgramGroup = programGroup,
                Method = method,
                Tool = tool,
                FeatureGeometry = featureGeometry
            };
            return true;
        }

        /// <summary>
        /// A missing object and one of the wrong type give the same error, because the cast with as
        /// yields null in both cases. Exceptions from FindObject are caught and turned into an
        /// error.
        /// </summary>
        private bool TryFindGroup<T>(string objectName, out T result, out string error)
            where T : NCGroup
        {
            result = null;
            error = null;
            try
            {
                NCGroup nativeResult = _camSetup.CAMGroupCollection.FindObject(objectName);
                result = nativeResult as T;
                if (result == null)
                {
                    error = string.Format(
                        "NX 对象“{0}”不存在或类型不正确，期望类型：{1}。",
                        objectName,
                        typeof(T).Name);
                    return false;
                }

                return TryValidateCamObject(result, objectName, out error);
            }
            catch (Exception ex)
            {
                error = string.Format("查找 NX 对象“{0}”失败：{1}", objectName, ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Passes only if the object is non-null, has a non-null tag and belongs to the current
        /// work part. Exceptions raised while these properties are read are reported as an invalid
        /// or inaccessible object.
        /// </summary>
        private bool TryValidateCamObject(CAMObject camObject, string description, out string error)
        {
            error = null;
            if (camObject == null)
            {
                error = description + "为空。";
                return false;
            }

            try
            {
                if (camObject.Tag == Tag.Null)
                {
                    error = description + "的 NX Tag 无效。";
                    return false;
                }

                BasePart owningPart = camObject.OwningPart;
                if (owningPart == null || owningPart.Tag == Tag.Null)
                {
                    error = description + "没有有效的所属部件。";
                    return false;
                }

                // Parts are compared by tag, not by object reference.
                if (owningPart.Tag != _workPart.Tag)
                {
                    error = description + "不属于当前工作部件，禁止传入 NX 原生创建接口。";
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                error = description + "已经失效或无法访问：" + ex.Message + ex.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// Each pass removes one trailing "_COPY" with optional digits, one "_" plus digits, or,
        /// when a stage pattern exists, "-" plus a stage name and optional digits. Matching ignores
        /// case, and blank input gives an empty string.
        /// </summary>
        internal static string NormalizeGeneratedOperationName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return string.Empty;

            string result = name.Trim();
            string previous;
            string stagePattern = CamOperationAttributeNamesV2.BuildStageSuffixPattern();
            string suffixPattern = string.IsNullOrWhiteSpace(stagePattern)
                ? @"(_COPY\d*|_\d+)$"
                : @"(_COPY\d*|_\d+|-(?:" + stagePattern + @")\d*)$";
            // The pattern is anchored at the end, so a single replace removes only the last
            // suffix; the loop repeats until the name stops changing.
            do
            {
                previous = result;
                result = Regex.Replace(result, suffixPattern, string.Empty, RegexOptions.IgnoreCase);
            } while (!string.Equals(previous, result, StringComparison.Ordinal));
            return result;
        }
    }
}
