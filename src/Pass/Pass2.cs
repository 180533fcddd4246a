/*
 * Runs the second stage with the same Logic-then-Refresh loop as the other stages, collision tests
 * reading the previous frame's buffer. Once key.getkey is true, two things are armed: Enter at
 * column 99, row 18 opens the box, which makes the boat appear and stops the moving 'V' groups,
 * and standing on column 15 closes a cage block by block while all movement keys are locked. A
 * typed letter sequence reopens the cage once it has fully closed. Reaching column 117 on foot or
 * column 113 by boat opens Pass3.
 */
using System;
using NobodyCanLeave.Scene;

namespace NobodyCanLeave.Pass
{
    class Pass2
    {

        /// <summary>
        /// Shared instances: key.getkey allows opening the box and triggers the cage, and
        /// box.boxopen shows the boat and freezes the moving 'V' groups.
        /// </summary>
        public static Key key = new Key();
        /// <summary>
        /// Frames left for the key message; it counts down only while the key is held.
        /// </summary>
        public static int keywordtime = 50;
        public static Box box = new Box();
        /// <summary>
        /// Offset of the three moving 'V' groups, swinging between 8 and 0.
        /// </summary>
        public static int movebramble = 8;
        private static bool _movebrambledir;
        public static bool movebrambledir
        {
            // Direction comes from the ends of the range: at 8 it reports false (shrink), at 0
            // true (grow), and in between it repeats the last answer, so the offset runs 8, 7,
            // ..., 0, 1, ..., 8 one step per frame.
            get
            {
                if(movebramble == 8)
                {
                    _movebrambledir = false;
                    return _movebrambledir;
                }
                else if(movebramble == 0)
                {
                    _movebrambledir = true;
                    return _movebrambledir;
                }
                return _movebrambledir;
            }
        }
        /// <summary>
        /// organ1openflag locks the movement and jump keys while the cage closes; organ1flag is set
        /// once it has fully closed and arms the P sequence; passorgan1flag marks the escape and
        /// makes the cage reopen; organ1time is the cage step, 18 open and 0 fully closed.
        /// </summary>
        public static bool organ1openflag = false;
        public static bool organ1defflag = false;
        public static bool organ1flag = false;
        public static bool passorgan1flag = false;
        public static int organ1time = 18;


        /// <summary>
        /// Resets the trap, message and item flags so a restarted stage begins with no key and a
        /// closed box.
        /// </summary>
        public static void Clear()
        {
            keywordtime = 50;
            organ1openflag = false;
            organ1flag = false;
            passorgan1flag = false;
            organ1time = 18;
            key.getkey = false;
            box.boxopen = false;
        }


