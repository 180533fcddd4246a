/*
 * Tests the small pieces directly: Boat's drive and move checks against Global.buffer, Key pickup,
 * when Me falls, Me's column range, the save Write and Read pair, and Soundplay. The save and
 * sound tests run with a new temporary folder as the current directory, which is restored and
 * deleted after the action, even if the action throws.
 */
using System;
using System.IO;
using NobodyCanLeave.Scene;
using Xunit;

namespace NobodyCanLeave.Tests
{
    /// <summary>
    /// The scene pieces, the save and the sound that the levels rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void BoatDrivesThePlayerOnDeckWhileAfloatAndMovesOnlyIntoBlankCells()
        {
            Global.ClearBuffer();
            // With the boat at column 10, drive is true only for the player on row 21 at columns
            // 11 to 13 and only while the boat is afloat.
            Boat.onground = false;
            Boat.left = 10;
            Boat.top = 21;
            Me.top = 21;
            Me.left = 10;
            Assert.False(Boat.drive);
            Me.left = 11;
            Assert.True(Boat.drive);
            Me.left = 13;
            Assert.True(Boat.drive);
            Me.left = 14;
            Assert.False(Boat.drive);
            Me.left = 12;
            Me.top = 20;
            Assert.False(Boat.drive);
            Me.top = 21;
            Boat.onground = true;
            Assert.False(Boat.drive);
            Boat.onground = false;

            Assert.True(Boat.canleft);
            Assert.True(Boat.canright);
            // A non-blank cell one row below the boat's top row blocks the boat: a 'w' one column
            // left of it blocks left, and an '@' five columns right of it blocks right.
            Global.buffer[22, 9] = 'w';
            Global.buffer[22, 15] = '@';
            Assert.False(Boat.canleft);
            Assert.False(Boat.canright);
            Me.Clear();
        }

        [Fact]
        public void KeyIsTakenWhenThePlayerStandsOnItAndIsThenGone()
        {
            Key key = new Key();
            Global.ClearBuffer();
            key.Draw(5, 5);
            Assert.Equal('K', Global.buffer[5, 5]);
            Assert.False(key.getkey);
            // A 'P' in the key's cell when Draw runs marks the key as taken. After that, Draw
            // leaves the cell blank.
            Global.buffer[5, 5] = 'P';
            key.Draw(5, 5);
            Assert.True(key.getkey);
            Global.ClearBuffer();
            key.Draw(5, 5);
            Assert.Equal(' ', Global.buffer[5, 5]);
        }

        [Fact]
        public void PlayerFallsThroughBlankAndKeyCellsOnlyWhenNotJumping()
        {
            Global.ClearBuffer();
            Me.Clear();
            Me.left = 5;
            Assert.True(Me.fallflag);
            // A 'K' below the player counts as empty, so the player still falls. A jump in
            // progress stops the fall, and so does a '=' below.
            Global.buffer[25, 5] = 'K';
            Assert.True(Me.fallflag);
            Me.jumpheight = 2;
            Assert.False(Me.fallflag);
            Me.jumpheight = 0;
            Global.buffer[25, 5] = '=';
            Assert.False(Me.fallflag);
            Me.Clear();
        }

        [Fact]
        public void PlayerColumnStaysWithin1And118()
        {
            // A value outside 1 to 118 is ignored, so the column keeps its previous value: 119
            // leaves 118, and 0 leaves 1.
            Me.left = 118;
            Me.left = 119;
            Assert.Equal(118, Me.left);
            Me.left = 1;
            Me.left = 0;
            Assert.Equal(1, Me.left);
        }

        private static void InFreshFolder(Action action)
        {
            string old = Environment.CurrentDirectory;
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            try
            {
                action();
            }
            finally
            {
                Environment.CurrentDirectory = old;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void WriteSavesOnlyALevelAboveTheSaveAndReadLoadsIt()
        {
            InFreshFolder(() =>
            {
                Me.lastpass = 2;
                Me.currentpass = 2;
                // Write saves only when currentpass is above lastpass. At 2 and 2 no save file is
                // made, and at 3 it is.
                Program.Write();
                Assert.False(File.Exists("存档.txt"));
                Me.currentpass = 3;
                Program.Write();
                Me.lastpass = 0;
                Program.Read();
                Assert.Equal(3, Me.lastpass);
            });
            // Resets the static fields for the other tests.
            Me.lastpass = 0;
            Me.currentpass = 1;
        }

        [Fact]
        public void SoundplayPlaysAPresentWavAndSkipsAMissingOne()
        {
            InFreshFolder(() =>
            {
                // A RIFF header with no samples: a wav of silence.
                MemoryStream wav = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(wav);
                // A standard RIFF header with 36 = 4 ("WAVE") + 8 + 16 (fmt chunk) + 8 + 0 (data
                // chunk). The format is PCM, mono, 8000 Hz, a byte rate of 8000, a block align of
                // 1 and 8 bits per sample.
                writer.Write("RIFF".ToCharArray());
                writer.Write(36);
                writer.Write("WAVEfmt ".ToCharArray());
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(8000);
                writer.Write(8000);
                writer.Write((short)1);
                writer.Write((short)8);
                writer.Write("data".ToCharArray());
                writer.Write(0);
                File.WriteAllBytes("music.wav", wav.ToArray());
                Program.Soundplay("music", true);
                // There is no boss.wav, so this call must leave the player set to music.wav.
                Program.Soundplay("boss", true);
                Assert.Equal("music.wav", Program.s.SoundLocation);
                Program.s.Stop();
            });
        }
    }
}
