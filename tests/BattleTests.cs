using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>
/// The free battle against the AI players, driven from the lobby with the start program's
/// commands. The map, the spawn and the AI are random, so the playing test reads the scene and
/// steers the hero from what it sees.
/// </summary>
public class BattleTests
{
    private const string Name = "小勇士";

    private static readonly string[] StartBattle =
    {
        "wait 3", "type accountIpt " + Name, "click landBtn", "wait 3",
    };

    [Fact]
    public void BattleStartsFromTheLobbyAndTheHeroWalksBombsACrateAndPicksUpAProp()
    {
        using (GameRun run = new GameRun())
        using (LiveGame game = new LiveGame(run))
        {
            // An empty name and a name with a forbidden word are both refused, and the login
            // button stays on screen.
            string refused = game.Do("wait 3", "type accountIpt", "click landBtn", "wait 1", "show");
            Assert.Contains("label=\"不允许空名字！\"", refused);
            refused = game.Do("type accountIpt 我是GM", "click landBtn", "wait 1", "show");
            Assert.Contains("label=\"昵称包含敏感词汇！\"", refused);
            Assert.Contains("UI Root/LoginPanel/landBtn", refused);

            string started = game.Do("type accountIpt " + Name, "click landBtn", "wait 3", "click GuidePanel/CloseBtn", "show", "scene");
            // "02:5" means the three-minute clock has only just begun counting down.
            Assert.Contains("UI Root/BattlePanel/TopBar/BattleTimeLeftUILbl label=\"02:5", started);
            // Six rank rows: the hero and the five AI players counted below.
            Assert.Equal(6, Regex.Matches(started, @"rankList/row\d+/name label=").Count);
            Assert.Contains("/name label=\"" + Name + "\"", started);
            Field field = new Field(started);
            Assert.Equal(5, field.Players);
            Assert.True(field.Blocks.Count > 100);
            Assert.DoesNotContain("[exception]", started);

            // Along its edge row the hero walks to the first crate and stops against it.
            bool right = field.Hero.X < 6f;
            string ahead = right ? "D" : "A";
            string back = right ? "A" : "D";
            float step = right ? 1f : -1f;
            field = new Field(game.Do("hold " + ahead + " 2.5", "scene"));
            Cell front = new Cell(field.HeroCell.Col + (int)step, field.HeroCell.Row);
            Assert.Equal("box", field.Blocks[front]);
            // The hero stops 0.7 short of the crate's centre. With the crate at X = 5 and walking
            // right, it stands at 4.3, within 0.02.
            Assert.InRange(Math.Abs(field.Hero.X - (front.X - 0.7f * step)), 0f, 0.02f);

            // It walks off its fresh bomb, but once away the bomb stops it; the bomb breaks the
            // crate and the hero scores.
            string bombing = game.Do("key Space", "hold " + back + " 0.8", "hold " + ahead + " 1.3", "scene", "hold " + back + " 0.6", "wait 2", "scene", "show");
            // This scene follows the walk back towards the crate: the hero left the bomb's cell
            // and is now stopped 0.7 short of it.
            Field onBomb = new Field(GameRun.After(bombing, "scene"));
            Cell bomb = new Cell(front.Col - (int)step, front.Row);
            Assert.Contains(bomb, onBomb.Bombs);
            Assert.InRange(Math.Abs(onBomb.Hero.X - (bomb.X - 0.7f * step)), 0f, 0.02f);
            // Two seconds later the bomb has gone off and taken the crate with it.
            field = new Field(GameRun.After(bombing, "scene", 2));
            Assert.DoesNotContain(bomb, field.Bombs);
            Assert.False(field.Blocks.ContainsKey(front));
            string hud = GameRun.After(bombing, "show");
            Assert.DoesNotContain("UI Root/BattlePanel/dying", hud);
            Assert.Matches("PointBox/PointLbl label=\"[1-9]", hud);

            // Then it walks, around blocks and danger, to a prop and picks it up.
            Assert.Matches("炸弹\\+1|威力\\+1|速度\\+0\\.50|针\\+1|积分\\+\\d+", new PropWalker(game).PickUp(TimeSpan.FromSeconds(70)));
        }
    }

