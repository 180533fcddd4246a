/*
 * Calls each level's refresh and logic methods directly, one frame per call, and reads cells of
 * Global.buffer and Global.colorbuffer to check traps, timings and moves. All this state is
 * static, so each test starts with the level's Clear and Me.Clear, and most tests end with them
 * too. Player and boat positions are chosen so that no frame in the test kills the player or opens
 * the next level.
 */
using System.Collections.Generic;
using System.Linq;
using NobodyCanLeave.Pass;
using NobodyCanLeave.Role;
using NobodyCanLeave.Scene;
using Xunit;

// All game state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NobodyCanLeave.Tests
{
    /// <summary>
    /// Single frames of each level, with the player placed off every path to Me.Dead and to the
    /// next level's Open.
    /// </summary>
    public class LevelTests
    {
        [Fact]
        public void ClearEndsAJumpUnderWay()
        {
            Pass1.Clear();
            Me.top = 20;
            Me.jumpheight = 3;
            Me.Clear();
            Pass1.Pass1Refresh();
            Pass1.Pass1Logic();
            // Me.Clear is called after the jump is set up, so one refresh and one logic step must
            // leave the player on row 24.
            Assert.Equal(24, Me.top);
        }

        [Fact]
        public void Pass1TopRowFlickersAndTrap1RaisesSpikesOnTicks5To3()
        {
            Pass1.Clear();
            Me.Clear();
            // In the air past column 22, away from every spike.
            Me.left = 25;
            Me.top = 10;
            string step = "";
            List<char> top = new List<char>();
            for (int frame = 0; frame < 12; frame++)
            {
                Pass1.Pass1Refresh();
                // Cell (18, 22) is blank on frames 0 to 4, a spike on frames 5 to 7 and blank
                // again on frames 8 to 11.
                step += Global.buffer[18, 22];
                top.Add(Global.buffer[9, 104]);
            }
            Assert.Equal("     VVV    ", step);
            Assert.True(Pass1.PassOrgan1Flag);
            // Compares frame i with frame i - 1 for i from 1 to 11, so the cell at (9, 104) must
            // change on every frame.
            Assert.All(Enumerable.Range(1, 11), i => Assert.NotEqual(top[i - 1], top[i]));
            Me.Clear();
        }

        [Fact]
        public void Pass1Trap2LatchesPastColumn50AtRow12OrAbove()
        {
            Pass1.Clear();
            // Column 50 is not enough and row 13 is too low. Only column 51 at row 12 sets the
            // flag, which then stays set through Me.Clear until Pass1.Clear.
            Me.left = 50;
            Me.top = 12;
            Assert.False(Pass1.Organ2Flag);
            Me.left = 51;
            Me.top = 13;
            Assert.False(Pass1.Organ2Flag);
            Me.top = 12;
            Assert.True(Pass1.Organ2Flag);
            Me.Clear();
            Assert.True(Pass1.Organ2Flag);
            Pass1.Clear();
            Assert.False(Pass1.Organ2Flag);
        }

        /// <summary>
        /// Counts cage blocks as '@' cells drawn in colour 7 over the 26 by 120 buffer. An '@'
        /// drawn in any other colour is not counted.
        /// </summary>
        private static int CageBlocks()
        {
            int blocks = 0;
            for (int i = 0; i < 26; i++)
            {
                for (int j = 0; j < 120; j++)
                {
                    if (Global.buffer[i, j] == '@' && Global.colorbuffer[i, j] == 7) blocks++;
                }
            }
            return blocks;
        }

        [Fact]
        public void Pass2KeyBuildsTheCageBlockByBlockAndTheEscapeTakesItDown()
        {
            Pass2.Clear();
            Me.Clear();
            Boat.left = 65;
            Boat.top = 21;
            // The player starts on row 21 at column 15 with the boat out of the way at column 65.
            // The first refresh picks up the key and starts the cage.
            Me.left = 15;
            Me.top = 21;
            List<int> built = new List<int>();
            List<bool> locked = new List<bool>();
            for (int frame = 0; frame < 18; frame++)
            {
                Pass2.Pass2Refresh();
                built.Add(CageBlocks());
                locked.Add(Pass2.organ1openflag);
            }
            Assert.True(Pass2.key.getkey);
            Assert.Equal(Enumerable.Range(1, 18), built);
            // The lock flag stays true while the cage grows to 17 blocks and turns false on the
            // frame that adds the 18th.
            Assert.Equal(Enumerable.Repeat(true, 17).Concat(new[] { false }), locked);
            Assert.True(Pass2.organ1flag);

            // Setting passorgan1flag starts the removal. The counts are 18, 18, 17 and so on down
            // to 0: the first frame still shows all 18, then one block goes each frame.
            Pass2.passorgan1flag = true;
            List<int> down = new List<int>();
            for (int frame = 0; frame < 20; frame++)
            {
                Pass2.Pass2Refresh();
                down.Add(CageBlocks());
            }
            Assert.Equal(new[] { 18 }.Concat(Enumerable.Range(0, 19).Reverse()), down);
            Pass2.Clear();
            Me.Clear();
        }

        [Fact]
        public void Pass2SpikesTurnAt0And8AndTheBoatShowsOnlyWithTheChestOpen()
        {
            Pass2.Clear();
            Me.Clear();
            Me.left = 5;
            Me.top = 10;
            Boat.left = 65;
            Boat.top = 21;
            // Starting at 8, the spike offset steps down one per frame to 0 and then back up to 8.
            Pass2.movebramble = 8;
            List<int> offsets = new List<int>();
            for (int frame = 0; frame < 16; frame++)
            {
                Pass2.Pass2Refresh();
                offsets.Add(Pass2.movebramble);
                // While the chest is closed, the boat's cell at (21, 65) never shows '&'.
                Assert.NotEqual('&', Global.buffer[21, 65]);
            }
            Assert.Equal(new[] { 7, 6, 5, 4, 3, 2, 1, 0, 1, 2, 3, 4, 5, 6, 7, 8 }, offsets);
            Pass2.box.boxopen = true;
            Pass2.Pass2Refresh();
            Assert.Equal('&', Global.buffer[21, 65]);
            Pass2.Clear();
            Me.Clear();
        }

        [Fact]
        public void Pass3LiftTakesTheBoatFrom25To42In11FramesThenStays()
        {
            Pass3.Clear();
            Me.Clear();
            Me.left = 30;
            Me.top = 21;
            Boat.left = 25;
            Boat.top = 21;
            // boatorgan starts the lift. After 10 frames the boat is at column 41, row 19, one
            // frame later at 42, 20, and further frames leave it there.
            Pass3.boatorgan = true;
            for (int frame = 0; frame < 10; frame++)
            {
                Pass3.Pass3Refresh();
            }
            Assert.Equal(new[] { 41, 19 }, new[] { Boat.left, Boat.top });
            Pass3.Pass3Refresh();
            Assert.Equal(new[] { 42, 20 }, new[] { Boat.left, Boat.top });
            Pass3.Pass3Refresh();
            Pass3.Pass3Refresh();
            Assert.Equal(new[] { 42, 20 }, new[] { Boat.left, Boat.top });
            Pass3.Clear();
            Me.Clear();
        }

        [Fact]
        public void Pass3HazardColumnsKeepTheirTiming()
        {
            Pass3.Clear();
            Me.Clear();
            Me.left = 4;
            Me.top = 21;
            Boat.left = 1;
            Boat.top = 21;
            List<int>[] shown = { new List<int>(), new List<int>(), new List<int>() };
            for (int frame = 1; frame <= 40; frame++)
            {
                Pass3.Pass3Refresh();
                for (int k = 0; k < 3; k++)
                {
                    // A '!' at row 19 in column 78, 88 or 98 marks hazard 0, 1 or 2 as shown on
                    // that frame, which is numbered from 1.
                    if (Global.buffer[19, 78 + 10 * k] == '!') shown[k].Add(frame);
                }
            }
            Assert.Equal(new[] { 9, 18, 27, 36 }, shown[0]);
            Assert.Equal(new[] { 14, 17, 35, 38 }, shown[1]);
            Assert.Equal(new[] { 2, 7, 9, 14, 17, 19, 24, 31 }, shown[2]);
            Me.Clear();
        }

        [Fact]
        public void BossShootsEvery11FramesAtFirstAndOftenerAsShotsAddUp()
        {
            BossPass.Clear();
            Me.Clear();
            // Bullets start at row 18 and only move left or down.
            Me.left = 50;
            Me.top = 10;
            List<int> gaps = new List<int>();
            int last = 0;
            // Stops once ten gaps are known, which takes eleven shots.
            for (int frame = 1; gaps.Count < 10; frame++)
            {
                int shots = Boss.shootbullets;
                BossPass.BossPassRefresh();
                // A frame counts as a shot when Boss.shootbullets rises during it. The gaps are 11
                // four times, 10 five times, then 9.
                if (Boss.shootbullets > shots)
                {
                    if (last > 0) gaps.Add(frame - last);
                    last = frame;
                }
            }
            Assert.Equal(new[] { 11, 11, 11, 11, 10, 10, 10, 10, 10, 9 }, gaps);
            BossPass.Clear();
            Me.Clear();
        }

        [Fact]
        public void BulletLeavesTheListAtColumn0AndAtTheGroundRow()
        {
            // Bullets are added to Boss.bullets directly, so no boss state is needed.
            Bullet a = new Bullet();
            Bullet b = new Bullet();
            Boss.bullets.Add(a);
            Boss.bullets.Add(b);
            a.left = 1;
            b.top = 24;
            Assert.Equal(new[] { a, b }, Boss.bullets);
            // Setting left to 0 or top to 25 takes the bullet out of the list. The fields keep
            // their last values, 1 and 24, as the final assert shows.
            a.left = 0;
            b.top = 25;
            Assert.Empty(Boss.bullets);
            Assert.Equal(new[] { 1, 24 }, new[] { a.left, b.top });
        }
    }
}
