using System;
using System.Security.Cryptography;




namespace OutlookPresenceGw
{
    class DataObfuscator
    {
        public virtual byte[] Obfuscate(byte[] data)
        {
            return data;
        }

        public virtual byte[] Deobfuscate(byte[] data)
        {
            return data;
        }
    }

    class DataObfuscatorTea : DataObfuscator
    {
        #region Fields . private

        /// <summary>
        /// The key words are picked by sum &amp; 3 or (sum &gt;&gt; 11) &amp; 3, so the array needs
        /// at least four elements or the rounds throw IndexOutOfRangeException.
        /// </summary>
        UInt32[] m_keys;
        UInt32 m_delta;
        UInt32 m_sum;

        #endregion

        #region Constructor

        public DataObfuscatorTea(UInt32[] keys, UInt32 delta = 0x9E3779B9, UInt32 sum = 0xC6EF3720)
        {
            this.m_keys = keys;
            this.m_delta = delta;
            this.m_sum = sum;

        }

        #endregion

        #region Constants . private

        private const byte PADDING_CHARACTER = 0xFF;

        #endregion

        #region Methods

        public override byte[] Obfuscate(byte[] data)
        {
            // Counts the 0xFF bytes needed to reach a multiple of 8. A 13-byte input gives (8 - 5)
            // % 8 = 3, and a 16-byte input gives (8 - 0) % 8 = 0, so full blocks get no extra
            // block and an empty input returns an empty array.
            UInt32 numberOfPaddingBytes = (UInt32)((8 - (data.Length % 8)) % 8);
            byte[] dataWithPadding = new byte[data.Length + numberOfPaddingBytes];

            for (int i = 0; i < (data.Length + numberOfPaddingBytes); i++)
            {
                if (i < data.Length)
                {
                    dataWithPadding[i] = data[i];
                }
                else
                {
                    dataWithPadding[i] = PADDING_CHARACTER;
                }
            }

            for (int i = 0; i < dataWithPadding.Length; i += 8)
            {
                // Only an alias of dataWithPadding, so each block is encrypted in place in the
                // padded array.
                byte[] octetToEncript = dataWithPadding;
                UInt32 sum = 0;
                // Bytes i to i+3 form v0 and bytes i+4 to i+7 form v1, lowest byte first.
                // Decryption must read and write the same order.
                UInt32 v0 = (UInt32)octetToEncript[i]
                            + ((UInt32)octetToEncript[i + 1] << 8)
                            + ((UInt32)octetToEncript[i + 2] << 16);
                v0 = v0 + (((UInt32)octetToEncript[i + 3]) << 24);
                UInt32 v1 = (UInt32)octetToEncript[i + 4]
                            + ((UInt32)octetToEncript[i + 5] << 8)
                            + ((UInt32)octetToEncript[i + 6] << 16);
                v1 = v1 + ((UInt32)octetToEncript[i + 7] << 24);
                for (int j = 0; j < 32; j++)
                {
                    UInt32 oldV1 = v1;
                    v0 = v0 + ((((oldV1 << 4) ^ (oldV1 >> 5)) + oldV1) ^ (sum + this.m_keys[sum & 3]));
                    sum = sum + this.m_delta;
                    v1 = v1 + ((((v0 << 4) ^ (v0 >> 5)) + v0) ^ (sum + this.m_keys[(sum >> 11) & 3]));
                }
                dataWithPadding[i] = (byte)(v0 & 0xFF);
                dataWithPadding[i + 1] = (byte)((v0 >> 8) & 0xFF);
                dataWithPadding[i + 2] = (byte)((v0 >> 16) & 0xFF);
                dataWithPadding[i + 3] = (byte)(v0 >> 24);

                dataWithPadding[i + 4] = (byte)(v1 & 0xFF);
                dataWithPadding[i + 5] = (byte)((v1 >> 8) & 0xFF);
                dataWithPadding[i + 6] = (byte)((v1 >> 16) & 0xFF);
                dataWithPadding[i + 7] = (byte)(v1 >> 24);
            }

            return dataWithPadding;
        }

        public override byte[] Deobfuscate(byte[] data)
        {
            // Works on the caller's array directly. Its length must be a multiple of 8; otherwise
            // the last partial block reads past the end and throws.
            for (int count = 0; count < data.Length; count += 8)
            {
                UInt32 sum = this.m_sum;
                UInt32 v0 = data[count]
                            + ((UInt32)data[count + 1] << 8)
                            + ((UInt32)data[count + 2] << 16);
                v0 = v0 + (((UInt32)data[count + 3]) << 24);
                UInt32 v1 = (UInt32)data[count + 4]
                    + ((UInt32)data[count + 5] << 8)
                    + ((UInt32)data[count + 6] << 16);
                v1 = v1 + ((UInt32)data[count + 7] << 24);
                for (int i = 0; i < 32; i++)
                {
                    UInt32 oldV0 = v0;
                    v1 = v1 - (((oldV0 << 4) ^ (oldV0 >> 5)) + oldV0 ^ (sum + this.m_keys[(sum >> 11) & 3]));
                    sum = sum - this.m_delta;
                    v0 = v0 - (((v1 << 4) ^ (v1 >> 5)) + v1 ^ (sum + this.m_keys[sum & 3]));
                }
                data[count] = (byte)(v0 & 0xFF);
                data[count + 1] = (byte)((v0 >> 8) & 0xFF);
                data[count + 2] = (byte)((v0 >> 16) & 0xFF);
                data[count + 3] = (byte)(v0 >> 24);

                data[count + 4] = (byte)(v1 & 0xFF);
                data[count + 5] = (byte)((v1 >> 8) & 0xFF);
                data[count + 6] = (byte)((v1 >> 16) & 0xFF);
                data[count + 7] = (byte)(v1 >> 24);
            }
            // Returns the same array it received, now holding the plaintext followed by any 0xFF
            // padding.
            return data;
        }

        #endregion
    }
}
