/*
 * Finds or creates a customer's probe by serial number through a ProbeWrapper, sets its ProbeNB to
 * 1 or 2 in the database, and returns the probe with its certificate. Both handlers share the
 * injected context and repository, building a fresh wrapper on each call. handleProbe2 also
 * reports whether the probe existed before the wrapper ran.
 */
using DatabaseLibrary.ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.Wrappers;

using System.Data.Entity;
using System.Linq;

namespace MspBinaryHandler
{
    class ProbeBinaryHandler
    {
        /// <summary>
        /// Used both for lookups and for saving, and passed into every wrapper the handlers create.
        /// </summary>
        private IEFDbContext eFDbContext;
        private IRepository repository;

        public ProbeBinaryHandler(IEFDbContext eFDbContext, IRepository repository)
        {
            this.eFDbContext = eFDbContext;
            this.repository = repository;
        }

        public bool handleProbe1(Customer customer, string sn, out Probe probe1, out ProbeCertificate probeCertificate1)
        {

            var x = eFDbContext.Probes.Where(p => p.CustomerId == customer.CustomerId && p.SerialNo == sn).FirstOrDefault();

            ISensorTagWrapper probeWrapper = new ProbeWrapper(eFDbContext, repository);

            // The last two arguments are passed as null, and the cast expects the wrapper to
            // return a Probe.
            probe1 = (Probe)probeWrapper.FindOrAddSensor_And_UpdateCertificate(customer, sn, null, null);

            if ((probe1 != null) && (probe1.ProbeNB != 1))
            {
                // The change is made on the entity returned by Find and saved, then copied onto
                // probe1 so the caller's object also shows 1.
                var p = eFDbContext.Probes.Find(probe1.ProbeId) as Probe;
                if (p != null)
                {
                    p.ProbeNB = 1;
                    eFDbContext.Modified(p);
                    eFDbContext.SaveChanges();
                    probe1.ProbeNB = 1;
                }
            }

            // A null probe gives a null certificate; otherwise it is looked up by the probe's
            // ProbeCertificateId.
            if (probe1 != null)
                probeCertificate1 = eFDbContext.ProbeCertificates.Find(probe1.ProbeCertificateId);
            else
                probeCertificate1 = null;

            // Returns false in every case, unlike handleProbe2.
            return false;
        }


        public bool handleProbe2(Customer customer, string sn, out Probe probe2, out ProbeCertificate probeCertificate2)
        {
            bool bNewProbe = false;

            // Checked before the wrapper call, which may add the probe, so an unknown serial
            // yields x == null and a true result.
            var x = eFDbContext.Probes.Where(p => p.CustomerId == customer.CustomerId && p.SerialNo == sn).FirstOrDefault();
            if (x == null)
            {
                bNewProbe = true;
            }

            ISensorTagWrapper probeWrapper = new ProbeWrapper(eFDbContext, repository);

            probe2 = (Probe)probeWrapper.FindOrAddSensor_And_UpdateCertificate(customer, sn, null, null);

            // Same slot update as handleProbe1, with ProbeNB set to 2.
            if ((probe2 != null) && (probe2.ProbeNB != 2))
            {
                var p = eFDbContext.Probes.Find(probe2.ProbeId) as Probe;
                if (p != null)
                {
                    p.ProbeNB = 2;
                    eFDbContext.Modified(p);
                    eFDbContext.SaveChanges();
                    probe2.ProbeNB = 2;
                }
            }

            if (probe2 != null)
                probeCertificate2 = eFDbContext.ProbeCertificates.Find(probe2.ProbeCertificateId);
            else
                probeCertificate2 = null;

            return bNewProbe;
        }

    }

}
