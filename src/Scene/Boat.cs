/*
 * Keeps the single boat's top-left corner and its movement state as static fields, and draws the
 * boat into the shared grid. Its properties tell whether the boat may move either way and whether
 * it is carrying the player. The boat spans columns left..left+4: its two ends sit on row top and
 * its floor on row top+1 at columns left+1..left+3.
 */
using NobodyCanLeave.Pass;

namespace NobodyCanLeave.Scene
{
    public class Boat
    {
        private static int _left;
        public static int left        //left和top都是船左上角的坐标，left与Me.left类似。
        {
            get { return _left; }
            // Ignores 0, negative values and the current value.
            set { if (value != _left && value > 0) { _left = value; } }
        }
        public static int top;
        public static bool onground = false;       //船是否在地面，即船是否不动
        public static bool drive       //判断船是否驱动人物
        {
            get
            {
                // The player counts as riding only on row top and strictly between the ends, and
                // only while onground is false. With left at 10, that means columns 11, 12 and 13.
                if (Me.top == top && Me.left > left && Me.left < left + 4 && onground == false)//人在船上且此时船是运动的，四个条件都要满足
                {
                    return true;
                }
                else return false;
            }
        }
        public static bool canleft     //船能否向左移动
        {
            get
            {
                // Checks the floor row just left of the boat, so with left at 10 it reads column 9
                // on row top+1. Any character other than a space blocks the move.
                if (Global.buffer[top + 1, left - 1] == ' ')
                {
                    return true;
                }
                else return false;
            }
        }
        public static bool canright     //船能否向右移动
        {
            get
            {
                // Checks column left+5 on row top+1, which is 15 when left is 10, one cell past
                // the right end.
                if (Global.buffer[top + 1, left + 5] == ' ')
                {
                    return true;
                }
                else return false;
            }
        }
        public static void Draw()
        {
            Global.buffer[top, left] = '&';
            Global.buffer[top + 1, left + 1] = '&';
            Global.buffer[top + 1, left + 2] = '&';
            Global.buffer[top + 1, left + 3] = '&';
            Global.buffer[top, left + 4] = '&';
            Global.colorbuffer[top, left] = 3;
            Global.colorbuffer[top+1, left+1] = 3;
            Global.colorbuffer[top+1, left+2] = 3;
            Global.colorbuffer[top+1, left+3] = 3;
            Global.colorbuffer[top, left + 4] = 3;
        }
    }
}
