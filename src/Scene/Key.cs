/*
 * Draws the key until the player reaches its cell; after that the key counts as taken and is no
 * longer drawn.
 */
namespace NobodyCanLeave.Scene
{
    public class Key
    {
        public bool getkey = false;
        public void Draw(int left,int top)
        {
            if (getkey == false)       //没拿到钥匙时才显示钥匙
            {
                // The pickup is seen only if Me.Draw has already put 'P' on this cell. Otherwise
                // the key is drawn as a yellow 'K'.
                if (Global.buffer[top, left] == 'P')
                {                                    //这相当于胜利的标志
                    getkey = true;                //拿到钥匙
                }
                else
                {
                    Global.buffer[top, left] = 'K';
                    Global.colorbuffer[top, left] = 5;
                    getkey = false;                 //没拿到钥匙
                }
            }
            else
            {
                return;
            }
        }
    }
}
