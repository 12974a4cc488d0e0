/*
 * Holds the settings of one operation application: names, default and reference tools, cutting
 * parameter type, stock allowances, tolerance, selection strategy and template. Its operation step
 * is mirrored into an integer index. PresetItem groups scheme items under one operation step, and
 * Preset collects those groups together with a scheme guid and a tool library name.
 */
using System;
using System.Collections.Generic;
using DormeTia;

namespace GalnoZo.CAM
{
    [Serializable]
    [Multilingual("Operation Application", "工序应用", "工程応用")]
    public class OperationApplication
    {

        /// <summary>
        /// 工序名称
        /// </summary>
        [Multilingual("Operation Name", "工序名称", "工程名")]
        [ShowOnColumn(false, 0, 220)]
        public string OperationName { get; set; }

        /// <summary>
        /// 工序应用名称
        /// </summary>
        [Multilingual("Name", "工序应用名称", "工程アプリケーション名")]
        [ShowOnColumn(true, 1, 150)]
        public string Name { get; set; }

        /// <summary>
        /// 刀具
        /// </summary>
        [Multilingual("Tool", "刀具", "工具")]
        [ShowOnColumn(true, 2, 70)]
        public string DefaultTool { get; set; }

        /// <summary>
        /// 切削参数类型
        /// </summary>
        [Multilingual("Cutting Parameter Type", "切削参数类型", "切削パラメータタイプ")]
        public CuttingParameterTypeEnum MachiningMethod { get; set; }
        /// <summary>
        /// 切削
        /// </summary>
        [Multilingual("Cutting", "切削", "切削")]
        [ShowOnColumn(true, 4, 150)]
        public string Cutting { get; set; } = string.Empty;

        /// <summary>
        /// Backing field that lets the OperationStep setter update OperationStepIndex in the same
        /// assignment.
        /// </summary>
        private OperationStepEnum _operationStep;

        /// <summary>
        /// 工序类型
        /// </summary>
        [Multilingual("Operation Group", "工序组", "オペレーショングループ")]
        [ShowOnColumn(true, 5, 60)]
        public OperationStepEnum OperationStep
        {
            get => _operationStep;
            // Each assignment copies the enum's integer value into OperationStepIndex: setting a
            // step whose underlying value is 3 makes the index 3. The index also has its own
            // public setter that leaves OperationStep alone, so when both are assigned, the last
            // assignment decides what the index holds.
            set
            {
                _operationStep = value;
                OperationStepIndex = (int)value;
            }
        }

        /// <summary>
        /// 工序步骤索引
        /// </summary>
        [Multilingual("Operation Step Index", "操作步骤索引", "操作手順索引")]
        public int OperationStepIndex { get; set; }

        /// <summary>
        /// 工序参考刀
        /// </summary>
        [Multilingual("Reference Tool", "参考刀", "参照工具")]
        [ShowOnColumn(true, 7, 60)]
        public string ReferenceTool { get; set; }      

        /// <summary>
        /// 侧边部件余量
        /// </summary>
        [Multilingual("Part Side Stock", "侧面余量", "侧面余量")]
        [ShowOnColumn(true, 8, 60)]
        public double PartSideStock { get; set; }

        /// <summary>
        /// 底面部件余量
        /// </summary>
        [Multilingual("Part Floor Stock", "底部余量", "下部余白")]
        [ShowOnColumn(true, 9, 60)]
        public double PartFloorStock { get; set; }

        /// <summary>
        /// 公差
        /// </summary>
        [Multilingual("Tolerance", "公差", "公差")]
        [ShowOnColumn(true, 10, 70)]
        public double Tolerance { get; set; }

        /// <summary>
        /// 选择对象策略
        /// </summary>
        [Multilingual("Selection Strategy", "选择策略", "選択戦略")]
        [ShowOnColumn(true, 11, 100)]
        public ManufacturingSchemeItem.SelectionStrategyEnum SelectionStrategy { get; set; }

        /// <summary>
        /// 是否为参考刀，并设置参考刀
        /// </summary>
        public bool isSetReferenceTool { get; set; } = true;

        /// <summary>
        /// 操作模板
        /// </summary>
        [Multilingual("Operation Template", "工序模板", "工程テンプレート")]
        [ShowOnColumn(false, 12, 120)]
        public string OperationTemplate { get; set; }

        /// <summary>
        /// 工序类型方便NX分析
        /// </summary>
        public string OperationTypeName { get; set; }
    }

    /// <summary>
    /// Groups the scheme items that belong to one operation step.
    /// </summary>
    public class PresetItem
    {
        /// <summary>
        /// 操作步骤
        /// </summary>
        public OperationStepEnum Step { get; set; }
        /// <summary>
        /// 加工方案项
        /// </summary>
        public List<ManufacturingSchemeItem> Items { get; set; }
        /// <summary>
        /// This constructor creates the Items list empty, ready for Add.
        /// </summary>
        public PresetItem(OperationStepEnum _step)
        {
            this.Step = _step;
            Items = new List<ManufacturingSchemeItem>();
        }
        /// <summary>
        /// Leaves Items null and Step at the enum default, so Items must be assigned before
        /// anything is added to it.
        /// </summary>
        public PresetItem()
        {

        }
    }
    public class Preset
    {

        /// <summary>
        /// Starts as an empty list so preset items can be added without a null check. SchemeGuid
        /// and ToolLibraryName start null.
        /// </summary>
        public List<PresetItem> ConfigurationPreset { get; set; } = new List<PresetItem>();

        /// <summary>
        /// 加工方案guid
        /// </summary>
        public string SchemeGuid { get; set; }
        /// <summary>
        /// 刀具库名称
        /// </summary>
        public string ToolLibraryName { get; set; }
    }
}
