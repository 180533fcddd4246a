/*
 * Fills one whole row, column 0 included, with a single character and leaves its color codes
 * unchanged.
 */
namespace NobodyCanLeave.Scene
{
    class Ground
    {
        public static void Draw(int top,char shape)  //画地面，把地形分割成不同区域以控制想要的内容不出现
        {
            for (int j = 0; j < Global.buffer.GetLength(1); j++)
            {
                Global.buffer[top, j] = shape;
            }
        }
    }
}
