using System;
using System.IO;
using Xunit;

/// <summary>
/// The start program's --lua puts LuaMainEntry on an object of the start scene: it runs
/// Resources/Lua/myMain.lua through SLua.
/// </summary>
public class LuaTests
{
    static readonly string RepoRoot = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));

    [Fact]
    public void LuaOptionRunsMyMainWhichLoadsAUIPrefab()
    {
        using (GameRun run = new GameRun())
        {
            run.HostArgs = new[] { "--lua" };
            string output = run.Play("scene");

            Assert.Contains("[log] " + Path.Combine(RepoRoot, "Resources/Lua/myMain.lua") + "\n", output);
            Assert.Contains("[log] PaoPaoHelpPopPanel(Clone)\n", output);
            Assert.Contains("PaoPaoHelpPopPanel/frame/closeBtn", GameRun.After(output, "scene"));
            Assert.DoesNotContain("[error]", output);
            Assert.DoesNotContain("[exception]", output);
        }
    }

    /// <summary>
    /// The program started in a folder whose Resources/Lua lacks the script (the other Resources
    /// folders linked from the repo): the loader's File.Open fails, and the game goes on.
    /// </summary>
    [Fact]
    public void MissingScriptFailsAsFileOpenDoes()
    {
        string root = Path.Combine(Path.GetTempPath(), "luatest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, "Resources", "Lua"));
        foreach (string dir in Directory.GetDirectories(Path.Combine(RepoRoot, "Resources")))
        {
            if (Path.GetFileName(dir) != "Lua")
            {
                Directory.CreateSymbolicLink(Path.Combine(root, "Resources", Path.GetFileName(dir)), dir);
            }
        }
        try
        {
            using (GameRun run = new GameRun())
            {
                run.HostArgs = new[] { "--lua" };
                run.WorkingDirectory = root;
                string output = run.Play("scene");

                string path = Path.Combine(root, "Resources/Lua/myMain.lua");
                Assert.Contains("[exception] FileNotFoundException: Could not find file '" + path + "'.", output);
                string scene = GameRun.After(output, "scene");
                Assert.Contains("LuaMain ", scene);
                Assert.Contains("Main/SoundParent", scene);
                Assert.DoesNotContain("PaoPaoHelpPopPanel", scene);
            }
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }
}
