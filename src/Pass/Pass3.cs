/*
 * Runs the third level of a console platformer. Open resets the level state, places the boat and
 * player, then loops forever: Pass3Logic reads keys and moves the player, and Pass3Refresh redraws
 * the whole scene into Global's buffer. The two methods share static state: hazard timers, key and
 * box flags, and the boat-lifting sequence. The player must pick up the second key, open the box
 * at the marked spot, lift the boat from its dock, then use the first key at the door to reach the
 * boss level.
 */
using System;
using System.Threading;
using NobodyCanLeave.Scene;
namespace NobodyCanLeave.Pass
{
    public class Pass3
    {
        /// <summary>
        /// Frame countdown for the hazard column at x 77–79. Counting 8 down to 0 and then
        /// resetting to 8 makes it appear on every ninth refresh.
        /// </summary>
        public static int time1 = 8;
        /// <summary>
        /// Frame countdown for the hazard at x 87–89. Starting from 20, it fires at the values 3
        /// and 0, so it shows twice in each 21-frame cycle.
        /// </summary>
        public static int time2 = 16;
        public static Key key1 = new Key();
        public static Key key2 = new Key();
        public static Box box = new Box();

        /// <summary>
        /// Set when Enter is pressed at the dock with the box already open. It starts the scripted
        /// boat lift in Pass3Refresh.
        /// </summary>
        public static bool boatorgan = false;
        /// <summary>
        /// One-based step of the boat-lift animation. Steps 1 to 11 move the boat, and higher
        /// values match no case, so the boat stays where it ends.
        /// </summary>
        public static int boatorgantime = 1;


