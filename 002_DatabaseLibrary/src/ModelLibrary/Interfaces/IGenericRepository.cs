/*
 * Generic repository contract for one entity class T: create, look up by id, query, update,
 * delete, reload and take the first entity. GetAll combines an optional filter expression,
 * ordering function and related properties to include, and Get applies the same options when one
 * result is expected.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Utilities;

namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    public interface IGenericRepository<T> : IDisposable where T : class
    {
        IEnumerable<T> DataSet { get; }
        void Create(T entity);
        /// <summary>
        /// Takes a nullable id, so a missing id can be passed straight through.
        /// </summary>
        T GetById(int? id);
        IEnumerable<T> GetAll(Expression<Func<T, Boolean>> filter = null, Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null, string includeProperties = "");
        /// <summary>
        /// Variant of GetAll()
        ///     intended to be used if you only expect to get one entity
        /// </summary>
        T Get(Expression<Func<T, Boolean>> filter = null,
            Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null,
            string includeProperties = "");
        void Update(T entity);
        void Delete(T entity);
        void Reload(T entity);
        T FirstOrDefault();
    }
}