    [Fact]
    public void TrappedHeroSeesTheKillerAndContinuesSwitchesRoleAndGoesHome()
    {
        using (GameRun run = new GameRun())
        {
            List<string> commands = new List<string>(StartBattle);
            // After dropping a bomb the hero stands still, and each 8.5 s wait is expected to end
            // on the dead panel.
            commands.AddRange(new[] { "click GuidePanel/CloseBtn", "wait 1", "key Space", "wait 8.5", "show", "click continueBtn", "wait 1", "show" });
            commands.AddRange(new[] { "key Space", "wait 8.5", "show", "click switchBtn", "wait 1", "show", "click item4", "click StartGame", "wait 1", "scene" });
            commands.AddRange(new[] { "wait 1.5", "key Space", "wait 9.5", "click homeBtn", "wait 2", "show", "scene" });
            string output = run.Play(commands.ToArray());

            string dead = GameRun.After(output, "show");
            Assert.Matches("DeadPanel/title label=\".*你被 .* 击败了", dead);
            Assert.Contains("DeadPanel/kill label=\"击杀数：0\"", dead);
            Assert.Contains("DeadPanel/dead label=\"死亡数：1\"", dead);
            Assert.Contains("DeadPanel/continueBtn/continueLbl label=\"继续比赛(", dead);

            string revived = GameRun.After(output, "show", 2);
            Assert.DoesNotContain("UI Root/DeadPanel", revived);
            Assert.Contains("UI Root/BattlePanel/ButtonsPanel/BallUIBtn", revived);

            Assert.Contains("DeadPanel/dead label=\"死亡数：2\"", GameRun.After(output, "show", 3));
            string switching = GameRun.After(output, "show", 4);
            Assert.Contains("StartGame/StartGameLbl label=\"确定\"", switching);
            Assert.Contains("roleList/item1 [on]", switching);
            Assert.Contains("GameOnly/SceneParent/PlayerRoot/Hero/newBlue (", GameRun.After(output, "scene"));

            Assert.Contains("UI Root/LoginPanel/landBtn", GameRun.After(output, "show", 5));
            Assert.DoesNotContain("PlayerRoot/Hero", GameRun.After(output, "scene", 2));
            // Going home mid-battle sends no report to the server.
            Assert.Empty(run.Server.Account("10001").Battles);
            Assert.DoesNotContain("[exception]", output);
        }
    }

    [Fact]
    public void QuitButtonAsksFirstAndGoesBackToTheLobbyWithoutAReport()
    {
        using (GameRun run = new GameRun())
        {
            List<string> commands = new List<string>(StartBattle);
            commands.AddRange(new[] { "click GuidePanel/CloseBtn", "click quitBtn", "wait 0.5", "show", "click cancelBtn", "wait 1", "show" });
            commands.AddRange(new[] { "click quitBtn", "wait 0.5", "click yesBtn", "wait 1.5", "show", "scene" });
            string output = run.Play(commands.ToArray());

            Assert.Contains("UI Root/DialogPanel/Des2 label=\"确认退出游戏？\"", GameRun.After(output, "show"));
            string stayed = GameRun.After(output, "show", 2);
            Assert.DoesNotContain("UI Root/DialogPanel", stayed);
            Assert.DoesNotContain("UI Root/LoginPanel", stayed);
            string left = GameRun.After(output, "show", 3);
            Assert.Contains("UI Root/LoginPanel/landBtn", left);
            Assert.DoesNotContain("UI Root/DialogPanel", left);
            Assert.DoesNotContain("PlayerRoot/Hero", GameRun.After(output, "scene"));
            Assert.Empty(run.Server.Account("10001").Battles);
        }
    }

    [Fact]
    public void FirstBattleOpensTheGuideByItselfAndTheHelpButtonOpensItLater()
    {
        using (GameRun run = new GameRun())
        {
            List<string> commands = new List<string>(StartBattle);
            commands.AddRange(new[] { "show", "click GuidePanel/CloseBtn", "wait 1", "show", "click questionBtn", "wait 1", "show" });
            commands.AddRange(new[] { "click GuidePanel/BG", "wait 1", "click quitBtn", "wait 0.5", "click yesBtn", "wait 1.5", "click landBtn", "wait 3", "show" });
            string output = run.Play(commands.ToArray());

            Assert.Contains("UI Root/GuidePanel/CloseBtn", GameRun.After(output, "show"));
            Assert.DoesNotContain("UI Root/GuidePanel", GameRun.After(output, "show", 2));
            Assert.Contains("UI Root/GuidePanel/CloseBtn", GameRun.After(output, "show", 3));
            string second = GameRun.After(output, "show", 4);
            Assert.Contains("UI Root/BattlePanel/TopBar/BattleTimeLeftUILbl", second);
            Assert.DoesNotContain("UI Root/GuidePanel", second);
        }
    }