        /// <summary>
        /// Starts the level and never returns normally. Leaving happens only through BossPass.Open,
        /// which is called from inside the loop. Clear must run before the positions are set, so a
        /// retry does not inherit keys, timers or the lift state.
        /// </summary>
        public static void Open()
        {
            Program.Soundplay("music", true);
            Clear();
            Me.Clear();
            Me.currentpass = 3;
            Program.Write();
            Boat.left = 1; Boat.top = 21;
            Me.left = 4; Me.top = 21;
            Pass3Refresh();
            while (true)
            {
                Pass3Logic();
                Pass3Refresh();
            }
        }
        public static void Pass3Logic()
        {
            // Drains every queued keypress before the per-frame physics, so several arrow presses
            // in one frame all take effect.
            while (Console.KeyAvailable)
            {
                switch (Console.ReadKey(true).Key)
                {
                    case ConsoleKey.LeftArrow:
                        {
                            // Walking is allowed only onto blank or 'K' cells and only while not
                            // driving. The 'w'/'V' death test comes before the driving test, so
                            // steering into water still kills.
                            if ((Global.buffer[Me.top, Me.left - 1] == ' ' || Global.buffer[Me.top, Me.left - 1] == 'K') && Boat.drive == false)
                                Me.left--;
                            else if (Global.buffer[Me.top, Me.left - 1] == 'w' || Global.buffer[Me.top, Me.left - 1] == 'V')
                            {
                                Me.Dead();
                            }
                            else if (Boat.drive == true)
                            {
                                // While driving, the player can move freely inside the boat. At
                                // its leftmost seat (Boat.left + 1), the boat moves instead and
                                // the player is re-pinned to that seat.
                                if (Me.left == Boat.left + 1)
                                {
                                    if (Boat.canleft)
                                    {
                                        Boat.left--;
                                        Me.left = Boat.left + 1;
                                    }
                                }
                                else
                                    Me.left--;
                            }
                            break;
                        }
                    case ConsoleKey.RightArrow:
                        {
                            if ((Global.buffer[Me.top, Me.left + 1] == ' ' || Global.buffer[Me.top, Me.left + 1] == 'K') && Boat.drive == false)
                                Me.left++;
                            else if (Global.buffer[Me.top, Me.left + 1] == 'w' || Global.buffer[Me.top, Me.left + 1] == 'V')
                            {
                                Me.Dead();
                            }
                            else if (Boat.drive == true)
                            {
                                // Mirror of the left case: the rightmost seat is Boat.left + 3,
                                // and pushing past it moves the boat if Boat.canright allows.
                                if (Me.left == Boat.left + 3)
                                {
                                    if (Boat.canright)
                                    {
                                        Boat.left++;
                                        Me.left = Boat.left + 3;
                                    }
                                }
                                else
                                    Me.left++;
                            }
                            break;
                        }
                    case ConsoleKey.Spacebar:
                        {
                            // A jump can start only from rest. It queues 4 rows of upward
                            // movement, which are consumed one per frame below.
                            if (Me.fallflag == false && Me.jumpheight == 0)
                                Me.jumpheight = 4;
                            break;
                        }
                    case ConsoleKey.Enter:
                        {
                            // The three Enter checks are independent exact-cell tests. Box at
                            // (65,14) needs key2. Boat lift at (30,21) needs the boat docked at
                            // left 25 and the box open. Door at (112,20) needs key1.
                            if (Me.left == 65 && Me.top == 14 && key2.getkey == true)
                                box.boxopen = true;
                            if (Me.left == 30 && Me.top == 21 && Boat.left == 25 && box.boxopen == true)
                                boatorgan = true;
                            if (Me.left == 112 && Me.top == 20 && key1.getkey == true)
                            {
                                Console.Clear();
                                Console.SetCursorPosition(55, 15);
                                Console.Write("Boss  Pass");
                                Thread.Sleep(3000);
                                // Enters the boss level from inside this loop. The call nests, so
                                // this level's loop resumes only if BossPass.Open returns.
                                BossPass.Open();
                            }

                            break;
                        }
                }
            }
            // Each frame the jump rises one row while the cell above is blank. A '@' ceiling ends
            // the jump, and hitting '#' or '*' from below kills.
            if (Me.jumpheight > 0)
            {
                if (Global.buffer[Me.top - 1, Me.left] == ' ')
                {
                    Me.top--;
                    Me.jumpheight--;
                }
                else if (Global.buffer[Me.top - 1, Me.left] == '@')
                    Me.jumpheight = 0;
                else if (Global.buffer[Me.top - 1, Me.left] == '#' || Global.buffer[Me.top - 1, Me.left] == '*')
                {
                    Me.Dead();
                }
            }
            if (Me.fallflag == true)
            {
                // Falling applies only when not driving, so the player stays level with the boat
                // while steering it.
                if (Boat.drive == false)
                    Me.top++;

            }
        }

