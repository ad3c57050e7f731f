namespace ModelLibrary.BinaryHandlerModels
{
    /// <summary>
    /// CRC-16 with the CCITT polynomial 0x1021, most significant bit first, over the first count
    /// bytes of data, starting from seed (Hmc passes 0xFFFF).
    /// </summary>
    public static class Crc16
    {
        private const ushort Polynomial = 0x1021;

        public static ushort CalcCrc16(int count, byte[] data, uint seed)
        {
            ushort crc = (ushort)seed;
            for (int i = 0; i < count; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x8000) != 0)
                    {
                        crc = (ushort)((crc << 1) ^ Polynomial);
                    }
                    else
                    {
                        crc = (ushort)(crc << 1);
                    }
                }
            }
            return crc;
        }
    }
}
