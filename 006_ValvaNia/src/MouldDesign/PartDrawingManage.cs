/*
 * Entry point for a part drawing command in NX. It picks a source part, loads the mould design
 * config, and builds one PartDrawingData object that goes first to PartDrawingDialog and then to
 * PartDrawingService. The service runs only after the user confirms the dialog, and it runs inside
 * an undo mark. If it is cancelled or fails, everything is rolled back to that mark.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalnoZo.Config;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Assemblies;
using static NXOpen.BlockStyler.BlockDialog;
using static NXOpen.Selection;

namespace ValvaNia.MouldDesign
{
    public static class PartDrawingManage
    {
        /// <summary>
        /// The undo mark is set only after the dialog returns Ok, so closing or cancelling the
        /// dialog leaves nothing on the undo list.
        /// </summary>
        public static void Main()
        {
            Session session = Session.GetSession();
            Part sourcePart = GetSourcePart();
            if (sourcePart == null)
            {
                UI.GetUI().NXMessageBox.Show(
                    PartDrawingRes.Part_Drawing,
                    NXMessageBox.DialogType.Information,
                    PartDrawingRes.Please_Open_A_Part);
                return;
            }

            MouldDesignConfig config = GetMouldDesignConfig();
            PartDrawingData data = CreateData(sourcePart, config);

            PartDrawingDialog dialog = null;
            try
            {
                dialog = new PartDrawingDialog
                {
                    Data = data
                };

                // Any response other than Ok, such as cancel or close, exits before the model is
                // touched.
                if (dialog.Show() != Response.Ok)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(
                    PartDrawingRes.Part_Drawing,
                    NXMessageBox.DialogType.Error,
                    ex.ToString());
                return;
            }
            finally
            {
                // The dialog is disposed on every path, including a confirmed one, before the
                // service runs; the service relies only on the data object.
                dialog?.Dispose();
            }

            Session.UndoMarkId undoMark = session.SetUndoMark(
                Session.MarkVisibility.Visible,
                PartDrawingRes.Part_Drawing);

            try
            {
                new PartDrawingService(data).Execute();
                session.SetUndoMarkName(undoMark, PartDrawingRes.Part_Drawing);
                try
                {
                    // A failure to switch to drafting is ignored, so the drawing that was just
                    // created is kept.
                    session.ApplicationSwitchImmediate("UG_APP_DRAFTING");
                }
                catch (Exception)
                {
                }
            }
            catch (OperationCanceledException)
            {
                // A cancellation rolls back without showing a message, unlike the general failure
                // below.
                Rollback(session, undoMark);
            }
            catch (Exception ex)
            {
                Rollback(session, undoMark);
                UI.GetUI().NXMessageBox.Show(
                    PartDrawingRes.Part_Drawing,
                    NXMessageBox.DialogType.Error,
                    PartDrawingRes.Drawing_Failed + Environment.NewLine + ex);
            }
        }

        /// <summary>
        /// Returns the prototype part of the first selected component; selected objects that are
        /// not components are skipped. With no such selection it falls back to the work part, then
        /// the display part, and returns null if neither is set.
        /// </summary>
        private static Part GetSourcePart()
        {
            UI ui = UI.GetUI();
            int count = ui.SelectionManager.GetNumSelectedObjects();
            for (int i = 0; i < count; i++)
            {
                if (!(ui.SelectionManager.GetSelectedTaggedObject(i) is Component component))
                {
                    continue;
                }

                if (component.Prototype is Part prototype)
                {
                    return prototype;
                }
            }

            Session session = Session.GetSession();
            return session.Parts.Work ?? session.Parts.Display;
        }

        /// <summary>
        /// Uses the first mould design config entry and fills an empty or null template list with
        /// the default templates on that same entry. If no entry exists, the first default config
        /// is used.
        /// </summary>
        private static MouldDesignConfig GetMouldDesignConfig()
        {
            SystemConfig systemConfig = ConfigData.Config;
            MouldDesignConfig config = systemConfig != null &&
                systemConfig.MouldDesignConfigs != null
                ? systemConfig.MouldDesignConfigs.FirstOrDefault()
                : null;

            if (config != null)
            {
                if (config.PartDrawingTemplates == null ||
                    config.PartDrawingTemplates.Count == 0)
                {
                    config.PartDrawingTemplates = ConfigData.InitPartDrawingTemplateConfigs();
                }

                return config;
            }

            return ConfigData.InitMouldDesignConfigs()[0];
        }

        private static PartDrawingData CreateData(Part sourcePart, MouldDesignConfig config)
        {
            PartPropertyInfo property = PropertyTool.GetProperty<PartPropertyInfo>(sourcePart);
            // Empty Id and Description fall back to the part name, and an empty Quantity falls
            // back to "1", so the dialog always starts with values.
            if (string.IsNullOrWhiteSpace(property.Id))
            {
                property.Id = sourcePart.Name;
            }

            if (string.IsNullOrWhiteSpace(property.Description))
            {
                property.Description = sourcePart.Name;
            }

            if (string.IsNullOrWhiteSpace(property.Quantity))
            {
                property.Quantity = "1";
            }

            // For a part at C:\p\abc.prt the item name is "abc", and the parent drawing name is
            // "abc" followed by the configured suffix.
            string itemName = Path.GetFileNameWithoutExtension(sourcePart.FullPath);
            if (string.IsNullOrWhiteSpace(itemName))
            {
                itemName = sourcePart.Name;
            }

            string parentDrawingName = itemName + config.PartDrawingParentSuffix;
            // A parent drawing is allowed only for a part saved at a file path that is not itself
            // an assembly with a root component.
            bool canCreateParentDrawing = !string.IsNullOrWhiteSpace(sourcePart.FullPath) &&
                (sourcePart.ComponentAssembly == null ||
                 sourcePart.ComponentAssembly.RootComponent == null);

            bool parentDrawingExists = canCreateParentDrawing &&
                ParentDrawingExists(sourcePart, parentDrawingName);

            // Chooses the template whose name matches the default name, ignoring case, or else the
            // first template. The result is null only if the list is empty.
            PartDrawingTemplateConfig template =
                config.PartDrawingTemplates.FirstOrDefault(item =>
                    string.Equals(
                        item.Name,
                        config.DefaultPartDrawingTemplateName,
                        StringComparison.OrdinalIgnoreCase)) ??
                config.PartDrawingTemplates.FirstOrDefault();

            return new PartDrawingData
            {
                SourcePart = sourcePart,
                Property = property,
                Config = config,
                Template = template,
                ProjectionAngle = config.PartDrawingProjectionAngle,
                ParentDrawingName = parentDrawingName,
                ExistingParentDrawing = parentDrawingExists,
                CreateParentDrawing = canCreateParentDrawing && !parentDrawingExists
            };
        }

        /// <summary>
        /// A parent drawing counts as existing if a part with that name is already loaded or if a
        /// matching .prt file sits in the source part's folder.
        /// </summary>
        private static bool ParentDrawingExists(Part sourcePart, string parentName)
        {
            if (PubTools.GetPart(parentName) != null)
            {
                return true;
            }

            string folder = Path.GetDirectoryName(sourcePart.FullPath);
            return !string.IsNullOrWhiteSpace(folder) &&
                File.Exists(Path.Combine(folder, parentName + ".prt"));
        }

        /// <summary>
        /// Each step has its own try block, so the mark is still deleted when the undo fails, and
        /// no rollback error replaces the original failure.
        /// </summary>
        private static void Rollback(Session session, Session.UndoMarkId undoMark)
        {
            try
            {
                session.UndoToMark(undoMark, PartDrawingRes.Drawing_Cancelled);
            }
            catch (Exception)
            {
            }

            try
            {
                session.DeleteUndoMark(undoMark, null);
            }
            catch (Exception)
            {
            }
        }
    }
}