        public static void Pass3Refresh()
        {
            // Rebuilds the whole frame from scratch each call. Draw order matters, because later
            // draws can overwrite earlier cells in the buffer that Pass3Logic tests against.
            Global.ClearBuffer();
            Ground.Draw(25, '=');
            // The 'w' cells drawn here are the ones Pass3Logic treats as deadly on sideways
            // contact. The '@' platforms stop upward jumps.
            Building.Draw(0, 23, 30, true, 'w', 2);
            Building.Draw(0, 24, 30, true, 'w', 2);
            Building.Draw(30, 23, 2, false, '@', 0);
            Building.Draw(30, 22, 90, true, '@', 0);
            Building.Draw(47, 16, 3, true, '@', 0);
            Building.Draw(65, 16, 7, true, '@', 0);
            Building.Draw(75, 16, 7, true, '@', 0);
            Building.Draw(85, 16, 7, true, '@', 0);
            Building.Draw(95, 16, 7, true, '@', 0);
            Building.Draw(103, 18, 3, true, '@', 0);
            Building.Draw(106, 20, 3, true, '@', 0);
            Boat.Draw();
            Door.Draw(113, 18);
            Me.Draw();
            if (time1 == 0)
            {
                Building.Draw(77, 17, 5, false, '*', 1);
                Building.Draw(78, 17, 5, false, '!', 5);
                Building.Draw(79, 17, 5, false, '*', 1);
                time1 = 8;
            }
            else
                time1--;
            if (time2 == 0 || time2 == 3)
            {
                Building.Draw(87, 17, 5, false, '*', 1);
                Building.Draw(88, 17, 5, false, '!', 5);
                Building.Draw(89, 17, 5, false, '*', 1);
                if (time2 == 0)
                    time2 = 20;
                else
                    time2--;
            }
            else
                time2--;
            // Evaluated after both timers were updated this frame. For example, time1 = 3 and
            // time2 = 12 gives 15, so the third column appears.
            if ((time1 + time2) % 5 == 0)
            {
                Building.Draw(97, 17, 5, false, '*', 1);
                Building.Draw(98, 17, 5, false, '!', 5);
                Building.Draw(99, 17, 5, false, '*', 1);
            }
            key1.Draw(48, 15);
            key2.Draw(78, 15);
            // Refresh runs once per game-loop pass, so the hazard timers above count frames, not
            // seconds.
            box.Draw(66, 15);
            // The message branches are checked in order, so the first match wins. Because key1 is
            // tested before boatorgan, the key1 message replaces the boat-lift message once the
            // door key is held.
            if (box.boxopen == false && key1.getkey == false && key2.getkey == false)
            {
                Global.DrawWords("这局要用好几次Enter键哦~~~");

            }
            else if (box.boxopen == false && key2.getkey == true)
            {
                Global.DrawWords("你拿到了宝箱的钥匙！       ");
            }
            else if (box.boxopen == true && key2.getkey == true && key1.getkey == false && boatorgan == false)
            {
                Global.DrawWords("箱子里什么也没有，但你却觉得自己变得力大无穷，可能是回光返照吧");
            }
            else if (key1.getkey == true)
            {
                Global.DrawWords("你拿到了开门的钥匙！                                             ");
            }
            else if (boatorgan == true)
            {
                Global.DrawWords("你搬起了航母！！！你吃药了吗！？                                    ");
            }
            if (boatorgan == true)
            {
                // Set on every frame of the lift. Clear resets it to false, which is its value
                // before the lift.
                Boat.onground = true;
                // Over steps 1 to 11 the boat rises 5 rows and sinks 4, a net 1 row up. It moves
                // right 2 × 8 + 1 = 17 columns, so a boat starting at left 25 ends at left 42.
                switch (boatorgantime)
                {
                    case 1:
                        {
                            Boat.top--;
                            break;
                        }
                    case 2:
                        {
                            Boat.top--;
                            break;
                        }
                    case 3:
                        {
                            Boat.top--;
                            Boat.left += 2;
                            break;
                        }
                    case 4:
                        {
                            Boat.top--;
                            Boat.left += 2;
                            break;
                        }
                    case 5:
                        {
                            Boat.top--;
                            Boat.left += 2;
                            break;
                        }
                    case 6:
                        {
                            Boat.left += 2;
                            break;
                        }
                    case 7:
                        {
                            Boat.left += 2;
                            break;
                        }
                    case 8:
                        {
                            Boat.top++;
                            Boat.left += 2;
                            break;
                        }
                    case 9:
                        {
                            Boat.top++;
                            Boat.left += 2;
                            break;
                        }
                    case 10:
                        {
                            Boat.top++;
                            Boat.left += 2;
                            break;
                        }
                    case 11:
                        {
                            Boat.top++;
                            Boat.left++;
                            break;
                        }
                }
                boatorgantime++;
            }
            // Checked after drawing, so a death flagged elsewhere during this frame is handled
            // before the flush.
            if (Me.deadflag == true)
                Me.Dead();
            Global.DrawDeadtime();
            Global.FlushBuffer();
        }

        /// <summary>
        /// Restores every level-specific static to its field-initializer value, so re-entering the
        /// level replays it from the start. The boat position is not reset here; Open sets it.
        /// </summary>
        public static void Clear()
        {
            time1 = 8;
            time2 = 16;
            key1.getkey = false;
            key2.getkey = false;
            box.boxopen = false;
            boatorgan = false;
            boatorgantime = 1;
            Boat.onground = false;
        }
    }
}
