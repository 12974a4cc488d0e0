using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DormeTia
{
    /// <summary>
    /// 电极装配组件 -继承这个类
    /// </summary>
    [Multilingual(
    @"Electrode Design Assembly Assembly",
    "电极设计装配组件",
    "電極番号"
    )]
    [DataContract]
    public class ElectrodeAssemblyComponents
    {
        /// <summary>
        /// 客户
        /// </summary>
        [Multilingual(
        @"customer",
        "客户",
        "クライアント"
        )]
        [Category("")]
        public string Customer { get; set; }

        /// <summary>
        /// 模具编号
        /// </summary>
        [Multilingual(
        @"Mold number",
        "模具编号",
        "金型番号"
        )]
        [ShowOnColumn(false, 1)]
        public string Mould_ID { get; set; }


        /// <summary>
        /// 顾客的金型番号
        /// </summary>
        [Multilingual(
        @"Customer mold number",
        "客户模具编号",
        "顧客の金型番号"
        )]
        public string Customer_Mould_ID { get; set; }

        /// <summary>
        /// 创建者
        /// </summary>
        [Multilingual(
        @"creator",
        "创建者",
        "作成者"
        )]
        public string Creator { get; set; }

        /// <summary>
        /// 创建日期
        /// </summary>
        [Multilingual(
        @"Creation date",
        "创建日期",
        "日付の作成"
        )]
        public DateTime CreateAt { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Multilingual(
        @"Date Modified",
        "修改日期",
        "日付を修正する"
        )]
        public DateTime DateModified { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [Multilingual(
        @"name",
        "名称",
        "お名前"
        )]
        public string Object_Name { get; set; }
        /// <summary>
        /// 对象类型
        /// </summary>
        [Multilingual(
        @"object type",
        "对象类型",
        "オブジェクトの種類"
        )]
        public ObjectTypeEnum Object_Type { get; set; }
    }
}
