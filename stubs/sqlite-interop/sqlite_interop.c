/*
 * Stand-in for the native SQLite.Interop library that System.Data.SQLite 1.0.115.5 ships
 * for x86/x64 only. On linux-arm64 there is none, so this small library gives the managed
 * System.Data.SQLite the entry points it imports, on top of Debian's libsqlite3.
 *
 * The managed assembly imports every native function under a hashed entry-point name
 * ("SI" + 16 hex digits); the names below were read from its DllImport attributes by
 * reflection. P/Invoke binds lazily, so only what the managed code calls on the paths this
 * project runs has to exist. Left out (EntryPointNotFoundException if ever called):
 * sqlite3_key/rekey (encryption), win32 heap/directory calls, the session and changeset
 * API, managed virtual-table modules, and the internals-based *_interop calls
 * (context_collseq, context_collcompare, cursor_rowid, table_cursor, index_column_info).
 *
 * Besides the plain sqlite3_* calls it carries the *_interop helpers, which return strings
 * together with their byte length, and registers the SQL function last_rows_affected()
 * on every connection it opens: the EF6 provider's INSERT/UPDATE commands read new keys
 * back with "... WHERE last_rows_affected() > 0 AND ...".
 *
 * Build: stubs/sqlite-interop/build.sh OUTDIR  (gcc, libsqlite3-dev).
 */
#include <sqlite3.h>
#include <stdint.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

/* ---- helpers ---------------------------------------------------------------------------- */

static const char *with_len8(const char *s, int *len)
{
    *len = s ? (int)strlen(s) : 0;
    return s;
}

static const void *with_len16(const void *s, int *len)
{
    int n = 0;
    if (s) {
        const uint16_t *p = (const uint16_t *)s;
        while (p[n]) n++;
    }
    *len = n * 2; /* the managed side wants a byte count */
    return s;
}

/* last_rows_affected(): rows changed by the latest INSERT/UPDATE/DELETE on this connection. */
static void last_rows_affected(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    (void)argc; (void)argv;
    sqlite3_result_int(ctx, sqlite3_changes(sqlite3_context_db_handle(ctx)));
}

static int open_common(const char *filename, const char *vfs, int flags, sqlite3 **pdb, int utf16)
{
    sqlite3 *db = NULL;
    int rc = sqlite3_open_v2(filename, &db, flags, (vfs && *vfs) ? vfs : NULL);
    if (rc == SQLITE_OK && utf16)
        rc = sqlite3_exec(db, "PRAGMA encoding = 'UTF-16'", NULL, NULL, NULL);
    if (rc == SQLITE_OK)
        rc = sqlite3_create_function(db, "last_rows_affected", 0, SQLITE_UTF8, NULL,
                                     last_rows_affected, NULL, NULL);
    if (rc != SQLITE_OK) {
        sqlite3_close_v2(db);
        db = NULL;
    }
    *pdb = db;
    return rc;
}

/* ---- *_interop entry points ------------------------------------------------------------- */

/* sqlite3_open_interop(utf8Filename, vfsName, flags, extFuncs, ref db) */
EXPORT int SIfcfad09d1b0a60ec(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **pdb)
{ (void)extFuncs; return open_common(filename, vfs, flags, pdb, 0); }

/* sqlite3_open16_interop: same arguments, database text encoding UTF-16 */
EXPORT int SId00f524badf4f5cf(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **pdb)
{ (void)extFuncs; return open_common(filename, vfs, flags, pdb, 1); }

/* sqlite3_close_interop: close_v2 lets statements still held by the managed side finalize later */
EXPORT int SIa1d7e21a548b910c(sqlite3 *db) { return sqlite3_close_v2(db); }
/* sqlite3_finalize_interop */
EXPORT int SIdbbe1b52f304f379(sqlite3_stmt *stmt) { return sqlite3_finalize(stmt); }
/* sqlite3_reset_interop */
EXPORT int SI7a4943591207dd14(sqlite3_stmt *stmt) { return sqlite3_reset(stmt); }
/* sqlite3_changes_interop */
EXPORT int SI6e6c544c028b2de9(sqlite3 *db) { return sqlite3_changes(db); }
/* sqlite3_backup_finish_interop */
EXPORT int SI7cd7250399b1ea60(sqlite3_backup *b) { return sqlite3_backup_finish(b); }
/* sqlite3_blob_close_interop */
EXPORT int SIf8090240c1414098(sqlite3_blob *b) { return sqlite3_blob_close(b); }

