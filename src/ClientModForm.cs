/*
 * Reads and edits four header fields of a Windows PE executable. The first two are the
 * large-address-aware and aggressive working-set-trim bits of the COFF Characteristics word, and
 * the other two are the stack and heap reserve sizes in the optional header. The user picks a file
 * with Search. Load parses it into shared fields (posPeHeader, flagCharakter, x64 and the size
 * fields) and sets the check boxes and lists from them. Save writes the control values back at the
 * same offsets, so it depends on a prior Load. The mods group is enabled only after a successful
 * PE parse and is disabled again when the path text changes. Message and help texts come from
 * labels on panelLocalization, filled from the form's resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ClientModX
{
    public class ClientModForm : Form
    {
        private GroupBox groupboxClient;
        private Button buttonSearch;
        private TextBox textboxClientPath;
        private GroupBox groupboxMods;
        private CheckBox checkbox2GiB;
        private Button buttonLoad;
        private ComboBox comboboxHeap;
        private Label labelHeap;
        private Button buttonSave;
        private Button buttonDefault;
        private OpenFileDialog openFileDialog;
        private Label labelVersion;
        /// <summary>
        /// Path of the file last loaded; Save reopens this path, and TextChanged compares the text
        /// box against it to decide whether the loaded state still applies.
        /// </summary>
        private string fileCurrent;
        /// <summary>
        /// Stream shared by Load and Save; each handler opens it with FileMode.Open, which throws
        /// if the file does not exist, and closes it before returning normally.
        /// </summary>
        private FileStream fs;
        /// <summary>
        /// File offset of the PE signature, read from offset 60; every later header position is
        /// this value plus a fixed distance, so Save needs it set by a prior Load.
        /// </summary>
        private uint posPeHeader;
        /// <summary>
        /// COFF Characteristics word as last read; Save sets or clears two bits in it and writes
        /// the whole word back.
        /// </summary>
        private ushort flagCharakter;
        private Label labelHelp;
        private Panel panelLocalization;
        private Label labelShortGuide;
        private Label labelFileNotFound;
        private Label labelErrorLoading;
        private Label labelIOException;
        private Label labelUnknowException2;
        private Label labelUnknowException1;
        /// <summary>
        /// Reserve sizes in 32-bit form; for PE32+ files Load fills them from the 64-bit fields
        /// below, capped, only to choose list entries.
        /// </summary>
        private uint sizeHeap;
        private uint sizeStack;
        /// <summary>
        /// Raw 8-byte reserve sizes read from PE32+ files.
        /// </summary>
        private ulong sizeHeap64;
        private ulong sizeStack64;
        private ComboBox comboboxStack;
        private CheckBox checkboxTrimWork;
        private Label labelStack;
        /// <summary>
        /// True when the optional header magic is 0x20B; selects 8-byte fields at +96 and +112
        /// instead of 4-byte fields at +96 and +104.
        /// </summary>
        private bool x64;
        private IContainer components;

        /// <summary>
        /// If InitializeComponent or the list setup throws, initDone stays false and the finally
        /// block disposes the partly built form while the exception propagates. Index 0 relies on
        /// the four heap items added in InitializeComponent.
        /// </summary>
        public ClientModForm()
        {
            bool initDone = false;
            try
            {
                InitializeComponent();

                comboboxHeap.SelectedIndex = 0;

                initDone = true;
            }
            finally
            {
                if (!initDone)
                {
                    base.Dispose(true);
                }
            }
        }


        /// <summary>
        /// Called from Dispose(true); the null check covers a form whose components container was
        /// never assigned.
        /// </summary>
        private void DisposeComponents()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        /// <summary>
        /// FileNotFoundException derives from IOException, so it must be tested first or it would
        /// get the general I/O message. The last branch uses labelUnknowException2's text as a
        /// format string with type name, message, source and stack trace as arguments 0 to 3.
        /// </summary>
        private void ShowException(Exception exception)
        {
            if (exception is FileNotFoundException)
            {
                MessageBox.Show(labelFileNotFound.Text);
            }
            else if (exception is IOException)
            {
                MessageBox.Show(labelIOException.Text, labelErrorLoading.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                MessageBox.Show(string.Format(labelUnknowException2.Text, exception.GetType().ToString(), exception.Message,
                    exception.Source, exception.StackTrace), labelUnknowException1.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Builds the controls and applies their text, size and position from the form's resources.
        /// It fills the heap list with four entries and the stack list with two, and wires the
        /// click, text-changed, dialog and help events handled below.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ClientModForm));
            this.groupboxClient = new GroupBox();
            this.buttonLoad = new Button();
            this.buttonSearch = new Button();
            this.textboxClientPath = new TextBox();
            this.groupboxMods = new GroupBox();
            this.comboboxStack = new ComboBox();
            this.checkboxTrimWork = new CheckBox();
            this.labelStack = new Label();
            this.comboboxHeap = new ComboBox();
            this.labelHeap = new Label();
            this.buttonSave = new Button();
            this.buttonDefault = new Button();
            this.checkbox2GiB = new CheckBox();
            this.openFileDialog = new OpenFileDialog();
            this.labelVersion = new Label();
            this.labelHelp = new Label();
            this.panelLocalization = new Panel();
            this.labelUnknowException2 = new Label();
            this.labelUnknowException1 = new Label();
            this.labelIOException = new Label();
            this.labelErrorLoading = new Label();
            this.labelFileNotFound = new Label();
            this.labelShortGuide = new Label();
            this.groupboxClient.SuspendLayout();
            this.groupboxMods.SuspendLayout();
            this.panelLocalization.SuspendLayout();
            this.SuspendLayout();
            //
            // groupboxClient
            //
            resources.ApplyResources(this.groupboxClient, "groupboxClient");
            this.groupboxClient.Controls.Add(this.buttonLoad);
            this.groupboxClient.Controls.Add(this.buttonSearch);
            this.groupboxClient.Controls.Add(this.textboxClientPath);
            this.groupboxClient.Name = "groupboxClient";
            this.groupboxClient.TabStop = false;
            //
            // buttonLoad
            //
            resources.ApplyResources(this.buttonLoad, "buttonLoad");
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Click += new EventHandler(this.buttonLoad_Click);
            //
            // buttonSearch
            //
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new EventHandler(this.buttonSearch_Click);
            //
            // textboxClientPath
            //
            resources.ApplyResources(this.textboxClientPath, "textboxClientPath");
            this.textboxClientPath.Name = "textboxClientPath";
            this.textboxClientPath.ReadOnly = true;
            this.textboxClientPath.TabStop = false;
            this.textboxClientPath.TextChanged += new EventHandler(this.textboxClientPath_TextChanged);
            //
            // groupboxMods
            //
            resources.ApplyResources(this.groupboxMods, "groupboxMods");
            this.groupboxMods.Controls.Add(this.comboboxStack);
            this.groupboxMods.Controls.Add(this.checkboxTrimWork);
            this.groupboxMods.Controls.Add(this.labelStack);
            this.groupboxMods.Controls.Add(this.comboboxHeap);
            this.groupboxMods.Controls.Add(this.labelHeap);
            this.groupboxMods.Controls.Add(this.buttonSave);
            this.groupboxMods.Controls.Add(this.buttonDefault);
            this.groupboxMods.Controls.Add(this.checkbox2GiB);
            this.groupboxMods.Name = "groupboxMods";
            this.groupboxMods.TabStop = false;
            //
            // comboboxStack
            //
            this.comboboxStack.FormattingEnabled = true;
            this.comboboxStack.Items.AddRange(new object[] {
            resources.GetString("comboboxStack.Items"),
            resources.GetString("comboboxStack.Items1")});
            resources.ApplyResources(this.comboboxStack, "comboboxStack");
            this.comboboxStack.Name = "comboboxStack";
            //
            // checkboxTrimWork
            //
            resources.ApplyResources(this.checkboxTrimWork, "checkboxTrimWork");
            this.checkboxTrimWork.Name = "checkboxTrimWork";
            this.checkboxTrimWork.UseVisualStyleBackColor = true;
            //
            // labelStack
            //
            resources.ApplyResources(this.labelStack, "labelStack");
            this.labelStack.Name = "labelStack";
            //
            // comboboxHeap
            //
            this.comboboxHeap.FormattingEnabled = true;
            this.comboboxHeap.Items.AddRange(new object[] {
            resources.GetString("comboboxHeap.Items"),
            resources.GetString("comboboxHeap.Items1"),
            resources.GetString("comboboxHeap.Items2"),
            resources.GetString("comboboxHeap.Items3")});
            resources.ApplyResources(this.comboboxHeap, "comboboxHeap");
            this.comboboxHeap.Name = "comboboxHeap";
            //
            // labelHeap
            //
            resources.ApplyResources(this.labelHeap, "labelHeap");
            this.labelHeap.Name = "labelHeap";
            //
            // buttonSave
            //
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            //
            // buttonDefault
            //
            resources.ApplyResources(this.buttonDefault, "buttonDefault");
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.UseVisualStyleBackColor = true;
            this.buttonDefault.Click += new EventHandler(this.buttonDefault_Click);
            //
            // checkbox2GiB
            //
            resources.ApplyResources(this.checkbox2GiB, "checkbox2GiB");
            this.checkbox2GiB.Checked = true;
            this.checkbox2GiB.CheckState = CheckState.Checked;
            this.checkbox2GiB.Name = "checkbox2GiB";
            this.checkbox2GiB.UseVisualStyleBackColor = true;
            //
            // openFileDialog
            //
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            this.openFileDialog.FilterIndex = 2;
            this.openFileDialog.FileOk += new CancelEventHandler(this.openFileDialog_FileOk);
            this.openFileDialog.HelpRequest += new EventHandler(this.openFileDialog_HelpRequest);
            //
            // labelVersion
            //
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            //
            // labelHelp
            //
            resources.ApplyResources(this.labelHelp, "labelHelp");
            this.labelHelp.BorderStyle = BorderStyle.FixedSingle;
            this.labelHelp.FlatStyle = FlatStyle.Flat;
            this.labelHelp.Name = "labelHelp";
            //
            // panelLocalization
            //
            this.panelLocalization.Controls.Add(this.labelUnknowException2);
            this.panelLocalization.Controls.Add(this.labelUnknowException1);
            this.panelLocalization.Controls.Add(this.labelIOException);
            this.panelLocalization.Controls.Add(this.labelErrorLoading);
            this.panelLocalization.Controls.Add(this.labelFileNotFound);
            this.panelLocalization.Controls.Add(this.labelShortGuide);
            this.panelLocalization.Controls.Add(this.labelHelp);
            resources.ApplyResources(this.panelLocalization, "panelLocalization");
            this.panelLocalization.Name = "panelLocalization";
            //
            // labelUnknowException2
            //
            resources.ApplyResources(this.labelUnknowException2, "labelUnknowException2");
            this.labelUnknowException2.BorderStyle = BorderStyle.FixedSingle;
            this.labelUnknowException2.FlatStyle = FlatStyle.Flat;
            this.labelUnknowException2.Name = "labelUnknowException2";
            //
            // labelUnknowException1
            //
            resources.ApplyResources(this.labelUnknowException1, "labelUnknowException1");
            this.labelUnknowException1.BorderStyle = BorderStyle.FixedSingle;
            this.labelUnknowException1.FlatStyle = FlatStyle.Flat;
            this.labelUnknowException1.Name = "labelUnknowException1";
            //
            // labelIOException
            //
            resources.ApplyResources(this.labelIOException, "labelIOException");
            this.labelIOException.BorderStyle = BorderStyle.FixedSingle;
            this.labelIOException.FlatStyle = FlatStyle.Flat;
            this.labelIOException.Name = "labelIOException";
            //
            // labelErrorLoading
            //
            resources.ApplyResources(this.labelErrorLoading, "labelErrorLoading");
            this.labelErrorLoading.BorderStyle = BorderStyle.FixedSingle;
            this.labelErrorLoading.FlatStyle = FlatStyle.Flat;
            this.labelErrorLoading.Name = "labelErrorLoading";
            //
            // labelFileNotFound
            //
            resources.ApplyResources(this.labelFileNotFound, "labelFileNotFound");
            this.labelFileNotFound.BorderStyle = BorderStyle.FixedSingle;
            this.labelFileNotFound.FlatStyle = FlatStyle.Flat;
            this.labelFileNotFound.Name = "labelFileNotFound";
            //
            // labelShortGuide
            //
            resources.ApplyResources(this.labelShortGuide, "labelShortGuide");
            this.labelShortGuide.BorderStyle = BorderStyle.FixedSingle;
            this.labelShortGuide.FlatStyle = FlatStyle.Flat;
            this.labelShortGuide.Name = "labelShortGuide";
            //
            // ClientModForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelLocalization);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.groupboxMods);
            this.Controls.Add(this.groupboxClient);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClientModForm";
            this.HelpButtonClicked += new CancelEventHandler(this.ClientModForm_HelpButtonClicked);
            this.groupboxClient.ResumeLayout(false);
            this.groupboxClient.PerformLayout();
            this.groupboxMods.ResumeLayout(false);
            this.groupboxMods.PerformLayout();
            this.panelLocalization.ResumeLayout(false);
            this.panelLocalization.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Managed disposal runs DisposeComponents first, and the finally block still reaches
        /// base.Dispose if it throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Only an OK result changes the path. Setting Text raises TextChanged, which disables the
        /// mods group when the new path differs from the loaded one, and Load is enabled so the new
        /// file can be parsed.
        /// </summary>
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            if (this.openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.textboxClientPath.Text = this.openFileDialog.FileName;
                this.buttonLoad.Enabled = true;
            }
        }

        /// <summary>
        /// Parses the chosen file and copies its header values into the form's fields and controls.
        /// A file without the MZ or PE signatures is closed with no message, and the mods group is
        /// not enabled.
        /// </summary>
        private void buttonLoad_Click(object sender, EventArgs e)
        {
            this.fileCurrent = this.textboxClientPath.Text;
            try
            {
                this.fs = new FileStream(this.fileCurrent, FileMode.Open);
                BinaryReader binaryReader = new BinaryReader(this.fs);
                if (new string(binaryReader.ReadChars(2)) == "MZ")
                {
                    // Offset 60 (0x3C) of the DOS header holds the file offset of the PE
                    // signature.
                    binaryReader.BaseStream.Position = 60L;
                    this.posPeHeader = binaryReader.ReadUInt32();
                    binaryReader.BaseStream.Position = this.posPeHeader;
                    if (new string(binaryReader.ReadChars(4)) == "PE\0\0")
                    {
                        // Characteristics sits 18 bytes into the COFF file header, which follows
                        // the 4-byte signature: 4 + 18 = 22.
                        binaryReader.BaseStream.Position = this.posPeHeader + 22u;
                        this.flagCharakter = binaryReader.ReadUInt16();
                        // The optional header's magic at signature + 24 is 0x20B for PE32+, with
                        // 8-byte size fields, and 0x10B for PE32.
                        binaryReader.BaseStream.Position = this.posPeHeader + 24u;
                        if (binaryReader.ReadUInt16() != 523u)
                        {
                            this.x64 = false;
                            // The optional header begins at +24, so +96 is its offset 72, the
                            // stack reserve in both formats, and +104 is offset 80, the heap
                            // reserve in PE32.
                            binaryReader.BaseStream.Position = this.posPeHeader + 96u;
                            this.sizeStack = binaryReader.ReadUInt32();
                            binaryReader.BaseStream.Position = this.posPeHeader + 104u;
                            this.sizeHeap = binaryReader.ReadUInt32();
                        }
                        else
                        {
                            this.x64 = true;
                            binaryReader.BaseStream.Position = this.posPeHeader + 96u;
                            this.sizeStack64 = binaryReader.ReadUInt64();
                            // In PE32+ the 8-byte stack reserve and commit fields push the heap
                            // reserve to optional header offset 88, which is +112.
                            binaryReader.BaseStream.Position = this.posPeHeader + 112u;
                            this.sizeHeap64 = binaryReader.ReadUInt64();
                        }
                        this.groupboxMods.Enabled = true;
                        // Bit 0x20 is the large-address-aware flag and bit 0x10 the aggressive
                        // working-set-trim flag of the Characteristics word.
                        if ((flagCharakter & 32u) != 0)
                        {
                            this.checkbox2GiB.Checked = true;
                        }
                        else
                        {
                            this.checkbox2GiB.Checked = false;
                        }
                        if ((flagCharakter & 16u) != 0)
                        {
                            this.checkboxTrimWork.Checked = true;
                        }
                        else
                        {
                            this.checkboxTrimWork.Checked = false;
                        }

                        
                        // A 64-bit value of 4 GiB or more is capped, so it matches no list size.
                        if (x64)
                        {
                            this.sizeHeap = (uint)Math.Min(this.sizeHeap64, uint.MaxValue);
                        }
                        // The heap list indexes 0 to 3 map to 1, 2, 4 and 8 MiB (1048576, 2097152,
                        // 4194304, 8388608 bytes). Any other size clears the selection, so Save
                        // leaves the file's heap reserve unchanged.
                        this.comboboxHeap.SelectedIndex = -1;
                        // Example: 2097152 passes the first test, is not 1048576, equals 2097152
                        // and selects index 1. 3145728 passes the first test but matches no case,
                        // so the selection stays at -1.
                        if (this.sizeHeap <= 4194304u)
                        {
                            if (this.sizeHeap != 1048576u)
                            {
                                if (this.sizeHeap == 2097152u)
                                {
                                    this.comboboxHeap.SelectedIndex = 1;
                                }
                                else if (this.sizeHeap == 4194304u)
                                {
                                    this.comboboxHeap.SelectedIndex = 2;
                                }
                            }
                            else
                            {
                                this.comboboxHeap.SelectedIndex = 0;
                            }
                        }
                        else if (this.sizeHeap == 8388608u)
                        {
                            this.comboboxHeap.SelectedIndex = 3;
                        }


                        if (x64)
                        {
                            this.sizeStack = (uint)Math.Min(this.sizeStack64, uint.MaxValue);
                        }
                        // The stack list indexes 0 and 1 map to 1 MiB and 2 MiB. Any other size
                        // clears the selection, so Save leaves the file's stack reserve unchanged.
                        this.comboboxStack.SelectedIndex = -1;
                        // Example: a 65536-byte stack reserve is neither 1048576 nor 2097152, so
                        // the list stays cleared.
                        if (this.sizeStack != 1048576u)
                        {
                            if (this.sizeStack == 2097152u)
                            {
                                this.comboboxStack.SelectedIndex = 1;
                            }
                        }
                        else
                        {
                            this.comboboxStack.SelectedIndex = 0;
                        }

                    }
                }
                this.fs.Close();
            }
            catch (Exception exception)
            {
                // Closes the stream before showing the message, so the file is not held open while
                // the dialog waits.
                this.fs?.Close();
                this.ShowException(exception);
            }

        }

        /// <summary>
        /// Only resets the controls to 2 GiB on, trim off and 1 MiB heap and stack; nothing reaches
        /// the file until Save.
        /// </summary>
        private void buttonDefault_Click(object sender, EventArgs e)
        {
            this.checkbox2GiB.Checked = true;
            this.checkboxTrimWork.Checked = false;
            this.comboboxHeap.SelectedIndex = 0;
            this.comboboxStack.SelectedIndex = 0;
        }

        /// <summary>
        /// Writes the control values into the file using posPeHeader, flagCharakter and x64 from
        /// the last Load.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.fs = new FileStream(this.fileCurrent, FileMode.Open);
                BinaryWriter binaryWriter = new BinaryWriter(this.fs);
                // Example: flags 0x0102 with 2 GiB checked and trim unchecked become 0x0102 | 0x20
                // = 0x0122, then 0x0122 & ~0x10 = 0x0122.
                if (checkbox2GiB.Checked)
                {
                    this.flagCharakter = (ushort)(flagCharakter | 32u);
                }
                else
                {
                    this.flagCharakter = (ushort)(flagCharakter & ~32u);
                }

                if (checkboxTrimWork.Checked)
                {
                    this.flagCharakter = (ushort)(flagCharakter | 16u);
                }
                else
                {
                    this.flagCharakter = (ushort)(flagCharakter & ~16u);
                }
                binaryWriter.BaseStream.Position = this.posPeHeader + 22u;
                binaryWriter.Write(this.flagCharakter);
                // The literal suffix sets the written width. UL writes 8 bytes for PE32+ fields
                // and u writes 4 for PE32, so the wrong suffix would overrun into the next header
                // field or fill only half of one.
                if (x64)
                {
                    binaryWriter.BaseStream.Position = this.posPeHeader + 112u;
                    switch (this.comboboxHeap.SelectedIndex)
                    {
                        case 0:
                            binaryWriter.Write(1048576UL);
                            break;
                        case 1:
                            binaryWriter.Write(2097152UL);
                            break;
                        case 2:
                            binaryWriter.Write(4194304UL);
                            break;
                        case 3:
                            binaryWriter.Write(8388608UL);
                            break;
                    }

                    binaryWriter.BaseStream.Position = this.posPeHeader + 96u;
                    switch (this.comboboxStack.SelectedIndex)
                    {
                        case 0:
                            binaryWriter.Write(1048576UL);
                            break;
                        case 1:
                            binaryWriter.Write(2097152UL);
                            break;
                    }
                }
                else
                {
                    binaryWriter.BaseStream.Position = this.posPeHeader + 104u;
                    switch (this.comboboxHeap.SelectedIndex)
                    {
                        case 0:
                            binaryWriter.Write(1048576u);
                            break;
                        case 1:
                            binaryWriter.Write(2097152u);
                            break;
                        case 2:
                            binaryWriter.Write(4194304u);
                            break;
                        case 3:
                            binaryWriter.Write(8388608u);
                            break;
                    }

                    binaryWriter.BaseStream.Position = this.posPeHeader + 96u;
                    switch (this.comboboxStack.SelectedIndex)
                    {
                        case 0:
                            binaryWriter.Write(1048576u);
                            break;
                        case 1:
                            binaryWriter.Write(2097152u);
                            break;
                    }
                }

                this.fs.Close();
            }
            catch (Exception exception)
            {
                ShowException(exception);
            }
            // Runs after success and after a reported error alike. Controls return to defaults and
            // the group is disabled, then Load re-reads the file so the controls show what is on
            // disk. The group is re-enabled only if the file still parses as PE.
            buttonDefault_Click(null, null);
            groupboxMods.Enabled = false;
            buttonLoad_Click(null, null);
        }

        /// <summary>
        /// Text equal to the loaded path keeps the group enabled; any other text disables it, so
        /// Save is not offered with offsets taken from a different file.
        /// </summary>
        private void textboxClientPath_TextChanged(object sender, EventArgs e)
        {
            if (textboxClientPath.Text != this.fileCurrent)
            {
                this.groupboxMods.Enabled = false;
            }
        }

        private void ClientModForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            MessageBox.Show(labelShortGuide.Text, labelHelp.Text,
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            // Cancelling the event keeps the form from going on to its default help-button
            // handling after the message box.
            e.Cancel = true;
        }

        /// <summary>
        /// Leaves FileOk uncancelled, so the dialog accepts whatever file is chosen.
        /// </summary>
        private void openFileDialog_FileOk(object sender, CancelEventArgs e)
        {

        }

        private void openFileDialog_HelpRequest(object sender, EventArgs e)
        {

        }
    }
}
