/*
 * Reads, adds, updates and deletes customers, zones, modem links and log rows through Entity
 * Framework 6 contexts. Most methods open a new EFDbContext, do their work, save and dispose it,
 * so entities they return are detached from any context. Only SaveContext, CleanEFContext, Dispose
 * and the auto-detect switches act on eFDbContextCommon, the context set by the chosen
 * constructor. DelCustomer removes a customer's dependent records through wrapper classes on one
 * context before it removes the customer row.
 */
using ModelLibrary.Helpers;
using ModelLibrary.Models;
using DatabaseLibrary.MyCommon;
using ModelLibrary.Wrappers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Linq;
using DatabaseLibrary.ModelLibrary.Interfaces;

namespace DatabaseLibrary.Repositories
{
  public partial class Repository : IRepository
  {
    /// <summary>
    /// Shared context used only by the save, clean, dispose and auto-detect methods; it stays null
    /// after the parameterless constructor or when false is passed, and those methods then do
    /// nothing.
    /// </summary>
    private IEFDbContext eFDbContextCommon;

    /// <summary>
    /// Built with its own new EFDbContext for every Repository instance; DelCustomer declares a
    /// local unit of work of the same name instead of using this one.
    /// </summary>
    private IUnitOfWork unitOfWork = new UnitOfWork(new EFDbContext());

    public Repository() { }

    public Repository(IEFDbContext eFDbContext)
    {
      eFDbContextCommon = eFDbContext;
    }

    public Repository(bool haveCommonEfdbContext)
    {
      if (haveCommonEfdbContext)
      {
        eFDbContextCommon = new EFDbContext();
      }
    }

    int testc;
    public static Repository UniqueInstance
    {
      get
      {
        return repos;
      }
    }

    public bool IsUnitTestRunning
    {
      get
      {
        // Always false here.
        return false;
      }
    }

    public void SaveContext()
    {
      if (eFDbContextCommon != null)
      {
        eFDbContextCommon.SaveChanges();
      }
    }

    public void CleanEFContext()
    {
      // Dispose does not null the field, so the check below still sees the old context and
      // replaces it with a fresh one; a null field stays null.
      Dispose();
      if (eFDbContextCommon != null)
      {
        eFDbContextCommon = new EFDbContext();
      }
    }

    public void Dispose()
    {
      if (eFDbContextCommon != null)
      {
        eFDbContextCommon.Dispose();
      }
    }

    public void DisableAutoDetect()
    {
      if (eFDbContextCommon != null)
      {
        eFDbContextCommon.Configuration.AutoDetectChangesEnabled = false;
      }
    }

    public void EnableAutoDetect()
    {
      if (eFDbContextCommon != null)
      {
        eFDbContextCommon.Configuration.AutoDetectChangesEnabled = true;
      }
    }

    public void EntityStateIsModified(object myObject)
    {
      // Attaching the object as Modified makes SaveChanges write every mapped column from the
      // object's current values, whether or not they changed.
      using (EFDbContext eFDbContext = new EFDbContext())
      {
        eFDbContext.Entry(myObject).State = EntityState.Modified;
        eFDbContext.SaveChanges();
      }
    }

    public Customer GetCustomer(int id)
    {
      using (EFDbContext eFDbContext = new EFDbContext())
      {
        // License is loaded in the same query, so it is already filled in on the customer returned
        // after the context is disposed.
        return eFDbContext.Custumers.Include(c => c.License).FirstOrDefault(c => c.CustomerId == id);
      }
    }

    public Customer GetCustomer(string name)
    {
      try
      {
        using (EFDbContext eFDbContext = new EFDbContext())
        {
          // A null or empty name returns null without a query; any exception also returns null, so
          // callers cannot tell a missing customer from a failed query.
          if (name != null && name.Length > 0)
            return eFDbContext.Custumers.Where(p => (p.Name == name)).FirstOrDefault();
          else
            return null;
        }
      }
      catch (Exception)
      {
        return null;
      }
    }

