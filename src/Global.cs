/*
 * Keeps the shared grid of 26 rows by 120 columns of characters, and a matching grid of color
 * codes, that all drawing code writes into. FlushBuffer prints both grids to the console in one
 * pass. Scene objects and the player write cells and codes into the grids, and other classes read
 * cells back to detect collisions. ClearBuffer blanks the characters. The text helpers put lines
 * at fixed rows, and DrawDeadtime picks its line from Me.deadtime and Me.currentpass.
 */
using System;

namespace NobodyCanLeave
{
    class Global
    {
        /// <summary>
        /// The row index comes first, then the column, with rows 0..25 and columns 0..119. Other
        /// classes read cells back to learn what lies around the player, as Me.fallflag does with
        /// the row below.
        /// </summary>
        public static char[,] buffer = new char[26, 120];
        /// <summary>
        /// Holds one color code per cell, in the same shape as buffer. FlushBuffer maps codes 1 to
        /// 7 to fixed console colors and any other value, including the default 0, to white.
        /// </summary>
        public static int[,] colorbuffer = new int[26, 120];
        /// <summary>
        /// Sets only the characters to spaces and leaves the color codes alone, so a cell keeps its
        /// last code until something writes a new one.
        /// </summary>
        public static void ClearBuffer()
        {
            for (int i = 0; i < buffer.GetLength(0); i++)
            {
                for (int j = 0; j < buffer.GetLength(1); j++)
                {
                    buffer[i, j] = ' ';
                }
            }
        }
        public static void FlushBuffer()
        {
            // Starts at row 1 and column 1, so row 0 and column 0 are never printed. The cursor
            // goes to screen column 0, so buffer column j appears at screen column j-1, while
            // buffer row i appears at screen row i.
            for (int i = 1; i < buffer.GetLength(0); i++)
            {
                Console.SetCursorPosition(0, i);
                for (int j = 1; j < buffer.GetLength(1); j++)
                {
                    switch (colorbuffer[i,j])
                    {
                        case 1:
                            Console.ForegroundColor = ConsoleColor.Red;
                            break;
                        case 2:
                            Console.ForegroundColor = ConsoleColor.Blue;
                            break;
                        case 3:
                            Console.ForegroundColor = ConsoleColor.Magenta;
                            break;
                        case 4:
                            Console.ForegroundColor = ConsoleColor.Gray;
                            break;
                        case 5:
                            Console.ForegroundColor = ConsoleColor.Yellow;
                            break;
                        case 6:
                            Console.ForegroundColor = ConsoleColor.Green;
                            break;
                        case 7:
                            Console.ForegroundColor = ConsoleColor.Cyan;
                            break;
                        default:
                            Console.ForegroundColor = ConsoleColor.White;
                            break;

                    }
                    Console.Write(buffer[i,j]);
                }
            }
        }
        public static void DrawWords(string s)
        {
            // Writes the text on row 6 from column 40, one cell per character, in green (code 6).
            // A text longer than 80 characters would run past column 119 and throw.
            for (int i = 40; i < 40+s.Length; i++)
                {
                    buffer[6, i] = s[i - 40];
                    colorbuffer[6, i] = 6;
                }
        }
        public static void DrawMockery(string s)
        {
            // Works like DrawWords but uses row 4 and magenta (code 3), with the same limit of 80
            // characters.
            for (int i = 40; i < 40 + s.Length; i++)
            {
                buffer[4, i] = s[i - 40];
                colorbuffer[4, i] = 3;
            }
        }
        public static void DrawDeadtime()
        {
            // The first six messages show only when the count is exactly 5, 10, 15, 20, 25 or 30,
            // so a count of 7 or 33 shows nothing. From 40 on, one of the last two messages shows
            // on every call, chosen by whether the current level is 4.
            if (Me.deadtime == 5)
            {
                DrawMockery("这么快就死五次了？？ 命无限就让你这么用的？");
            }
            if (Me.deadtime == 10)
            {
                DrawMockery("十次了大哥");
            }
            if (Me.deadtime == 15)
            {
                DrawMockery("十五次了你是手残吗！？");
            }
            if (Me.deadtime == 20)
            {
                DrawMockery("二十次，把游戏关了快去学习，你不适合这游戏");
            }
            if (Me.deadtime == 25)
            {
                DrawMockery("25次，我都告诉过你了，没人能从这活着离开，你也不例外");
            }
            if (Me.deadtime == 30)
            {
                DrawMockery("死30次了，唉我看都看累了，看你这么菜偷偷告诉你，死40次有彩蛋 :D");
            }
            if (Me.deadtime >= 40 && Me.currentpass != 4)
            {
                DrawMockery("你连boss都没打到就想要彩蛋？");
            }
            if (Me.deadtime >= 40 && Me.currentpass == 4)
            {
                DrawMockery("女朋友说我像大耳朵图图，图图最喜欢跟狗狗玩了，你会学狗叫嘛~ 汪汪汪~");
            }
        }
    }
}
