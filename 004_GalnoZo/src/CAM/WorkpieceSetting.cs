/*
 * A serializable class with no members beyond its empty parameterless constructor.
 */
using System;
using DormeTia;

namespace GalnoZo.CAM
{
    [Serializable]
    [Multilingual("Workpiece Setting", "工件设置", "ワークセットアップ")]
    public class WorkpieceSetting
    {
        public WorkpieceSetting()
        {
        }
    }
}
