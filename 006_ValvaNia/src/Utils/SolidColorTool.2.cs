/*
 * Changes the colour and translucency of NX faces and other displayable objects. Every SetObjColor
 * overload turns its input (a single object, Tag, Face or TaggedObject) into a DisplayableObject
 * array and ends in the four-argument overload, which applies one DisplayModification.
 * CencelFaceColor gives faces their body's colour back with translucency 0. SetFaceTranslucency
 * switches a group of faces to opaque or fully translucent; before that, it turns off
 * component-specific translucency once for each owning component.
 */
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;

namespace ValvaNia.Utils
{
    public class SolidColorTool
    {
        /// <summary>
        /// Wraps the single face so it goes through the array version.
        /// </summary>
        public static void CencelFaceColor(DisplayableObject face)
        {
            CencelFaceColor(new DisplayableObject[] { face });
        }

        public static void CencelFaceColor(DisplayableObject[] faces)
        {
            if (faces == null || faces.Length == 0)
                return;

            foreach (var obj in faces)
            {
                // Each entry is used as a Face; its body's colour is applied with translucency 0,
                // so the face matches its body again.
                Face face = obj as Face;
                Body body = face.GetBody();
                SetObjColor(obj, body.Color, 0);
            }
        }

        /// <summary>
        /// 反轉面部分透明！
        /// </summary>
        /// <param name="Cfaces"></param>
        /// <param name="IsTranint">分辨原始半透明與否！</param>
        public static void SetFaceTranslucency(Tag[] Cfaces,bool IsTranint)
        {
            UFSession theUfsession = UFSession.GetUFSession();
            if (Cfaces == null || Cfaces.Length == 0)
                return;
            // Tracks components already handled, so faces sharing a component trigger the
            // properties builder only once.
            List<Component> Coms = new List<Component>();
            List<DisplayableObject> faces = new List<DisplayableObject>();
            // -1 marks "not read yet"; only the first face's translucency is queried, and it
            // decides the result for the whole group.
            int ts = -1;
            foreach (var item in Cfaces)
            {
                var obj = (theUfsession.GetObjectManager().GetTaggedObject(item) as DisplayableObject);
                Face face = obj as Face;
                if(face.OwningComponent!=null)
                {
                    if(!Coms.Contains(face.OwningComponent))
                    {
                        Coms.Add(face.OwningComponent);
                        SetComGeneralPropertiesBuilder(face.OwningComponent);
                    }
                }
                
                if(ts<0)
                    theUfsession.Obj.AskTranslucency(item, out ts);        
                faces.Add(obj);
            }
            Coms.Clear();
            // First face at 80 with IsTranint false gives 0 (opaque); first face at 0 gives 100;
            // with IsTranint true the result is always 100.
            if (ts>10&&!IsTranint)
                ts = 0;
            else
                ts = 100;
            // Colour 0 is outside 1–216, so only translucency changes and each face keeps its
            // colour.
            SetObjColor(faces.ToArray(), 0, ts);
            faces.Clear();
        }

        /// <summary>
        /// Rewrites a component's general properties with its current quantity type, layer option,
        /// layer and quantities, and commits them with SpecificTranslucency off. This clears the
        /// component's own translucency setting.
        /// </summary>
        static void SetComGeneralPropertiesBuilder(Component Com)
        {
            if (Com == null)
                return;
            AssembliesGeneralPropertiesBuilder aspByTemplate = null;
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
               
                PropertiesManager properties = workPart.PropertiesManager;
                string newTranslucency = null;
                aspByTemplate = properties.CreateAssembliesGeneralPropertiesBuilder(new NXObject[] { Com });
                aspByTemplate.QuantityType = Com.GetComponentQuantityType();
                aspByTemplate.LayerOption = (AssembliesGeneralPropertiesBuilder.LayerOptions)Com.GetLayerOption();
                // The layer is copied only when above 1; otherwise the builder's default is kept.
                if (Com.Layer > 1)
                    aspByTemplate.Layer = Com.Layer;
                aspByTemplate.RealQuantity = Com.GetRealQuantity(out newTranslucency);
                aspByTemplate.IntegerQuantity = Com.GetIntegerQuantity();
                aspByTemplate.SpecificTranslucency = false;
                aspByTemplate.Commit();
            }
            catch (System.Exception e)
            {
            }
            finally
            {
                // The builder is destroyed in every case once it was created.
                if (aspByTemplate != null)
                    aspByTemplate.Destroy();
            }
        }