    /// <summary>
    /// The only way to the end is the battle clock (GameConfig BattleTime, 180 s), so this one
    /// test waits for it and then also saves and shares the end screen.
    /// </summary>
    [Fact]
    public void FinishReportsTheBattleShowsRankAndStarsThenSavesSharesAndPlaysAgain()
    {
        using (GameRun run = new GameRun())
        using (LiveGame game = new LiveGame(run))
        {
            game.Do(StartBattle);
            string end = game.Do("click GuidePanel/CloseBtn", "wait 178", "show");
            // Achievement panels may come up at the end; up to five are clicked away before the
            // rank tips are read.
            for (int i = 0; i < 5 && end.Contains("UI Root/AchievementPanel"); i++)
            {
                end = game.Do("wait 1", "click AchievementPanel/BG", "wait 1", "show");
            }
            GameServer.Battle report = Assert.Single(run.Server.Account("10001").Battles);
            Assert.Equal(Name, report.Nickname);
            // The account's stars on the server equal the report's new star count.
            Assert.Equal(report.NewStar, run.Server.Account("10001").Star);
            Assert.Contains("UI Root/LevelTipsPanel/rankLbl label=\"第" + report.Rank + "名\"", end);
            string tier = report.NewStar > report.OldStar ? "win" : (report.NewStar < report.OldStar ? "lost" : "dogfall");
            Assert.Contains("UI Root/LevelTipsPanel/" + tier, end);

            string table = game.Do("wait 2", "click Block", "wait 1", "show");
            string result = report.NewStar > report.OldStar ? "胜利" : (report.NewStar < report.OldStar ? "失败" : "平局");
            Assert.Contains("UI Root/EndPanel/resultLbl label=\"" + result + "\"", table);
            string[] rows = table.Split("UI Root/EndPanel/randGrid/rankItem\n");
            // Splitting on the row header gives the text before the first row plus six rows.
            Assert.Equal(7, rows.Length);
            string heroRow = Assert.Single(rows, row => row.Contains("rankItem/name label=\"" + Name + "\""));
            Assert.Contains("rankItem/rank label=\"" + report.Rank + "\"", heroRow);
            Assert.Contains("rankItem/point label=\"" + report.Score + "\"", heroRow);
            Assert.Contains("rankItem/goldBeans label=\"" + report.Bean + "\"", heroRow);

            Assert.Contains("label=\"保存成功!\"", game.Do("click saveBtn", "wait 0.5", "show"));
            // Saving writes the end screen image into the data folder.
            Assert.True(new FileInfo(Path.Combine(run.DataDir, "EndPanel_big.png")).Length > 0);
            Assert.Contains("label=\"分享成功!\"", game.Do("wait 1", "click showBtn", "wait 0.6", "show"));

            string again = game.Do("click againBtn", "wait 3", "show");
            Assert.Contains("BattleTimeLeftUILbl label=\"02:5", again);
            Assert.DoesNotContain("user_skin", again);
            string lobby = game.Do("click quitBtn", "wait 0.5", "click yesBtn", "wait 1.5", "show");
            for (int star = 1; star <= 3; star++)
            {
                // The lobby lights as many of the three stars as the report's new star count.
                Assert.Contains("starGrid/Star" + star + (star <= report.NewStar ? " [on]" : " [off]"), lobby);
            }
        }
    }

    /// <summary>
    /// The start program run as a player would, one batch of commands at a time, so that the next
    /// batch can depend on what the game showed.
    /// </summary>
    private sealed class LiveGame : IDisposable
    {
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();
        private int sent;
        private int echoes;

        public LiveGame(GameRun run)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet");
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
            info.ArgumentList.Add("--data");
            info.ArgumentList.Add(run.DataDir);
            info.ArgumentList.Add("--server");
            info.ArgumentList.Add(run.Server.Url);
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            // The labels are Chinese, and the assertions on them need the output read as UTF-8.
            info.StandardOutputEncoding = Encoding.UTF8;
            process = Process.Start(info);
            // Both streams feed one buffer, so an exception printed to stderr lands in the text
            // the tests search for "[exception]".
            process.OutputDataReceived += (s, e) => Add(e.Data);
            process.ErrorDataReceived += (s, e) => Add(e.Data);
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        private void Add(string line)
        {
            if (line != null)
            {
                lock (output)
                {
                    output.AppendLine(line);
                    // Only lines starting with "> " count as echoes; any other output, stderr
                    // included, just goes into the text.
                    echoes += line.StartsWith("> ") ? 1 : 0;
                }
            }
        }

