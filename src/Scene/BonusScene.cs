using System.Threading;

namespace NobodyCanLeave.Scene
{
    /// <summary>
    /// Easter egg screen for typing WANG three times in the boss level; it returns, so the boss
    /// level's loop goes on.
    /// </summary>
    public class BonusScene
    {
        public static void Open()
        {
            Global.ClearBuffer();
            Ground.Draw(25, '=');
            Me.Draw();
            Global.DrawWords("汪汪汪！叫得真像，好狗狗，赏你一根大骨头~");
            Global.FlushBuffer();
            // Holds the line for a moment, like the 'Boss  Pass' card in Pass3.
            Thread.Sleep(2000);
        }
    }
}
