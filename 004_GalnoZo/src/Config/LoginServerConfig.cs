/*
 * Holds one set of login settings (login name, password, default creator name) under a name and an
 * ID. These are the same three property names that AutomationServerConfig reads by ID through
 * ConfigData.LoginConfig.
 */
using DormeTia;

namespace GalnoZo.Config
{
    public class LoginServerConfig : iClone
    {
        /// <summary>
        /// Null means unset; the getter falls back to "Login".
        /// </summary>
        private string _name;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                if (_name == null)
                {
                    // Stored on first read, so later reads return the same default.
                    _name = "Login";
                }

                return _name;
            }
            set
            {
                _name = value;
            }
        }
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; } = 1;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Server Login Name", "服务端登录名", "Server Login Name", "サーバーログイン名")]
        public string LoginName { get; set; } = "admin";
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Server-side login password", "服务端登录密码", "Server-side login password", "サーバー側のログインパスワード")]
        public string Password { get; set; } = "123456";
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Default creator name", "默认创建者名称", "Default creator name", "デフォルトの作成者名")]
        [NotAllowNothing]
        public string DefaultCreatorName { get; set; } = "Pritarix";
        /// <summary>
        /// Copying is handed to PubClass.Clone.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }
}
