/*
 * Reads one customer's sensor tags through Entity Framework, either alone in serial-number order
 * or paired with their certificates. The plain query uses the context held by the shared
 * repository collection, while the paired query opens and disposes its own context.
 */
using System.Collections.Generic;
using System.Linq;
using DatabaseLibrary.ModelLibrary.DataClasses;
using DatabaseLibrary.Repositories;
using ModelLibrary;
using ModelLibrary.Interfaces;
using ModelLibrary.Models;
using ModelLibrary.SensorTagAndCertificate;

namespace DatabaseLibrary.ModelLibrary.Collections
{
    public class LcsSensorTagsCollection : ISensorTagsCollection
    {
        private ColOfRepos colOfRepos;

        public LcsSensorTagsCollection(ColOfRepos colOfRepos)
        {
            this.colOfRepos = colOfRepos;
        }

        #region Querys

        /// <summary>
        /// Filtering and sorting run in the database; AsEnumerable moves the cast to ISensorTag
        /// into memory over the loaded entities.
        /// </summary>
        public List<ISensorTag> GetAllSensorTags(int customerId)
        {
            return
                this.colOfRepos.EFDbContext.LcsSensorTags
                    .Where(p => p.CustomerId == customerId)
                    .OrderBy(p => p.SerialNo).AsEnumerable()
                    .Cast<ISensorTag>()
                    .ToList();
        }

        public List<ISensorTagAndCertificate> GetAllSensorTagAndCertificates(int customerId)
        {
            using (EFDbContext eFDbContext = new EFDbContext())
            {
                // The two from clauses with the matching where act as an inner join, so tags
                // without a matching certificate are left out.
                var sensorTagsAndCertificates = from sen in eFDbContext.LcsSensorTags
                                                from cer in eFDbContext.LcsCertificates
                                                where sen.CustomerId == customerId && cer.LcsCertificateId == sen.LcsCertificateId
                                                select new { Sen = sen, CER = cer };

                List<ISensorTagAndCertificate> LcsAndCertificates = new List<ISensorTagAndCertificate>();
                // Enumerating inside the using block runs the query before the context is
                // disposed.
                foreach (var item in sensorTagsAndCertificates)
                {
                    LcsAndCertificate lcsAndCertificate = new LcsAndCertificate(item.Sen, item.CER);
                    LcsAndCertificates.Add(lcsAndCertificate);
                }

                return LcsAndCertificates;
            }
        }


        #endregion
    }
}
