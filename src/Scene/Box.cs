/*
 * Draws a chest five cells wide and three rows tall whose middle row shows whether it is locked.
 */
namespace NobodyCanLeave.Scene
{
    public class Box
    {
        public bool boxopen = false;//相当于locker
        /// <summary>
        /// Covers columns left..left+4 and rows top-2..top, so top must be at least 2. The top and
        /// bottom rows are all yellow '$', and the rightmost middle cell is a yellow '$'. When
        /// boxopen is false, the leftmost middle cell is a red '$' and the three inner cells are
        /// gray '%'. When it is true, the leftmost cell is yellow and the inner cells are not
        /// written, so they keep whatever the grid already held.
        /// </summary>
        public void Draw(int left, int top)
        {
            for (int i = left; i < left + 5; i++)
            {
                Global.buffer[top, i] = '$';
                Global.colorbuffer[top, i] = 5;
                if (i != left + 4)
                {
                    if (boxopen == false)
                    {
                        if (i != left)
                        {
                            Global.buffer[top - 1, i] = '%';
                            Global.colorbuffer[top - 1, i] = 4;
                        }
                        else
                        {
                            Global.buffer[top - 1, i] = '$';
                            Global.colorbuffer[top - 1, i] = 1;
                        }
                    }
                    else
                    {
                        if (i == left)
                        {
                            Global.buffer[top - 1, i] = '$';
                            Global.colorbuffer[top - 1, i] = 5;
                        }
                    }
                }
                else
                {
                    Global.buffer[top - 1, i] = '$';
                    Global.colorbuffer[top - 1, i] = 5;
                }
                Global.buffer[top - 2, i] = '$';
                Global.colorbuffer[top - 2, i] = 5;
            }
        }
    }
}