/* sqlite3_prepare_interop(db, pSql, nBytes, ref stmt, ref ptrRemain, ref nRemain) */
EXPORT int SIdca7c218fe9393fb(sqlite3 *db, const char *sql, int nbytes, sqlite3_stmt **stmt,
                              const char **remain, int *nremain)
{
    const char *tail = NULL;
    int rc = sqlite3_prepare_v2(db, sql, nbytes, stmt, &tail);
    if (!tail) tail = sql + nbytes;
    *remain = tail;
    *nremain = nbytes - (int)(tail - sql);
    return rc;
}

/* sqlite3_errmsg_interop(db, ref len) */
EXPORT const char *SI9bf461db9bf83c22(sqlite3 *db, int *len) { return with_len8(sqlite3_errmsg(db), len); }

/* sqlite3_bind_parameter_name_interop(stmt, index, ref len) */
EXPORT const char *SIa9b758d3ae2e9aea(sqlite3_stmt *s, int i, int *len) { return with_len8(sqlite3_bind_parameter_name(s, i), len); }
/* sqlite3_column_name_interop / 16 */
EXPORT const char *SI64119fb980b7e962(sqlite3_stmt *s, int i, int *len) { return with_len8(sqlite3_column_name(s, i), len); }
EXPORT const void *SIc5d5610a73781fac(sqlite3_stmt *s, int i, int *len) { return with_len16(sqlite3_column_name16(s, i), len); }
/* sqlite3_column_decltype_interop / 16 */
EXPORT const char *SI8dd2c969f2a6a31e(sqlite3_stmt *s, int i, int *len) { return with_len8(sqlite3_column_decltype(s, i), len); }
EXPORT const void *SI9ea49276dcf9849f(sqlite3_stmt *s, int i, int *len) { return with_len16(sqlite3_column_decltype16(s, i), len); }
/* sqlite3_column_database_name_interop / 16 */
EXPORT const char *SI7da3b9691a73b4a2(sqlite3_stmt *s, int i, int *len) { return with_len8(sqlite3_column_database_name(s, i), len); }
EXPORT const void *SIeea5cda6d9846aa5(sqlite3_stmt *s, int i, int *len) { return with_len16(sqlite3_column_database_name16(s, i), len); }
/* sqlite3_column_table_name_interop / 16 */
EXPORT const char *SI0fe7fecb92f1b44b(sqlite3_stmt *s, int i, int *len) { return with_len8(sqlite3_column_table_name(s, i), len); }
EXPORT const void *SI72b05b1ad5f34d61(sqlite3_stmt *s, int i, int *len) { return with_len16(sqlite3_column_table_name16(s, i), len); }
/* sqlite3_column_origin_name_interop / 16 */
EXPORT const char *SIdeb28053ce71d5b4(sqlite3_stmt *s, int i, int *len) { return with_len8(sqlite3_column_origin_name(s, i), len); }
EXPORT const void *SI57335d3e329eea8d(sqlite3_stmt *s, int i, int *len) { return with_len16(sqlite3_column_origin_name16(s, i), len); }

/* sqlite3_column_text_interop / 16: text pointer first, then its byte count */
EXPORT const unsigned char *SIe2cb515ade8c0235(sqlite3_stmt *s, int i, int *len)
{ const unsigned char *p = sqlite3_column_text(s, i); *len = sqlite3_column_bytes(s, i); return p; }
EXPORT const void *SIb84ee16d149e7562(sqlite3_stmt *s, int i, int *len)
{ const void *p = sqlite3_column_text16(s, i); *len = sqlite3_column_bytes16(s, i); return p; }
/* sqlite3_value_text_interop / 16 */
EXPORT const unsigned char *SI013768ea228eaf06(sqlite3_value *v, int *len)
{ const unsigned char *p = sqlite3_value_text(v); *len = sqlite3_value_bytes(v); return p; }
EXPORT const void *SIa8e1a742a358dc07(sqlite3_value *v, int *len)
{ const void *p = sqlite3_value_text16(v); *len = sqlite3_value_bytes16(v); return p; }

/* sqlite3_table_column_metadata_interop(db, dbName, tblName, colName, ref dataType, ref collSeq,
 *   ref notNull, ref primaryKey, ref autoInc, ref dtLen, ref csLen) */