    public Customer GetCustomer(Guid userId)
    {
      using (EFDbContext eFDbContext = new EFDbContext())
      {
        // Joins user-to-customer references with customers on CustomerId and returns the first
        // customer linked to userId, or null after the loop when there is none.
        foreach (Customer zustomer in
          from cur in eFDbContext.CustomerUserRefs
          from cust in eFDbContext.Custumers
          where (cur.UserId == userId && cur.CustomerId == cust.CustomerId)
          select cust)
        {
          return zustomer;
        }
      }
      return null;
    }

    public int GetCustomerId(string name)
    {
      using (EFDbContext eFDbContext = new EFDbContext())
      {
        // GetCustomer opens its own context for the lookup; 0 is returned for no match, an empty
        // name or a failed query.
        Customer customer = GetCustomer(name);
        if (customer != null)
        {
          return customer.CustomerId;
        }
      }
      return 0;
    }

    public List<Customer> GetCustomers()
    {
      using (EFDbContext eFDbContext = new EFDbContext())
      {
        return eFDbContext.Custumers.ToList();
      }
    }

    public Zone AddZone(Zone obj)
    {
      if (obj == null)
      {
        return null;
      }
      using (EFDbContext eFDbContext = new EFDbContext())
      {
        Zone zone = null;
        // ZoneId 0 means insert: Add returns the same entity, and SaveChanges fills in its
        // generated ZoneId.
        if (obj.ZoneId == 0)
        {
          zone = obj = eFDbContext.Zones.Add(obj);
        }
        else
        {
          int zoneId = obj.ZoneId;
          // The caller's object gets ZoneId 0 on the update path; if no zone has zoneId, nothing
          // changes and null is returned.
          obj.ZoneId = 0;
          zone = eFDbContext.Zones.Find(zoneId);
          if (zone != null)
          {
            zone.CustomerId = obj.CustomerId;
            zone.Name = obj.Name;
          }
        }
        eFDbContext.SaveChanges();
        return zone;
      }
    }

    public int MyTest()
    {
      return 10;
    }

    public List<Customer> GetCustomersOwningMasterlinks()
    {
      using (EFDbContext ctx = new EFDbContext())
      {
        // Cross-joins customers with masterlinks and keeps pairs with equal CustomerId, giving one
        // row per masterlink. Distinct runs in memory after the first ToList; with tracking, EF
        // returns one instance per key, so a customer with three masterlinks appears once.
        var customersRes = ctx.Custumers.SelectMany(cust => ctx.Masterlinks, (cust, ml) => new { cust, ml })
                                   .Where(h => h.cust.CustomerId == h.ml.CustomerId)
                                   .Select(h => h.cust)
                                   .ToList()
            .Distinct()
            .ToList();

        return customersRes;
      }
    }

    public List<Customer> GetCustomersOwningVoltageloggers()
    {
      using (EFDbContext ctx = new EFDbContext())
      {
        // Same pattern as the masterlink query, matched against voltage loggers.
        var customersRes = ctx.Custumers.SelectMany(cust => ctx.VoltageLoggers, (cust, ml) => new { cust, ml })
                                   .Where(h => h.cust.CustomerId == h.ml.CustomerId)
                                   .Select(h => h.cust)
                                   .ToList()
            .Distinct()
            .ToList();

        return customersRes;
      }
    }

    public List<Customer> GetCustomersOwningIclModules()
    {
      using (EFDbContext ctx = new EFDbContext())
      {
        // Same pattern as the masterlink query, matched against ICL modules.
        var customersRes = ctx.Custumers.SelectMany(cust => ctx.IclModules, (cust, ml) => new { cust, ml })
                                   .Where(h => h.cust.CustomerId == h.ml.CustomerId)
                                   .Select(h => h.cust)
                                   .ToList()
            .Distinct()
            .ToList();

        return customersRes;
      }
    }

    public void DeleteCustomer(Customer customer)
    {
      if (customer != null)
      {
        using (EFDbContext eFDbContext = new EFDbContext())
        {
          // Only the key of the argument is used; the row is loaded in this context so Remove acts
          // on a tracked entity.
          Customer custumer = eFDbContext.Custumers.Find(customer.CustomerId);
          eFDbContext.Custumers.Remove(custumer);
          eFDbContext.SaveChanges();
        }
      }
    }

