/*
 * Runs the boss stage as an endless frame loop. Open resets the boss state and the player, then
 * alternates BossPassLogic, which turns queued keys into moves, jumps and deaths, with
 * BossPassRefresh, which rebuilds the whole screen in Global.buffer and flushes it. Collision
 * tests in BossPassLogic read the buffer left by the previous refresh, so logic and drawing must
 * keep this order. The boss fires from inside Boss.Draw during each refresh, and the refresh also
 * shortens the firing interval as shots accumulate.
 */
using NobodyCanLeave.Role;
using NobodyCanLeave.Scene;
using System;

namespace NobodyCanLeave.Pass
{
    class BossPass
    {
        /// <summary>
        /// Frame countdown shown on screen; BossPassRefresh lowers it by one each frame, and only
        /// Clear sets it back to 1000.
        /// </summary>
        public static int time = 1000;

        public static void Open()
        {
            // Clear runs first because the boss fields are static and keep their values from any
            // earlier run of this stage.
            Clear();
            Program.Soundplay("boss", true);
            Me.Clear();
            Me.currentpass = 4;

            Program.Write();

            BossPassRefresh();
            // The loop has no break, so control leaves only through calls made inside it.
            while (true)
            {
                BossPassLogic();

                BossPassRefresh();
            }
        }
        public static void BossPassLogic()
        {
            // Drains every key queued since the last frame without waiting; ReadKey(true) keeps
            // the pressed key from being printed over the drawn screen.
            while (Console.KeyAvailable)
            {
                switch (Console.ReadKey(true).Key)
                {
                    case ConsoleKey.LeftArrow:
                        // The neighbour cell is read from the previous frame's buffer: a space
                        // lets the player step, '#' (the boss body) kills, and any other character
                        // blocks the move.
                        if (Global.buffer[Me.top, Me.left - 1] == ' ')
                        {
                            Me.left--;
                        }
                        else if (Global.buffer[Me.top, Me.left - 1] == '#')
                        {
                            Me.Dead();
                        }
                        break;
                    case ConsoleKey.RightArrow:
                        if (Global.buffer[Me.top, Me.left + 1] == ' ')
                        {
                            Me.left++;
                        }
                        else if (Global.buffer[Me.top, Me.left + 1] == '#')
                        {
                            Me.Dead();
                        }
                        break;
                    case ConsoleKey.Spacebar:
                        // A jump can start only when not falling and not already rising; it then
                        // lifts the player up to four rows, one per frame.
                        if (!Me.fallflag && Me.jumpheight == 0)
                        {
                            Me.jumpheight = 4;
                        }
                        break;
                    case ConsoleKey.W:                       
                        // Each further ReadKey blocks until a key arrives, so the frame loop halts
                        // mid-sequence; only an exact run of eleven more keys opens BonusScene,
                        // and the first wrong key ends the chain and is consumed.
                        if(Console.ReadKey(true).Key == ConsoleKey.A)
                        {
                            if (Console.ReadKey(true).Key == ConsoleKey.N)
                            {
                                if (Console.ReadKey(true).Key == ConsoleKey.G)
                                {
                                    if (Console.ReadKey(true).Key == ConsoleKey.W)
                                    {
                                        if (Console.ReadKey(true).Key == ConsoleKey.A)
                                        {
                                            if (Console.ReadKey(true).Key == ConsoleKey.N)
                                            {
                                                if (Console.ReadKey(true).Key == ConsoleKey.G)
                                                {
                                                    if (Console.ReadKey(true).Key == ConsoleKey.W)
                                                    {
                                                        if (Console.ReadKey(true).Key == ConsoleKey.A)
                                                        {
                                                            if (Console.ReadKey(true).Key == ConsoleKey.N)
                                                            {
                                                                if (Console.ReadKey(true).Key == ConsoleKey.G)
                                                                {
                                                                    BonusScene.Open();
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        break;
                }
            }
            // Jump step: an empty cell above lifts the player one row and uses one unit of height,
            // '@' ends the jump early, and '#' or '*' (boss body, hair and bullets) kill.
            if (Me.jumpheight > 0)
            {
                if (Global.buffer[Me.top - 1, Me.left] == ' ')
                {
                    Me.top--;
                    Me.jumpheight--;
                }
                else if (Global.buffer[Me.top - 1, Me.left] == '@')
                {
                    Me.jumpheight = 0;
                }
                else if (Global.buffer[Me.top - 1, Me.left] == '#' || Global.buffer[Me.top - 1, Me.left] == '*')
                {
                    Me.Dead();
                }
            }
            if (Me.fallflag)
            {
                Me.top++;
            }
        }
        public static void BossPassRefresh()
        {
            // Me and Boss are drawn before the bullets, so each Bullet.Draw checks and overwrites
            // cells those calls already filled, and a bullet added by Boss.Draw is drawn in the
            // same frame.
            Global.ClearBuffer();
            Ground.Draw(25, '=');
            Me.Draw();
            Boss.Draw();

            // Walks the list backwards because Bullet.Draw can remove its own bullet; removing
            // index i shifts only later entries, which were already drawn.
            for(int i = Boss.bullets.Count - 1; i >= 0; --i)
            {
                Boss.bullets[i].Draw();
            }
            // Interval shrinks by 1 every 5 shots: after 20 shots it is 6; from 50 to 54 shots the
            // formula gives 0, which is replaced by 1; past 54 shots it goes negative and the boss
            // fires every other frame.
            Boss.shoottime_max = 10 - Boss.shootbullets / 5 == 0 ? 1 : 10 - Boss.shootbullets / 5;

            // The count is shown before it is lowered, so the first frame shows 1000.
            Global.DrawWords(string.Format("再撑{0}，你就可以回家娶媳妇了！", time));
            time--;

            Global.DrawDeadtime();
            Global.FlushBuffer();
        }
        /// <summary>
        /// Restores every static the boss stage changes, emptying the bullet list so bullets from
        /// an earlier attempt do not reappear.
        /// </summary>
        public static void Clear()
        {
            Boss.bullets.Clear();
            Boss.shoottime = 0;
            Boss.shoottime_max = 10;
            Boss.shootbullets = 0;
            time = 1000;
        }
    }
}