        /// <summary>Runs the commands and returns what the program printed meanwhile.</summary>
        public string Do(params string[] commands)
        {
            int from;
            lock (output)
            {
                // Taken before any command is written, so the returned text holds only what this
                // batch printed.
                from = output.Length;
            }
            foreach (string command in commands)
            {
                process.StandardInput.WriteLine(command);
            }
            // The echo of a last, empty wait tells that the commands before it are done.
            process.StandardInput.WriteLine("wait 0");
            process.StandardInput.Flush();
            // Every command, the trailing wait 0 included, is echoed as one line starting with ">
            // ", so the batch is done when the echo count reaches this running total.
            sent += commands.Length + 1;
            Stopwatch clock = Stopwatch.StartNew();
            while (true)
            {
                lock (output)
                {
                    if (echoes >= sent)
                    {
                        string all = output.ToString();
                        // Earlier batches also end with "> wait 0". Once all echoes are in and
                        // nothing more has been sent, the last one belongs to this batch, and the
                        // text returned stops just before it.
                        int end = all.LastIndexOf("> wait 0", StringComparison.Ordinal);
                        return all.Substring(from, end - from);
                    }
                    // Five minutes leaves room for the 178-second wait in the finish test.
                    if (process.HasExited || clock.Elapsed > TimeSpan.FromMinutes(5))
                    {
                        Assert.Fail("the game stopped answering:\n" + output.ToString(from, output.Length - from));
                    }
                }
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            try
            {
                process.StandardInput.WriteLine("quit");
                process.StandardInput.Close();
                if (!process.WaitForExit(10000))
                {
                    // Kills the whole process tree if the program has not quit within ten seconds.
                    process.Kill(true);
                }
            }
            finally
            {
                process.Dispose();
            }
        }
    }

    /// <summary>A map cell (24 x 16 from x = 1, z = -1, as both maps are laid out).</summary>
    private struct Cell : IEquatable<Cell>
    {
        public readonly int Col;
        public readonly int Row;

        public Cell(int col, int row)
        {
            Col = col;
            Row = row;
        }

        public float X
        {
            // Col 0, Row 0 sits at (1, -1); Col 23, Row 15 sits at (24, -16).
            get { return Col + 1; }
        }

        public float Z
        {
            get { return -1 - Row; }
        }

        public bool OnMap
        {
            get { return Col >= 0 && Col < 24 && Row >= 0 && Row < 16; }
        }

        public static Cell At(float x, float z)
        {
            // This is the inverse of X and Z: x = 3.4 and z = -2.6 round to 3 and -3, giving Col
            // 2, Row 2. Math.Round rounds halves to even, so x = 2.5 gives Col 1 and x = 3.5 gives
            // Col 3.
            return new Cell((int)Math.Round(x) - 1, -1 - (int)Math.Round(z));
        }

        public bool Equals(Cell other)
        {
            return Col == other.Col && Row == other.Row;
        }

        public override bool Equals(object obj)
        {
            return obj is Cell && Equals((Cell)obj);
        }

        public override int GetHashCode()
        {
            // This is distinct for every on-map cell, since Row stays under 100.
            return Col * 100 + Row;
        }
    }

    /// <summary>What the scene listing shows of the battle field.</summary>
    private sealed class Field
    {
        private static readonly Regex Line = new Regex(@"^(?<path>[^\n]+) \((?<x>[-\d.]+), (?<y>[-\d.]+), (?<z>[-\d.]+)\)\r?$", RegexOptions.Multiline);

        public readonly Dictionary<Cell, string> Blocks = new Dictionary<Cell, string>();
        public readonly HashSet<Cell> Bombs = new HashSet<Cell>();
        public readonly HashSet<Cell> Danger = new HashSet<Cell>();
        public readonly Dictionary<Cell, string> Props = new Dictionary<Cell, string>();
        public readonly int Players;
        public readonly bool HasHero;
        public readonly float HeroX;
        public readonly float HeroZ;

