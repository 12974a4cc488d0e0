/*
 * Serializable list of login server settings with a get-or-create lookup by ID; copies come from
 * PubClass.Clone.
 */
using DormeTia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalnoZo.Config
{
    [Serializable]
    [Multilingual("Pritarix Login Config", "模士登登录配置", "Pritarix Login Config", "Pritarixログイン設定")]
    public class LoginSystemConfig
    {
        /// <summary>
        /// 深克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return PubClass.Clone(this);
        }

        /// <summary>
        /// 登录界面
        /// </summary>
        public List<LoginServerConfig> LoginServerConfigs { get; set; }

        public LoginSystemConfig()
        {
            // Starts empty, so the first lookup of any ID adds an entry.
            LoginServerConfigs = new List<LoginServerConfig>();
        }

        /// <summary>
        /// 根据ID获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public LoginServerConfig GetLoginServerById(int id)
        {
            // With duplicate IDs, the first match wins.
            var temConfigOld = LoginServerConfigs.Where(l => l.ID == id).FirstOrDefault();
            if (temConfigOld == null)
            {
                // Example: id 5 absent adds a new entry with ID 5 to the list and returns it, and
                // a later lookup of 5 returns that same entry.
                temConfigOld = new LoginServerConfig() { ID = id };
                LoginServerConfigs.Add(temConfigOld);
            }

            return temConfigOld;
        }
    }
}
