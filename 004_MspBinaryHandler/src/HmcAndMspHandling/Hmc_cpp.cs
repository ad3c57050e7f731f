/*
 * Wraps Hmc.HmcMspToData so that any exception during unwrapping, slicing or deserializing becomes
 * a false result, with a default header and null bytes.
 */
using DatabaseLibrary;
using DatabaseLibrary.Models;
using ModelLibrary.BinaryHandlerModels;
using System;
using System.Collections.Generic;

namespace MspBinaryHandler.HmcAndMspHandling
{
    internal static class Hmc_cpp
    {
        public static bool CPP_HmcMspToData(
            out HmcHead hmcHead,
            out List<byte> outputHmcMsgBytes,
            List<byte> receivedMspBytes)
        {
            // Starts false and is overwritten only by a call that returns normally, so the return
            // after the catch always yields false.
            bool doFunction = false;
            try
            {
                doFunction = Hmc.HmcMspToData(
                            out hmcHead,
                            out outputHmcMsgBytes,
                            receivedMspBytes);

                return doFunction;
            }
#pragma warning disable CS0168
            catch (Exception ex)
#pragma warning restore CS0168
            {
                hmcHead = new HmcHead();
                outputHmcMsgBytes = null;
            }
             
            return doFunction;
        }
    }
}
