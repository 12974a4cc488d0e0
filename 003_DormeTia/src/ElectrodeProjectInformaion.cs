using System;
using System.Runtime.Serialization;

namespace DormeTia
{
    /// <summary>
    /// 电极项目信息
    /// </summary>
    [DataContract]
    public class ElectrodeProjectInformaion
    {
        /// <summary>
        /// 模具编号
        /// </summary>
        [Multilingual("Mold Number", "模具编号", "金型番号")]
        [DataMember]
        public string Mold_Number { get; set; }

        /// <summary>
        /// 模具名称
        /// </summary>
        [Multilingual("Mold name", "模具名称", "金型名")]
        [DataMember]
        public string Mold_Name { get; set; } = "";

        /// <summary>
        /// 客户模具编号
        /// </summary>
        [Multilingual("Customer mold number", "客户模具编号", "顧客金型番号")]
        [DataMember]
        public string Customer_Mold_Number { get; set; } = "";

        /// <summary>
        /// 电极编号前缀
        /// </summary>
        [DataMember]
        public string Electrode_Number_Prefix { get; set; }

        /// <summary>
        /// 零件名称
        /// </summary>
        [DataMember]
        public string Component_Name { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>
        [DataMember]
        public string Creator { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        [DataMember]
        public DateTime Create_At { get; set; }

        /// <summary>
        /// 零件材质
        /// </summary>
        [Multilingual("Material of parts", "零件材质", "部品の材質")]
        [DataMember]
        public string Materials { get; set; }

        /// <summary>
        /// 零件数量
        /// </summary>
        [Multilingual("Number of parts", "零件数量", "部品の数量")]
        [DataMember]
        public string Number_Of_Parts { get; set; }

        /// <summary>
        /// 精度
        /// </summary>
        [DataMember]
        public string Tolerance { get; set; }
    }

    /// <summary>
    /// 电极2D图纸属性
    /// </summary>
    [DataContract]
    public class DrawingSheetAttribute
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        [Multilingual("Electrode number", "电极编号", "電極番号")]
        [ShowOnColumn(false, 0)]
        [DataMember]
        public string Electorde_ID { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>
        [Multilingual("creator", "创建者", "作成者")]
        [DataMember]
        public string Creator { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        [Multilingual("Creation date", "创建日期", "日付の作成")]
        [DataMember]
        public DateTime CreateAt { get; set; }
    }

    /// <summary>
    /// 电极图纸夹表属性
    /// </summary>
    [DataContract]
    public class ElectrodeFixtureAttribute
    {
        /// <summary>
        /// 夹表块名称
        /// </summary>
        [DataMember]
        public string Clamping_Block_Name { get; set; }

        /// <summary>
        /// 夹表块高度
        /// </summary>
        [DataMember]
        public double Clamping_Block_Height { get; set; }

        /// <summary>
        /// 治具中心偏移量X
        /// </summary>
        [DataMember]
        public double Fixture_Center_Offset_X { get; set; }

        /// <summary>
        /// 治具中心偏移量Y
        /// </summary>
        [DataMember]
        public double Fixture_Center_Offset_Y { get; set; }
    }
    /// <summary>
    /// EDM side-machining settings for one electrode: side direction, retreat distance with a
    /// free-text remark, and a retreat vector stored as three separate doubles. Nothing here
    /// normalises the vector or ties its length to Processing_Retreat_Distance.
    /// DataContractSerializer runs no constructors or initializers when reading, so any member
    /// missing from a file loads as 0, null or the enum's zero value.
    /// </summary>
    [DataContract]
    public class ElectrodeAttributeEDMDirection
    {
        /// <summary>
        /// 加工侧面方向
        /// </summary>
        [DataMember]
        public EDMSideDirectionEnum Processing_Side_Direction { get; set; }

        /// <summary>
        /// 加工后退距离
        /// </summary>
        [DataMember]
        public double Processing_Retreat_Distance { get; set; }

        /// <summary>
        /// 放电退刀距离说明
        /// </summary>
        [DataMember]
        public string EDM_Retreat_DistanceRemark { get; set; }

        /// <summary>
        /// 退刀矢量 X
        /// </summary>
        [DataMember]
        public double Retreat_Vector_X { get; set; }

        /// <summary>
        /// 退刀矢量 Y
        /// </summary>
        [DataMember]
        public double Retreat_Vector_Y { get; set; }

        /// <summary>
        /// 退刀矢量 Z
        /// </summary>
        [DataMember]
        public double Retreat_Vector_Z { get; set; }
    }
}
