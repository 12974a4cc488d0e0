/*
 * Removes electrode markings from each distinct body tag returned by
 * ElectrodeInfoEntrance.GetElectrodeBodyTags. Faces marked "Carve" are deleted first, then listed
 * user attributes are stripped from the body and its faces, and finally the body's name is
 * cleared. Main first checks for a work part and application module code 40. It handles each body
 * separately, so a failure is reported with that body's name and the remaining bodies still run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalnoZo;
using DormeTia;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Properties;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 删除电极体上所有正式属性。
    /// </summary>
    public static class DeleteBodyAttributes
    {
        /// <summary>
        /// Each attribute name is checked under every one of these types.
        /// </summary>
        private static readonly NXObject.AttributeType[] AttributeTypes =
        {
            NXObject.AttributeType.Boolean,
            NXObject.AttributeType.Integer,
            NXObject.AttributeType.Real,
            NXObject.AttributeType.String,
            NXObject.AttributeType.Time
        };

        /// <summary>
        /// Built by reflection from the public property names of ElectrodeAttribute and
        /// NxQuickAttribute plus two literals. A property added to either type is therefore also
        /// deleted from bodies. Ordinal Distinct drops names the two types share.
        /// </summary>
        private static readonly string[] BodyAttributeNames = typeof(ElectrodeAttribute).GetProperties()
            .Select(property => property.Name)
            .Concat(typeof(NxQuickAttribute).GetProperties().Select(property => property.Name))
            .Concat(new[] { "IsElectrode", "Carve" })
            .Distinct(StringComparer.Ordinal)
            .ToArray();

        /// <summary>
        /// Face titles are the member names of two enums plus "WorkpiecePos".
        /// </summary>
        private static readonly string[] FaceAttributeNames = Enum.GetNames(typeof(DatumFaceEnum))
            .Concat(Enum.GetNames(typeof(NxQuickAttribute.QuickBaseFaceTypeEnum)))
            .Concat(new[] { "WorkpiecePos" })
            .Distinct(StringComparer.Ordinal)
            .ToArray();

        /// <summary>
        /// 删除当前电极部件中电极体和面上的正式属性。
        /// </summary>
        public static void Main()
        {
            var session = Session.GetSession();
            if (session.Parts.Work == null)
            {
                UI.GetUI().NXMessageBox.Show(RemoveParamsRes.Notice,
                    NXMessageBox.DialogType.Information, RemoveParamsRes.Please_open_a_PartFile);
                return;
            }

            var ufSession = UFSession.GetUFSession();
            ufSession.UF.AskApplicationModule(out var applicationModule);
            // Any module code other than 40 stops here with the switch-module notice.
            if (applicationModule != 40)
            {
                UI.GetUI().NXMessageBox.Show(RemoveParamsRes.Notice,
                    NXMessageBox.DialogType.Information, RemoveParamsRes.Please_switch_to_modelling_mode);
                return;
            }

            var electrodeBodyTags = ElectrodeInfoEntrance.GetElectrodeBodyTags(true);
            if (electrodeBodyTags == null || electrodeBodyTags.Count == 0)
            {
                return;
            }

            // Distinct keeps a body listed twice from being processed twice; tags that do not
            // resolve to a Body are skipped.
            foreach (var bodyTag in electrodeBodyTags.Distinct())
            {
                if (NXObjectManager.Get(bodyTag) is not Body body)
                {
                    continue;
                }

                try
                {
                    DeleteAttributes(body);
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error,
                        $"{body.Name}: {ex.Message}");
                }
            }
        }

        private static void DeleteAttributes(Body body)
        {
            // Carved faces go first, while their "Carve" marks still identify them. The face loop
            // calls GetFaces again, so it sees only the faces left after deletion.
            RemoveCarvedFaces(body);
            DeleteNamedAttributes(body, BodyAttributeNames);
            foreach (var face in body.GetFaces())
            {
                DeleteNamedAttributes(face, FaceAttributeNames);
            }

            // A failure to clear the name is ignored and does not reach Main's error message.
            try
            {
                UFSession.GetUFSession().Obj.DeleteName(body.Tag);
            }
            catch (NXException)
            {
            }
        }

        private static void RemoveCarvedFaces(Body body)
        {
            var carvedFaces = body.GetFaces()
                .Where(face => PropertyTool.CheckPropertyExist(face, "Carve"))
                .ToArray();

            if (carvedFaces.Length == 0)
            {
                return;
            }

            // A null result throws, which Main reports for this body, leaving its attributes in
            // place.
            var deletedFaceResult = BodyTools.DeleteFace(carvedFaces);
            if (deletedFaceResult == null)
            {
                throw new InvalidOperationException("删除刻字面失败。");
            }

            // After the faces are deleted, the body's feature parameters are removed too.
            UFSession.GetUFSession().Modl.DeleteBodyParms(new[] { body.Tag });
        }

        private static void DeleteNamedAttributes(NXObject obj, IEnumerable<string> titles)
        {
            foreach (var title in titles)
            {
                foreach (var type in AttributeTypes)
                {
                    // Only title and type pairs present at index 0 are deleted.
                    if (obj.HasUserAttribute(title, type, 0))
                    {
                        obj.DeleteUserAttribute(type, title, true, Update.Option.Now);
                    }
                }
            }
        }
    }
}
