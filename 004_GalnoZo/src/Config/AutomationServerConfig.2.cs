/*
 * Holds the settings for reaching an automation server and the login accounts it uses.
 * AutomationServerConfig stores its own name, address, port and company name. Its LoginName,
 * Password and DefaultCreatorName are not stored in it: each reads or writes the LoginServerConfig
 * that ConfigData.LoginConfig returns for the same ID, so the two objects are joined only by
 * matching ID values. Both classes copy themselves through PubClass.Clone.
 */
using DormeTia;
using System;

namespace GalnoZo.Config
{
    [MultilingualAttribute("Automation Server Config", "自动化服务器配置", "Automation Server Config", "自動化サーバー設定")]
    public class AutomationServerConfig : iClone
    {
        /// <summary>
        /// Defaults to 0. The three delegated login properties write through only when ID is
        /// non-zero, so on a fresh object their setters drop the value while their getters still
        /// look up ID 0.
        /// </summary>
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Number", "编号", "Number", "番号")]
        [ShowOnColumnAttribute(false)]
        public int ID { get; set; } = 0;


        private string _name;
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Name", "名称", "Name", "お名前")]
        [ShowOnColumnAttribute(false)]
        public string Name
        {
            // A null name is replaced by the default on first read and kept in the field, so later
            // reads return that same default; an empty string is returned as it is.
            get
            {
                if (_name == null)
                    _name = "AutomationServer";
                return _name;
            }
            set { _name = value; }
        }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Server Login Name", "服务端登录名", "Server Login Name", "サーバーログイン名")]
        [System.Xml.Serialization.XmlIgnore]
        public string LoginName
        {
            // XmlIgnore keeps this out of this object's XML. Every read looks up the login server
            // by ID again, so the result follows whatever that entry holds at the time.
            get { return ConfigData.LoginConfig.GetLoginServerById(this.ID).LoginName; }
            set
            {
                // With ID 0 the assignment is skipped and no error is raised, so the caller gets
                // no sign that nothing was written.
                if (this.ID != 0)
                    ConfigData.LoginConfig.GetLoginServerById(this.ID).LoginName = value;
            }
        }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Server-side login password", "服务端登录密码", "Server-side login password", "サーバー側のログインパスワード")]
        [MtLoginServerAttribute]
        [System.Xml.Serialization.XmlIgnore]
        public string Password
        {
            get { return ConfigData.LoginConfig.GetLoginServerById(this.ID).Password; }
            set
            {
                if (this.ID != 0)
                    ConfigData.LoginConfig.GetLoginServerById(this.ID).Password = value;
            }
        }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Default creator name", "默认创建者名称", "Default creator name", "デフォルトの作成者名")]
        [NotAllowNothingAttribute]
        [System.Xml.Serialization.XmlIgnore]
        public string DefaultCreatorName
        {
            get { return ConfigData.LoginConfig.GetLoginServerById(this.ID).DefaultCreatorName; }
            set
            {
                if (this.ID != 0)
                    ConfigData.LoginConfig.GetLoginServerById(this.ID).DefaultCreatorName = value;
            }
        }


        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Server-side IP address", "服务端IP地址", "Server-side IP address", "サーバー側IPアドレス")]
        public string ServerIpAddress { get; set; } = "192.168.1.66";

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Server Port", "服务器端口", "Server Port", "サーバポート")]
        public int ServerPort { get; set; } = 8024;

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Company Name", "默认公司名称", "Company Name", "デフォルトの会社名")]
        [NotAllowNothingAttribute]
        public string CompanyName { get; set; } = "Example Company";


        public Object Clone()
        {
            return PubClass.Clone(this);
        }

        public override string ToString()
        {
            // Returning Name means the name, or its default after the first read, is what appears
            // wherever the object is turned into text.
            return Name;
        }
    }

    public class LoginServerConfig : iClone
    {
        /// <summary>
        /// Starts at 1, unlike AutomationServerConfig's 0, so an automation server must be given a
        /// matching non-zero ID before its login properties can be written.
        /// </summary>
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Number", "编号", "Number", "番号")]
        [ShowOnColumnAttribute(false)]
        public int ID { get; set; } = 1;


        private string _name;
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Name", "名称", "Name", "お名前")]
        [ShowOnColumnAttribute(false)]
        public string Name
        {
            get
            {
                if (_name == null)
                    _name = "Login";
                return _name;
            }
            set { _name = value; }
        }

        /// <summary>
        /// LoginName, Password and DefaultCreatorName here are the stored values that
        /// AutomationServerConfig reads and writes by ID.
        /// </summary>
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Server Login Name", "服务端登录名", "Server Login Name", "サーバーログイン名")]
        public string LoginName { get; set; } = "admin";

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Server-side login password", "服务端登录密码", "Server-side login password", "サーバー側のログインパスワード")]
        public string Password { get; set; } = "<password>";

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Default creator name", "默认创建者名称", "Default creator name", "デフォルトの作成者名")]
        [NotAllowNothingAttribute]
        public string DefaultCreatorName { get; set; } = "ExampleCreator";

        public Object Clone()
        {
            return PubClass.Clone(this);
        }
    }

}