EXPORT int SIc8c63d94dd03040b(sqlite3 *db, const char *dbname, const char *tbl, const char *col,
                              const char **datatype, const char **collseq, int *notnull, int *pk,
                              int *autoinc, int *dtlen, int *cslen)
{
    int rc = sqlite3_table_column_metadata(db, dbname, tbl, col, datatype, collseq, notnull, pk, autoinc);
    with_len8(rc == SQLITE_OK ? *datatype : NULL, dtlen);
    with_len8(rc == SQLITE_OK ? *collseq : NULL, cslen);
    return rc;
}

/* sqlite3_create_function_interop(db, name, nArgs, nType, pvUser, func, fstep, ffinal, needCollSeq) */
typedef void (*xfunc_t)(sqlite3_context *, int, sqlite3_value **);
typedef void (*xfinal_t)(sqlite3_context *);
EXPORT int SIb391996b7b633820(sqlite3 *db, const char *name, int nargs, int ntype, void *user,
                              xfunc_t func, xfunc_t step, xfinal_t final, int needcollseq)
{ (void)needcollseq; return sqlite3_create_function(db, name, nargs, ntype, user, func, step, final); }

/* sqlite3_malloc_size_interop */
EXPORT int SI24f5c83eaddd65e8(void *p) { return (int)sqlite3_msize(p); }

/* interop_libversion / interop_sourceid / interop_compileoption_used / interop_compileoption_get */
EXPORT const char *SI075258fe7332f5c9(void) { return "1.0.115.5"; }
EXPORT const char *SIab3ed5feb3c43f0c(void) { return "stubs/sqlite-interop over libsqlite3 " SQLITE_VERSION; }
EXPORT int SIada7f27769d7f95b(const char *name) { (void)name; return 0; }
EXPORT const char *SIc2d8715ee8c9e908(int n) { (void)n; return NULL; }

/* ---- plain sqlite3_* entry points ------------------------------------------------------- */

EXPORT const char *SI32b0162a49ae8729(void) { return sqlite3_libversion(); }
EXPORT int SI00b5de0dbe05adc8(void) { return sqlite3_libversion_number(); }
EXPORT const char *SI609efcf96ea8408a(void) { return sqlite3_sourceid(); }
EXPORT int SIa26b8e5116b7d93b(const char *o) { return sqlite3_compileoption_used(o); }
EXPORT const char *SIc3b0ae4f7a27b7a8(int n) { return sqlite3_compileoption_get(n); }
EXPORT int SI768767362ea03a94(int e) { return sqlite3_enable_shared_cache(e); }
EXPORT int SI87a11c29fe1dc17b(sqlite3 *db, int e) { return sqlite3_enable_load_extension(db, e); }
EXPORT int SIdc2e4e1ccfa9a043(sqlite3 *db, const char *f, const char *p, char **err) { return sqlite3_load_extension(db, f, p, err); }
EXPORT int SI70e4ec628dd7e188(sqlite3 *db, const char *n, int a) { return sqlite3_overload_function(db, n, a); }
EXPORT void *SIf8a71e249d9c661f(int n) { return sqlite3_malloc(n); }
EXPORT void *SI6e539204336d5b4b(sqlite3_uint64 n) { return sqlite3_malloc64(n); }
EXPORT void *SI19b2677a019ab7ab(void *p, int n) { return sqlite3_realloc(p, n); }
EXPORT void *SI4bf5a93645714882(void *p, sqlite3_uint64 n) { return sqlite3_realloc64(p, n); }
EXPORT sqlite3_uint64 SI8a3a9f59ab5f24ee(void *p) { return sqlite3_msize(p); }
EXPORT void SIfc350ae509dc2b53(void *p) { sqlite3_free(p); }
EXPORT void SI3723ba2973e3b57b(sqlite3 *db) { sqlite3_interrupt(db); }
EXPORT sqlite3_int64 SI3f596ca698b243fc(sqlite3 *db) { return sqlite3_last_insert_rowid(db); }
EXPORT int SIf216ef3874529d42(sqlite3 *db) { return sqlite3_changes(db); }
EXPORT sqlite3_int64 SIc001296960f3e921(void) { return sqlite3_memory_used(); }
EXPORT sqlite3_int64 SI919f742193b92a4b(int r) { return sqlite3_memory_highwater(r); }
EXPORT int SIa62692883d0c456a(void) { return sqlite3_shutdown(); }
EXPORT int SI8e33e5864c547f3f(sqlite3 *db, int ms) { return sqlite3_busy_timeout(db, ms); }
EXPORT int SIa3401e98cbad673e(sqlite3_stmt *s) { return sqlite3_clear_bindings(s); }

