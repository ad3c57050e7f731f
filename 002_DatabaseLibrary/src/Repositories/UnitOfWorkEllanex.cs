/*
 * Loads, saves and deletes Ellanex modem records together with their linked Icl record, through
 * the shared context and repositories of the base unit of work. Saving branches on a zero
 * EllanexId: new modems are created before their Icl, while existing ones get their Icl created or
 * updated first. Reads attach the Icl by a second lookup on IclId, except GetAll, which uses
 * Include.
 */
using DatabaseLibrary.ModelLibrary.Interfaces;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ModelLibrary.Models;

namespace DatabaseLibrary.Repositories
{
    public class UnitOfWorkEllanex : UnitOfWork, IUnitOfWorkEllanex
    {

        public UnitOfWorkEllanex(IEFDbContext efDbContext) : base(efDbContext) { }


        public void CreateOrUpdate(Ellanex sky)
        {
            if (sky.EllanexId == 0)
            {
                // The modem is created first so its generated EllanexId can be passed to a newly
                // built Icl.
                EllanexRepository.Create(sky);

                // if no icl, generate one
                if (sky.Icl == null) {
                    // UsedWithSatComm picks the service id (true gives 200, false 1000).
                    int serviceId = sky.UsedWithSatComm ? 200 : 1000;
                    sky.Icl = new Icl(serviceId, sky.EllanexId, sky.MobileID, sky.CustomerId, ModemType.Ellanex);
                }
                // Also runs when the Icl came with the modem, not only when one was generated.
                IclRepository.Create(sky.Icl);
            }
            else
            {
                if (sky.Icl != null)
                {
                    // As with EllanexId above, an IclId of zero marks an Icl not yet stored.
                    if (sky.Icl.IclId == 0)
                    {
                        IclRepository.Create(sky.Icl);
                    }
                    else
                    {
                        IclRepository.Update(sky.Icl);
                    }
                }

                EllanexRepository.Update(sky);
            }
        }

        public Ellanex GetEllanex(int ellanexId)
        {
            // SingleOrDefault gives null when nothing matches and throws when more than one modem
            // does.
            Ellanex ellanex = _eFDbContext.Ellanexs.SingleOrDefault(p => p.EllanexId == ellanexId);
            if (ellanex != null)
            {
                Icl icl = _eFDbContext.Icls.SingleOrDefault(p => p.IclId == ellanex.IclId);
                ellanex.Icl = icl;
            }
            return ellanex;
        }

        public Ellanex GetEllanex(string mobileId)
        {
            // FirstOrDefault takes any one match when several modems share a MobileID, since no
            // order is applied.
            Ellanex ellanex = _eFDbContext.Ellanexs.FirstOrDefault(p => p.MobileID == mobileId);
            if (ellanex != null)
            {
                Icl icl = _eFDbContext.Icls.FirstOrDefault(p => p.IclId == ellanex.IclId);
                ellanex.Icl = icl;
            }
            return ellanex;
        }

        public void Delete(Ellanex sky) {
            Icl icl = null;
            // The Icl is captured before the modem is deleted so it can be deleted afterwards.
            if (sky.Icl != null) {
                icl = sky.Icl;
            }
            EllanexRepository.Delete(sky);

            if (icl != null) {
                IclRepository.Delete(icl);
            }

        }

        public List<Ellanex> GetAll(int customerID) {
            // Include loads each modem's Icl in the same query.
            var ellanexs = _eFDbContext.Ellanexs.Include(p => p.Icl)
                .Where(p => p.CustomerId == customerID)
                .OrderBy(p => p.MobileID)
                .ToList();
            return ellanexs;
        }

        public Ellanex GetEllanexForIcl(int iclId)
        {
            Ellanex ellanex = _eFDbContext.Ellanexs.SingleOrDefault(p => p.IclId == iclId);
            if (ellanex != null)
            {
                Icl icl = _eFDbContext.Icls.SingleOrDefault(p => p.IclId == ellanex.IclId);
                ellanex.Icl = icl;
            }
            return ellanex;
        }

    }

}