        public Field(string scene)
        {
            foreach (Match m in Line.Matches(scene))
            {
                string[] path = m.Groups["path"].Value.Split('/');
                float x = float.Parse(m.Groups["x"].Value, CultureInfo.InvariantCulture);
                float z = float.Parse(m.Groups["z"].Value, CultureInfo.InvariantCulture);
                Cell cell = Cell.At(x, z);
                // Paths here have four parts with the root third. Grass is not counted, so the
                // hero can walk through it. The block kind is the name's leading letters, so
                // "box12" gives "box".
                if (path.Length == 4 && path[2] == "FixedNpcRoot" && !path[3].StartsWith("grass"))
                {
                    Blocks[cell] = Regex.Match(path[3], "^[A-Za-z]+").Value;
                }
                else if (path.Length == 4 && path[2] == "OtherRoot" && path[3].StartsWith("newBomb"))
                {
                    Bombs.Add(cell);
                }
                else if (path.Length == 5 && path[2] == "OtherRoot" && path[4] == "warning")
                {
                    Danger.Add(cell);
                }
                else if (path.Length == 5 && path[2] == "OtherRoot" && path[3].StartsWith("prop"))
                {
                    // A prop's kind is the name of its child, which PropWalker matches against
                    // Tipped.
                    Props[cell] = path[4];
                }
                else if (path.Length == 4 && path[2] == "PlayerRoot" && path[3] == "Player")
                {
                    // Counts only the AI players; the hero is listed apart.
                    Players++;
                }
                else if (path.Length == 4 && path[2] == "PlayerRoot" && path[3] == "Hero")
                {
                    HasHero = true;
                    HeroX = x;
                    HeroZ = z;
                }
            }
        }

        public Cell HeroCell
        {
            get { return Cell.At(HeroX, HeroZ); }
        }

        public (float X, float Z) Hero
        {
            get { return (HeroX, HeroZ); }
        }

        public bool Free(Cell c)
        {
            // Danger cells count as free here; Route keeps out of them itself.
            return c.OnMap && !Blocks.ContainsKey(c) && !Bombs.Contains(c);
        }
    }

    /// <summary>
    /// Steers the hero with the keys, a cell at a time, to the nearest prop that shows a pick-up
    /// tip, through free cells out of the bombs' warning cells (bombing a crate when walled in),
    /// and reads the tip.
    /// </summary>
    private sealed class PropWalker
    {
        /// <summary>
        /// Only props named here are goals; any other prop is walked past.
        /// </summary>
        private static readonly string[] Tipped = { "Prop_ballNum", "prop_ballPower", "prop_shoe", "prop_needle", "prop_pointBlue", "prop_pointRed", "prop_pointViolet" };
        private readonly LiveGame game;
        private float speed = 3.5f;

        public PropWalker(LiveGame game)
        {
            this.game = game;
        }

        public string PickUp(TimeSpan budget)
        {
            Stopwatch clock = Stopwatch.StartNew();
            string seen = game.Do("scene", "show");
            while (clock.Elapsed < budget)
            {
                Match tip = Regex.Match(seen, "PickUpTips/PickUpLbl label=\"(?<tip>[^\"]+)\"");
                if (tip.Success)
                {
                    return tip.Groups["tip"].Value;
                }
                if (seen.Contains("UI Root/DeadPanel/continueBtn"))
                {
                    seen = game.Do("click continueBtn", "wait 0.5", "scene", "show");
                    continue;
                }
                Field field = new Field(seen);
                bool able = field.HasHero && !seen.Contains("UI Root/BattlePanel/dying");
                List<Cell> path = able ? Route(field, c => field.Props.ContainsKey(c) && Tipped.Contains(field.Props[c])) : null;
                if (able && path == null)
                {
                    // Walled in with no prop in reach: it goes up to a crate and bombs it open.
                    path = Route(field, c => Around(c).Any(n => field.Blocks.TryGetValue(n, out string block) && block == "box"));
                    // One cell means the hero already stands next to a crate, so it drops the bomb
                    // where it is. The next scene shows it in danger, and Route leads it out.
                    if (path != null && path.Count == 1)
                    {
                        seen = game.Do("key Space", "wait 0.3", "scene", "show");
                        continue;
                    }
                }
                // This covers no hero, a dying hero, no reachable goal, or standing on the goal
                // with no tip yet: wait and look again.
                if (path == null || path.Count < 2)
                {
                    seen = game.Do("wait 0.3", "scene", "show");
                    continue;
                }
                seen = Step(field, path[1]);
            }
            Assert.Fail("the hero picked up no prop in " + budget);
            return null;
        }

