/*
 * Paints the boss as a fixed block of characters in Global.buffer and owns the shared bullet list
 * and firing clock. Draw is called once per boss-stage frame, so painting and firing are tied
 * together: after painting it advances shoottime and calls Shoot when the clock is at zero.
 */
using NobodyCanLeave.Pass;
using System.Collections.Generic;

namespace NobodyCanLeave.Role
{
    public class Boss
    {
        /// <summary>
        /// Bullets in flight; a Bullet removes itself when it leaves the screen, and BossPass.Clear
        /// empties the list.
        /// </summary>
        public static List<Bullet> bullets = new List<Bullet>();
        public static int shoottime = 0;
        public static int shoottime_max = 10;
        /// <summary>
        /// Shots since the last BossPass.Clear; BossPassRefresh derives shoottime_max from it.
        /// </summary>
        public static int shootbullets = 0;

        public static void Draw()
        {
            //Draw Boss
            //第一段
            for (int i = 107; i < 112; ++i)
            {
                // The '#' cells are what BossPassLogic treats as deadly to walk or jump into.
                Global.buffer[15, i] = '#';
                Global.colorbuffer[15, i] = 2;

                if (i == 107)
                {
                    Global.buffer[16, 107] = '#';
                    Global.buffer[16, 111] = '#';
                }
            }
            //第二段
            for (int i = 107; i < 112; ++i)
            {
                Global.buffer[17, i] = '#';
                Global.colorbuffer[17, i] = 2;

                if (i == 108)
                {
                    Global.buffer[18, 109] = '#';                    
                }
            }
            //第三段
            for (int i = 104; i < 110; ++i)
            {
                Global.buffer[19, i] = '#';
                Global.colorbuffer[19, i] = 2;

                if (i == 109)
                {
                    Global.buffer[20, 109] = '#';
                    Global.colorbuffer[20, i] = 2;
                    Global.buffer[20, 110] = '#';
                    Global.colorbuffer[20, 110] = 2;

                    Global.buffer[21, 109] = '#';
                    Global.colorbuffer[21, 109] = 2;
                    Global.buffer[21, 111] = '#';
                    Global.colorbuffer[21, 111] = 2;

                    Global.buffer[22, 109] = '#';
                    Global.colorbuffer[22, 109] = 2;
                }
            }
            //第四段
            for (int i = 107; i < 111; ++i)
            {
                Global.buffer[23, 108] = '#';
                Global.buffer[23, 110] = '#';

                if (i == 108)
                {
                    Global.buffer[24, 107] = '#';
                    Global.buffer[24, 111] = '#';
                }
            }
            //头发 前额
            for (int i = 100; i < 104; ++i)
            {
                Global.buffer[18, i] = '*';
                Global.colorbuffer[18, i] = 4;
            }
            Global.buffer[19, 103] = '*';
            Global.colorbuffer[19, 103] = 4;
            Global.buffer[19, 102] = '*';
            Global.colorbuffer[19, 102] = 4;
            //后发
            for(int i = 20; i < 25; ++i)
            {
                // Column 100 is '@', which blocks sideways moves and stops a jump instead of
                // killing.
                Global.buffer[i, 100] = '@';
                Global.colorbuffer[i, 100] = 4;
            }

            // Shoot at 0, count up to shoottime_max, spend one frame resetting to 0, then shoot
            // again, so shots come every shoottime_max + 1 frames: with 10, on frames 1, 12, 23
            // and so on.
            if (shoottime == 0)
            {
                Boss.Shoot();
                shoottime++;
            }
            else if (shoottime >= shoottime_max)
            {
                shoottime = 0;
            }
            else
                shoottime++;
        }
        public static void Shoot()
        {
            // Each new bullet starts at the fixed cell given by Bullet's field initialisers.
            Boss.bullets.Add(new Bullet());
            shootbullets += 1;
        }
    }
}
