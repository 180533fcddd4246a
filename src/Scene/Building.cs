/*
 * Draws straight lines of one character and color into the shared grid, and records a player hit.
 */
namespace NobodyCanLeave.Scene
{
    public class Building
    {
        /// <summary>
        /// Draws length cells rightward from (top, left) when IsHorizontal is true, or downward
        /// otherwise; a length of 0 draws nothing. Overwriting a cell that holds 'P' sets
        /// Me.deadflag, which works only if Me.Draw ran first.
        /// </summary>
        public static void Draw(int left,int top,int length,bool IsHorizontal,char shape,int color)
        {
            if (IsHorizontal)   //IsHorizontal为true时，画一条横着的线
            {
                for (int i = left; i < left + length; i++)
                {
                    if (Global.buffer[top, i] == 'P')    //画和人撞上时的情况，即为人碰到了钉子，死亡
                    {
                        Me.deadflag = true;
                    }
                    Global.buffer[top, i] = shape;
                    Global.colorbuffer[top, i] = color;
                }
            }
            else           //否则画一条纵着的线
            {
                for (int i = top; i < top + length; i++)
                {
                    if (Global.buffer[i, left] == 'P')
                    {
                        Me.deadflag = true;
                    }
                    Global.buffer[i, left] = shape;
                    Global.colorbuffer[i, left] = color;
                }
            }
        }
    }
}
