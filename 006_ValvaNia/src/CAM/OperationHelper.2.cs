/*
 * Provides static helpers over NX CAM milling operations: collecting operations from a group tree,
 * choosing an icon name, creating a builder of the matching type and deleting an operation through
 * the update manager. Each helper acts on the current session and work part, and none keeps state.
 */
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using System.Collections.Generic;

namespace ValvaNia.CAM
{
	public class OperationHelper
	{
		/// <summary>
		/// Walks the group depth-first and appends milling operations to the given list in member
		/// order, skipping any already in it, so a caller may pass a list that already has entries.
		/// </summary>
		public static void LoadOperation(NCGroup group, List<MillOperation> operations)
		{
			var ufSession = UFSession.GetUFSession();

			foreach (var model in group.GetMembers())
			{
				if (model is NCGroup)
				{
					NCGroup mcGroup = (NCGroup)model;
					LoadOperation(mcGroup, operations);
				}

				if (model is MillOperation)
				{
					MillOperation millOperation = (MillOperation)model;

					if (!operations.Contains(millOperation))
					{
						operations.Add(millOperation);
					}
				}
			}
		}

		/// <summary>
		/// 获取操作图标名称
		/// </summary>
		/// <param name="operation"></param>
		/// <returns></returns>
		public static string GetOperationIconName(MillOperation operation)
		{
			// Volume-based 2.5D milling operations share the face-milling icon; every other type
			// uses "Mt_" plus its runtime type name, so a PlanarMilling instance gives
			// "Mt_PlanarMilling".
			if (operation is VolumeBased25DMillingOperation)
			{
				return "Mt_FaceMilling";
			}
			
			return "Mt_" + operation.GetType().Name;
		}

        /// <summary>
        /// 获取操作生成器
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public static MillOperationBuilder GetOperationBuilder(MillOperation operation)
        {
            var workPart = Session.GetSession().Parts.Work;
            // The type checks run in this order and the first match decides the builder; an
            // operation of none of these types returns null, so callers must check for null.
            if (operation is PlanarMilling)
            {
                PlanarMillingBuilder builder = workPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(operation);
                return builder;
            }
            else if (operation is CavityMilling)
            {
                CavityMillingBuilder builder = workPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(operation);
                return builder;
            }
            else if (operation is FaceMilling)
            {
                FaceMillingBuilder builder = workPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(operation);
                return builder;
            }
            else if (operation is SurfaceContour)
            {
                SurfaceContourBuilder builder = workPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(operation);
                return builder;
            }
            else if (operation is ZLevelMilling)
            {
                ZLevelMillingBuilder builder = workPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation);
                return builder;
            }
            return null;
        }

        public static void DeleteOperation(MillOperation operation)
        {
            // The operation is queued for deletion first, then an update with undo mark 0 carries
            // out the deletion.
            int nErrs = Session.GetSession().UpdateManager.AddObjectsToDeleteList(new TaggedObject[] { operation });
            Session.UndoMarkId markId2 = (Session.UndoMarkId)0;
            nErrs = Session.GetSession().UpdateManager.DoUpdate(markId2);
        }

    }
}
