/*
 * One boss bullet that moves one cell left or down per Draw across Global.buffer, and removes
 * itself from Boss.bullets when a move would leave the screen.
 */
using System;

namespace NobodyCanLeave.Role
{
    public class Bullet
    {
        /// <summary>
        /// Start cell is row 18, column 99, just left of the '*' cells Boss.Draw puts on row 18.
        /// </summary>
        private int _left = 99;
        private int _top = 18;

        public int left
        {
            get
            {
                return this._left;
            }
            // Setting 0 or less removes the bullet but leaves _left unchanged, so the current Draw
            // still paints at the old column.
            set
            {
                if (value == _left)
                {
                    return;
                }

                if (value > 0)
                {
                    this._left = value;
                }
                else
                {
                    Clear();
                }
            }
        }
        public int top
        {
            get
            {
                return this._top;
            }
            set
            {
                if (value == _top)
                {
                    return;
                }

                if (value < 25)
                {
                    this._top = value;
                }
                else
                {
                    Clear();
                }
            }
        }
        public void Draw()
        {
            Random random = new Random();
            double dis = 99 - Me.left;
            // The chance of falling shrinks with distance from column 99: Me.left 49 gives dis 50,
            // jd 12 and Next(1, 12), so down 1 time in 11; Me.left 97 gives jd 3, down 1 in 2.
            double jd = Math.Ceiling(dis / 5) + 2;
            int jidu = random.Next(1, (int)jd);

            if (jidu == 1)
            {
                top++;
                // Reaching a 'P' cell kills the player; the bullet then paints over it.
                if (Global.buffer[top, left] == 'P')
                {
                    Me.Dead();
                }
                Global.buffer[top, left] = '*';
                Global.colorbuffer[top, left] = 1;
            }
            else
            {
                left--;
                if(Global.buffer[top, left] == 'P')
                {
                    Me.Dead();
                }
                Global.buffer[top, left] = '*';
                Global.colorbuffer[top, left] = 1;
            }
                

        }
        public void Clear()
        {
            Boss.bullets.Remove(this);
        }

    }
}
