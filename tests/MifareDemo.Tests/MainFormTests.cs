/*
 * xUnit tests that drive MainForm through its private controls, reached by reflection, and check
 * the text it writes to its log box. The cards come from a temporary file named by MIFARE_CARDS,
 * which the stub's OpenPrinter reads. xUnit builds a new instance for each test, so each test gets
 * its own form and file, and Dispose closes the form, deletes the file and clears the variable.
 * Click starts a timer before pressing a button, so a dialog the click opens is closed and its
 * caption returned instead of blocking the test.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MifareDemo.Tests
{
    // Drives MainForm as Program creates it, through the stand-ins of stubs/.
    public class MainFormTests : IDisposable
    {
        // The second card's sector 1 is under key A A0A1A2A3A4A5 and key B B0B1B2B3B4B5.
        private const string Cards =
            "card 0A0B0C0D\n" +
            "1 00112233445566778899AABBCCDDEEFF\n" +
            "card 11223344\n" +
            "5 0102030405060708090A0B0C0D0E0F10 # in sector 1\n" +
            "7 A0A1A2A3A4A5FF078069B0B1B2B3B4B5\n";

        private readonly string cardsFile = Path.GetTempFileName();
        private readonly MainForm form = new MainForm();

        public MainFormTests()
        {
            File.WriteAllText(cardsFile, Cards);
            Environment.SetEnvironmentVariable("MIFARE_CARDS", cardsFile);
            // PerformClick does nothing on a button that cannot be selected, and controls on a
            // form never shown are not visible, so the form is shown before any test clicks.
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            File.Delete(cardsFile);
            Environment.SetEnvironmentVariable("MIFARE_CARDS", null);
        }

        private T Get<T>(string field)
        {
            // The field name must match a private instance field of MainForm; GetField gives null
            // for a missing name, and the call then throws a NullReferenceException.
            return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private string Log
        {
            get { return Get<TextBox>("textBoxLog").Text; }
        }

        // Clicks the button and returns the caption of the message box it opened, which a timer
        // closes, or null when none opened.
        private string Click(string button)
        {
            string caption = null;
            using (Timer timer = new Timer { Interval = 100 })
            {
                // The click blocks inside the dialog's modal message loop, which still delivers
                // Tick, so the handler runs while the dialog is open and closes the first open
                // form that is not the main one.
                timer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms)
                        if (open != form)
                        {
                            caption = open.Text;
                            open.Close();
                            break;
                        }
                };
                timer.Start();
                Get<Button>(button).PerformClick();
            }
            return caption;
        }

        [Fact]
        public void CheckCardReadsEveryCardSectorBySector()
        {
            // Index 0 is key A; with the form's default key, every sector of the first card and
            // all sectors but 1 of the second authenticate.
            Assert.Equal(0, Get<ComboBox>("comboBoxKeyType").SelectedIndex);

            Assert.Null(Click("buttonCheck"));

            string log = Log;
            int second = log.IndexOf("CARD: 11223344");
            Assert.True(log.IndexOf("CARD: 0A0B0C0D") >= 0 && second > 0, log);
            string first = log.Substring(0, second), other = log.Substring(second);
            Assert.Contains("  Read block 1... OK\r\n    --> 00 11 22 33\r\n    --> 44 55 66 77\r\n    --> 88 99 AA BB\r\n    --> CC DD EE FF\r\n", first);
            Assert.Contains("  Auth sector 1... OK", first);
            Assert.Contains("  Auth sector 0... OK", other);
            // The second card's sector 1 has its own key A, so authentication fails, and the reads
            // of its blocks 4 to 7 that follow fail too.
            Assert.Contains("  Auth sector 1... FAILED\r\n  Read block 4... FAILED", other);
            Assert.Contains("  Read block 7... FAILED\r\n  Auth sector 2... OK\r\n  Read block 8... OK", other);
            // Block 16 is the first block of sector 4, so sector 4 is never reached.
            Assert.DoesNotContain("Read block 16", log);
            // Halted cards stop answering the stub's request, so once both cards are read no card
            // is found.
            Assert.Contains("No more cards found.\r\nFinish.", log);
        }

        [Fact]
        public void CheckCardWithKeyBAuthenticatesBySectorKeyB()
        {
            Get<ComboBox>("comboBoxKeyType").SelectedIndex = 1;
            // Lower-case digits are accepted and give the same bytes as the key B that the trailer
            // of block 7 holds.
            Get<TextBox>("textBoxKeyValue").Text = "b0b1b2b3b4b5";

            Assert.Null(Click("buttonCheck"));

            string other = Log.Substring(Log.IndexOf("CARD: 11223344"));
            Assert.Contains("  Auth sector 1... OK\r\n  Read block 4... OK", other);
            Assert.Contains("  Read block 5... OK\r\n    --> 01 02 03 04", other);
            // The other sectors still hold key B FFFFFFFFFFFF, which this key does not match.
            Assert.Contains("  Auth sector 0... FAILED", other);
        }

        [Fact]
        public void KeyBoxLetsOnlyHexDigitsAndBackspaceThrough()
        {
            TextBox box = Get<TextBox>("textBoxKeyValue");
            MethodInfo onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            // Calling the protected OnKeyPress raises KeyPress to the form's handler; Handled set
            // to true means the character is dropped.
            Func<char, bool> dropped = c =>
            {
                KeyPressEventArgs e = new KeyPressEventArgs(c);
                onKeyPress.Invoke(box, new object[] { e });
                return e.Handled;
            };

            foreach (char c in "09afAF\b")
                Assert.False(dropped(c), "dropped " + (int)c);
            foreach (char c in "gG x-")
                Assert.True(dropped(c), "passed " + c);
        }

        [Fact]
        public void InvalidKeyShowsErrorBeforeConnecting()
        {
            // Eleven hex digits are one short of the 12 that a 6-byte key needs.
            Get<TextBox>("textBoxKeyValue").Text = "FFFFFFFFFFF";

            Assert.Equal("Error", Click("buttonCheck"));
            Assert.DoesNotContain("Connect to printer", Log);
        }

        [Fact]
        public void NoPrinterShowsErrorAndReadsNoCard()
        {
            // With the variable cleared, OpenPrinter returns its no-printer code, so the form
            // stops after trying to connect.
            Environment.SetEnvironmentVariable("MIFARE_CARDS", null);

            Assert.Equal("Error", Click("buttonCheck"));
            Assert.Contains("Connect to printer...", Log);
            Assert.DoesNotContain("Init mifare reader", Log);
        }

        [Fact]
        public void ClearLogEmptiesTheLog()
        {
            Click("buttonCheck");
            Assert.NotEqual("", Log);

            Click("buttonClear");
            Assert.Equal("", Log);
        }

        [Fact]
        public void FileExitClosesTheWindow()
        {
            Get<MenuItem>("menuItemExit").PerformClick();

            Assert.True(form.IsDisposed);
        }
    }
}