/* binding */
typedef void (*xdel_t)(void *);
EXPORT int SId6deafdcc0c75049(sqlite3_stmt *s, int i, const void *v, int n, xdel_t d) { return sqlite3_bind_blob(s, i, v, n, d); }
EXPORT int SI5b7374ef2d63d8eb(sqlite3_stmt *s, int i, double v) { return sqlite3_bind_double(s, i, v); }
EXPORT int SIde347320a2d725fa(sqlite3_stmt *s, int i, int v) { return sqlite3_bind_int(s, i, v); }
EXPORT int SI46481015c7f49c68(sqlite3_stmt *s, int i, sqlite3_int64 v) { return sqlite3_bind_int64(s, i, v); }
EXPORT int SIa618e7f1e95b5c32(sqlite3_stmt *s, int i) { return sqlite3_bind_null(s, i); }
EXPORT int SI2bc16556d60ccfcd(sqlite3_stmt *s, int i, const char *v, int n, xdel_t d) { return sqlite3_bind_text(s, i, v, n, d); }
EXPORT int SI462a496f3247faf2(sqlite3_stmt *s, int i, const void *v, int n, xdel_t d) { return sqlite3_bind_text16(s, i, v, n, d); }
EXPORT int SI31a566678d8c54ab(sqlite3_stmt *s) { return sqlite3_bind_parameter_count(s); }
EXPORT int SIb3f045f05d2d1b0e(sqlite3_stmt *s, const char *n) { return sqlite3_bind_parameter_index(s, n); }

/* stepping and columns */
EXPORT int SIf8ee6276be88ce12(sqlite3_stmt *s) { return sqlite3_column_count(s); }
EXPORT int SI9c6d7cd7b7d38055(sqlite3_stmt *s) { return sqlite3_step(s); }
EXPORT int SIb4089165600bb7f5(sqlite3_stmt *s) { return sqlite3_stmt_readonly(s); }
EXPORT double SIa3f7b31190ce0815(sqlite3_stmt *s, int i) { return sqlite3_column_double(s, i); }
EXPORT int SIbff6307869d58daf(sqlite3_stmt *s, int i) { return sqlite3_column_int(s, i); }
EXPORT sqlite3_int64 SIf8364af380546f2d(sqlite3_stmt *s, int i) { return sqlite3_column_int64(s, i); }
EXPORT const void *SIbc9b0b73a965892b(sqlite3_stmt *s, int i) { return sqlite3_column_blob(s, i); }
EXPORT int SId99ac2a61d035e11(sqlite3_stmt *s, int i) { return sqlite3_column_bytes(s, i); }
EXPORT int SI989b754accd7cddf(sqlite3_stmt *s, int i) { return sqlite3_column_bytes16(s, i); }
EXPORT int SI4983499b64278231(sqlite3_stmt *s, int i) { return sqlite3_column_type(s, i); }

