/*
 * Wraps NX UF selection dialogs so callers can pick one object or many objects by type. The static
 * helpers build a SelectNxObjectClass with a type flag and an exclusion rule, then call its single
 * or multiple selection method. Both methods go through ufsForSelectNxObject, which locks UI
 * access, opens the NX dialog with SelInitProc as its init callback, and clears the highlight on
 * what comes back. When the dialog starts, SelInitProc turns the SelectTypeEnum bits into UF
 * selection masks and registers a filter callback. By default that filter is selectFilter, which
 * accepts or rejects each candidate according to ExcludeNonSelect, using PropertyTool.IsElectrode.
 */
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.UF;

namespace ValvaNia.Utils
{
    /// <summary>
    ///     选择对象处理类
    /// </summary>
    public static class SelectObjtctTools
    {
        /// <summary>
        ///     选择体
        /// </summary>
        public static Tag SelectSolid(string Message,string Title,ExcludeNonSelectEnum ExcludeObj)
        {
            // Passes OnlyWORK_PART as false, so the dialog gets scope 3 rather than the work-part
            // scope 1.
            return SelectSolid(Message, Title, false, ExcludeObj);
        }

        /// <summary>
        ///     选择体
        /// </summary>
        public static Tag SelectSolid(string Message, string Title,bool OnlyWORK_PART, ExcludeNonSelectEnum ExcludeObj)
        {
            // Body is the only enabled type, and ExcludeObj is applied to every candidate by the
            // default selectFilter.
            var _selectObject = new SelectNxObjectClass(SelectTypeEnum.Body, ExcludeObj);
            return _selectObject.SelectNxObject(Message,Title,OnlyWORK_PART);
        }

        /// <summary>
        ///     选择体集
        /// </summary>
        public static Tag[] SelectSolids(string Message, string Title, ExcludeNonSelectEnum ExcludeObj)
        {
            // Multi-select counterpart of SelectSolid, limited to the Body mask and searching
            // beyond the work part.
            return SelectObjects(Message, Title, false, ExcludeObj, SelectTypeEnum.Body);
        }

        /// <summary>
        ///     选择体集
        /// </summary>
        public static Tag[] SelectSolids(string Message, string Title, ExcludeNonSelectEnum ExcludeObj, bool OnlyWORK_PART)
        {
            return SelectObjects(Message, Title, OnlyWORK_PART, ExcludeObj, SelectTypeEnum.Body);
        }

        /// <summary>
        ///     选择对象
        /// </summary>        
        public static Tag SelectObject(string Message, string Title, SelectTypeEnum SelType)
        {
            return SelectObject(Message, Title, SelType, false);
        }

        /// <summary>
        ///     选择对象
        /// </summary>        
        public static Tag SelectObject(string Message, string Title, SelectTypeEnum SelType, bool OnlyWORK_PART)
        {
            // The null argument binds to the constructor that takes a filter delegate, because an
            // enum parameter cannot take null. ExcludeNonSelect therefore stays None, and
            // SelInitProc later installs selectFilter, which accepts every candidate matching
            // SelType.
            var _selectObject = new SelectNxObjectClass(null, SelType);
            return _selectObject.SelectNxObject(Message, Title, OnlyWORK_PART);
        }

        /// <summary>
        ///     选择对象组
        /// </summary>
        public static Tag[] SelectObjects(string Message, string Title, SelectTypeEnum SelType)
        {
            // Uses ExcludeNonSelectEnum.None, so every object whose type is in SelType can be
            // picked.
            return SelectObjects(Message, Title, false, ExcludeNonSelectEnum.None, SelType);
        }

        /// <summary>
        ///     选择对象组
        /// </summary>
        public static Tag[] SelectObjects(string Message, string Title, SelectTypeEnum SelType, bool OnlyWORK_PART)
        {
            return SelectObjects(Message, Title, OnlyWORK_PART, ExcludeNonSelectEnum.None, SelType);
        }

