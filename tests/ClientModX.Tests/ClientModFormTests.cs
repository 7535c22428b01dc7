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

        private T Control<T>(string name) where T : Control
        {
            return (T)this.form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// A PE file with every other byte set to a pattern: PE32 (Characteristics bit 0x100) has
        /// 4-byte reserves at +96 and +104, PE32+ has 8-byte ones at +96 and +112.
        /// </summary>
        private string WritePe(string name, ushort characteristics, ulong stack, ulong heap)
        {
            byte[] data = new byte[0x200];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)(0x41 + i % 26);
            }
            data[0] = (byte)'M';
            data[1] = (byte)'Z';
            BitConverter.GetBytes(PeOffset).CopyTo(data, 0x3C);
            new byte[] { (byte)'P', (byte)'E', 0, 0 }.CopyTo(data, PeOffset);
            BitConverter.GetBytes(characteristics).CopyTo(data, PeOffset + 22);
            if ((characteristics & 0x100) != 0)
            {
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
            Control<CheckBox>("checkboxTrimWork").Checked = true;
            Load(WritePe("pe32.exe", 0x100 | 0x20 | 0x2, 2 * MiB, 4 * MiB));

            AssertShown(true, false, 2, 1);
            Assert.True(Control<GroupBox>("groupboxMods").Enabled);
        }
    }
}