        /// <summary>
        /// 设置对象颜色
        /// </summary>
        /// <param name="disobj"></param>
        /// <param name="color">0-216色</param>
        /// <param name="NewTranslucency">0-100</param>
        public static void SetObjColor(DisplayableObject disobj, int color, int NewTranslucency)
        {
            SetObjColor(new DisplayableObject[] { disobj }, color, NewTranslucency);
        }

        /// <summary>
        /// 设置对象颜色
        /// </summary>
        /// <param name="tagobjs"></param>
        /// <param name="color"></param>
        /// <param name="NewTranslucency"></param>
        public static void SetObjColor(TaggedObject[] tagobjs, int color, int NewTranslucency)
        {
            // Changes apply to all faces unless the caller passes false.
            SetObjColor(tagobjs, color, NewTranslucency,true);
        }

        /// <summary>
        /// 通过面对象修改
        /// </summary>
        /// <param name="tagobjs"></param>
        /// <param name="color"></param>
        /// <param name="NewTranslucency"></param>
        /// <param name="ApplyToAllFaces"></param>
        public static void SetObjColor(TaggedObject[] tagobjs, int color, int NewTranslucency,bool ApplyToAllFaces)
        {
            // Entries that are not DisplayableObject become null through the as cast.
            List<DisplayableObject> objects = new List<DisplayableObject>();
            foreach (var item in tagobjs)
                objects.Add(item as DisplayableObject);
            SetObjColor( objects.ToArray(),  color,  NewTranslucency, ApplyToAllFaces);
        }

        public static void SetObjColor(Face[] faces, int color, int NewTranslucency)
        {
            List<DisplayableObject> objects = new List<DisplayableObject>();
            foreach (var item in faces)
                objects.Add(item as DisplayableObject);
            SetObjColor(objects.ToArray(), color, NewTranslucency);
        }

        public static void SetObjColor(Tag ntag, int color, int NewTranslucency)
        {
            SetObjColor(new Tag[] { ntag }, color, NewTranslucency);
        }

        public static void SetObjColor(Tag[] tags, int color, int NewTranslucency)
        {
            List<DisplayableObject> objects = new List<DisplayableObject>();
            // Each tag is resolved to its NX object before the change is applied.
            foreach (var item in tags)
                objects.Add(NXObjectManager.Get(item) as DisplayableObject);
            SetObjColor(objects.ToArray(), color, NewTranslucency);
        }

        public static void SetObjColor(DisplayableObject[] disobj, int color, int NewTranslucency)
        {
            SetObjColor(disobj, color, NewTranslucency,true);
        }

        public static void SetObjColor(DisplayableObject[] disobj,int color, int NewTranslucency,bool ApplyToAllFaces)
        {
            // Null or empty input does nothing, so no DisplayModification is created.
            if (disobj == null || disobj.Length == 0)
                return;
            DisplayModification displayModification1 = null;
            try
            {
                displayModification1 = Session.GetSession().DisplayManager.NewDisplayModification();
                displayModification1.ApplyToAllFaces = ApplyToAllFaces;// 此属性设置颜色变化是否应用于面
                displayModification1.ApplyToOwningParts = true;// 更改的应用程序
                // A negative value, such as -1, leaves translucency unchanged.
                if (NewTranslucency > -1)
                {
                    displayModification1.NewTranslucency = NewTranslucency;
                }
                // Colour is set only for 1 to 216; 0 or out-of-range values leave the current
                // colour.
                if (color > 0 && color <= 216)
                {
                    displayModification1.NewColor = color;
                }
                displayModification1.Apply(disobj);
                MtNxUiVisualization m = new MtNxUiVisualization();
                m.Translucency = true;

            }
            catch (System.Exception ex) { }
            finally
            {
                // The modification object is released whether or not Apply succeeded.
                if (displayModification1 != null)
                    displayModification1.Dispose();
            }
        }
    }
}