        /// <summary>
        ///     选择对象组
        /// </summary>
        public static Tag[] SelectObjects(string Message, string Title, bool OnlyWORK_PART, ExcludeNonSelectEnum ExcludeObj,SelectTypeEnum SelType)
        {
            // ExcludeObj reaches selectFilter through the ExcludeNonSelect property. The returned
            // array comes straight from the class dialog and can be empty.
            var _selectObject = new SelectNxObjectClass(SelType, ExcludeObj);
            return _selectObject.SelectNxObjects(Message, Title, OnlyWORK_PART);
        }

        #region +++++++++++++ 选择对象 ++++++++++++++

        /// <summary>
        ///     选择物体。
        /// </summary>
        public class SelectNxObjectClass
        {
            /// <summary>
            ///     选择类型
            /// </summary>
            public SelectTypeEnum SelectType { get; set; } = SelectTypeEnum.Body;

            /// <summary>
            /// 组选择对象 列表不为空时按列表中的类型组合选择
            /// </summary>
            public List<SelectTypeEnum> SelectTypes { get; set; } = new List<SelectTypeEnum>();

            /// <summary>
            /// 选择排除条件
            /// </summary>
            public ExcludeNonSelectEnum ExcludeNonSelect { get; set; } = ExcludeNonSelectEnum.None;

            /// <summary>
            /// Session handle obtained in every constructor and used for the dialog, mask, filter
            /// and highlight calls.
            /// </summary>
            private readonly UFSession ufs;
            /// <summary>
            /// Filter callback passed to the dialog. A delegate supplied to a constructor takes
            /// precedence; when this is null, SelInitProc fills it with selectFilter and the object
            /// keeps reusing it for later dialogs.
            /// </summary>
            private UFUi.SelFilterFnT selFilterProc;

            /// <summary>
            ///     选择类型
            /// </summary>
            /// <param name="selFilterProc">过滤条件</param>
            /// <param name="selectTypeEnum">选择类型</param>
            public SelectNxObjectClass(UFUi.SelFilterFnT selFilterProc, SelectTypeEnum selectTypeEnum)
            {
                // ExcludeNonSelect stays None here unless the caller sets the property afterwards,
                // so the default filter rejects nothing.
                ufs = UFSession.GetUFSession();
                this.selFilterProc = selFilterProc;
                SelectType = selectTypeEnum;

            }
            /// <summary>
            ///     选择类型
            /// </summary>
            /// <param name="selFilterProc">过滤条件</param>
            /// <param name="selectTypes">选择类型</param>
            public SelectNxObjectClass(UFUi.SelFilterFnT selFilterProc, List<SelectTypeEnum> selectTypes)
            {
                ufs = UFSession.GetUFSession();
                this.selFilterProc = selFilterProc;
                // A non-empty list overrides SelectType; SelInitProc ORs its members into one mask
                // set.
                SelectTypes = selectTypes;
            }

            /// <summary>
            /// 选择类型
            /// </summary>
            /// <param name="selectTypeEnum">选择类型</param>
            /// <param name="excludeNonSelect">选择排除类型</param>
            public SelectNxObjectClass(SelectTypeEnum selectTypeEnum,ExcludeNonSelectEnum excludeNonSelect)
            {
                // No delegate is stored here, so SelInitProc installs selectFilter, which applies
                // excludeNonSelect.
                ufs = UFSession.GetUFSession();
                SelectType = selectTypeEnum;
                ExcludeNonSelect = excludeNonSelect;
            }

            /// <summary>
            /// 选择单个对象
            /// </summary>
            /// <param name="Message"></param>
            /// <param name="Title"></param>
            /// <param name="OnlyWORK_PART">是否只选取工作部件的数据</param>
            /// <returns></returns>
            public Tag SelectNxObject(string Message,string Title,bool OnlyWORK_PART)
            {
                // ufsForSelectNxObject returns an empty array when nothing was picked, so
                // FirstOrDefault yields default(Tag). The Tag.Null return covers a null array.
                var _list = ufsForSelectNxObject(Message, Title, true, OnlyWORK_PART);
                if (_list != null)
                {
                    return _list.FirstOrDefault();
                }
                return Tag.Null;
            }

