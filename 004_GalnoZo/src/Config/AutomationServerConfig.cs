/*
 * Holds the settings for one automation server: its name, number, server IP address and port, and
 * a company name, all stored on the object itself. The login name, password and default creator
 * name are not stored here. They are read from and written to the login entry that
 * ConfigData.LoginConfig.GetLoginServerById finds by this object's ID, so ID has to be set before
 * those three are used. They are marked XmlIgnore, so XML serialization leaves them out of this
 * object.
 */
using DormeTia;
using System.Xml.Serialization;

namespace GalnoZo.Config
{
    [Multilingual("Automation Server Config", "自动化服务器配置", "Automation Server Config", "自動化サーバー設定")]
    public class AutomationServerConfig : iClone
    {
        /// <summary>
        /// Backing field for Name; null stands for "not set yet".
        /// </summary>
        private string _name;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // A null name, including one assigned through the setter, is replaced with
                // "AutomationServer", so Name never returns null.
                if (_name == null)
                {
                    _name = "AutomationServer";
                }

                return _name;
            }
            set
            {
                _name = value;
            }
        }
        /// <summary>
        /// ID is the key for the login-entry lookup; the default 0 makes the three proxied setters
        /// do nothing.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; } = 0;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Server-side IP address", "服务端IP地址", "Server-side IP address", "サーバー側IPアドレス")]
        public string ServerIpAddress { get; set; } = "192.168.1.66";
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Server Port", "服务器端口", "Server Port", "サーバポート")]
        public int ServerPort { get; set; } = 8024;

        /// <summary>
        /// Kept out of XML so the value lives only in the login entry for this ID.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Server Login Name", "服务端登录名", "Server Login Name", "サーバーログイン名")]
        [XmlIgnore]
        public string LoginName
        {
            get
            {
                // Looked up on every read with no cache, so a change to the login entry shows up
                // at once.
                return ConfigData.LoginConfig.GetLoginServerById(ID).LoginName;
            }
            set
            {
                // With ID 0 the assignment is dropped, so a value set before ID is assigned is
                // lost.
                if (ID != 0)
                {
                    ConfigData.LoginConfig.GetLoginServerById(ID).LoginName = value;
                }
            }
        }
        /// <summary>
        /// Uses the same lookup-by-ID pattern as LoginName.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Server-side login password", "服务端登录密码", "Server-side login password", "サーバー側のログインパスワード")]
        [MtLoginServer]
        [XmlIgnore]
        public string Password
        {
            get
            {
                return ConfigData.LoginConfig.GetLoginServerById(ID).Password;
            }
            set
            {
                if (ID != 0)
                {
                    ConfigData.LoginConfig.GetLoginServerById(ID).Password = value;
                }
            }
        }
        /// <summary>
        /// Uses the same lookup-by-ID pattern; the ID 0 guard applies here too.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Default creator name", "默认创建者名称", "Default creator name", "デフォルトの作成者名")]
        [NotAllowNothing]
        [XmlIgnore]
        public string DefaultCreatorName
        {
            get
            {
                return ConfigData.LoginConfig.GetLoginServerById(ID).DefaultCreatorName;
            }
            set
            {
                if (ID != 0)
                {
                    ConfigData.LoginConfig.GetLoginServerById(ID).DefaultCreatorName = value;
                }
            }
        }

        /// <summary>
        /// Unlike the three properties above, this is a plain property, so it is stored and
        /// serialized with this object.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Company Name", "默认公司名称", "Company Name", "デフォルトの会社名")]
        [NotAllowNothing]
        public string CompanyName { get; set; } = "Pritarix Intelligent Technology Co., Ltd";
        /// <summary>
        /// Copying is handed to PubClass.Clone.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }

        /// <summary>
        /// Returns the defaulted Name, so text built from this object shows "AutomationServer"
        /// until a name is given.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
