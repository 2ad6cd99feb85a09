/*
 * Reads MIFARE cards through a PrintDriverNet Printer object and writes each card's serial number
 * and block contents to the on-screen log. The form takes a key type (A or B), a 12-digit hex key
 * and a block count. buttonCheck_Click opens the printer, the MIFARE channel and the reader, then
 * reads every card it finds, then closes them in reverse order. Key entry is limited to hex digits
 * both by the KeyPress filter and by the uppercase style set on load.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PrintDriverNet;

namespace MifareDemo
{
    public partial class MainForm : Form
    {
        private const int GWL_ID = (-12);
        /// <summary>
        /// Index of the window style word, used in MainForm_Load to read and rewrite the key box's
        /// native style bits.
        /// </summary>
        private const int GWL_STYLE = (-16);
        private const int GWL_EXSTYLE = (-20);
        /// <summary>
        /// Win32 edit style that makes the control convert typed letters to uppercase.
        /// </summary>
        private const int ES_UPPERCASE = 0x0008;
        private const int ES_LOWERCASE = 0x0010;

        /// <summary>
        /// Coredll.dll is the Windows CE core library that exports the window-long functions.
        /// </summary>
        [DllImport("Coredll.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("Coredll.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int nNew);

        /// <summary>
        /// Keystrokes the key box accepts. Backspace is included so deletion still works, and
        /// lowercase letters pass because the KeyPress filter uppercases them before the lookup.
        /// </summary>
        private char[] hexChars = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', (char)Keys.Back };

        public MainForm()
        {
            InitializeComponent();
        }

        private void menuItemExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            textBoxLog.Text = "";
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Reading Handle forces the native control to exist. Existing style bits are kept and
            // ES_UPPERCASE is ORed in, so typing "ab" shows "AB".
            int tStyle = GetWindowLong(this.textBoxKeyValue.Handle, GWL_STYLE);
            SetWindowLong(this.textBoxKeyValue.Handle, GWL_STYLE, tStyle | ES_UPPERCASE);

            // Index 0 is key A; buttonCheck_Click maps any other index to key B.
            comboBoxKeyType.SelectedIndex = 0;
        }

        private void textBoxKeyValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Setting Handled drops any character not in hexChars, so the box never receives it.
            if (Array.IndexOf(hexChars, char.ToUpper(e.KeyChar)) == -1)
                e.Handled = true;
        }

        /// <summary>
        /// Appends one line to the log and scrolls to it.
        /// </summary>
        private void Log(string strText)
        {
            // append to log
            this.textBoxLog.SelectionStart = this.textBoxLog.Text.Length;
            // Placing the caret at the end before setting SelectedText makes the new text an
            // append instead of replacing a selection.
            this.textBoxLog.SelectionLength = 0;
            this.textBoxLog.SelectedText = strText + "\r\n";
            // Moving the caret past the new text lets ScrollToCaret bring the newest line into
            // view.
            this.textBoxLog.SelectionStart = this.textBoxLog.Text.Length;
            this.textBoxLog.SelectionLength = 0;
            this.textBoxLog.ScrollToCaret();
            // Repaints at once, because the card-reading loop runs on the UI thread and would
            // otherwise hold back the display until it finishes.
            this.textBoxLog.Update();
        }

        /// <summary>
        /// Turns each pair of hex digits into one byte, for example "FFFFFFFFFFFF" becomes six 0xFF
        /// bytes. With an odd length the last digit is ignored ("ABC" gives {0xAB}), and an empty
        /// string gives an empty array.
        /// </summary>
        private byte[] HexToByteArray(string strHex)
        {
            int nLength = strHex.Length;
            byte[] bBytes = new byte[nLength / 2];

            for (int i = 0; i + 1 < nLength; i += 2)
            {
                bBytes[i / 2] = Convert.ToByte(strHex.Substring(i, 2), 16);
            }

            return bBytes;
        }

        private void buttonCheck_Click(object sender, EventArgs e)
        {
            Printer p = new Printer();
            Printer.EMifareKeyType keyType;
            byte[] keyValue = HexToByteArray(textBoxKeyValue.Text);
            // One 16-byte buffer is reused for every block read.
            byte[] blockDatas = new byte[16];

            if (comboBoxKeyType.SelectedIndex == 0)
                keyType = Printer.EMifareKeyType.MIFARE_KEYTYPE_AUTHA;
            else
                keyType = Printer.EMifareKeyType.MIFARE_KEYTYPE_AUTHB;

            try
            {
                // Only 12 hex digits pass; 10 digits give 5 bytes and are rejected here.
                if (keyValue.Length != 6)
                    throw new Exception("Invalid key.");

                Log("Connect to printer...");
                // A negative rc marks failure at every driver step. Each failure becomes an
                // exception, which is shown in the catch block and skips the remaining steps.
                int rc = p.OpenPrinter();
                if (rc < 0)
                    throw new Exception(string.Format("Failed to open connection with printer ({0}).", rc));

                Log("Init mifare reader...");
                rc = p.OpenChannel(Printer.EChannels.CHS_MIFARE);
                if (rc < 0)
                    throw new Exception(string.Format("Failed to open mifare channel (Result: {0}).", rc));

                rc = p.Mifare_PowerOn();
                if (rc < 0)
                    throw new Exception(string.Format("Failed to power on mifare reader (Result: {0}).", rc));

                byte status;
                // Config reports both a return code and a status byte, and both must indicate
                // success.
                rc = p.Mifare_Config(out status);
                if (rc < 0 || status != (byte)Printer.EMifareStatus.M_STT_OK)
                    throw new Exception(string.Format("Failed to config on mifare reader (Result: {0}, Status: {1}).", rc, status));

                Log("Search for mifare card...");
                // Each pass handles one card: request, anticollision for its serial, select, read
                // blocks, halt. The loop ends only when a request returns a non-OK status, or when
                // an exception is thrown.
                while (true)
                {
                    // The empty line separates one card's output from the next.
                    Log("");
                    byte statMoreCard, typeHi, typeLo;
                    rc = p.Mifare_Request(Printer.EMifareRequestType.MIFARE_REQTYPE_WAKEUP_NOSTATE, out status, out typeHi, out typeLo);
                    if (rc < 0)
                        throw new Exception(string.Format("Failed to request for mifare card (Result: {0}).", rc));
                    else if (status != (byte)Printer.EMifareStatus.M_STT_OK)
                    {
                        Log("No more cards found.");
                        break;
                    }

                    uint serialNo;
                    rc = p.Mifare_Anticollision(out status, out serialNo);
                    if (rc < 0 || status != (byte)Printer.EMifareStatus.M_STT_OK)
                        throw new Exception(string.Format("Failed to find mifare card (Result: {0}, Status: {1}).", rc, status));


                    rc = p.Mifare_SelectCard(serialNo, out status, out statMoreCard);
                    if (rc < 0 || status != (byte)Printer.EMifareStatus.M_STT_OK)
                        throw new Exception(string.Format("Failed to select mifare card (Result: {0}, Status: {1}).", rc, status));

                    Log("CARD: " + serialNo.ToString("X8"));
                    Log("--------------");
                    // The block count comes from the numeric box (1 to 128, default 16) and is
                    // compared as a decimal.
                    for (int i = 0; i < this.numericUpDownBlocks.Value; i++)
                    {
                        // Authentication runs on the first block of each group of four, and the
                        // sector number is i / 4, so block 8 is sector 2. A failed authentication
                        // is only logged, and the loop goes on to read blocks.
                        if (i % 4 == 0)
                        {
                            rc = p.Mifare_AuthByKey(serialNo, keyType, i, keyValue, out status);
                            if (rc < 0)
                                throw new Exception(string.Format("Failed to authenticate sector in mifare card (Result: {0}).", rc));

                            if (status == (byte)Printer.EMifareStatus.M_STT_OK)
                                Log(string.Format("  Auth sector {0}... OK", i / 4));
                            else
                                Log(string.Format("  Auth sector {0}... FAILED", i / 4));

                        }

                        rc = p.Mifare_Read(i, out status, blockDatas);
                        if (rc < 0)
                            throw new Exception(string.Format("Failed to read block from mifare card (Result: {0}).", rc));

                        if (status == (byte)Printer.EMifareStatus.M_STT_OK)
                        {
                            Log(string.Format("  Read block {0}... OK", i));
                            // The 16 bytes are printed as four rows of four hex bytes.
                            Log(string.Format("    --> {0:X2} {1:X2} {2:X2} {3:X2}", blockDatas[0], blockDatas[1], blockDatas[2], blockDatas[3]));
                            Log(string.Format("    --> {0:X2} {1:X2} {2:X2} {3:X2}", blockDatas[4], blockDatas[5], blockDatas[6], blockDatas[7]));
                            Log(string.Format("    --> {0:X2} {1:X2} {2:X2} {3:X2}", blockDatas[8], blockDatas[9], blockDatas[10], blockDatas[11]));
                            Log(string.Format("    --> {0:X2} {1:X2} {2:X2} {3:X2}", blockDatas[12], blockDatas[13], blockDatas[14], blockDatas[15]));
                        }
                        else
                        {
                            Log(string.Format("  Read block {0}... FAILED", i));
                        }
                    }
                    Log("--------------");

                    rc = p.Mifare_Halt(out status);
                    if (rc < 0 || status != (byte)Printer.EMifareStatus.M_STT_OK)
                        throw new Exception(string.Format("Failed to select mifare card (Result: {0}, Status: {1}).", rc, status));
                }

                // Power-off and the two closes run only on the success path. After an exception,
                // only the finally block runs.
                rc = p.Mifare_PowerOff();
                if (rc < 0)
                    throw new Exception(string.Format("Failed to power off mifare reader ({0}).", rc));

                rc = p.CloseChannel(Printer.EChannels.CHS_MIFARE); // <- channel must be close before another connection can be open
                if (rc < 0)
                    throw new Exception(string.Format("Failed to close mifare channel ({0}).", rc));

                rc = p.ClosePrinter();
                if (rc < 0)
                    throw new Exception(string.Format("Failed to close connection with printer ({0}).", rc));

                Log("Finish.");
            }
            catch (Exception ex)
            {
                // Whatever was logged before the failure stays in the log, which shows how far the
                // sequence got.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            finally
            {
                // Runs on both success and error, and the trailing blank line separates one check
                // from the next.
                p.Dispose();
                Log("");
            }
        }
    }
}
