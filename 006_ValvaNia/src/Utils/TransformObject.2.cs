/*
 * Moves or copies a set of NX objects by one rigid transform per call: each public method first
 * builds a 12-element matrix with the UF Trns matrix helpers (translation, coordinate-system
 * mapping or rotation), then hands it with OriginalTags to TransformObjects. Results land in
 * CopiesTags, which every call reallocates, so read it before the next transform. The constructor
 * fixes the object list, the move-or-copy mode and the destination layer, and all methods share
 * them.
 */
using NXOpen;
using NXOpen.UF;
using System;
namespace ValvaNia.Utils
{
    public class TransformObject
    {
        /// <summary>
        /// Cast to int and passed as the transform type, so the numbers themselves are what
        /// TransformObjects receives.
        /// </summary>
        public enum TransTypeEnum
        {
            copy = 2,
            move = 1
        }
        Tag[] originalTags;
        /// <summary>
        /// Starts empty so CopiesTags is never null before the first transform.
        /// </summary>
        Tag[] copiesTags = new Tag[0];
        TransTypeEnum tranType = TransTypeEnum.copy;
        UFSession theUfSession = UFSession.GetUFSession();
        /// <summary>
        /// Passed by ref, so the field itself goes to TransformObjects and keeps whatever value
        /// that call leaves in it for later calls.
        /// </summary>
        int desLayer = 0;

        public Tag[] OriginalTags { get => originalTags; set => originalTags = value; }
        public Tag[] CopiesTags { get => copiesTags; set => copiesTags = value; }
        public TransTypeEnum TranType { get => tranType; set => tranType = value; }

        /// <summary>
        /// OriginalTags must be set before a transform; a null array throws on Length inside the
        /// try and ends in the error box.
        /// </summary>
        public TransformObject(Tag[] OriginalTags, TransTypeEnum TranType, int DesLayer)
        {
            this.OriginalTags = OriginalTags;
            this.TranType = TranType;
            this.desLayer = DesLayer;
        }

        /// <summary>
        /// Returns true only when TransformObjects reports status 0; the matrix is built from the
        /// translation vector alone.
        /// </summary>
        public bool MoveCopy(double[] translation)
        {
            try
            {
                int resp;
                double[] transform = new double[12];
                theUfSession.Trns.CreateTranslationMatrix(translation, transform);

                // One output slot per original tag; TransformObjects fills this array.
                CopiesTags = new Tag[OriginalTags.Length];
                int transformObjCount = OriginalTags.Length;
                int transformType = (int)TranType;
                int allCopiesOption = 2;
                Tag crvPlane = 0;

                theUfSession.Trns.TransformObjects(transform, OriginalTags,
                    ref transformObjCount, ref transformType, ref desLayer, ref allCopiesOption, CopiesTags, out crvPlane, out resp);

                if (resp == 0) return true;
                else return false;
            }
            catch (Exception ex)
            {
                // Any thrown exception is shown with the localized Error title and its message,
                // then reported to the caller as false.
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Maps the objects from ref_csys to dest_csys using a mapping matrix.
        /// </summary>
        public bool CsysMove(double[] ref_csys, double[] dest_csys)
        {
            try
            {
                int resp;
                double[] transform = new double[12];

                theUfSession.Trns.CreateCsysMappingMatrix(ref_csys, dest_csys, transform, out resp);
                CopiesTags = new Tag[OriginalTags.Length];
                int transformObjCount = OriginalTags.Length;
                int transformType = (int)TranType;
                int allCopiesOption = 2;
                Tag crvPlane = 0;

                theUfSession.Trns.TransformObjects(transform, OriginalTags,
                    ref transformObjCount, ref transformType, ref desLayer, ref allCopiesOption, CopiesTags, out crvPlane, out resp);
                if (resp == 0) return true;
                else return false;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns CopiesTags instead of a flag and does not look at resp, so a caller cannot tell
        /// success from failure by the return value. After an exception it still returns
        /// CopiesTags, which may be the freshly allocated array or the one from an earlier call.
        /// </summary>
        public Tag[] CsysMove2(double[] ref_csys, double[] dest_csys)
        {
            try
            {
                int resp;
                double[] transform = new double[12];

                theUfSession.Trns.CreateCsysMappingMatrix(ref_csys, dest_csys, transform, out resp);
                CopiesTags = new Tag[OriginalTags.Length];
                int transformObjCount = OriginalTags.Length;
                int transformType = (int)TranType;
                int allCopiesOption = 2;
                Tag crvPlane = 0;

                theUfSession.Trns.TransformObjects(transform, OriginalTags,
                    ref transformObjCount, ref transformType, ref desLayer, ref allCopiesOption, CopiesTags, out crvPlane, out resp);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
            }

            return CopiesTags;
        }

        /// <summary>
        /// Angle goes by ref into CreateRotationMatrix; being a value parameter, the caller's
        /// variable is not changed.
        /// </summary>
        public bool Rotation(double[] origin, double[] Vector, double Angle)
        {
            try
            {
                int resp;
                double[] transform = new double[12];

                theUfSession.Trns.CreateRotationMatrix(origin, Vector, ref Angle, transform, out resp);
                CopiesTags = new Tag[OriginalTags.Length];
                int transformObjCount = OriginalTags.Length;
                int transformType = (int)TranType;
                int allCopiesOption = 2;
                Tag crvPlane = 0;

                theUfSession.Trns.TransformObjects(transform, OriginalTags,
                    ref transformObjCount, ref transformType, ref desLayer, ref allCopiesOption, CopiesTags, out crvPlane, out resp);

                if (resp == 0) return true;
                else return false;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, ex.Message);
                return false;
            }
        }
    }
}
