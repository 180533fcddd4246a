/*
 * Holds the player's state in static fields, writes the player into the shared grid, and handles
 * falling and death. The fallflag getter reads the grid cell under the player, so it depends on
 * what has already been drawn. When that cell holds a spike character, fallflag calls Dead, which
 * counts the death, resets the state through Clear and reopens the level chosen by currentpass.
 */
using NobodyCanLeave.Pass;
using System;

namespace NobodyCanLeave
{
    /// <summary>
    /// Static player state: position, jump, death count, current level and furthest level reached.
    /// </summary>
    class Me
    {
        /// <summary>
        /// Goes up by one on each Dead call and is read by Global.DrawDeadtime.
        /// </summary>
        public static int deadtime = 0;
        public static int currentpass = 1;
        /// <summary>
        /// Holds the furthest level saved to disk. Program.Read loads it, and the level choice
        /// screen lets the cursor move only up to this number.
        /// </summary>
        public static int lastpass = 0;
        private static int _left=1;
        public static int top=24;
        public static int jumpheight = 0;
        public static bool deadflag = false;
        /// <summary>
        /// The setter ignores any value outside 1..118 and keeps the old column. For example, from
        /// 118 a move to 119 leaves left at 118.
        /// </summary>
        public static int left
        {
            get { return _left; }
            set
            {
                if (value != _left)
                {
                    if (value >= 1 && value <= 118)
                    {
                        _left = value;
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }
         /// <summary>
         /// Is true only when jumpheight is 0 and the cell below holds a blank or 'K', so a key
         /// does not hold the player up. A 'V' or 'w' below calls Dead, then the getter returns
         /// false. It reads row top+1, so top must be at most 24 to stay inside the 26 rows.
         /// </summary>
         public static bool fallflag
        {
            get
            {
                if (jumpheight == 0)//上升高度为0是为跳起时在触线的情况下也能下落
                {
                    if (Global.buffer[top + 1, left] == ' ' || Global.buffer[top + 1, left] == 'K')
                    {
                        return true;
                    }
                    else if (Global.buffer[top + 1, left] == 'V' || Global.buffer[top + 1, left] == 'w') //死
                        {
                            Dead();
                        }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Writes 'P' with code 0, which prints as white. Building.Draw and Key.Draw look for this
        /// 'P', so the player must be drawn before them for hits and pickups to be seen.
        /// </summary>
        public static void Draw()
        {
            Global.buffer[top, left] = 'P';
            Global.colorbuffer[top, left] = 0;
        }
        public static void Dead()
        {
            deadtime++;
            Console.Clear();
            Clear();
            // A currentpass outside 1..4 reopens no level.
            switch (Me.currentpass)
            {
                case 1:
                    Pass1.Open();
                    break;
                case 2:
                    Pass2.Open();
                    break;
                case 3:
                    Pass3.Open();
                    break;
                case 4:
                    BossPass.Open();
                    break;
            }
        }
        /// <summary>
        /// Resets position to the start at column 1, row 24, and ends any jump under way.
        /// </summary>
        public static void Clear()//死亡后所有状态恢复默认值
        {
            left = 1;
            top = 24;            
            jumpheight = 0;
            // Clearing deadflag also drops any hit that Building.Draw recorded before the reset.
            deadflag = false;
        }

    }
}
