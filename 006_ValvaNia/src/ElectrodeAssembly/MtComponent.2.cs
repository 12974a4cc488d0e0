/*
 * Models one node of an assembly tree. It holds a link to its parent, a list of child nodes, the
 * NX Component, a custom type value and a properties object.
 */
using System.Collections.Generic;
using NXOpen.Assemblies;
using DormeTia;

namespace ValvaNia.ElectrodeAssembly
{
    public class MtComponent
    {

        // 父组件
        public MtComponent Parent { get; set; }

        // 组件名称
        public string ComponentName { get; set; }

        // 子组件列表
        public List<ValvaNia.ElectrodeAssembly.MtComponent> subassemblys { get; set; }

        // 组件类型（自定义枚举）
        public MtComponentTypeEnum ComponentType { get; set; }

        // NX的组件对象
        public Component NxComponent { get; set; }


        // 组件属性
        public PartAssemblyComponents ObjectProerty { get; set; }


        public MtComponent()
        {
            // The child list starts empty, so callers can add children without a null check. The
            // other properties stay null until they are assigned.
            subassemblys = new List<MtComponent>();
        }
    }
}