    public MLink GetMLink(string imei)
    {
      using (EFDbContext eFDbContext = new EFDbContext())
      {
        // Matches imei against the Emei column and returns the first hit, or null.
        return eFDbContext.MLinks.Where(p => (p.Emei == imei)).FirstOrDefault();
      }
    }

    public void DeleteMlink(MLink mlink)
    {
      if (mlink != null)
      {
        using (EFDbContext eFDbContext = new EFDbContext())
        {
          MLink m = eFDbContext.MLinks.Find(mlink.MLinkId);
          eFDbContext.MLinks.Remove(m);
          eFDbContext.SaveChanges();
        }
      }
    }

    public List<Customer> GetAllCustomers()
    {
      using (EFDbContext eFDbContext = new EFDbContext())
      {
        return eFDbContext.Custumers.Include(c => c.License).OrderBy(p => p.Name).ToList();
      }
    }

    public void DelCustomer(IMsgBrokerStoredConfig msgBrokerStoredConfig, Customer customer)
    {
      if (customer != null)
      {
        using (EFDbContext dbctx = new EFDbContext())
        {
          // Lookups for modems and sensor tags go through a unit of work on dbctx, the context
          // every delete runs on and is committed in, so the wrappers can remove what it found.
          IUnitOfWork unitOfWork = new UnitOfWork(dbctx);
          // The customer is loaded in dbctx so every later removal and save happens on the same
          // context. Dependents go first: probe sensor tags, the FTP service, modem links with
          // their e-mails, then modems and sensor tags found through the unit of work, and finally
          // the customer.
          Customer cust = dbctx.Custumers.Find(customer.CustomerId);
          List<Probe> allcustomerProbes = GetAllProbes(cust);
          foreach (var item in allcustomerProbes)
          {
            ProbeWrapper pw = new ProbeWrapper(dbctx, this, item);
            pw.DeleteSensorTag();
          }
          DeleteFtpService(cust.CustomerId);

          var ml1 = dbctx.MLinks.Where(p => (p.CustomerId == cust.CustomerId)).ToList();
          foreach (var item in ml1)
          {
            // A link's e-mail rows are queued for removal before the link itself.
            var kids = dbctx.MLinkEmails.Where(p => (p.MLinkId == item.MLinkId));
            dbctx.MLinkEmails.RemoveRange(kids);
            dbctx.MLinks.Remove(item);
          }

          // Commits the sensor tag, FTP and link removals before the unit-of-work lookups run.
          dbctx.SaveChanges();
          var myus = unitOfWork.EllanexRepository.GetAll(p => (p.CustomerId == cust.CustomerId), null, "");
          // ToList loads the whole result before any wrapper deletes, so the query is not read
          // while rows are being removed.
          foreach (var item in myus.ToList())
          {
            EllanexWrapper sw = new EllanexWrapper(dbctx, item);
            sw.DeleteModem();
          }
          var myms = unitOfWork.MasterlinkRepository.GetAll(p => (p.CustomerId == cust.CustomerId), null, "");
          foreach (var item in myms.ToList())
          {
            MasterlinkWrapper mlw = new MasterlinkWrapper(dbctx, this, item);
            mlw.DeleteModem();

          }

          var vstags = unitOfWork.VoltageSensorTagRepository.GetAll(p => (p.CustomerId == cust.CustomerId), null, "");
          foreach (var item in vstags.ToList())
          {
            VoltageSensorTagWrapper vstw = new VoltageSensorTagWrapper(dbctx, this, item);
            vstw.DeleteSensorTag();

          }

          var lstags = unitOfWork.LcsSensorTagRepository.GetAll(p => (p.CustomerId == cust.CustomerId), null, "");
          foreach (var item in lstags.ToList())
          {
            LcsSensorTagWrapper lstw = new LcsSensorTagWrapper(dbctx, this, item);
            lstw.DeleteSensorTag();
          }
          dbctx.Custumers.Remove(cust);
          dbctx.SaveChanges();

        }
      }
    }

    public string AddCustomer(Customer obj)
    {
      int customerId;
      // The new or updated id is discarded; only the error message is returned.
      return AddCustomer(obj, out customerId);
    }

