/*
 * Runs the example program end to end on a freshly reset database and reads the stored results
 * back through a new EFDbContext. The first test checks the decoded sample: the customer, two
 * probes numbered in argument order, four logger lines per probe and the calculated-data records.
 * The second test gives a file that is not base64 and expects exit code 1 with no rows written.
 * Collection("Database") keeps these tests from running in parallel with other tests in the same
 * collection.
 */
using DatabaseLibrary.Repositories;
using Example;
using ModelLibrary.Models;
using ProjectLibraries.Tests.Database;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ProjectLibraries.Tests.Example
{
    /// <summary>
    /// The example program's flow (the start) on the sample upload that ships beside it.
    /// </summary>
    [Collection("Database")]
    public class ExampleFlowTests
    {
        /// <summary>
        /// The sample file is looked up in the test output directory beside the test assembly.
        /// </summary>
        private static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "sample-upload.b64");

        [Fact]
        public void TheSampleIsDecodedAndItsLoggerLinesStoredWithTheirCalculatedData()
        {
            TestDatabase.Fresh();

            // Arguments are the upload path, the file type name, the customer name and the serials
            // of probe 1 and probe 2. A return of 0 means the run succeeded, and its console text
            // goes to a StringWriter that is never read.
            Assert.Equal(0, ExampleProgram.Run(new[] { Sample, "BINARY", "Example customer", "PRB-1001", "PRB-1002" }, new StringWriter()));

            using (EFDbContext context = new EFDbContext())
            {
                Probe[] probes = context.Probes.OrderBy(p => p.ProbeNB).ToArray();
                // The probe numbers follow the order of the serials on the command line.
                Assert.Equal(new[] { ("PRB-1001", 1), ("PRB-1002", 2) }, probes.Select(p => (p.SerialNo, p.ProbeNB)));
                Assert.All(probes, p => Assert.Equal(context.Custumers.Single(c => c.Name == "Example customer").CustomerId, p.CustomerId));
                int id = probes[0].ProbeId;
                ProbeLogLine[] lines = context.ProbeLogLines.Where(l => l.ProbeId == id).OrderBy(l => l.ReceivedTime).ToArray();
                Assert.Equal(4, lines.Length);
                // Eight lines in total means the second probe also got four.
                Assert.Equal(8, context.ProbeLogLines.Count());
                Assert.Equal(("example-masterlink, 1", new DateTime(2025, 3, 1, 12, 0, 0)), (lines[0].SensorDetails, lines[0].ReceivedTime));
                // The third reading reports failed measurements (error 3): stored, but without values.
                Assert.Equal(new double?[] { -0.95, -0.94, null, -0.92 }, lines.Select(l => l.Eoff.HasValue ? Math.Round(l.Eoff.Value, 3) : (double?)null));
                Assert.Equal(3, lines[2].Warning);
                Assert.Equal(lines[3].ProbeLogLineId, probes[0].LatestProbeLogLine);

                // The record for 0 days holds only the latest reading, so its Edc is the last
                // line's -1.04.
                CalculatedDataForProbe current = context.CalculatedDataForProbes.Find(probes[0].CalculatedDataForProbe0Days);
                CalculatedDataForProbe all = context.CalculatedDataForProbes.Find(probes[0].CalculatedDataForProbeAll);
                Assert.Equal(-1.04, current.Edc.Value, 3);
                // The record for all time averages the three readings that carry values: (-1.1 -
                // 1.08 - 1.04) / 3 ≈ -1.073. For Rc the same holds: 64 / 3 ≈ 21.333.
                Assert.Equal((-1.1 - 1.08 - 1.04) / 3, all.Edc.Value, 3);
                Assert.Equal((20 + 21 + 23) / 3.0, all.Rc.Value, 3);
                Assert.Equal(lines[3].ReceivedTime, all.LatestAsDateTime);
            }
        }

        [Fact]
        public void BadInputExitsNonZero_AndStoresNothing()
        {
            TestDatabase.Fresh();
            // A random file name in the temp folder keeps separate runs from writing to the same
            // file.
            string notBase64 = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".b64");
            File.WriteAllText(notBase64, "not base64!");

            // The text cannot be decoded as base64, so Run returns 1 before anything is stored,
            // not even the customer.
            Assert.Equal(1, ExampleProgram.Run(new[] { notBase64, "BINARY", "C", "P1", "P2" }, TextWriter.Null));
            using (EFDbContext context = new EFDbContext())
            {
                Assert.Empty(context.Custumers);
                Assert.Empty(context.ProbeLogLines);
            }
        }
    }
}