        /// <summary>
        /// Breadth first from the hero's cell: to the nearest wanted cell away from danger, or,
        /// when the hero stands in danger, to the nearest safe cell.
        /// </summary>
        private static List<Cell> Route(Field field, Func<Cell, bool> wanted)
        {
            Cell start = field.HeroCell;
            bool escaping = field.Danger.Contains(start);
            Dictionary<Cell, Cell> from = new Dictionary<Cell, Cell> { { start, start } };
            Queue<Cell> open = new Queue<Cell>();
            open.Enqueue(start);
            while (open.Count > 0)
            {
                Cell c = open.Dequeue();
                // When escaping, wanted is ignored, so either call to Route then returns a way to
                // the nearest safe cell.
                bool goal = escaping ? !field.Danger.Contains(c) : wanted(c);
                if (goal)
                {
                    List<Cell> path = new List<Cell>();
                    for (Cell at = c; !at.Equals(start); at = from[at])
                    {
                        path.Add(at);
                    }
                    // The path starts with the hero's own cell, so path[1] is the next step and a
                    // count of 1 means the hero already stands on the goal.
                    path.Add(start);
                    path.Reverse();
                    return path;
                }
                foreach (Cell n in Around(c))
                {
                    // Outside escape mode, danger cells are never entered. In escape mode the path
                    // may cross them to reach safety.
                    if (!from.ContainsKey(n) && field.Free(n) && (escaping || !field.Danger.Contains(n)))
                    {
                        from[n] = c;
                        open.Enqueue(n);
                    }
                }
            }
            return null;
        }

        private static Cell[] Around(Cell c)
        {
            return new[] { new Cell(c.Col + 1, c.Row), new Cell(c.Col - 1, c.Row), new Cell(c.Col, c.Row + 1), new Cell(c.Col, c.Row - 1) };
        }

        /// <summary>Lines up with the next cell's lane, then walks to its centre.</summary>
        private string Step(Field field, Cell next)
        {
            // Neighbouring cells differ in one coordinate only, so a changed column means a move
            // along x.
            bool alongX = next.Col != field.HeroCell.Col;
            float off = alongX ? next.Z - field.HeroZ : next.X - field.HeroX;
            float go = alongX ? next.X - field.HeroX : next.Z - field.HeroZ;
            List<string> commands = new List<string>();
            if (Math.Abs(off) > 0.15f)
            {
                // W raises z and D raises x, so rows grow with S and columns with D. An offset of
                // more than 0.15 across the lane is walked out first.
                commands.Add(Hold(alongX ? (off > 0 ? "W" : "S") : (off > 0 ? "D" : "A"), Math.Abs(off)));
            }
            // This times the main hold only; the lining-up hold plays no part in the speed
            // measure.
            float seconds = Math.Max(1 / 60f, Math.Abs(go) / speed);
            commands.Add(Hold(alongX ? (go > 0 ? "D" : "A") : (go > 0 ? "W" : "S"), Math.Abs(go)));
            commands.Add("scene");
            commands.Add("show");
            string seen = game.Do(commands.ToArray());
            Field after = new Field(seen);
            float moved = alongX ? Math.Abs(after.HeroX - field.HeroX) : Math.Abs(after.HeroZ - field.HeroZ);
            // The estimate is taken only from holds over 0.1 s where the hero covered more than
            // half the distance, so a step cut short by a block or bomb leaves it alone. For
            // example, one cell at 3.5 takes 0.286 s, and moving 1.1 in that time gives 3.85.
            if (after.HasHero && seconds > 0.1f && moved > 0.5f * Math.Abs(go))
            {
                // The clamp keeps one odd reading from making later holds extremely long or short.
                speed = Math.Clamp(moved / seconds, 1f, 8f);
            }
            return seen;
        }

        private string Hold(string key, float distance)
        {
            // At least 1/60 s, so a tiny correction still sends a hold. At speed 3.5, one cell
            // formats as "0.286".
            float seconds = Math.Max(1 / 60f, distance / speed);
            return "hold " + key + " " + seconds.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