        public static void Open()
        {
            Program.Soundplay("music", true);
            Clear();
            Me.Clear();
            Me.currentpass = 2;

            Program.Write();

            // The boat is put back at its starting spot here because Clear leaves its position
            // alone.
            Boat.left = 65;
            Boat.top = 21;
            Pass2Refresh();
            while (true)
            {
                Pass2Logic();

                Pass2Refresh();
            }
        }
        public static void Pass2Logic()
        {
            while (Console.KeyAvailable)
            {
                switch (Console.ReadKey(true).Key)
                {
                    case ConsoleKey.LeftArrow:
                        // While the cage is closing every movement key is ignored.
                        if (!organ1openflag)
                        {
                            // On foot, spaces and 'K' cells are walkable. The 'w' and 'V' test
                            // comes before the boat branch, so such a cell beside the player kills
                            // even while driving.
                            if ((Global.buffer[Me.top, Me.left - 1] == ' ' || Global.buffer[Me.top, Me.left - 1] == 'K') && !Boat.drive)
                            {
                                Me.left--;
                            }
                            else if (Global.buffer[Me.top, Me.left - 1] == 'w' || Global.buffer[Me.top, Me.left - 1] == 'V')
                            {
                                Me.Dead();
                            }
                            else if (Boat.drive)
                            {
                                // Driving: the player walks freely inside the boat, but at its
                                // left edge (Boat.left + 1) the key moves the boat instead and
                                // keeps the player on that edge, e.g. Boat.left 65 and Me.left 66
                                // become 64 and 65, if Boat.canleft allows.
                                if (Me.left == Boat.left + 1)
                                {
                                    if (Boat.canleft)
                                    {
                                        Boat.left--;
                                        Me.left = Boat.left + 1;
                                    }
                                }
                                else
                                {
                                    Me.left--;
                                }
                            }
                        }
                        break;
                    case ConsoleKey.RightArrow:
                        if (!organ1openflag)
                        {
                            if ((Global.buffer[Me.top, Me.left + 1] == ' ' || Global.buffer[Me.top, Me.left + 1] == 'K') && !Boat.drive)
                            {
                                Me.left++;
                            }
                            else if (Global.buffer[Me.top, Me.left + 1] == 'w' || Global.buffer[Me.top, Me.left + 1] == 'V')
                            {
                                Me.Dead();
                            }
                            else if (Boat.drive)
                            {
                                // Mirror of the left case, with the right edge at Boat.left + 3.
                                if (Me.left == Boat.left + 3)
                                {
                                    if (Boat.canright)
                                    {
                                        Boat.left++;
                                        Me.left = Boat.left + 3;
                                    }
                                }
                                else
                                {
                                    Me.left++;
                                }
                            }
                        }

                        break;
                    case ConsoleKey.Spacebar:
                        // Jumping is locked as well while the cage closes.
                        if (!organ1openflag)
                        {
                            if (!Me.fallflag && Me.jumpheight == 0)
                            {
                                Me.jumpheight = 4;
                            }
                        }
                        break;
                    case ConsoleKey.Enter:
                        // The box opens only with the key and the player at exactly column 99, row
                        // 18.
                        if(Me.left == 99 && Me.top == 18)
                        {
                            if (key.getkey)
                            {
                                box.boxopen = true;
                            }
                        }
                            
                        break;
                    case ConsoleKey.P:
                        // Accepted only after the cage has fully closed. Each further ReadKey
                        // blocks until a key arrives, so the game pauses mid-sequence; a match of
                        // all eight remaining keys sets passorgan1flag, and the first wrong key
                        // ends the attempt.
                        if (organ1flag)
                        {
                            if (Console.ReadKey(true).Key == ConsoleKey.O)
                            {
                                if (Console.ReadKey(true).Key == ConsoleKey.H)
                                {
                                    if (Console.ReadKey(true).Key == ConsoleKey.O)
                                    {
                                        if (Console.ReadKey(true).Key == ConsoleKey.U)
                                        {
                                            if (Console.ReadKey(true).Key == ConsoleKey.L)
                                            {
                                                if (Console.ReadKey(true).Key == ConsoleKey.O)
                                                {
                                                    if (Console.ReadKey(true).Key == ConsoleKey.N)
                                                    {
                                                        if (Console.ReadKey(true).Key == ConsoleKey.G)
                                                        {
                                                            passorgan1flag = true;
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
            if (Me.jumpheight > 0)
            {
                // The rise also passes through 'K'; '@' and '$' stop it, and 'w' kills.
                if (Global.buffer[Me.top - 1, Me.left] == ' ' || Global.buffer[Me.top - 1, Me.left] == 'K')
                {
                    Me.top--;
                    Me.jumpheight--;
                }
                else if (Global.buffer[Me.top - 1, Me.left] == '@' || Global.buffer[Me.top - 1, Me.left] == '$')
                {
                    Me.jumpheight = 0;
                }
                else if (Global.buffer[Me.top - 1, Me.left] == 'w')
                {
                    Me.Dead();
                }
            }
            if (Me.fallflag)
            {
                // The player does not fall while driving the boat, even with fallflag set.
                if(!Boat.drive)
                    Me.top++;
            }
        }
        public static void Pass2Refresh()
        {
            Global.ClearBuffer();
            //生成第三关
            if(Me.left >= 117 || Boat.left >= 113)
            {
                Pass3.Open();
            }
            Ground.Draw(25, '=');
            // The boat is drawn only once the box has been opened.
            if (box.boxopen)
            {
                Boat.Draw();
            }
            Me.Draw();
            Building.Draw(10, 22, 10, true, '@', 0);
            Building.Draw(30, 22, 10, true, '@', 0);
            Building.Draw(30, 23, 2, false, '@', 0);
            Building.Draw(45, 20, 10, true, '@', 0);
            Building.Draw(57, 17, 11, true, '@', 0);
            Building.Draw(71, 19, 11, true, '@', 0);
            Building.Draw(83, 20, 23, true, '@', 0);

            // Two rows of 'w' from column 31; the logic treats 'w' as deadly to touch.
            Building.Draw(31, 23, 89, true, 'w', 2);
            Building.Draw(31, 24, 89, true, 'w', 2);

            Building.Draw(31, 21, 2, true, 'V', 1);
            Building.Draw(37, 21, 2, true, 'V', 1);
            Building.Draw(47, 19, 1, true, 'V', 1);
            Building.Draw(49, 19, 1, true, 'V', 1);
            Building.Draw(51, 19, 1, true, 'V', 1);
            Building.Draw(53, 19, 1, true, 'V', 1);

            if (!box.boxopen)
            {
                // The first and third groups move by -movebramble and the second by +movebramble:
                // offset 8 puts them at columns 57, 79 and 83, offset 0 at 65, 71 and 91.
                Building.Draw(65 - movebramble, 16, 3, true, 'V', 1);
                Building.Draw(71 + movebramble, 18, 3, true, 'V', 1);
                Building.Draw(91 - movebramble, 19, 4, true, 'V', 1);

                // The getter is read before the step, so the turn at 8 or 0 happens on the frame
                // the end is reached.
                if (movebrambledir)
                {
                    movebramble++;
                }
                else
                {
                    movebramble--;
                }
            }

            key.Draw(15, 21);
            box.Draw(100, 19);

            // The message runs for 50 frames after the key is held, then stops because keywordtime
            // stays at 0.
            if (key.getkey && keywordtime != 0)
            {
                Global.DrawWords("你获得了一把钥匙！但是你被困住了，而且叫破喉咙也会有人来救你！");
                keywordtime--;

            }
            // Standing on column 15 with the key, each frame draws the cage at step 18, 17, ...,
            // 1, one more block each time. Movement is locked meanwhile, which keeps Me.left at 15
            // so the count reaches 0.
            if (key.getkey && Me.left == 15 && organ1time != 0 && !passorgan1flag)
            {
                organ1openflag = true;
                Organ1(organ1time);
                organ1time--;
            }
            // At 0 the keys unlock and organ1flag arms the P sequence; until escape, the full cage
            // is drawn at step 0 every frame.
            if(organ1time == 0 && !passorgan1flag)
            {
                organ1openflag = false;
                organ1flag = true;
                Organ1(organ1time);
            }
            // After escape the step climbs back from 0: steps 0 and 1 draw all 18 blocks, each
            // later step one fewer, step 18 one block, and from 19 nothing is drawn.
            if(passorgan1flag)
            {
                if(organ1time <= 18)
                {
                    Global.DrawWords("你可真是个小机灵鬼！！！（如果第一关没死那么多次的话）          ");
                    Organ1(organ1time);
                    organ1time++;
                }
            }
            // From column 83 at row 20 or above, shows the Enter hint until the box is open, then
            // the other message.
            if(Me.left >= 83 && Me.top <= 20)
            {
                if(box.boxopen == false)
                {
                    Global.DrawWords("钥匙对准锁头时按下Enter可开启宝箱获得神秘道具！");
                }
                else if (box.boxopen && key.getkey == true)
                {
                    Global.DrawWords("你获得了一艘航母！太牛逼了8！                   ");
                }
            }
            if (Me.deadflag)
            {
                Me.Dead();
            }
            

            Global.DrawDeadtime();
            Global.FlushBuffer();
        }

        /// <summary>
        /// Draws the cage for the given step (the parameter shadows the static field): step 18
        /// draws one '@' at column 19, row 21, and each lower step adds the next block along a path
        /// up column 19 to row 17, left along row 17 to column 10, then down column 10 to row 21,
        /// so step 1 or below draws all 18. Step 1 also clears organ1openflag; steps above 18 draw
        /// nothing.
        /// </summary>
        public static void Organ1(int organ1time)
        {
            if (organ1time <= 18)
            {
                Building.Draw(19, 21, 1, true, '@', 7);
                if (organ1time <= 17)
                {
                    Building.Draw(19, 20, 1, true, '@', 7);
                    if (organ1time <= 16)
                    {
                        Building.Draw(19, 19, 1, true, '@', 7);
                        if (organ1time <= 15)
                        {
                            Building.Draw(19, 18, 1, true, '@', 7);
                            if (organ1time <= 14)
                            {
                                Building.Draw(19, 17, 1, true, '@', 7);
                                if (organ1time <= 13)
                                {
                                    Building.Draw(18, 17, 1, true, '@', 7);
                                    if (organ1time <= 12)
                                    {
                                        Building.Draw(17, 17, 1, true, '@', 7);
                                        if (organ1time <= 11)
                                        {
                                            Building.Draw(16, 17, 1, true, '@', 7);
                                            if (organ1time <= 10)
                                            {
                                                Building.Draw(15, 17, 1, true, '@', 7);
                                                if (organ1time <= 9)
                                                {
                                                    Building.Draw(14, 17, 1, true, '@', 7);
                                                    if (organ1time <= 8)
                                                    {
                                                        Building.Draw(13, 17, 1, true, '@', 7);
                                                        if (organ1time <= 7)
                                                        {
                                                            Building.Draw(12, 17, 1, true, '@', 7);
                                                            if (organ1time <= 6)
                                                            {
                                                                Building.Draw(11, 17, 1, true, '@', 7);
                                                                if (organ1time <= 5)
                                                                {
                                                                    Building.Draw(10, 17, 1, true, '@', 7);
                                                                    if (organ1time <= 4)
                                                                    {
                                                                        Building.Draw(10, 18, 1, true, '@', 7);
                                                                        if (organ1time <= 3)
                                                                        {
                                                                            Building.Draw(10, 19, 1, true, '@', 7);
                                                                            if (organ1time <= 2)
                                                                            {
                                                                                Building.Draw(10, 20, 1, true, '@', 7);
                                                                                if (organ1time <= 1)
                                                                                {
                                                                                    Building.Draw(10, 21, 1, true, '@', 7);
                                                                                    organ1openflag = false;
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
