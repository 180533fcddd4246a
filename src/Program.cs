/*
 * Runs the console program: it sets up the window, loads the saved progress, plays the title
 * animation, then drives the start menu and the level choice screen. The title loop in OpenCG
 * redraws a blinking glyph and calls OpenMenu on each pass. OpenMenu reads at most one key,
 * updates cursor and the three menu flags to match, and acts on Enter. Progress is a single
 * integer in a binary file in the working directory, read into Me.lastpass at startup and
 * rewritten by Write when currentpass is beyond it.
 */
using NobodyCanLeave.Pass;
using NobodyCanLeave.Scene;
using System;
using System.IO;
using System.Media;

namespace NobodyCanLeave
{
    class Program
    {
        /// <summary>
        /// Keeps OpenCG's title loop running. Only choosing the start item sets it to false.
        /// </summary>
        public static bool flash = true;
        /// <summary>
        /// Exactly one of these three flags is true, matching cursor 1, 2 or 3. OpenMenu uses them
        /// both to choose the Enter action and to place the '*'.
        /// </summary>
        public static bool startgame = true;
        public static bool chooselevel = false;
        public static bool exitgame = false;
        /// <summary>
        /// Runs 1..3 for the three menu items, top to bottom.
        /// </summary>
        public static int cursor = 1;
        /// <summary>
        /// One player object serves every sound this class plays. OpenMenu stops it before opening
        /// the level choice screen.
        /// </summary>
        public static SoundPlayer s = new SoundPlayer();