    public string AddCustomer(Customer obj, out int customerId)
    {
      using (EFDbContext dbcontext = new EFDbContext())
      {
        // customerId stays -1 for a new customer whose name is taken or whose save fails
        // validation.
        customerId = -1;
        string ErrMsg = null;
        bool newCorp;
        if (obj.CustomerId == 0)
        {
          newCorp = true;
          if (dbcontext.Custumers.Where(p => p.Name == obj.Name).FirstOrDefault() == null)
          {
            obj = dbcontext.Custumers.Add(obj);
          }
          else
          {
            // No entity is added, so the SaveChanges below commits nothing and this message is
            // returned.
            ErrMsg = "Not allowed to have two customers with same name";
          }
        }
        else
        {
          int cid = obj.CustomerId;
          customerId = cid;
          newCorp = false;
          // The caller's object is changed to CustomerId 0. If no row has cid, nothing is copied,
          // the save is empty and null is returned with customerId set to cid.
          obj.CustomerId = 0;
          Customer corp = dbcontext.Custumers.Find(cid);
          if (corp != null)
          {
            // The name may match only the customer's own row; any other customer with the same
            // name stops the update.
            if (dbcontext.Custumers.Where(p => (p.Name == obj.Name && p.CustomerId != cid)).FirstOrDefault() == null)
            {
              corp.Address1 = obj.Address1;
              corp.Address2 = obj.Address2;
              corp.City = obj.City;
              corp.Country = obj.Country;
              corp.StateProvince = obj.StateProvince;
              corp.Name = obj.Name;
              corp.Phone = obj.Phone;
              corp.PostCode = obj.PostCode;
              corp.Fax = obj.Fax;
              corp.IsDistributor = obj.IsDistributor;
              corp.HasCPSurveillanceProbes = obj.HasCPSurveillanceProbes;
              corp.LastTimeDataWasRec = obj.LastTimeDataWasRec;
              corp.TimeZone = obj.TimeZone;
              corp.UtcOffSet = obj.UtcOffSet;
              corp.TimeForZoneSetting = obj.TimeForZoneSetting;
              corp.LicenseId = obj.LicenseId;
              corp.ERPProjectId = obj.ERPProjectId;
              corp.InvoicingPeriod = obj.InvoicingPeriod;
              corp.LastInvoiceDate = obj.LastInvoiceDate;
              corp.MCResponsible = obj.MCResponsible;
              corp.Comments = obj.Comments;
              corp.LicenseId = obj.LicenseId;
              corp.MyAccountType = obj.MyAccountType;
              corp.StartTimeForInvoicing = obj.StartTimeForInvoicing;
            }
            else
            {
              ErrMsg = "Not allowed to have two customers with same name";
              return ErrMsg;
            }
          }
        }
        try
        {
          dbcontext.SaveChanges();
          if (newCorp)
          {
            // After SaveChanges the added entity holds its generated key.
            customerId = obj.CustomerId;
          }
        }
        catch (DbUpdateConcurrencyException concurrencyException)
        {
          ObjectContext context = ((IObjectContextAdapter)dbcontext).ObjectContext;

          DbEntityEntry entry = concurrencyException.Entries.Single();
          // ClientWins keeps this context's values and takes the store's current values as
          // originals, so the retry overwrites the other change; Single expects exactly one
          // conflicting entry.
          context.Refresh(System.Data.Entity.Core.Objects.RefreshMode.ClientWins, entry.Entity);
          dbcontext.SaveChanges();
          if (newCorp)
          {
            customerId = obj.CustomerId;
          }
        }
        catch (DbEntityValidationException ex)
        {
          foreach (var entityValidationErrors in ex.EntityValidationErrors)
          {
            foreach (var validationError in entityValidationErrors.ValidationErrors)
            {

              // Messages are joined with no separator: "A" and then "B" give "AB".
              if (ErrMsg == null)
              {
                ErrMsg = validationError.ErrorMessage;
              }
              else
              {
                ErrMsg += validationError.ErrorMessage;
              }
            }
          }
        }
        // Null means the save succeeded.
        return ErrMsg;
      }
    }

    public List<MWebLog> GetAllMWebLog1()
    {
      using (EFDbContext eFDbContext = new EFDbContext())
      {
        // Loads every log row into memory.
        return eFDbContext.MWebLogs.ToList();
      }
    }
  }
}