            /// <summary>
            /// 选择多个对象
            /// </summary>
            /// <param name="Message"></param>
            /// <param name="Title"></param>
            /// <param name="OnlyWORK_PART">是否只选取工作部件的数据</param>
            /// <returns></returns>
            public Tag[] SelectNxObjects(string Message, string Title,bool OnlyWORK_PART)
            {
                // Can return an empty array, or whatever array the class dialog produced,
                // including null.
                return ufsForSelectNxObject(Message, Title, false, OnlyWORK_PART);
            }

            /// <summary>
            /// Shared body of both selection methods. isSelectOne chooses the single-object dialog
            /// over the class (multi) dialog, and OnlyWORK_PART chooses the scope code handed to
            /// either dialog.
            /// </summary>
            private Tag[] ufsForSelectNxObject(string Message, string Title, bool isSelectOne,bool OnlyWORK_PART)
            {
                var resp = 0;
                // SelInitProc runs when the dialog opens, so masks and the filter reflect the
                // property values current at that moment rather than at construction.
                var cursor = new UFUi.SelInitFnT(SelInitProc);
                var objs = new Tag[0];
                var LocOut = new double[3] { 100, 20, 30 };
                // Access is locked before the dialog and unlocked in finally, so the lock is
                // released even if a dialog call throws.
                ufs.Ui.LockUgAccess(1);

                int scope;
                // The scope code is 1 when only the work part is searched, otherwise 3; the code
                // passes it unchanged to the dialog.
                if (OnlyWORK_PART)
                {
                    scope = 1;
                }
                else
                {
                    scope = 3;
                }
                Tag objId;
                Tag viewId;
                try
                {
                    if (isSelectOne)
                    {
                        ufs.Ui.SelectWithSingleDialog(Message, Title, scope, cursor, System.IntPtr.Zero, out resp, out objId,
                            LocOut, out viewId);
                        // A cancelled or empty pick returns an empty array; the finally block
                        // still unlocks access.
                        if (objId == Tag.Null) return new Tag[0];
                        objs = new Tag[] { objId };
                    }
                    else
                    {
                        // The class dialog writes its result array straight into objs, replacing
                        // the empty initial array.
                        ufs.Ui.SelectWithClassDialog(Message, Title, scope, cursor, System.IntPtr.Zero, out resp, out var cnt,
                            out objs);
                    }
                }
                finally
                {
                    ufs.Ui.UnlockUgAccess(1);
                }

                // Clears the highlight on each returned object before the tags are handed back; a
                // null array skips this step.
                if (objs != null)
                    foreach (var objItem in objs)
                    {
                        ufs.Disp.SetHighlight(objItem, 0);
                    }

                return objs;
            }

            /// <summary>
            /// Init callback for both dialogs. A non-empty SelectTypes list is used; otherwise
            /// SelectType is used. For example, SelectTypes [Body, Edge] becomes 1|4 = 5, which
            /// produces a body mask and an edge mask.
            /// </summary>
            private int SelInitProc(System.IntPtr selectDialog, System.IntPtr clientData)
            {

                int count = 0;
                var selObjMask = new List<UFUi.Mask>();

                //---从前台传递过来的 SelectType 构建选择掩码 
                if (SelectTypes.Count > 0)
                {
                    selObjMask = GetMasksFromMultipleSelectTypes();
                }
                else
                {
                    selObjMask = GetMasksFromSingleSelectType(SelectType);
                }

                count = selObjMask.Count;

                //---设置选择过滤方法
                if (selFilterProc == null)
                {
                    // Lazy default: the first dialog without a caller filter creates the
                    // selectFilter delegate, and later dialogs reuse it.
                    selFilterProc = new UFUi.SelFilterFnT(selectFilter);
                }

                // ClearAndEnableSpecific disables every type and then enables only these masks.
                // The count comes from the same list, so it always matches the array length; an
                // empty list enables nothing.
                ufs.Ui.SetSelMask(selectDialog, UFUi.SelMaskAction.SelMaskClearAndEnableSpecific, count, selObjMask.ToArray());
                // Registers the filter for each candidate and forwards clientData from the dialog
                // unchanged.
                ufs.Ui.SetSelProcs(selectDialog, selFilterProc, null, clientData);

                return 1;
            }

