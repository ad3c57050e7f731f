using DatabaseLibrary.Helpers;
using DatabaseLibrary.ModelLibrary;
using DatabaseLibrary.ModelLibrary.Interfaces;
using DatabaseLibrary.Repositories;
using ModelLibrary.BinaryHandlerModels;
using ModelLibrary.Helpers;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.Wrappers;
using MspBinaryHandler;
using Stubs.DatabaseStandIn;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Example
{
    /// <summary>
    /// The host program's part: reads its settings, opens the stand-in database, starts MWebLogger,
    /// then decodes one masterlink upload and stores its probe logger lines and calculated data.
    /// Usage: Example &lt;upload file&gt; &lt;FileTypes&gt; &lt;customer&gt; &lt;probe SN channel 1&gt; &lt;probe SN channel 2&gt;
    /// </summary>
    public static class ExampleProgram
    {
        /// <summary>The masterlink name the readings are stored under (SensorDetails "name, channel").</summary>
        public const string ModemName = "example-masterlink";

        /// <summary>
        /// Returns 1 when the settings lack DatabaseFile, otherwise Run's exit code; Install comes
        /// before every EFDbContext created here, since each of them opens the file that Install
        /// set.
        /// </summary>
        public static int Main(string[] args)
        {
            // settings.json beside the program, unless PROJECTLIBRARIES_SETTINGS names another file.
            string dbFile = ConfigFileWrapper.ReadSetting("DatabaseFile");
            // A missing or empty setting stops before any database file is created or opened.
            if (string.IsNullOrEmpty(dbFile))
            {
                Console.Error.WriteLine("Error: the settings file has no DatabaseFile.");
                return 1;
            }
            // A relative DatabaseFile is resolved against the program's folder, not the current
            // directory; an absolute one is kept as it is, because Path.Combine returns its second
            // argument when that is rooted.
            string dbPath = Path.Combine(AppContext.BaseDirectory, dbFile);
            SqliteStandIn.Install(dbPath);
            using (EFDbContext context = new EFDbContext())
            {
                // CreateSchemaIfNew returns the count of tables it made, so 0 means the file
                // already had them all and the message leaves out the "new" part.
                int created = SqliteStandIn.CreateSchemaIfNew(context);
                Console.WriteLine($"Database {dbPath}" + (created > 0 ? $" (new: {created} tables created)" : ""));
            }
            Console.WriteLine($"Settings: ServerName={ConfigFileWrapper.ReadSetting("ServerName")}, HeavyDataTrace={ConfigFileWrapper.ReadSetting("HeavyDataTrace")}, ShowMemoryConsumption={ConfigFileWrapper.ReadSetting("ShowMemoryConsumption")}");
            MWebLogger.StartMweblogger(new UnitOfWork(new EFDbContext()));
            // Stop sits in finally, so the logger is stopped whether Run returns or throws.
            try
            {
                return Run(args, Console.Out);
            }
            finally
            {
                MWebLogger.Stop();
            }
        }

        /// <summary>
        /// The flow on the database already installed: 0 when the upload was decoded and stored,
        /// 1 on bad input (printed to stderr), 2 on wrong usage.
        /// </summary>
        public static int Run(string[] args, TextWriter output)
        {
            // Anything but exactly five arguments gives exit code 2 before the upload file is
            // read.
            if (args.Length != 5)
            {
                Console.Error.WriteLine("Usage: Example <upload file> <FileTypes> <customer> <probe SN channel 1> <probe SN channel 2>");
                return 2;
            }
            try
            {
                string content = File.ReadAllText(args[0]);
                FileTypes fileType;
                // The type name is matched ignoring case, and Enum.TryParse also accepts a numeric
                // string.
                if (!Enum.TryParse(args[1], true, out fileType))
                {
                    throw new ArgumentException("Unknown file type '" + args[1] + "'");
                }
                Store(content, fileType, args[2], new[] { args[3], args[4] }, output);
                return 0;
            }
            catch (Exception e)
            {
                // Any exception from reading, parsing, decoding or storing, including those thrown
                // in Store, ends as exit code 1 with only its message printed.
                Console.Error.WriteLine("Error: " + e.Message);
                return 1;
            }
        }

        private static void Store(string content, FileTypes fileType, string customerName, string[] probeSerialNumbers, TextWriter output)
        {
            IRepository repository = new Repository();
            Customer customer = repository.GetCustomer(customerName);

            // The upload is decoded before a new customer is added, so bad input leaves no row behind
            // (the container only holds the customer's id).
            ReceivedMsgContainer container = new ReceivedMsgContainer(repository, customer != null ? customer.CustomerId : 0, null, ModemName);
            // Passes 0 as the customer id while the customer is not stored yet.
            List<ReceivedMsg> messages = container.ProcessSerializedBinaryData(content, fileType);
            container.SetReceivedMsgs(messages);
            // latest.LatestTime from the whole upload is later the reference time for the data
            // calculation of both channels.
            ResultTimeForLatMeaAndCmdAndFailLogline latest = container.GiveMeTimeForLastesMeaAndCommandAndFailLogline(true, true);
            output.WriteLine($"Decoded {messages.Count} messages ({string.Join(", ", messages.Select(m => m.MyHmcHead.cmd))}): "
                + $"{container.GetNumberOfReceivedLoggerlines()} logger line messages, latest measurement {latest.LatestTime:u}, {latest.FailingLoggerLines.Count} with errors");

            if (customer == null)
            {
                // The customer is read back after adding it to get the stored row with its id;
                // AddCustomer's result is only used as the error text when that read still finds
                // nothing.
                string error = repository.AddCustomer(new Customer() { Name = customerName });
                customer = repository.GetCustomer(customerName);
                if (customer == null)
                {
                    throw new Exception("Customer '" + customerName + "' cannot be added: " + error);
                }
            }

            using (EFDbContext eFDbContext = new EFDbContext())
            {
                // Channel 1 and 2 probes of the customer, found or added and marked as position 1 and 2.
                ProbeBinaryHandler probeHandler = new ProbeBinaryHandler(eFDbContext, repository);
                Probe[] probes = new Probe[2];
                ProbeCertificate[] certificates = new ProbeCertificate[2];
                // The out results go straight into the arrays, index 0 being channel 1 and index 1
                // channel 2.
                probeHandler.handleProbe1(customer, probeSerialNumbers[0], out probes[0], out certificates[0]);
                probeHandler.handleProbe2(customer, probeSerialNumbers[1], out probes[1], out certificates[1]);

                RawProbeloglineAndLcsCalculation calculation = new RawProbeloglineAndLcsCalculation();
                SensorTagCalculations sensorTagCalculations = new SensorTagCalculations(eFDbContext, repository);
                for (int index = 0; index < 2; index++)
                {
                    // The check runs inside the loop, so when only the second probe is missing,
                    // channel 1's lines are already stored and calculated before the exception.
                    if (probes[index] == null)
                    {
                        throw new Exception("Probe '" + probeSerialNumbers[index] + "' cannot be found or added");
                    }
                    List<ILoggerline> loggerlines = new List<ILoggerline>();
                    foreach (ReceivedMsg message in messages)
                    {
                        string errorString;
                        // Every message is tried for this channel; non-probe messages give null,
                        // so loggerlines can be shorter than messages, and an error text is
                        // printed even when a line is still returned.
                        ProbeLogLine line = GetProbeLogLine(calculation, probes[index], certificates[index], message.MyBodyStruct, index, out errorString);
                        if (errorString != null)
                        {
                            output.WriteLine($"  channel {index + 1}: {errorString}");
                        }
                        if (line != null)
                        {
                            loggerlines.Add(line);
                        }
                    }

                    ProbeWrapper wrapper = new ProbeWrapper(eFDbContext, repository, probes[index]);
                    bool cannotBeProceeded;
                    string storeError = wrapper.StoreLoggerlines(loggerlines, false, out cannotBeProceeded);
                    // A store error is only printed: the calculation and the printout still run
                    // for this channel and the next.
                    if (storeError != null)
                    {
                        output.WriteLine("  storing: " + storeError);
                    }
                    sensorTagCalculations.CalculateData(latest.LatestTime, wrapper, true);
                    Print(wrapper, loggerlines.Count, output);
                }
            }
        }

        /// <summary>
        /// The probe logger line of one channel of a probe reading; null for other messages and for
        /// a disabled channel. An ICL-C reading's second channel is its LCS, not a probe.
        /// </summary>
        private static ProbeLogLine GetProbeLogLine(RawProbeloglineAndLcsCalculation calculation, Probe probe, ProbeCertificate certificate, object body, int index, out string errorString)
        {
            // channelIsEnabled and nativeProbe are returned by the calculation but not used here.
            bool channelIsEnabled, nativeProbe;
            errorString = null;
            if (body is HmcIclPrime)
                return calculation.GetProbeLogLine(probe, certificate, (HmcIclPrime)body, index, 0, ModemName, null, false, true, out errorString, out channelIsEnabled, out nativeProbe);
            if (body is HmcIclPrimeGnss)
                return calculation.GetProbeLogLine(probe, certificate, (HmcIclPrimeGnss)body, index, 0, ModemName, null, false, true, out errorString, out channelIsEnabled, out nativeProbe);
            // For an ICL-C reading only index 0 gives a line; index 1 falls through to null with
            // no error text, so channel 2 of such an upload stores no lines from it.
            if (body is HmcIclCPrime && index == 0)
                return calculation.GetProbeLogLine(probe, certificate, (HmcIclCPrime)body, index, 0, ModemName, null, false, true, out errorString, out channelIsEnabled, out nativeProbe);
            return null;
        }

        private static void Print(ProbeWrapper wrapper, int computed, TextWriter output)
        {
            bool exceptionInSql;
            // The lines are read back from the database, not taken from the computed list, so the
            // "computed" and "stored" counts printed below can differ.
            List<ILoggerline> stored = wrapper.GetAllLoggerlinesTimelyOrderedFromDB(true, out exceptionInSql);
            output.WriteLine($"Sensor {wrapper.MyProbe.SerialNo} (probe id {wrapper.MyProbe.ProbeId}, position {wrapper.MyProbe.ProbeNB}): {computed} logger lines computed, {stored.Count} stored");
            foreach (ILoggerline line in stored)
            {
                output.WriteLine($"  {line.ReceivedTime:u} {line.SensorDetails}: Eoff={V(line.Eoff)} Edc={V(line.Edc)} Uac={V(line.Uac)} Iac={V(line.Iac)} Idc={V(line.Idc)} Rc={V(line.Rc)} Rr={V(line.Rr)} T={V(line.Temperature)} warning={line.Warning}");
            }
            ICalculatedDataWrapper c0, c7, c30, cAll, cAlarm, cSetAlarm;
            ISensorAlarm alarm;
            // Of the seven results only the current, 7-day, 30-day and all-time data are printed;
            // the alarm outputs are unused.
            wrapper.GetCalculatedDataForSensor(out c0, out c7, out c30, out cAll, out cAlarm, out cSetAlarm, out alarm);
            foreach (var c in new[] { ("current", c0), ("7 days", c7), ("30 days", c30), ("all", cAll) })
            {
                // The cast expects probe data; any other calculated data type throws, which Run
                // reports as exit code 1.
                CalculatedDataForProbe d = (CalculatedDataForProbe)c.Item2.CalculatedData;
                output.WriteLine($"  calculated ({c.Item1}): latest={d.LatestAsDateTime:u} Eoff={V(d.Eoff)} Edc={V(d.Edc)} Uac={V(d.Uac)} Iac={V(d.Iac)} Idc={V(d.Idc)} Rc={V(d.Rc)} Rr={V(d.Rr)}");
            }
        }

        private static string V(double? value)
        {
            // Null prints "-"; otherwise up to three decimals with a dot in every culture, e.g.
            // 1.23456 gives "1.235" and 2.0 gives "2".
            return value.HasValue ? value.Value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) : "-";
        }
    }
}