/* user functions and collations */
typedef int (*xcmp_t)(void *, int, const void *, int, const void *);
EXPORT int SIf86df75514f4442f(sqlite3 *db, const char *n, int t, void *u, xcmp_t f) { return sqlite3_create_collation(db, n, t, u, f); }
EXPORT int SI12a7c0808f3f99f2(sqlite3_context *c) { return sqlite3_aggregate_count(c); }
EXPORT void *SI79f6c64948ab63d2(sqlite3_context *c, int n) { return sqlite3_aggregate_context(c, n); }
EXPORT const void *SI4abff63f9a080046(sqlite3_value *v) { return sqlite3_value_blob(v); }
EXPORT int SIea8388f7613ed158(sqlite3_value *v) { return sqlite3_value_bytes(v); }
EXPORT int SIe7632ce587b97772(sqlite3_value *v) { return sqlite3_value_bytes16(v); }
EXPORT double SI863e1ae0679961f5(sqlite3_value *v) { return sqlite3_value_double(v); }
EXPORT int SIf356c1132676af25(sqlite3_value *v) { return sqlite3_value_int(v); }
EXPORT sqlite3_int64 SIe57aa77c8884d3f9(sqlite3_value *v) { return sqlite3_value_int64(v); }
EXPORT int SIa0f9dd1158cbfb0c(sqlite3_value *v) { return sqlite3_value_type(v); }
EXPORT void SIfca3960780d005fa(sqlite3_context *c, const void *v, int n, xdel_t d) { sqlite3_result_blob(c, v, n, d); }
EXPORT void SI24bb313f312e2857(sqlite3_context *c, double v) { sqlite3_result_double(c, v); }
EXPORT void SIca6f27da046939cc(sqlite3_context *c, const char *e, int n) { sqlite3_result_error(c, e, n); }
EXPORT void SI36e67160052f7f69(sqlite3_context *c, const void *e, int n) { sqlite3_result_error16(c, e, n); }
EXPORT void SI633e1c91fb9a8aa1(sqlite3_context *c, int code) { sqlite3_result_error_code(c, code); }
EXPORT void SI69d8a1d378771295(sqlite3_context *c) { sqlite3_result_error_toobig(c); }
EXPORT void SI943321d364f02e5d(sqlite3_context *c) { sqlite3_result_error_nomem(c); }
EXPORT void SI23e7cf9c8e559e93(sqlite3_context *c, sqlite3_value *v) { sqlite3_result_value(c, v); }
EXPORT void SI4987aea8bdedf163(sqlite3_context *c, int n) { sqlite3_result_zeroblob(c, n); }
EXPORT void SIcd6b4ac0aeff7202(sqlite3_context *c, int v) { sqlite3_result_int(c, v); }
EXPORT void SI1527d54f96ad891e(sqlite3_context *c, sqlite3_int64 v) { sqlite3_result_int64(c, v); }
EXPORT void SI21d24eac30bb9014(sqlite3_context *c) { sqlite3_result_null(c); }
EXPORT void SI9196a02c851acbfb(sqlite3_context *c, const char *v, int n, xdel_t d) { sqlite3_result_text(c, v, n, d); }
EXPORT void SIc38599462746964c(sqlite3_context *c, const void *v, int n, xdel_t d) { sqlite3_result_text16(c, v, n, d); }

/* hooks and callbacks */
EXPORT int SI4ceb9ee614df7639(sqlite3 *db, int (*f)(void *, int), void *u) { return sqlite3_busy_handler(db, f, u); }
EXPORT void SI0a8f1a0337a9feb7(sqlite3 *db, int ops, int (*f)(void *), void *u) { sqlite3_progress_handler(db, ops, f, u); }
EXPORT int SI2c7820fd77bf7594(sqlite3 *db, int (*f)(void *, int, const char *, const char *, const char *, const char *), void *u)
{ return sqlite3_set_authorizer(db, f, u); }
EXPORT void *SI546abd8b90c0f48d(sqlite3 *db, void (*f)(void *, int, const char *, const char *, sqlite3_int64), void *u)
{ return sqlite3_update_hook(db, f, u); }
EXPORT void *SIfd52d1389825aac4(sqlite3 *db, int (*f)(void *), void *u) { return sqlite3_commit_hook(db, f, u); }
EXPORT void *SIea4313bfab0cfe57(sqlite3 *db, void (*f)(void *), void *u) { return sqlite3_rollback_hook(db, f, u); }
EXPORT void *SI824276b89178ecbe(sqlite3 *db, void (*f)(void *, const char *), void *u) { return sqlite3_trace(db, f, u); }
EXPORT int SI3f8b1cdb4dc92eff(sqlite3 *db, unsigned mask, int (*f)(unsigned, void *, void *, void *), void *u)
{ return sqlite3_trace_v2(db, mask, f, u); }

/* sqlite3_config is variadic; the managed side imports it three ways (no argument, an int,
 * or the log callback and its user pointer). Integer-class arguments sit in the same
 * registers either way, so one fixed signature takes all three and passes on what the
 * option needs. */
EXPORT int SIa069da76968b7553(int op, intptr_t a, intptr_t b)
{
    switch (op) {
    case SQLITE_CONFIG_LOG:
        return sqlite3_config(op, (void (*)(void *, int, const char *))a, (void *)b);
    case SQLITE_CONFIG_SINGLETHREAD: case SQLITE_CONFIG_MULTITHREAD: case SQLITE_CONFIG_SERIALIZED:
        return sqlite3_config(op);
    case 0:
        return sqlite3_config(op); /* the managed "is initialized?" probe */
    default:
        return sqlite3_config(op, (int)a);
    }
}

/* sqlite3_db_config, imported as (charptr), (int, ref int) and (ptr, int, int) */
EXPORT int SIf4199c70bfb81a15(sqlite3 *db, int op, intptr_t a, intptr_t b, intptr_t c)
{
    switch (op) {
    case SQLITE_DBCONFIG_MAINDBNAME:
        return sqlite3_db_config(db, op, (const char *)a);
    case SQLITE_DBCONFIG_LOOKASIDE:
        return sqlite3_db_config(db, op, (void *)a, (int)b, (int)c);
    default:
        return sqlite3_db_config(db, op, (int)a, (int *)b);
    }
}

