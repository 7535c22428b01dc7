/*
 * Each test writes a minimal PE image, loads it through the path box and the Load button, and
 * checks what the checkboxes and the heap and stack combo boxes show against the header fields.
 * The save tests compare the whole file before and after, so only the characteristics word and the
 * two reserve fields may differ. Other tests cover the Default button, files that are not PE
 * images, and reserve sizes outside the lists. A new path in the box turns the mods group off
 * again.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ClientModX.Tests
{
    /// <summary>
    /// Drives ClientModForm as Program.Main starts it: the form is shown, controls are found by
    /// name and buttons clicked. The PE files are small ones written into a temporary folder.
    /// </summary>
    public class ClientModFormTests : IDisposable
    {
        private const int PeOffset = 0x80;
        private const uint MiB = 1048576u;
        private const ushort Pe32 = 0x10B;
        private const ushort Pe32Plus = 0x20B;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder and its own
        /// form.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly ClientModForm form = new ClientModForm();

        public ClientModFormTests()
        {
            Directory.CreateDirectory(this.folder);
            this.form.Show();
        }

        public void Dispose()
        {
            this.form.Dispose();
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// The search includes nested containers such as the mods group box; a missing name throws
        /// on the [0] index, and a wrong type throws on the cast.
        /// </summary>
        private T Control<T>(string name) where T : Control
        {
            return (T)this.form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// A PE file whose remaining bytes hold a letter pattern: PE32 (magic 0x10B) has 4-byte
        /// reserves at +96 and +104, PE32+ (magic 0x20B) has 8-byte ones at +96 and +112.
        /// </summary>
        private string WritePe(string name, ushort magic, ushort characteristics, ulong stack, ulong heap)
        {
            // The 512-byte buffer is filled with repeating letters first, so bytes that a save
            // should leave alone hold known nonzero values.
            byte[] data = new byte[0x200];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)(0x41 + i % 26);
            }
            data[0] = (byte)'M';
            data[1] = (byte)'Z';
            // The 4-byte value at 0x3C gives the offset of the PE signature, here 0x80.
            BitConverter.GetBytes(PeOffset).CopyTo(data, 0x3C);
            new byte[] { (byte)'P', (byte)'E', 0, 0 }.CopyTo(data, PeOffset);
            // The characteristics word sits 22 bytes past the signature: 4 signature bytes plus 18
            // bytes into the file header.
            BitConverter.GetBytes(characteristics).CopyTo(data, PeOffset + 22);
            // The optional header starts at +24, so +96 is offset 72 inside it.
            BitConverter.GetBytes(magic).CopyTo(data, PeOffset + 24);
            if (magic == Pe32)
            {
                // In PE32 the sizes are truncated to 4 bytes; the PE32 cases pass values below 4
                // GiB.
                BitConverter.GetBytes((uint)stack).CopyTo(data, PeOffset + 96);
                BitConverter.GetBytes((uint)heap).CopyTo(data, PeOffset + 104);
            }
            else
            {
                BitConverter.GetBytes(stack).CopyTo(data, PeOffset + 96);
                BitConverter.GetBytes(heap).CopyTo(data, PeOffset + 112);
            }
            string path = Path.Combine(this.folder, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        /// <summary>
        /// What a user does: Search puts the path into the box and enables Load, then Load.
        /// </summary>
        private void Load(string path)
        {
            Control<TextBox>("textboxClientPath").Text = path;
            Control<Button>("buttonLoad").Enabled = true;
            Control<Button>("buttonLoad").PerformClick();
        }

        private void AssertShown(bool largeAddress, bool trim, int heapIndex, int stackIndex)
        {
            Assert.Equal(largeAddress, Control<CheckBox>("checkbox2GiB").Checked);
            Assert.Equal(trim, Control<CheckBox>("checkboxTrimWork").Checked);
            Assert.Equal(heapIndex, Control<ComboBox>("comboboxHeap").SelectedIndex);
            Assert.Equal(stackIndex, Control<ComboBox>("comboboxStack").SelectedIndex);
        }

        [Fact]
        public void LoadShowsWhatAPe32FileHolds()
        {
            // The file's flags 0x22 lack 0x10, so Load must clear this box.
            Control<CheckBox>("checkboxTrimWork").Checked = true;
            // An any-CPU image: PE32 without the 32-bit-machine bit 0x100.
            Load(WritePe("pe32.exe", Pe32, 0x20 | 0x2, 2 * MiB, 4 * MiB));

            // Heap 4 MiB appears as index 2 and stack 2 MiB as index 1.
            AssertShown(true, false, 2, 1);
            Assert.True(Control<GroupBox>("groupboxMods").Enabled);
        }

        [Fact]
        public void LoadShowsWhatAPe32PlusFileHolds()
        {
            // Here stack 1 MiB maps to index 0 and heap 8 MiB to index 3, consistent with the
            // lists used by the save test.
            Load(WritePe("pe32plus.exe", Pe32Plus, 0x10 | 0x2, 1 * MiB, 8 * MiB));

            AssertShown(false, true, 3, 0);
            Assert.True(Control<GroupBox>("groupboxMods").Enabled);
        }

        [Theory]
        [InlineData(Pe32, 0x20 | 0x2, MiB, 4 * MiB, 96, 4, 104, 4)]
        // The high bits of the PE32+ reserves are set, so a 4-byte write would leave them.
        [InlineData(Pe32Plus, 0x10 | 0x2, 0x100000000UL + MiB, 0x100000000UL + 4 * MiB, 96, 8, 112, 8)]
        public void SaveWritesTheChoicesInTheFileFormatAndReloads(ushort magic, ushort characteristics, ulong stack,
            ulong heap, int stackAt, int stackWidth, int heapAt, int heapWidth)
        {
            string path = WritePe("save.exe", magic, characteristics, stack, heap);
            byte[] before = File.ReadAllBytes(path);
            Load(path);
            // Each checkbox is flipped from what Load showed, so both flag changes must reach the
            // file.
            bool largeAddress = !Control<CheckBox>("checkbox2GiB").Checked;
            bool trim = !Control<CheckBox>("checkboxTrimWork").Checked;
            Control<CheckBox>("checkbox2GiB").Checked = largeAddress;
            Control<CheckBox>("checkboxTrimWork").Checked = trim;
            Control<ComboBox>("comboboxHeap").SelectedIndex = 3;
            Control<ComboBox>("comboboxStack").SelectedIndex = 1;

            Control<Button>("buttonSave").PerformClick();

            byte[] after = File.ReadAllBytes(path);
            // Flipping both boxes toggles 0x30: 0x22 becomes 0x12, and 0x12 becomes 0x22.
            ushort expected = (ushort)(characteristics ^ 0x30);
            Assert.Equal(expected, BitConverter.ToUInt16(after, PeOffset + 22));
            // For PE32+ the 8-byte read also proves that the high bits set in the original
            // reserves were cleared.
            Assert.Equal(8 * MiB, ReadField(after, PeOffset + heapAt, heapWidth));
            Assert.Equal(2 * MiB, ReadField(after, PeOffset + stackAt, stackWidth));
            // Any byte outside the three written ranges must keep its letter.
            for (int i = 0; i < after.Length; i++)
            {
                bool written = (i >= PeOffset + 22 && i < PeOffset + 24)
                    || (i >= PeOffset + heapAt && i < PeOffset + heapAt + heapWidth)
                    || (i >= PeOffset + stackAt && i < PeOffset + stackAt + stackWidth);
                if (!written)
                {
                    Assert.Equal(before[i], after[i]);
                }
            }
            // After the save, the form still shows the saved choices and keeps the mods enabled.
            AssertShown(largeAddress, trim, 3, 1);
            Assert.True(Control<GroupBox>("groupboxMods").Enabled);
        }

        private static ulong ReadField(byte[] data, int at, int width)
        {
            return width == 4 ? BitConverter.ToUInt32(data, at) : BitConverter.ToUInt64(data, at);
        }

        [Fact]
        public void DefaultSetsTheRecommendedChoices()
        {
            // The file has trim set and large address clear, so Default has to change both
            // checkboxes.
            Load(WritePe("default.exe", Pe32, 0x100 | 0x10, 2 * MiB, 8 * MiB));

            Control<Button>("buttonDefault").PerformClick();

            AssertShown(true, false, 0, 0);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(PeOffset + 1)]
        public void LoadOfAFileThatIsNoPeChangesNothing(int brokenByte)
        {
            string path = WritePe("nope.exe", Pe32, 0x100 | 0x10, 2 * MiB, 8 * MiB);
            byte[] data = File.ReadAllBytes(path);
            // Byte 0 breaks the leading 'M', and PeOffset + 1 breaks the 'E' of the signature.
            data[brokenByte] = (byte)'X';
            File.WriteAllBytes(path, data);

            Load(path);

            // Nothing was loaded before, so these are the values the newly shown form holds.
            AssertShown(true, false, 0, -1);
            Assert.False(Control<GroupBox>("groupboxMods").Enabled);
        }

        [Theory]
        [InlineData(Pe32, 3 * MiB, 3 * MiB)]
        // Above 4 GiB, with low 32 bits that match a list size.
        [InlineData(Pe32Plus, 0x100000000UL + MiB, 0x100000000UL + 8 * MiB)]
        public void AReserveSizeThatIsNotInAListIsShownAsNoneAndKeptOnSave(ushort magic, ulong stack, ulong heap)
        {
            // A listed file is loaded first, so both combo boxes hold a selection that the odd
            // file must clear.
            Load(WritePe("known.exe", magic, 0x100, MiB, 8 * MiB));
            string path = WritePe("odd.exe", magic, 0x100, stack, heap);
            byte[] before = File.ReadAllBytes(path);

            Load(path);
            // Flags 0x100 hold neither checkbox bit, and both sizes map to no list entry, so both
            // combo boxes show -1.
            AssertShown(false, false, -1, -1);
            Control<Button>("buttonSave").PerformClick();

            // Saving with no list entry selected leaves the file byte for byte as it was.
            Assert.Equal(before, File.ReadAllBytes(path));
        }

        [Fact]
        public void ANewPathDisablesTheMods()
        {
            string path = WritePe("path.exe", Pe32, 0x100, MiB, MiB);
            Load(path);

            // Any edit to the path turns the mods off, even after a successful Load.
            Control<TextBox>("textboxClientPath").Text = path + ".other";

            Assert.False(Control<GroupBox>("groupboxMods").Enabled);
        }
    }
}
