/*
 * Reads one customer's Ga sensor tags from the database, either alone or paired with their
 * certificates. The plain tag list uses the context held by the ColOfRepos given to the
 * constructor. The pairing query opens and disposes its own EFDbContext.
 */
using DatabaseLibrary.Repositories;
using DatabaseLibrary.ModelLibrary.DataClasses;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;
using System.Collections.Generic;
using System.Linq;

namespace DatabaseLibrary.ModelLibrary.Collections
{
    public class GaSensorTagsCollection : ISensorTagsCollection
    {
        private ColOfRepos colOfRepos;

        public GaSensorTagsCollection(ColOfRepos colOfRepos)
        {
            this.colOfRepos = colOfRepos;
        }

        public List<ISensorTag> GetAllSensorTags(int customerId)
        {
            // The customer filter and the SerialNo ordering run in the query. Cast runs after
            // AsEnumerable, on entities already loaded.
            var res = colOfRepos.EFDbContext.GaSensorTags
                .Where(p => p.CustomerId == customerId)
                .OrderBy(p => p.SerialNo).AsEnumerable()
                .Cast<ISensorTag>()
                .ToList();
            return res;
        }

        public List<ISensorTagAndCertificate> GetAllSensorTagAndCertificates(int customerId)
        {
            // Only tags whose CertificateId matches a certificate are returned, in no set order.
            using (var context = new EFDbContext())
            {
                // JOIN on CertificateId
                var stAndC = context.GaSensorTags
                    .SelectMany(sen => context.GaCertificates,
                        (sen, cer) => new { sen, cer })
                    .Where(h => h.sen.CustomerId == customerId &&
                                h.cer.GaCertificateId == h.sen.CertificateId)
                    .Select(h => new { Sen = h.sen, CER = h.cer });

                var res = new List<ISensorTagAndCertificate>();
                // The deferred query runs here, inside the using block, so rows are read before
                // the context is disposed.
                foreach (var tc in stAndC)
                {
                    var one = new GaAndCertificate(tc.Sen, tc.CER);
                    res.Add(one);
                }

                return res;
            }
        }
    }
}
