// Stand-in for the card printer's driver library (PrintDriverNet) and its MIFARE reader, a device
// these machines don't have. It holds only what MainForm calls. The cards in the reader's field
// come from the text file that the environment variable MIFARE_CARDS names (see the README):
//   # comment
//   card SERIAL          8 hex digits; starts a MIFARE Classic 1K card (16 sectors of 4 blocks)
//   BLOCK DATA           block number, then 32 hex digits
// Blocks not listed are zeros; trailers not listed hold key A and key B FFFFFFFFFFFF.
using System;
using System.Collections.Generic;
using System.IO;

namespace PrintDriverNet
{
    public class Printer : IDisposable
    {
        public enum EChannels { CHS_MIFARE }
        public enum EMifareKeyType { MIFARE_KEYTYPE_AUTHA, MIFARE_KEYTYPE_AUTHB }
        public enum EMifareRequestType { MIFARE_REQTYPE_WAKEUP_NOSTATE }
        public enum EMifareStatus : byte { M_STT_OK = 0, M_STT_FAILED = 1 }

        private const int ERR_NO_PRINTER = -1;
        private const int ERR_CHANNEL_CLOSED = -2;
        private const int ERR_NOT_POWERED = -3;
        private const int BLOCKS = 64;

        private static readonly byte[] DefaultTrailer = Hex("FFFFFFFFFFFFFF078069FFFFFFFFFFFF");

        private class Card
        {
            public uint Serial;
            public byte[][] Blocks = new byte[BLOCKS][];
            public bool Halted;
        }

        private List<Card> cards;
        private bool channelOpen, powered;
        private Card selected;
        private int authSector = -1;

        public int OpenPrinter()
        {
            string path = Environment.GetEnvironmentVariable("MIFARE_CARDS");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return ERR_NO_PRINTER;

            cards = new List<Card>();
            Card card = null;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                    continue;
                if (parts.Length != 2)
                    throw new FormatException("Bad line in cards file: " + line);
                if (parts[0] == "card")
                {
                    card = new Card { Serial = Convert.ToUInt32(parts[1], 16) };
                    for (int i = 0; i < BLOCKS; i++)
                        card.Blocks[i] = i % 4 == 3 ? (byte[])DefaultTrailer.Clone() : new byte[16];
                    cards.Add(card);
                }
                else
                {
                    if (card == null || parts[1].Length != 32)
                        throw new FormatException("Bad line in cards file: " + line);
                    card.Blocks[int.Parse(parts[0])] = Hex(parts[1]);
                }
            }
            return 0;
        }

        public int ClosePrinter()
        {
            if (cards == null)
                return ERR_NO_PRINTER;
            cards = null;
            channelOpen = powered = false;
            selected = null;
            return 0;
        }

        public int OpenChannel(EChannels channel)
        {
            if (cards == null)
                return ERR_NO_PRINTER;
            channelOpen = true;
            return 0;
        }

        public int CloseChannel(EChannels channel)
        {
            if (!channelOpen)
                return ERR_CHANNEL_CLOSED;
            channelOpen = powered = false;
            return 0;
        }

        public int Mifare_PowerOn()
        {
            if (!channelOpen)
                return ERR_CHANNEL_CLOSED;
            powered = true;
            return 0;
        }

        public int Mifare_PowerOff()
        {
            if (!channelOpen)
                return ERR_CHANNEL_CLOSED;
            powered = false;
            return 0;
        }

        public int Mifare_Config(out byte status)
        {
            status = Status(true);
            return Ready();
        }

        public int Mifare_Request(EMifareRequestType type, out byte status, out byte typeHi, out byte typeLo)
        {
            // A Classic 1K answers the request with the type bytes 00 04.
            typeHi = 0x00;
            typeLo = 0x04;
            int rc = Ready();
            status = Status(rc == 0 && Awake().Count > 0);
            return rc;
        }

        public int Mifare_Anticollision(out byte status, out uint serialNo)
        {
            int rc = Ready();
            List<Card> awake = rc == 0 ? Awake() : new List<Card>();
            serialNo = awake.Count > 0 ? awake[0].Serial : 0;
            status = Status(awake.Count > 0);
            return rc;
        }

        public int Mifare_SelectCard(uint serialNo, out byte status, out byte statMoreCard)
        {
            int rc = Ready();
            List<Card> awake = rc == 0 ? Awake() : new List<Card>();
            selected = awake.Find(c => c.Serial == serialNo);
            authSector = -1;
            statMoreCard = (byte)(selected != null && awake.Count > 1 ? 1 : 0);
            status = Status(selected != null);
            return rc;
        }

        public int Mifare_AuthByKey(uint serialNo, EMifareKeyType keyType, int block, byte[] key, out byte status)
        {
            int rc = Ready();
            authSector = -1;
            if (rc == 0 && selected != null && selected.Serial == serialNo && block >= 0 && block < BLOCKS && key.Length == 6)
            {
                byte[] trailer = selected.Blocks[block / 4 * 4 + 3];
                int offset = keyType == EMifareKeyType.MIFARE_KEYTYPE_AUTHA ? 0 : 10;
                bool match = true;
                for (int i = 0; i < 6; i++)
                    match &= trailer[offset + i] == key[i];
                if (match)
                    authSector = block / 4;
            }
            status = Status(authSector >= 0);
            return rc;
        }

        public int Mifare_Read(int block, out byte status, byte[] data)
        {
            int rc = Ready();
            // The access bits in the sector trailer are not checked, so once a key matches, every
            // block of its sector can be read, including with key B; a real MIFARE Classic card
            // decides by those bits which key may read which block.
            bool ok = rc == 0 && selected != null && authSector >= 0 && block / 4 == authSector;
            if (ok)
            {
                Array.Copy(selected.Blocks[block], data, 16);
                // Key A never reads back from a trailer.
                if (block % 4 == 3)
                    Array.Clear(data, 0, 6);
            }
            status = Status(ok);
            return rc;
        }

        public int Mifare_Halt(out byte status)
        {
            if (selected != null)
                selected.Halted = true;
            status = Status(selected != null);
            selected = null;
            authSector = -1;
            return Ready();
        }

        public void Dispose()
        {
            ClosePrinter();
        }

        private int Ready()
        {
            if (cards == null)
                return ERR_NO_PRINTER;
            if (!channelOpen)
                return ERR_CHANNEL_CLOSED;
            return powered ? 0 : ERR_NOT_POWERED;
        }

        private List<Card> Awake()
        {
            return cards.FindAll(c => !c.Halted);
        }

        private static byte Status(bool ok)
        {
            return (byte)(ok ? EMifareStatus.M_STT_OK : EMifareStatus.M_STT_FAILED);
        }

        private static byte[] Hex(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }
    }
}