        static void Main(string[] args)
        {
            // The window is 30 rows by 120 columns, wide enough for the 120-column buffer; only
            // Windows' console can be resized, a terminal keeps its own size.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                Console.WindowHeight = 30;
                Console.WindowWidth = 120;
            }
            Console.CursorVisible = false;
            // Reads the save before any screen is shown, so Me.lastpass already limits the level
            // choice screen.
            Program.Read();
            OpenCG();
        }
        /// <summary>
        /// Draws four large glyph blocks from left to right on rows 5 to 14, at columns 0, 30, 55
        /// and 80. Each block comes with a short sound and an 800 ms pause. The method then shows
        /// the menu and starts the title loop.
        /// </summary>
        public static void OpenCG()
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Program.Soundplay("menu",false);
            Console.SetCursorPosition(0, 5);
            Console.WriteLine("       =============");
            Console.WriteLine("             =");
            Console.WriteLine("             =");
            Console.WriteLine("             =");
            Console.WriteLine("     =================");
            Console.WriteLine("             =");
            Console.WriteLine("            ==");
            Console.WriteLine("           = =");
            Console.WriteLine("         =   =       =");
            Console.WriteLine("      =      ========= ");
            System.Threading.Thread.Sleep(800);
            Program.Soundplay("menu", false);
            Console.SetCursorPosition(30, 5);
            Console.WriteLine("        =");
            Console.SetCursorPosition(30, 6);
            Console.WriteLine("        =");
            Console.SetCursorPosition(30, 7);
            Console.WriteLine("        =");
            Console.SetCursorPosition(30, 8);
            Console.WriteLine("        =");
            Console.SetCursorPosition(30, 9);
            Console.WriteLine("        =");
            Console.SetCursorPosition(30, 10);
            Console.WriteLine("       = =");
            Console.SetCursorPosition(30, 11);
            Console.WriteLine("      =   =");
            Console.SetCursorPosition(30, 12);
            Console.WriteLine("    =       =");
            Console.SetCursorPosition(30, 13);
            Console.WriteLine("  =           =");
            Console.SetCursorPosition(30, 14);
            Console.WriteLine("=               =");
            System.Threading.Thread.Sleep(800);
            Program.Soundplay("menu", false);
            Console.SetCursorPosition(55, 5);
            Console.WriteLine("     =  =");
            Console.SetCursorPosition(55, 6);
            Console.WriteLine("    =   =");
            Console.SetCursorPosition(55, 7);
            Console.WriteLine("   ===========");
            Console.SetCursorPosition(55, 8);
            Console.WriteLine("  =     =");
            Console.SetCursorPosition(55, 9);
            Console.WriteLine("=       =");
            Console.SetCursorPosition(55, 10);
            Console.WriteLine("        =");
            Console.SetCursorPosition(55, 11);
            Console.WriteLine("     =======");
            Console.SetCursorPosition(55, 12);
            Console.WriteLine("        =");
            Console.SetCursorPosition(55, 13);
            Console.WriteLine("        =");
            Console.SetCursorPosition(55, 14);
            Console.WriteLine("=================");
            System.Threading.Thread.Sleep(800);
            Program.Soundplay("menu", false);
            Console.SetCursorPosition(80, 5);
            Console.WriteLine(" =  ");
            Console.SetCursorPosition(80, 6);
            Console.WriteLine("  =  ===========");
            Console.SetCursorPosition(80, 7);
            Console.WriteLine("          =  ");
            Console.SetCursorPosition(80, 8);
            Console.WriteLine("====     ==");
            Console.SetCursorPosition(80, 9);
            Console.WriteLine("  =     = = =");
            Console.SetCursorPosition(80, 10);
            Console.WriteLine(" =    =   =  =");
            Console.SetCursorPosition(80, 11);
            Console.WriteLine("==== =    =   =");
            Console.SetCursorPosition(80, 12);
            Console.WriteLine("  =       =    =");
            Console.SetCursorPosition(80, 13);
            Console.WriteLine(" =        =");
            Console.SetCursorPosition(80, 14);
            Console.WriteLine("=================");
            System.Threading.Thread.Sleep(800);
            Console.ForegroundColor = ConsoleColor.White;
            Console.SetCursorPosition(50, 20);
            // This two-item menu is drawn only once. Because startgame is true, the first OpenMenu
            // call redraws rows 20, 22 and 24 with three items.
            Console.WriteLine("* 开始游戏");
            Console.SetCursorPosition(50, 22);
            Console.WriteLine("  退出游戏");
            Soundplay("flash", true);//播放flash音乐，并定位到此代码段，在后面关闭音乐
            startgame = true;
            chooselevel = false;
            exitgame = false;
            // Each pass draws the glyph at column 102, waits 50 ms, erases it with spaces and
            // waits another 50 ms, so it blinks about every 100 ms and OpenMenu is polled once per
            // blink. The loop ends only after flash turns false. Even then it ends only once
            // Pass1.Open returns, since Pass1.Open is called from inside OpenMenu.
            while (flash)
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                System.Threading.Thread.Sleep(50);
                Console.SetCursorPosition(102, 5);
                Console.WriteLine("          =");
                Console.SetCursorPosition(102, 6);
                Console.WriteLine("        =");
                Console.SetCursorPosition(102, 7);
                Console.WriteLine("      =");
                Console.SetCursorPosition(102, 8);
                Console.WriteLine("    =");
                Console.SetCursorPosition(102, 9);
                Console.WriteLine("  =");
                Console.SetCursorPosition(102, 10);
                Console.WriteLine("==============");
                Console.SetCursorPosition(102, 11);
                Console.WriteLine("           =");
                Console.SetCursorPosition(102, 12);
                Console.WriteLine("         =");
                Console.SetCursorPosition(102, 13);
                Console.WriteLine("       =");
                Console.SetCursorPosition(102, 14);
                Console.WriteLine("     =");
                Console.SetCursorPosition(102, 15);
                Console.WriteLine("   =");
                System.Threading.Thread.Sleep(50);
                Console.SetCursorPosition(102, 5);
                Console.WriteLine("                ");
                Console.SetCursorPosition(102, 6);
                Console.WriteLine("                ");
                Console.SetCursorPosition(102, 7);
                Console.WriteLine("                ");
                Console.SetCursorPosition(102, 8);
                Console.WriteLine("                ");
                Console.SetCursorPosition(102, 9);
                Console.WriteLine("                ");
                Console.SetCursorPosition(102, 10);
                Console.WriteLine("                ");
                Console.SetCursorPosition(102, 11);
                Console.WriteLine("                ");
                Console.SetCursorPosition(102, 12);
                Console.WriteLine("                ");
                Console.SetCursorPosition(102, 13);
                Console.WriteLine("                ");
                Console.SetCursorPosition(102, 14);
                Console.WriteLine("                ");
                Console.SetCursorPosition(102, 15);
                Console.WriteLine("                ");
                Console.ForegroundColor = ConsoleColor.White;
                OpenMenu();
            }
            Console.Read();
        }
        /// <summary>
        /// Checks KeyAvailable before reading, so it never blocks and the blinking continues while
        /// no key is pressed.
        /// </summary>
        public static void OpenMenu()
        {
            if (Console.KeyAvailable)
            {
                switch (Console.ReadKey(true).Key)
                {
                    case ConsoleKey.UpArrow:
                        // Up and Down move cursor by one within 1..3 and set the matching flag. Up
                        // on item 1 or Down on item 3 changes nothing.
                        if (cursor == 2)
                        {
                            cursor = 1;
                            startgame = true;
                            chooselevel = false;
                            exitgame = false;
                        }
                        else if (cursor == 3)
                        {
                            cursor = 2;
                            startgame = false;
                            chooselevel = true;
                            exitgame = false;
                        }
                        break;
                    case ConsoleKey.DownArrow:
                        if (cursor == 1)
                        {
                            cursor = 2;
                            startgame = false;
                            chooselevel = true;
                            exitgame = false;
                        }
                        else if (cursor == 2)
                        {
                            cursor = 3;
                            startgame = false;
                            chooselevel = false;
                            exitgame = true;
                        }
                        break;
                    case ConsoleKey.Enter:
                        if (startgame)
                        {
                            // flash is cleared before the first level opens so that the title loop
                            // stops once Pass1.Open returns.
                            flash = false;
                            Pass1.Open();
                        }
                        else if (chooselevel)
                        {
                            // Stops the looping title sound first. OpenLevelChoose's loop has no
                            // break or return.
                            s.Stop();
                            OpenLevelChoose();
                        }
                        else if (exitgame)
                        {
                            Environment.Exit(0);
                        }
                        break;

                }
            }
            // Redraws all three items on every call, with the '*' on the item whose flag is set.
            // The trailing spaces on the middle item cover the longer text that OpenCG first drew
            // on row 22.
            if (startgame)
            {
                Console.SetCursorPosition(50, 20);
                Console.WriteLine("* 开始游戏");
                Console.SetCursorPosition(50, 22);
                Console.WriteLine("  选关    ");
                Console.SetCursorPosition(50, 24);
                Console.WriteLine("  退出游戏");
            }
            if (chooselevel)
            {
                Console.SetCursorPosition(50, 20);
                Console.WriteLine("  开始游戏");
                Console.SetCursorPosition(50, 22);
                Console.WriteLine("* 选关    ");
                Console.SetCursorPosition(50, 24);
                Console.WriteLine("  退出游戏");
            }
            if (exitgame)
            {
                Console.SetCursorPosition(50, 20);
                Console.WriteLine("  开始游戏");
                Console.SetCursorPosition(50, 22);
                Console.WriteLine("  选关    ");
                Console.SetCursorPosition(50, 24);
                Console.WriteLine("* 退出游戏");
            }
        }//开始界面菜单
        /// <summary>
        /// Clears the screen, then every 100 ms reads at most one key and redraws the four level
        /// lines with a '*' after the selected one. location runs 1..4. Up stops at 1, and Down
        /// also needs the next level to have been reached: with Me.lastpass at 2, the cursor can
        /// reach levels 1 and 2 only, and with 0 it stays on 1. Enter opens the selected level.
        /// </summary>
        public static void OpenLevelChoose()
        {
            Console.Clear();
            int location = 1;
            while (true)
            {
                if (Console.KeyAvailable)
                {
                    switch (Console.ReadKey(true).Key)
                    {
                        case ConsoleKey.UpArrow:
                            if (location > 1)
                            {
                                location--;
                            }
                            break;
                        case ConsoleKey.DownArrow:
                            if (location < 4)
                            {
                                // Can move down only to a level already reached, as saved in
                                // Me.lastpass; location 1 is always available.
                                if (location + 1 <= Me.lastpass)
                                {
                                    location++;
                                }
                            }
                            break;
                        case ConsoleKey.Enter:
                            switch (location)
                            {
                                case 1:
                                    Pass1.Open();
                                    break;
                                case 2:
                                    Pass2.Open();
                                    break;
                                case 3:
                                    Pass3.Open();
                                    break;
                                case 4:
                                    BossPass.Open();
                                    break;
                            }
                            break;
                    }
                }
                switch (location)
                {
                    case 1:
                        Console.SetCursorPosition(30, 5);
                        // Each line shows the first status label when Me.lastpass is at least that
                        // level's number, and the second label otherwise. Unselected lines end in
                        // two spaces, which cover a '*' left by an earlier selection.
                        Console.WriteLine("Pass1 {0} *", Me.lastpass >= 1 ? "已通关" : "未通关");
                        Console.SetCursorPosition(30, 10);
                        Console.WriteLine("Pass2 {0}  ", Me.lastpass >= 2 ? "已通关" : "未通关");
                        Console.SetCursorPosition(30, 15);
                        Console.WriteLine("Pass3 {0}  ", Me.lastpass >= 3 ? "已通关" : "未通关");
                        Console.SetCursorPosition(26,20);
                        Console.WriteLine("Boss Pass {0}  ",Me.lastpass >= 4 ? "已通关" : "未通关"); 
                        break;
                    case 2:
                        Console.SetCursorPosition(30, 5);
                        Console.WriteLine("Pass1 {0}  ", Me.lastpass >= 1 ? "已通关" : "未通关");
                        Console.SetCursorPosition(30, 10);
                        Console.WriteLine("Pass2 {0} *", Me.lastpass >= 2 ? "已通关" : "未通关");
                        Console.SetCursorPosition(30, 15);
                        Console.WriteLine("Pass3 {0}  ", Me.lastpass >= 3 ? "已通关" : "未通关");
                        Console.SetCursorPosition(26, 20);
                        Console.WriteLine("Boss Pass {0}  ", Me.lastpass >= 4 ? "已通关" : "未通关");
                        break;
                    case 3:
                        Console.SetCursorPosition(30, 5);
                        Console.WriteLine("Pass1 {0}  ", Me.lastpass >= 1 ? "已通关" : "未通关");
                        Console.SetCursorPosition(30, 10);
                        Console.WriteLine("Pass2 {0}  ", Me.lastpass >= 2 ? "已通关" : "未通关");
                        Console.SetCursorPosition(30, 15);
                        Console.WriteLine("Pass3 {0} *", Me.lastpass >= 3 ? "已通关" : "未通关");
                        Console.SetCursorPosition(26, 20);
                        Console.WriteLine("Boss Pass {0}  ", Me.lastpass >= 4 ? "已通关" : "未通关");
                        break;
                    case 4:
                        Console.SetCursorPosition(30, 5);
                        Console.WriteLine("Pass1 {0}  ", Me.lastpass >= 1 ? "已通关" : "未通关");
                        Console.SetCursorPosition(30, 10);
                        Console.WriteLine("Pass2 {0}  ", Me.lastpass >= 2 ? "已通关" : "未通关");
                        Console.SetCursorPosition(30, 15);
                        Console.WriteLine("Pass3 {0}  ", Me.lastpass >= 3 ? "已通关" : "未通关");
                        Console.SetCursorPosition(26, 20);
                        Console.WriteLine("Boss Pass {0} *", Me.lastpass >= 4 ? "已通关" : "未通关");
                        break;
                }
                System.Threading.Thread.Sleep(100);
            }
        }//选关界面
        public static void Write()
        {
            // Saves only when currentpass is above lastpass. BinaryWriter stores currentpass as a
            // single 4-byte little-endian integer. Me.lastpass itself is not changed here.
            if (Me.lastpass < Me.currentpass)//写入Me.lastpass
            {
                // FileMode.Create makes the file or truncates an existing one. The path is
                // relative, so the file lives in the current working directory.
                FileStream fileStream = new FileStream("存档.txt", FileMode.Create);//给存档.txt写入最后通过的关卡状态
                BinaryWriter binaryWriter = new BinaryWriter(fileStream);
                binaryWriter.Write(Me.currentpass);
                binaryWriter.Flush();
                binaryWriter.Close();
                fileStream.Close();
            }
        }
        /// <summary>
        /// Leaves Me.lastpass at 0 when no save exists. A file shorter than 4 bytes makes ReadInt32
        /// throw EndOfStreamException, and any stored number is taken as it is.
        /// </summary>
        public static void Read()
        {
            if (File.Exists("存档.txt"))
            {
                FileStream fileStream = new FileStream("存档.txt", FileMode.Open);
                BinaryReader binaryReader = new BinaryReader(fileStream);
                Me.lastpass = binaryReader.ReadInt32();
                binaryReader.Close();
                fileStream.Close();
            }
        }//读取存档，从而得到Me.lastpass       
        public static void Soundplay(string filename,bool loop)
        {
            // Adds ".wav" and looks in the working directory. A missing file is skipped without
            // error, so the game runs silently without its sound files.
            string temp = filename + ".wav";
            if (File.Exists(temp))
            {
                s.SoundLocation = temp;
                if (loop == false)
                {
                    s.Play();
                }
                else
                {
                    s.PlayLooping();
                }
            }
        }
    }
}
