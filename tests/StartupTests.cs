using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class StartupTests
{
    [Fact]
    public void StartShowsLoadingAndTheLoginRequestFailsWithoutServer()
    {
        using (GameRun run = new GameRun())
        {
            // With the server stopped the login request cannot succeed, so the failure message
            // must be on screen.
            run.Server.Stop();
            string shown = GameRun.After(run.Play("wait 2.5", "show"), "show");
            Assert.Contains("UI Root/LoadingPanel", shown);
            Assert.DoesNotContain("ResLoadingPanel", shown);
            Assert.Contains("网络连接失败，请检查网络后重试", shown);
        }
    }

    /// <summary>
    /// The start scene runs in this process, so the parsed configs can be read back.
    /// </summary>
    [Fact]
    public void StartParsesEveryConfigAndTheRandomMapGridLoads()
    {
        using (GameRun run = new GameRun())
        {
            // Set before LoadScene so the start scene can reach the test server.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", run.Server.Url);
            StringWriter log = new StringWriter();
            EngineDriver.LogWriter = log;
            EngineDriver.DataPath = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
            EngineDriver.PersistentDataPath = run.DataDir;
            EngineDriver.LoadScene("Start");
            EngineDriver.RunFor(0.5f);
            // LogWriter is static; restore it before asserting so later tests do not write into
            // this buffer.
            EngineDriver.LogWriter = Console.Out;

            Assert.DoesNotContain("[warning]", log.ToString());
            Assert.DoesNotContain("[exception]", log.ToString());
            // Reading each public static property runs its getter, so any getter that throws fails
            // the test.
            foreach (PropertyInfo getter in typeof(CommonValue).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                getter.GetValue(null);
            }
            Assert.Equal(6, CommonValue.roleIDs.Length);
            MapConfig map = Singleton<MapConfigMgr>.Instance.GetRandomMap();
            MapGridData grid = Singleton<SceneGridCfgMgr>.Instance.GetSceneGridDataByMapID(map.m_mapID);
            Assert.True(grid.m_gridCellList.FindAll(cell => cell.m_born).Count >= 3);
        }
    }
}
