/*
 * Holds option state for choosing machining processes and their gap values, with a no-gap switch
 * that overrides the process choice. It also holds a tool template that collects tools from a
 * library by name and can be copied. The ToggleNotGap setter keeps the no-gap flag and the three
 * process flags consistent. GetSelectedGaps, GetProcessDescription and HasSelectedProcess each
 * check that mode first. Initdata reads the work part's property and resets the selection, so
 * EleProperty is only filled after it runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GalnoZo.CAM;
using GalnoZo.Utils;
using NXOpen;
using DormeTia;
using ValvaNia.Utils;
using System.Linq;

namespace ValvaNia.CreateCamTools
{
    public class CreateNegativeToolData
    {
        //数据管理变量
        public ToolTemplate ToolInfoTemplate  { get; set; }//数据模板类
        public string ToolTemplate  { get; set; } // 记录当前模板
        public string Search  { get; set; } // 查询
        public string GetEleData  { get; set; }
        public string[] Listbox { get; set; }

        private bool _toggleNoGap = true;
        /// <summary>
        /// Setting true clears all three process flags. Switching from true to false selects rough
        /// alone. Setting false while it is already false leaves the flags as they are.
        /// </summary>
        public bool ToggleNotGap
        {
            get => _toggleNoGap;
            set
            {
                // The previous value is kept before overwriting so the setter can tell a
                // true-to-false change from a repeated false.
                bool oldValue = _toggleNoGap;
                _toggleNoGap = value;
                if (value) // 勾选了不扣间隙
                {
                    // 取消选择模式
                    UseRough = false;
                    UseSemiFinish = false;
                    UseFinish = false;
                }
                else if (oldValue && !value) // 取消勾选不扣间隙
                {
                    // 默认选择粗工艺
                    UseRough = true;
                    UseSemiFinish = false;
                    UseFinish = false;
                }
            }
        }
        
        public bool IsNoGapMode 
        { 
            get => ToggleNotGap; 
        }
        
        public bool UseRough { get; set; } = false;
        public bool UseSemiFinish { get; set; } = false;
        public bool UseFinish { get; set; } = false;
        
        public double RoughGap { get; set; }
        public double FinishGap { get; set; }
        public double SemiFinishGap { get; set; }
        
        public List<double> _Gap { get; set; } = new List<double>();
        
        // 获取选中的间隙列表
        public List<double> GetSelectedGaps()
        {
            // Gaps are gathered in the fixed order rough, semi-finish, finish, and only negative
            // values of selected processes are kept. For example, rough selected with -0.1 and
            // finish selected with 0 gives [-0.1].
            List<double> selectedGaps = new List<double>();
            
            // No-gap mode yields an empty list whatever the flags or gap values are.
            if (IsNoGapMode)
                return selectedGaps; // 无间隙模式不处理
                
            if (UseRough && RoughGap < 0)
                selectedGaps.Add(RoughGap);
            if (UseSemiFinish && SemiFinishGap < 0)
                selectedGaps.Add(SemiFinishGap);
            if (UseFinish && FinishGap < 0)
                selectedGaps.Add(FinishGap);
                
            return selectedGaps;
        }
        
        // 获取加工工艺描述
        public string GetProcessDescription()
        {
            if (IsNoGapMode)
                return "不扣间隙";
                
            // With rough and finish selected the result is "粗工+精工"; with none selected it is
            // "未选择".
            List<string> processes = new List<string>();
            if (UseRough) processes.Add("粗工");
            if (UseSemiFinish) processes.Add("中工");
            if (UseFinish) processes.Add("精工");
            
            return processes.Count > 0 ? string.Join("+", processes) : "未选择";
        }
        
        // 检查是否有选中的工艺
        public bool HasSelectedProcess()
        {
            // No-gap mode counts as a selection even when all three process flags are false.
            return IsNoGapMode || UseRough || UseSemiFinish || UseFinish;
        }

        public DormeTia.ElectrodeAttribute EleProperty { get; set; }//电极的属性

        // 初始化数据
        public CreateNegativeToolData()
        {
            // 初始化工艺选择
            ToggleNotGap = true; // 默认无间隙模式
            UseRough = false;
            UseSemiFinish = false;
            UseFinish = false;
        }
        public bool Initdata()
        {
            // Reads from the current work part, so a work part must be open before this is called.
            EleProperty = PropertyTool.GetProperty<ProgramBillAttribute>(Session.GetSession().Parts.Work);
         
            // 初始化工艺选择
            ToggleNotGap = true; // 通过属性设置，保证互斥逻辑正确
            UseRough = false;
            UseSemiFinish = false;
            UseFinish = false;

            // Each call discards earlier process choices and goes back to no-gap mode, and it
            // always returns true.
            return true;
        }

    }

    public class ToolTemplate
    {
        public List<Tool> Tools { get; set; } = new List<Tool>();
        public string TemplateName { get; set; }

        public string MatType
        {
            // A null or empty stored value falls back to "CU", so the getter never returns an
            // empty string.
            get => string.IsNullOrEmpty(_matType) ? "CU" : _matType;
            set => _matType = value;
        }

        private string _matType = "CU";

        public int State { get; set; }

        // 根据选择的刀具名称从库中加载刀具
        public void LoadToolLibrary(ToolLibrary toolLibrary, List<string> toolNames)
        {
            // A null library, or a null or empty name list, returns without changing Tools.
            if (toolLibrary == null || toolNames == null || toolNames.Count == 0)
                return;

            // Names match case-insensitively and results keep library order. Matches are appended
            // without clearing, so repeated calls can add the same tool twice.
            var matchedTools = toolLibrary.Tools
                .Where(tool => toolNames.Contains(tool.ToolName, StringComparer.OrdinalIgnoreCase))
                .ToList();

            Tools.AddRange(matchedTools);
        }
        
        public ToolTemplate Clone()
        {
            // 深拷贝
            var clone = CloneTool.ToClone(this);

            // The clone gets a new list filled with per-tool ToClone results, so adding or
            // removing tools in one template's list does not change the other's.
            clone.Tools = new List<Tool>();
            foreach (var d in Tools)
            {
                clone.Tools.Add(CloneTool.ToClone(d));
            }
            return clone;
        }
    }
}
