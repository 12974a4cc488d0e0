/*
 * Changes how NX faces and other displayable objects look: their color, their translucency, or
 * both. Every public SetObjColor overload turns its input (tags, faces, tagged objects or a single
 * object) into a DisplayableObject array and ends in the four-argument array overload, which
 * applies one DisplayModification. CencelFaceColor gives faces back the color of their body.
 * SetFaceTranslucency first turns off specific translucency on each owning component and then
 * switches the faces between two translucency values. Exceptions inside the NX calls are caught
 * and discarded, so none of these methods reports a failure to its caller.
 */
using System;
using System.Collections.Generic;
namespace ValvaNia.Utils
{
    /// <summary>
    /// 對Solid的中一些顏色設定
    /// </summary>
    public class SolidColorTool
    { 
        /// <summary>
        /// 設定Face回復原図(還原from todosmallpartcontrol)
        /// </summary>
        /// <param name="face">面</param>
        public static void CencelFaceColor(NXOpen.DisplayableObject face)
        {
            CencelFaceColor(new NXOpen.DisplayableObject[] { face });
        }
        /// <summary>
        /// 設定Face回復原図
        /// </summary>
        /// <param name="faces">Faces</param>
        public static void CencelFaceColor(NXOpen.DisplayableObject[] faces)
        {
            if (faces == null || faces.Length ==0) return;
            foreach (NXOpen.DisplayableObject item in faces)
            {
                // Every item is cast to Face, so passing any other displayable object throws
                // InvalidCastException here.
                NXOpen.Face face = (NXOpen.Face)item;
                NXOpen.Body body = face.GetBody();
                // Each face gets translucency 0 and the color of the body that owns it, in a
                // DisplayModification of its own; a body color outside 1 to 216 leaves the face
                // color unchanged.
                SetObjColor(item, body.Color, 0);
            }
        }
        /// <summary>
        /// 設定Face透明度
        /// </summary>
        /// <param name="Cfaces">對象</param>
        /// <param name="IsTranint">是否反透(目前用於不透明的Face)</param>
        public static void SetFaceTranslucency(NXOpen.Tag[] Cfaces, bool IsTranint)
        {
            NXOpen.UF.UFSession theUFSession = NXOpen.UF.UFSession.GetUFSession();
            if (Cfaces == null || Cfaces.Length == 0) return;
            List<NXOpen.Assemblies.Component> components = new List<NXOpen.Assemblies.Component>();
            List<NXOpen.DisplayableObject> Dobjects = new List<NXOpen.DisplayableObject>();
            /*開啟透明功能*/
            int currTrans = -1;
            foreach (NXOpen.Tag Tag in Cfaces)
            {
                NXOpen.DisplayableObject faceObject = theUFSession.GetObjectManager().GetTaggedObject(Tag) as NXOpen.DisplayableObject;
                NXOpen.Face face = (NXOpen.Face)faceObject;
                if (face.OwningComponent != null)
                {
                    // The list lets each owning component go through one builder commit, even when
                    // many of its faces are passed.
                    if (!components.Contains(face.OwningComponent))
                    {
                        components.Add(face.OwningComponent);
                        SetComponentTranslucency(face.OwningComponent);
                    }
                }
                // Translucency is read only from the first face, and every later face gets the
                // same result whatever its own value is.
                if (currTrans < 0)              
                    theUFSession.Obj.AskTranslucency(Tag, out currTrans);
                Dobjects.Add(faceObject);
            }
            components.Clear();
            /* 這個亂來*/
            if (currTrans > 10 && !IsTranint)
                currTrans = 0;
            else
                currTrans = 100;
            // Color 0 keeps the current colors. The first face's value picks the new translucency
            // for all of them: above 10 with IsTranint false gives 0 (e.g. 50 becomes 0), while 10
            // or less, or IsTranint true, gives 100.
            SetObjColor(Dobjects.ToArray(), 0, currTrans);
            Dobjects.Clear();

        }
        /// <summary>
        ///  設定零件為不支援面料透明
        /// </summary>
        /// <param name="com"></param>
        private static void SetComponentTranslucency(NXOpen.Assemblies.Component com)
        {
            if (com == null) return;
            NXOpen.Assemblies.AssembliesGeneralPropertiesBuilder assembliesGeneralPropertiesBuilder = null;
            try
            {
                NXOpen.PropertiesManager propertyManager = NXOpen.Session.GetSession().Parts.Work.PropertiesManager;
                NXOpen.NXObject[] assemblyObjects = { com };
                assembliesGeneralPropertiesBuilder = propertyManager.CreateAssembliesGeneralPropertiesBuilder(assemblyObjects);
                string RealQuantity;
                // Quantity type, layer option, both quantities and, when it is above 1, the layer
                // are copied from the component itself, so Commit writes the component's current
                // values back together with the translucency change.
                assembliesGeneralPropertiesBuilder.QuantityType = com.GetComponentQuantityType();
                assembliesGeneralPropertiesBuilder.LayerOption = (NXOpen.Assemblies.AssembliesGeneralPropertiesBuilder.LayerOptions)com.GetLayerOption();
                if (com.Layer > 1)
                    assembliesGeneralPropertiesBuilder.Layer = com.Layer;
                assembliesGeneralPropertiesBuilder.RealQuantity = com.GetRealQuantity(out RealQuantity);
                assembliesGeneralPropertiesBuilder.IntegerQuantity = com.GetIntegerQuantity();
                assembliesGeneralPropertiesBuilder.SpecificTranslucency = false;
                // Destroy runs in finally, so the builder is released both after Commit and when
                // an earlier step throws; the exception itself is discarded.
                assembliesGeneralPropertiesBuilder.Commit();
            }
            catch (Exception)
            {

            }finally
            { if (assembliesGeneralPropertiesBuilder!=null)
                assembliesGeneralPropertiesBuilder.Destroy();
            }
           
        }
        /// <summary>
        /// 設定顏色
        /// </summary>
        /// <param name="disobj"></param>
        /// <param name="color">顏色代碼 0 不設定</param>
        public static void SetObjColor(NXOpen.DisplayableObject disobj,int color,int NewTranslucency)
        {
            SetObjColor(new NXOpen.DisplayableObject[] { disobj }, color, NewTranslucency);
        }
        public static void SetObjColor(NXOpen.TaggedObject[] tagobjs, int color, int NewTranslucency)
        {
            SetObjColor(tagobjs, color, NewTranslucency, true);
        }
        public static void SetObjColor(NXOpen.TaggedObject[] tagobjs, int color, int NewTranslucency, bool ApplyToAllFaces)
        {
            List<NXOpen.DisplayableObject> disobjs = new List<NXOpen.DisplayableObject>();
            // Each object is cast directly, so one that is not displayable throws
            // InvalidCastException before any display change is made.
            foreach (NXOpen.TaggedObject tagobj in tagobjs)
                disobjs.Add((NXOpen.DisplayableObject)tagobj);
            SetObjColor(disobjs.ToArray(), color, NewTranslucency, ApplyToAllFaces);
        }

