using System;

namespace GalnoZo.Config
{
    [Serializable()]
    public class DataItem
    {
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// 只赋值显示名称
        /// </summary>
        public DataItem(string text)
        {
            Text = text;
        }

        /// <summary>
        /// 无参构造函数
        /// </summary>
        public DataItem()
        {

        }
    }
}
