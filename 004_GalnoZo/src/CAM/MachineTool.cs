/*
 * Describes one machine tool entry: a Guid, a name, a number, a post-processor name and an output
 * file extension, each carrying configuration and label attributes. ID starts at 1 and Extension
 * at ".nc", while Guid and PostName start null.
 */
using System;
using GalnoZo.Config;
using DormeTia;

namespace GalnoZo.CAM
{
    [Serializable]
    [Multilingual("Machine Tool", "机床", "工作機械")]
    public class MachineTool:iClone
    {

        public string Guid { get; set; }

        private string _name;
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name 
        {
            get
            {
                // A null name is replaced with "Machine" on the first read, and that value is
                // stored. Assigning null and then reading back therefore yields "Machine", never
                // null.
                if (_name == null)
                {
                    _name = "Machine";
                }
                return _name;
            }
            set { _name = value; }
        }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; } = 1;

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [Multilingual("Post name", "后处理名称", "Post name", "後処理名")]
        [ShowOnColumn(false)]
        [SingleFromStrings("PostProcessors")]
        public string PostName { get; set; }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [Multilingual("Extension", "后缀名", "Extension", "拡張子")]
        [ShowOnColumn(false)]
        public string Extension { get; set; } = ".nc";

        /// <summary>
        /// Satisfies iClone by handing the whole copy to PubClass.Clone. The result is typed as
        /// object.
        /// </summary>
        public object Clone()
        {
            return GalnoZo.PubClass.Clone(this);
        }
    }
}