            /// <summary>
            /// ORs all listed flags into one value, starting from 0. Duplicates change nothing; for
            /// example, Body, Face, Body gives 1|2 = 3.
            /// </summary>
            private List<UFUi.Mask> GetMasksFromMultipleSelectTypes()
            {
                SelectTypeEnum combinedType = 0;
                foreach (var type in SelectTypes)
                {
                    combinedType |= type;
                }
                return GetMasksFromSingleSelectType(combinedType);
            }

            /// <summary>
            /// 根据选择对象类型编辑掩码数据
            /// </summary>
            /// <param name="selectTypeEnum">选择对象类型</param>
            /// <returns></returns>
            private List<UFUi.Mask> GetMasksFromSingleSelectType(SelectTypeEnum selectTypeEnum)
            {
                //----correlate for the conversion from SelectTypeEnum to List<Mask> (represented selObjMask)          
                List<UFUi.Mask> selObjMask = new List<UFUi.Mask>();
                //solid body
                if ((selectTypeEnum & SelectTypeEnum.Body) != 0)
                {
                    // Each flag is tested separately, so a combined value yields one mask per set
                    // bit. The masks follow the order of these checks (Body, SheetBody, Face,
                    // Point, Line, View, Edge, FacetedBody, Wcs, Component), not bit order. A
                    // value with none of these bits gives an empty list.
                    var mask = new UFUi.Mask() { object_type = UFConstants.UF_solid_type, object_subtype = 0, solid_type = UFConstants.UF_UI_SEL_FEATURE_SOLID_BODY };
                    selObjMask.Add(mask);
                }

                if ((selectTypeEnum & SelectTypeEnum.SheetBody) != 0)
                {
                    // Shares object_type with the Body mask and differs only in solid_type, so
                    // Body|SheetBody lets both kinds of body through.
                    var mask = new UFUi.Mask() { object_type = UFConstants.UF_solid_type, object_subtype = 0, solid_type = UFConstants.UF_UI_SEL_FEATURE_SHEET_BODY };
                    selObjMask.Add(mask);
                }

                if ((selectTypeEnum & SelectTypeEnum.Face) != 0)
                {
                    // The Face and Edge masks use literal type codes instead of UFConstants names.
                    var mask = new UFUi.Mask() { object_type = 71, object_subtype = 2 };
                    selObjMask.Add(mask);

                }
                if ((selectTypeEnum & SelectTypeEnum.Point) != 0)
                {
                    var mask = new UFUi.Mask() { object_type = UFConstants.UF_point_type, object_subtype = 0 };
                    selObjMask.Add(mask);
                }
                if ((selectTypeEnum & SelectTypeEnum.Line) != 0)
                {
                    var mask = new UFUi.Mask() { object_type = UFConstants.UF_line_type, object_subtype = 4 };
                    selObjMask.Add(mask);
                }
                if ((selectTypeEnum & SelectTypeEnum.View) != 0)
                {
                    var mask = new UFUi.Mask() { object_type = UFConstants.UF_view_type, object_subtype = 2 };
                    selObjMask.Add(mask);
                }
                if ((selectTypeEnum & SelectTypeEnum.Edge) != 0)
                {
                    var mask = new UFUi.Mask() { object_type = 72, object_subtype = 3 };
                    selObjMask.Add(mask);
                }
                if ((selectTypeEnum & SelectTypeEnum.FacetedBody) != 0)
                {
                    var mask = new UFUi.Mask() { object_type = UFConstants.UF_faceted_model_type, object_subtype = 3 };
                    selObjMask.Add(mask);
                }
                if ((selectTypeEnum & SelectTypeEnum.Wcs) != 0)
                {
                    var mask = new UFUi.Mask() { object_type = UFConstants.UF_coordinate_system_type, object_subtype = 2 };
                    selObjMask.Add(mask);
                }

                if ((selectTypeEnum & SelectTypeEnum.Component) != 0)
                {
                    var mask = new UFUi.Mask() { object_type = UFConstants.UF_component_type, object_subtype = 0, solid_type = 32 };
                    selObjMask.Add(mask);
                }
                // The caller takes Count from this list, so this list alone decides which types
                // the dialog enables.
                return selObjMask;
            }

