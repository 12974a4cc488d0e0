using System;
using System.Collections.Generic;
using System.IO;
using DormeTia;
using DormeTia.Server;
using GalnoZo.Config;
using GalnoZo.Server;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The add-in's server client (DorlaRen.MainClass.GetServer()) against the automation server
    /// replacement (stubs/AutomationServer), started in-process on a free loopback port.
    /// </summary>
    public class AutomationServerTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder under the temp path, so server data never carries
        /// over between tests. Dispose deletes it recursively.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "AutomationServerTests-" + Guid.NewGuid().ToString("N"));
        private readonly AutomationServer.Server server;
        private readonly AutomationServerConfig config;
        private readonly IServerEntrance entrance = DorlaRen.MainClass.GetServer();

        public AutomationServerTests()
        {
            // A free port per instance keeps tests from colliding on a fixed port.
            int port = JobRun.FreePort();
            server = new AutomationServer.Server(port, Path.Combine(dir, "data"), Path.Combine(dir, "update"));
            server.Start();
            // The settings the jobs read: their default automation server is the replacement.
            var settings = new SystemConfig { DefaultAutomationServerConfigName = "Replacement" };
            settings.AutomationServerConfigs.Add(new AutomationServerConfig { ID = 1, Name = "Replacement", ServerIpAddress = "127.0.0.1", ServerPort = port });
            // ConfigData.Config is static and shared by the whole process. Dispose sets it back to
            // null so a later test does not read this server's settings.
            ConfigData.Config = settings;
            // Read back by the default name, as the jobs do, rather than using the object built
            // above.
            config = ConfigData.Config.DefaultAutomationServerConfig;
        }

        public void Dispose()
        {
            // The server stores its data under dir, so it is stopped before the folder is deleted.
            server.Stop();
            ConfigData.Config = null;
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CheckPointsOfAnUploadedElectrodeAreReadBack()
        {
            var electrode = new ElectrodeAttribute { Electorde_ID = "E1", Mould_ID = "M1", Fine_Count = 1 };
            // The server refuses check data for an electrode it does not know (see the next test),
            // so the electrode is saved first.
            var saved = entrance.UpdateElestrodeList(new List<ElectrodeAttribute> { electrode }, null, config);
            Assert.True(saved.Result >= 0, saved.ResultInfo);

            var point = new CheckPoint { ElectrodeId = "E1", PointId = 3, X = 1.5, Y = -2, Z = 7.25, CheckCraftType = "CNC" };
            var bill = new CheckBill { CheckPoints = new List<CheckPoint> { point }, FileDatas = new List<FileContent>() };
            var packet = new CheckDataPacket { Electorde_ID = "E1", CheckBills = new List<CheckBill> { bill } };
            var uploaded = entrance.UpdateCheckBill(new List<CheckDataPacket> { packet }, null, config);
            Assert.True(uploaded.Result >= 0, uploaded.ResultInfo);

            var back = entrance.GetCheckPoints("E1", config);
            Assert.True(back.Result >= 0, back.ResultInfo);
            // Assert.Single also shows the upload stored the point once.
            var read = Assert.Single(back.Tag);
            Assert.Equal(3, read.PointId);
            Assert.Equal(7.25, read.Z);
            Assert.True(entrance.IsExistCheckData("E1", config).Tag);
        }

        [Fact]
        public void CheckDataOfAnElectrodeNotOnTheServerIsRefused()
        {
            var packet = new CheckDataPacket { Electorde_ID = "NOT-THERE", CheckBills = new List<CheckBill>() };
            var result = entrance.UpdateCheckBill(new List<CheckDataPacket> { packet }, null, config);
            // Any negative Result counts as a refusal; the exact code is not pinned.
            Assert.True(result.Result < 0);
            Assert.False(entrance.IsExistCheckData("NOT-THERE", config).Tag);
        }
    }
}
