/*
 * Wraps raw byte buffers in a framed form for serial transfer and unwraps them again. Msp_RawToMsp
 * puts an END byte before and after the payload and replaces each of seven reserved byte values
 * with ESC plus a substitute byte. Msp_MspToRaw feeds an encoded buffer byte by byte to
 * Msp_MspCharToRawChars, which carries the write position and escape state in ref parameters
 * between calls, and stops at the first END that follows decoded data. Both directions share the
 * reserved-value constants below.
 */
using System;
using System.Collections.Generic;

namespace MspBinaryHandler.HmcAndMspHandling
{
    internal static class Msp
    {
        /// <summary>
        /// Reserved values; none of these is ever written inside an encoded payload.
        /// </summary>
        private static Byte MSP_END = 192;
        private static Byte MSP_ESC = 219;
        private static Byte MSP_CTRLZ = 26;
        private static Byte MSP_EXIT = 27;
        private static Byte MSP_EOT = 4;
        private static Byte MSP_CR = 13;
        private static Byte MSP_BS = 8;

        /// <summary>
        /// Substitute bytes sent after ESC, one for each reserved value above.
        /// </summary>
        private static Byte MSP_ESC_END = 220;
        private static Byte MSP_ESC_ESC = 221;
        private static Byte MSP_ESC_CTRLZ = 222;
        private static Byte MSP_ESC_EOT = 223;
        private static Byte MSP_ESC_CR = 224;
        private static Byte MSP_ESC_EXIT = 225;
        private static Byte MSP_ESC_BS = 226;


        #region public functions

        /// <summary>
        /// Raw to msp
        /// </summary>
        /// <param name="raw"></param>
        /// <param name="rawLen"></param>
        /// <param name="msp"></param>
        public static void Msp_RawToMsp(Byte[] raw, int rawLen, out List<byte> msp)
        {
            // Example: raw {1, 192, 13} with rawLen 3 encodes to {192, 1, 219, 220, 219, 224,
            // 192}; only the first rawLen bytes of raw are read.
            msp = new List<byte>();
            msp.Add(MSP_END);

            for (int index = 0; index < rawLen; index++)
            {
                if (raw[index] == MSP_END)
                {
                    // ESC is escaped too, so the decoder never reads a literal 219 in the payload
                    // as the start of an escape pair.
                    msp.Add(MSP_ESC);
                    msp.Add(MSP_ESC_END);
                }
                else if (raw[index] == MSP_ESC)
                {
                    msp.Add(MSP_ESC);
                    msp.Add(MSP_ESC_ESC);
                }
                else if (raw[index] == MSP_CTRLZ)
                {
                    msp.Add(MSP_ESC);
                    msp.Add(MSP_ESC_CTRLZ);
                }
                else if (raw[index] == MSP_EOT)
                {
                    msp.Add(MSP_ESC);
                    msp.Add(MSP_ESC_EOT);
                }
                else if (raw[index] == MSP_CR)
                {
                    msp.Add(MSP_ESC);
                    msp.Add(MSP_ESC_CR);
                }
                else if (raw[index] == MSP_EXIT)
                {
                    msp.Add(MSP_ESC);
                    msp.Add(MSP_ESC_EXIT);
                }
                else if (raw[index] == MSP_BS)
                {
                    msp.Add(MSP_ESC);
                    msp.Add(MSP_ESC_BS);
                }
                else
                {
                    msp.Add(raw[index]);
                }
            }
            msp.Add(MSP_END);
        }


        /// <summary>
        /// handles scenario where message is wider than available buffer, excess bytes are ditched
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="raw"></param>
        /// <param name="rawLength"></param>
        /// <param name="mspNormal"></param>
        /// <param name="msgSizeMax"></param>
        /// <returns>true if the end of a message has been reached, false otherwise</returns>
        private static bool Msp_MspCharToRawChars(Byte ch, ref Byte[] raw, ref int rawLength, ref bool mspNormal, int msgSizeMax)
        {
            int index;
            index = rawLength;
            if (mspNormal)
            {
                if (ch == MSP_END)
                {
                    // An END with nothing decoded yet is skipped, so the opening END of a frame
                    // does not end an empty message.
                    if (index > 0)
                    {
                        mspNormal = true;
                        rawLength = index;
                        return (true);
                    }
                }
                else
                {
                    if (ch == MSP_ESC)
                    {
                        // ESC is not stored; the next byte decides which value goes to the buffer.
                        mspNormal = false;
                    }
                    else
                    {
                        // When the buffer is full, the bytes decoded so far are dropped and
                        // writing restarts at position 0.
                        if (index < msgSizeMax)
                        {
                            raw[index] = ch;
                            index++;
                        }
                        else
                        {
                            mspNormal = true;
                            index = 0;
                        }
                    }
                }
            }
            else
            {
                if (index < msgSizeMax)
                {

                    if (ch == MSP_ESC_END)
                    {
                        raw[index] = MSP_END;
                    }
                    else if (ch == MSP_ESC_CTRLZ)
                    {
                        raw[index] = MSP_CTRLZ;
                    }
                    else if (ch == MSP_ESC_EOT)
                    {
                        raw[index] = MSP_EOT;
                    }
                    else if (ch == MSP_ESC_CR)
                    {
                        raw[index] = MSP_CR;
                    }
                    else if (ch == MSP_ESC_EXIT)
                    {
                        raw[index] = MSP_EXIT;
                    }
                    else if (ch == MSP_ESC_BS)
                    {
                        raw[index] = MSP_BS;
                    }
                    else
                    {
                        // Any other substitute, including ESC_ESC, decodes to ESC.
                        raw[index] = MSP_ESC;
                    }
                    index++;
                    // Only one byte follows ESC; decoding returns to normal mode after it.
                    mspNormal = true;
                }
                else
                {
                    mspNormal = true;
                    index = 0;
                }
            }
            // Hands the write position back so the next call continues from it.
            rawLength = index;
            return (false);
        }

        /// <summary>
        /// returns true if a complete msp message has been decoded, false if not
        /// </summary>
        /// <param name="msp"></param>
        /// <param name="mspLen"></param>
        /// <param name="raw"></param>
        /// <param name="rawLen"></param>
        /// <returns></returns>
        public static bool Msp_MspToRaw(Byte[] msp, int mspLen, Byte[] raw, out int rawLen)
        {
            int i;
            bool mspNormal = true;
            rawLen = 0;

            for (i = 0; i < mspLen; i++)
            {
                // mspLen is also the size limit, so raw must hold at least mspLen bytes; each
                // decoded byte uses at least one input byte, so the decoded length stays below
                // mspLen.
                if (Msp_MspCharToRawChars(msp[i], ref raw, ref rawLen, ref mspNormal, mspLen))
                {
                    return (true);
                }
            }
            // Tracing the example above: the leading 192 is skipped, 1 is stored, 219 then 220
            // gives 192, 219 then 224 gives 13, and the final 192 returns true with rawLen 3.
            // Without a closing END the result is false and rawLen holds the partial count.
            return (false);
        }
        #endregion

    }
}
