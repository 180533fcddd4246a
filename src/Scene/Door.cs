/*
 * Draws a white door: five-row posts at columns left and left+6, a seven-cell lintel on row top-1,
 * and a red 'o' at (top+2, left+1).
 */
namespace NobodyCanLeave.Scene
{
    public class Door
    {
        public static void Draw(int left,int top)
        {
            Building.Draw(left, top, 5, false, '@', 0);
            Building.Draw(left, top - 1, 7, true, '@', 0);
            Building.Draw(left + 6, top, 5, false, '@', 0);
            Global.buffer[top + 2, left + 1] = 'o';
            Global.colorbuffer[top + 2, left + 1] = 1;
        }
    }
}
