/*
 * Declares create-or-update, lookup by id, mobile id or ICL id, per-customer listing, delete, Save
 * and Dispose for Ellanex records.
 */
namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    using System.Collections.Generic;
    using global::ModelLibrary.Models;
    using global::ModelLibrary.DataClasses;
    using ModelLibraryEF;

    public interface IUnitOfWorkEllanex
    {
        void CreateOrUpdate(Ellanex sky);
        Ellanex GetEllanex(int ellanexId);
        Ellanex GetEllanex(string mobileId);
        void Delete(Ellanex sky);
        List<Ellanex> GetAll(int customerID);
        Ellanex GetEllanexForIcl(int iclId);
        string Save();
        void Dispose();
    }
}