        public static void SetObjColor(NXOpen.Face[] faces, int color, int NewTranslucency)
        {
            List<NXOpen.DisplayableObject> disobjs = new List<NXOpen.DisplayableObject>();
            foreach (NXOpen.Face face in faces) disobjs.Add(face);
           SetObjColor(disobjs.ToArray(),color, NewTranslucency);
        }
        public static void SetObjColor(NXOpen.Tag ntag , int color, int NewTranslucency)
        {
            SetObjColor(new NXOpen.Tag[] { ntag }, color, NewTranslucency);
        }
        public static void SetObjColor(NXOpen.Tag[] tags, int color, int NewTranslucency)
        {
            List<NXOpen.DisplayableObject> disobjs = new List<NXOpen.DisplayableObject>();
            // Tags are resolved through NXObjectManager before the cast, and the array goes
            // through the three-argument overload, so ApplyToAllFaces is true.
            foreach (NXOpen.Tag tag in tags) disobjs.Add((NXOpen.DisplayableObject)NXOpen.Utilities.NXObjectManager.Get(tag));
            SetObjColor(disobjs.ToArray(), color, NewTranslucency);
        }
        public static void SetObjColor(NXOpen.DisplayableObject[] disobj, int color, int NewTranslucency)
        {SetObjColor(disobj,color,NewTranslucency,true);}
        public static void SetObjColor(NXOpen.DisplayableObject[] disobj, int color, int NewTranslucency, bool ApplyToAllFaces)
        {
            if (disobj == null || disobj.Length == 0) return;
            NXOpen.DisplayModification display = null;
            try
            {
                display = NXOpen.Session.GetSession().DisplayManager.NewDisplayModification();
                display.ApplyToAllFaces = ApplyToAllFaces;
                display.ApplyToOwningParts = true;
                // A translucency of -1 or lower leaves the current translucency as it is, which
                // lets a caller change only the color.
                if (NewTranslucency > -1)
                {
                    display.NewTranslucency = NewTranslucency;
                }
                // Only color codes 1 to 216 are applied; 0, negatives and larger numbers keep the
                // current color, so a call can change translucency alone.
                if (color > 0 && color <= 216)
                {
                    display.NewColor = color;
                }
                display.Apply(disobj);
                //介面場景
                MtNxUiVisualization uiSpace = new MtNxUiVisualization();
                // This runs only after Apply returned without throwing.
                uiSpace.Translucency = true;
            }
            catch (Exception)
            {

            }finally
            {
                // The modification is disposed whether or not Apply succeeded; any exception has
                // already been swallowed by then.
                if (display !=null)
                    display.Dispose();
            }
       
           
        }
    }
}
