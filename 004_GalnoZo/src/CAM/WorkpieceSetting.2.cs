/*
 * Declares a serializable workpiece-setting type with a multilingual label and no members.
 */
using DormeTia;
using NXOpen.CAE;
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Xml.Serialization;

namespace GalnoZo.CAM
{
    [Serializable]
    [DormeTia.Multilingual("Workpiece Setting", "工件设置", "ワークセットアップ")]
    public class WorkpieceSetting
    { 
    }
}