EXPORT int SI0e7c9abcb195c68c(sqlite3 *db, int op, int v) { return sqlite3_limit(db, op, v); }
EXPORT int SI066df4a47deb7b95(sqlite3 *db, int op, int *cur, int *hi, int reset) { return sqlite3_db_status(db, op, cur, hi, reset); }
EXPORT sqlite3 *SI7f41c842e0d89557(sqlite3_stmt *s) { return sqlite3_db_handle(s); }
EXPORT int SIe68a75d48671c8a5(sqlite3 *db) { return sqlite3_db_release_memory(db); }
EXPORT const char *SI61a330d2e855b61b(sqlite3 *db, const char *name) { return sqlite3_db_filename(db, name); }
EXPORT int SI989b06a5a9b937fe(sqlite3 *db, const char *name) { return sqlite3_db_readonly(db, name); }
EXPORT sqlite3_stmt *SIae9562605f0b7c06(sqlite3 *db, sqlite3_stmt *s) { return sqlite3_next_stmt(db, s); }
EXPORT int SIdba35b6dcb77d463(sqlite3 *db, const char *sql, void *cb, void *arg, char **err)
{ return sqlite3_exec(db, sql, (int (*)(void *, int, char **, char **))cb, arg, err); }
EXPORT int SI6d14611bb8b2c8bc(int n) { return sqlite3_release_memory(n); }
EXPORT int SI3d45b939740dff51(sqlite3 *db) { return sqlite3_get_autocommit(db); }
EXPORT int SI07646c0ac405baf1(sqlite3 *db, int on) { return sqlite3_extended_result_codes(db, on); }
EXPORT int SI45d842f2d2322061(sqlite3 *db) { return sqlite3_errcode(db); }
EXPORT int SI03ee1370ff2172fd(sqlite3 *db) { return sqlite3_extended_errcode(db); }
EXPORT const char *SIdfd4d81e1791b463(int rc) { return sqlite3_errstr(rc); }
/* sqlite3_log(code, message): the managed side passes finished text, not a format */
EXPORT void SI950480ab972e108d(int code, const char *msg) { sqlite3_log(code, "%s", msg); }
EXPORT int SIb6d52d8cb2f1045a(sqlite3 *db, const char *name, int op, void *arg) { return sqlite3_file_control(db, name, op, arg); }
/* sqlite3_mprintf(text): a sqlite3_malloc'ed copy of the text */
EXPORT char *SI1c7a7970970b9619(const char *text) { return sqlite3_mprintf("%s", text); }
EXPORT int SIfdb97bb7d9d0d622(sqlite3 *db, const char *sql) { return sqlite3_declare_vtab(db, sql); }

/* online backup and incremental blob I/O */
EXPORT sqlite3_backup *SI83d1cf4976f57337(sqlite3 *d, const char *dn, sqlite3 *s, const char *sn) { return sqlite3_backup_init(d, dn, s, sn); }
EXPORT int SI8d676d5954c732bc(sqlite3_backup *b, int n) { return sqlite3_backup_step(b, n); }
EXPORT int SIa2a6050a8dbd3b7a(sqlite3_backup *b) { return sqlite3_backup_remaining(b); }
EXPORT int SI9cb7692f61998485(sqlite3_backup *b) { return sqlite3_backup_pagecount(b); }
EXPORT int SI00f2097672333949(sqlite3_blob *b) { return sqlite3_blob_close(b); }
EXPORT int SIc28b5d2d1f102994(sqlite3_blob *b) { return sqlite3_blob_bytes(b); }
EXPORT int SI327cfc7a6b1fd1fb(sqlite3 *db, const char *d, const char *t, const char *c, sqlite3_int64 row, int flags, sqlite3_blob **b)
{ return sqlite3_blob_open(db, d, t, c, row, flags, b); }
EXPORT int SIe25e8f29ef2a78eb(sqlite3_blob *b, void *buf, int n, int off) { return sqlite3_blob_read(b, buf, n, off); }
EXPORT int SI1ae480d1861ed022(sqlite3_blob *b, sqlite3_int64 row) { return sqlite3_blob_reopen(b, row); }
EXPORT int SI674c3bc07fc17979(sqlite3_blob *b, const void *buf, int n, int off) { return sqlite3_blob_write(b, buf, n, off); }
