/*
 * Wraps one Entity Framework set of the given entity type, taken from the context passed to the
 * constructor, and offers create, read, update, delete and reload on it. Writes only stage changes
 * in the context, and nothing here saves them. Get builds on GetAll, so both share the same
 * filter, include and ordering rules. Disposing the repository disposes the context it was given.
 */
using DatabaseLibrary.ModelLibrary.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace DatabaseLibrary.Repositories
{
	public class GenericRepository<T> : IGenericRepository<T>, IDisposable
		where T : class
	{
		public GenericRepository(IEFDbContext context)
		{
			this.dbContext = context;
			this.dbSet = context.Set<T>();
		}

		public virtual IEnumerable<T> DataSet => this.dbSet;

		public virtual void Create(T entity)
		{
			this.dbSet.Add(entity);
		}

		public virtual T GetById(int? id)
		{
			// A null id returns null at once, without asking the set.
			return id.HasValue ? this.dbSet.Find(id) : default(T);
		}

		public virtual IEnumerable<T> GetAll(Expression<Func<T, bool>> filter = null,
			Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null, string includeProperties = "")
		{
			try
			{
				IQueryable<T> query = this.dbSet;

				if (filter != null)
					query = query.Where(filter);

				// Takes a comma-separated list, dropping empty pieces: "Orders,,Items" adds two
				// includes, and the default "" adds none.
				foreach (string includeProperty in includeProperties.Split(new[] {','},
					StringSplitOptions.RemoveEmptyEntries))
					query = query.Include(includeProperty);
				// ToList runs the query here, so the result is already in memory.
				return (orderBy != null ? orderBy(query).ToList() : query.ToList());
			}
			catch
			{
				// Any failure while building or running the query, including a bad include path,
				// reaches the caller, so a failure is never mistaken for no data.
				throw;
			}
		}

		public virtual T Get(Expression<Func<T, bool>> filter = null,
			Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null, string includeProperties = "")
		{
			// Every match is loaded before the first is taken, and null is returned when nothing
			// matches.
			List<T> SelectedList = GetAll(filter, orderBy, includeProperties).ToList();
			return (SelectedList.Count >= 1) ? SelectedList[0] : default(T);
		}

		public virtual void Update(T entity)
		{
			this.dbContext.Modified(entity);
		}

		public virtual void Delete(T entity)
		{
			this.dbSet.Remove(entity);
		}

		public void Reload(T entity)
		{
			this.dbContext.Reload(entity);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed && disposing)
				this.dbContext.Dispose();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public T FirstOrDefault()
		{
			return dbSet.FirstOrDefault();
		}

		protected IEFDbContext dbContext;
		protected DbSet<T> dbSet;
		private bool disposed;
	}
}
