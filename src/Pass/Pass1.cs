/*
 * Runs the first stage: Open resets both traps and the player, then loops Pass1Logic (keys, jump
 * and fall tested against the previous frame's buffer) and Pass1Refresh, which redraws ledges and
 * 'V' cells, runs the traps and moves on to Pass2 at column 118. Two groups of 'V' cells on row 9
 * shift by one column every frame through wink. Each trap is a frame countdown: the first runs
 * while the player is at column 22 or beyond, the second latches on once the player is past column
 * 50 at row 12 or above, and a Pass flag ends each until Clear.
 */
using NobodyCanLeave.Scene;
using System;
using System.Threading;

namespace NobodyCanLeave.Pass
{
    public class Pass1
    {
        /// <summary>
        /// Flips on every refresh, so the two row-9 layouts alternate frame by frame.
        /// </summary>
        public static bool wink = false;
        public static int Organ1Time = 10;
        /// <summary>
        /// Computed on each read rather than stored: true only while Me.left is at least 22 and the
        /// trap is unfinished, so stepping back left pauses the Organ1 countdown.
        /// </summary>
        public static bool Organ1Flag
        {
            get
            {
                if (Me.left >= 22)
                {
                    if (!PassOrgan1Flag)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        public static bool PassOrgan1Flag = false;

        public static int Organ2Time = 10;
        private static bool _organ2flag = false;

        public static bool PassOrgan2Flag = false;
        /// <summary>
        /// Unlike Organ1Flag this latches: once the player is past column 50 with top at most 12,
        /// _organ2flag stays true even after the player leaves, until Clear resets it.
        /// </summary>
        public static bool Organ2Flag
        {
            get
            {
                if (Me.left > 50)
                {
                    if (Me.top <= 12)
                    {
                        if (!Pass1.PassOrgan2Flag)
                        {
                            _organ2flag = true;
                        }
                    }
                }

                return _organ2flag;
            }
        }
        /// <summary>
        /// Resets both countdowns to 10 and all trap flags; Open calls it so a restarted stage arms
        /// its traps again.
        /// </summary>
        public static void Clear()
        {
            Organ1Time = 10;
            PassOrgan1Flag = false;
            Organ2Time = 10;
            _organ2flag = false;
            PassOrgan2Flag = false;
        }

        public static void Open()
        {
            Program.Soundplay("music", true);
            Clear();
            Me.Clear();
            Me.currentpass = 1;

            Program.Write();

            Pass1Refresh();
            while (true)
            {
                Pass1Logic();

                Pass1Refresh();
            }
        }
        public static void Pass1Logic()
        {
            while (Console.KeyAvailable)
            {
                switch (Console.ReadKey(true).Key)
                {
                    case ConsoleKey.LeftArrow:
                        // In this stage 'V' cells kill when stepped into, and any other non-space
                        // character blocks.
                        if (Global.buffer[Me.top, Me.left - 1] == ' ')
                        {
                            Me.left--;
                        }
                        else if (Global.buffer[Me.top, Me.left - 1] == 'V')
                        {
                            Me.Dead();
                        }
                        break;
                    case ConsoleKey.RightArrow:
                        if (Global.buffer[Me.top, Me.left + 1] == ' ')
                        {
                            Me.left++;
                        }
                        else if (Global.buffer[Me.top, Me.left + 1] == 'V')
                        {
                            Me.Dead();
                        }
                        break;
                    case ConsoleKey.Spacebar:
                        if (!Me.fallflag && Me.jumpheight == 0)
                        {
                            Me.jumpheight = 4;
                        }
                        break;
                }
            }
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
                else if (Global.buffer[Me.top - 1, Me.left] == 'V')
                {
                    Me.Dead();
                }
            }
            if (Me.fallflag)
            {
                Me.top++;
            }
        }
        public static void Pass1Refresh()
        {
            Global.ClearBuffer();
            Me.Draw();
            Ground.Draw(25, '=');
            Building.Draw(10, 22, 10, true, '@', 0);
            Building.Draw(22, 19, 14, true, '@', 0);
            Building.Draw(38, 16, 10, true, '@', 0);
            Building.Draw(50, 13, 21, true, '@', 0);
            Building.Draw(74, 10, 46, true, '@', 0);

            Building.Draw(15, 24, 105, true, 'V', 1);
            Building.Draw(13, 21, 4, true, 'V', 1);
            Building.Draw(40, 15, 3, true, 'V', 1);
            Building.Draw(44, 15, 2, true, 'V', 1);

            // Only the last two calls differ between the branches: columns 105 and 108 in one
            // frame, 104 and 109 in the next.
            if (wink)
            {
                Building.Draw(77, 9, 2, true, 'V', 1);
                Building.Draw(83, 9, 3, true, 'V', 1);
                Building.Draw(87, 9, 4, true, 'V', 1);
                Building.Draw(94, 9, 4, true, 'V', 1);
                Building.Draw(105, 9, 2, true, 'V', 1);
                Building.Draw(108, 9, 5, true, 'V', 1);

                wink = !wink;
            }
            else
            {
                Building.Draw(77, 9, 2, true, 'V', 1);
                Building.Draw(83, 9, 3, true, 'V', 1);
                Building.Draw(87, 9, 4, true, 'V', 1);
                Building.Draw(94, 9, 4, true, 'V', 1);
                Building.Draw(104, 9, 2, true, 'V', 1);
                Building.Draw(109, 9, 5, true, 'V', 1);
                wink = !wink;
            }

            if (Me.deadflag)
            {
                Me.Dead();
            }
            // Trace over frames spent at column 22 or beyond: Organ1Time 10 to 6 does nothing, 5
            // to 3 draws a 'V' row one row above the ledge that starts at column 22, 2 paints
            // spaces over it, and 1 sets PassOrgan1Flag, which turns Organ1Flag off so the count
            // stops at 0.
            if (Organ1Flag)
            {
                if (Organ1Time <= 5)
                {
                    if (Organ1Time >= 3)
                    {
                        Building.Draw(22, 18, 14, true, 'V', 1);
                        // Only on the frame with count 4 does a set deadflag add a one-second
                        // pause before Dead.
                        if (Me.deadflag && Organ1Time == 4)
                        {
                            Thread.Sleep(1000);
                            Me.Dead();
                        }
                    }
                }
                if (Organ1Time == 2)
                {
                    Building.Draw(22, 18, 14, true, ' ', 0);
                }
                if (Organ1Time == 1)
                {
                    PassOrgan1Flag = true;
                }
                Organ1Time--;
            }
            // The 'V' row is drawn for Organ2Time 10 down to 2, nine frames, killing a player at
            // row 12 from column 50 on; at 1 the trap is marked passed.
            if (Organ2Flag && !PassOrgan2Flag)
            {
                if (Organ2Time > 1)
                {
                    Building.Draw(50, 12, 21, true, 'V', 1);
                    if (Me.left >= 50 && Me.top == 12)
                    {
                        // Flushing first puts the 'V' row on screen during the 200 ms pause before
                        // Dead.
                        Global.FlushBuffer();
                        Thread.Sleep(200);
                        Me.Dead();
                    }
                }
                else
                {
                    PassOrgan2Flag = true;
                }
                Organ2Time--;
            }
            // Pass2.Open runs its own endless loop, so this refresh does not finish and the flush
            // below is skipped.
            if (Me.left >= 118)
            {
                Pass2.Open();
            }

            Global.DrawDeadtime();
            Global.FlushBuffer();
        }
    }
}
