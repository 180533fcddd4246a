/*
 * Drives the built game the way a player does, through Terminal: each test starts a process,
 * sometimes with a save level written first, waits for text in its output, sends keys, then checks
 * the save file, the exit code or the boss countdown. WaitFor only searches text printed after its
 * last match, so each test's WaitFor calls must follow the order in which the game prints.
 * OpenBossPass is shared by the two boss tests and returns a live Terminal that the caller's using
 * block disposes.
 */
using System.Linq;
using Xunit;
using static NobodyCanLeave.Tests.Terminal;

namespace NobodyCanLeave.Tests
{
    /// <summary>
    /// The built program started as a player starts it, in a pseudo-terminal.
    /// </summary>
    public class EndToEndTests
    {
        /// <summary>
        /// This row of spikes is printed with a Pass1 frame, so tests wait for it as the sign that
        /// the level is on screen.
        /// </summary>
        private static readonly string SpikeRow = new string('V', 20);

        [Fact]
        public void TitleThenMenuWhoseStarFollowsUpAndDown()
        {
            using (Terminal t = new Terminal())
            {
                t.WaitFor("=               =");
                t.WaitFor("* 开始游戏");
                t.Send(Down);
                t.WaitFor("* 选关");
                t.Send(Up);
                t.WaitFor("* 开始游戏");
            }
        }

        [Fact]
        public void ExitEndsTheProcessWithCodeZero()
        {
            using (Terminal t = new Terminal())
            {
                t.WaitFor("选关");
                // Two Downs move the star from the first menu item to the third, and Enter picks
                // it.
                t.Send(Down + Down + Enter);
                Assert.Equal(0, t.ExitCode());
            }
        }

        [Fact]
        public void StartGameOpensPass1AndSavesLevel1()
        {
            using (Terminal t = new Terminal())
            {
                t.WaitFor("选关");
                t.Send(Enter);
                t.WaitFor(SpikeRow);
                Assert.Equal(1, t.Save());
            }
        }

        [Fact]
        public void LevelSelectListsTheSaveAndOpensOnlyReachedLevels()
        {
            // Terminal(2) writes save level 2 before the game starts, so only the first two levels
            // show as cleared.
            using (Terminal t = new Terminal(2))
            {
                t.WaitFor("选关");
                t.Send(Down + Enter);
                t.WaitFor("Pass1 已通关 *");
                t.WaitFor("Pass2 已通关");
                t.WaitFor("Pass3 未通关");
                t.WaitFor("Boss Pass 未通关");
                t.Send(Down);
                t.WaitFor("Pass2 已通关 *");
                t.Send(Down);
                // No text is waited for after this Down, so the pause gives the game time to read
                // it before Enter arrives.
                System.Threading.Thread.Sleep(1000);
                t.Send(Enter);
                // Nothing printed before the next level frame may show the star on Pass3, so Enter
                // still acts on Pass2.
                Assert.DoesNotContain("Pass3 未通关 *", t.WaitFor("wwwwwwwwww"));
                // Pass3 would have saved 3.
                Assert.Equal(2, t.Save());
            }
        }

        [Fact]
        public void FiveDeathsRestartPass1AndBringTheMockery()
        {
            const string mockery = "这么快就死五次了？？";
            using (Terminal t = new Terminal())
            {
                t.WaitFor("选关");
                t.Send(Enter);
                t.WaitFor(SpikeRow);
                for (int death = 1; death <= 5; death++)
                {
                    // 13 steps from column 1 to 14, the 14th into the spike at column 15.
                    t.Send(string.Concat(Enumerable.Repeat(Right, 14)));
                    // Each death clears the screen (a form feed in Terminal's text), and the Pass1
                    // redraw follows. The mockery must not show up before any of the five form
                    // feeds.
                    Assert.DoesNotContain(mockery, t.WaitFor("\f"));
                    t.WaitFor(SpikeRow);
                }
                t.WaitFor(mockery);
            }
        }

        private static Terminal OpenBossPass()
        {
            // Save level 4 marks Boss Pass as reached; three Downs move the star from the first
            // level row to the fourth.
            Terminal t = new Terminal(4);
            t.WaitFor("选关");
            t.Send(Down + Enter);
            t.WaitFor("Boss Pass 已通关");
            t.Send(Down + Down + Down);
            t.WaitFor("Boss Pass 已通关 *");
            t.Send(Enter);
            return t;
        }

        [Fact]
        public void BossCountdownFalls()
        {
            using (Terminal t = OpenBossPass())
            {
                int first = t.Countdown();
                // Reads 20 more countdowns after the first, and at least one of them must be
                // lower.
                Assert.Contains(Enumerable.Range(0, 20).Select(i => t.Countdown()), n => n < first);
            }
        }

        [Fact]
        public void WangThreeTimesShowsTheBonusSceneThenTheBossLevelGoesOn()
        {
            using (Terminal t = OpenBossPass())
            {
                t.Countdown();
                t.Send("wangwangwang");
                t.WaitFor("汪汪汪！叫得真像");
                // A further countdown after the bonus line shows that the boss level drew again.
                t.Countdown();
            }
        }
    }
}