            /// <summary>
            ///     selection user's action before select a object.
            /// </summary>
            /// <param name="selected"></param>
            /// <param name="type"></param>
            /// <param name="cursor"></param>
            /// <param name="dialogPtr"></param>
            /// <returns></returns>
            private int selectFilter(Tag selected, int[] type, System.IntPtr cursor, System.IntPtr dialogPtr)
            {
                // Called for each candidate; returning UF_UI_SEL_REJECT blocks it. Electrode
                // rejects objects that PropertyTool.IsElectrode reports as electrodes, and
                // NonElectrode rejects all others. None, and any value not listed, fall through to
                // accept.
                switch(ExcludeNonSelect)
                {
                    case ExcludeNonSelectEnum.None:
                        break;
                    case ExcludeNonSelectEnum.Electrode:
                        if(PropertyTool.IsElectrode(selected))
                        {
                            return UFConstants.UF_UI_SEL_REJECT;
                        }
                        break;
                    case ExcludeNonSelectEnum.NonElectrode:
                        if(!PropertyTool.IsElectrode(selected))
                        {
                            return UFConstants.UF_UI_SEL_REJECT;
                        }
                        break;
                }
                return UFConstants.UF_UI_SEL_ACCEPT;
            }
        }

        #region ++++++++++ 枚举 ++++++++++
        /// <summary>
        ///     选择排除类型枚举
        /// </summary>
        public enum ExcludeNonSelectEnum
        {
            /// <summary>
            /// Read only by selectFilter; the numeric values are not combined as flags.
            /// </summary>
            None=0,
            Electrode=1,
            NonElectrode=2
        }

        /// <summary>
        ///     创建时的面选择过滤器
        /// </summary>
        public enum FaceFilterEnum
        {
            /// <summary>
            ///     不做过滤。
            /// </summary>
            None,

            /// <summary>
            ///     过滤竖直面的选择
            /// </summary>
            Vertical,

            /// <summary>
            ///     过滤水平面的选择
            /// </summary>
            Level
        }

        /// <summary>
        ///     选择对象过滤枚举类
        /// </summary>
        public enum SelectTypeEnum : int
        {
            /// <summary>
            ///     体被选择
            /// </summary>
            Body = 1,

            /// <summary>
            ///     面被选择
            /// </summary>
            Face = 2,

            /// <summary>
            ///     边被选择
            /// </summary>
            Edge = 4,

            /// <summary>
            ///     点被选择
            /// </summary>
            Point = 8,

            /// <summary>
            ///     线被选择
            /// </summary>
            Line = 16,

            /// <summary>
            ///     视图
            /// </summary>
            View = 32,

            /// <summary>
            ///     小平面体
            /// </summary>
            FacetedBody = 64,

            /// <summary>
            ///     WCS
            /// </summary>
            Wcs = 128,

            /// <summary>
            /// Each member is a distinct power of two from 1 to 512, so
            /// GetMasksFromMultipleSelectTypes can OR several members into one value and
            /// GetMasksFromSingleSelectType can test them bit by bit.
            /// </summary>
            Component = 256,

            /// <summary>
            ///     片体被选择
            /// </summary>
            SheetBody = 512
        }
        #endregion        
        #endregion
    }
}
