/*
 * Stand-in for SQLite.Interop.dll, the native part of System.Data.SQLite 1.0.111 (its Linux build
 * has no sqlite3_key and there is none for Arm).
 *
 * System.Data.SQLite calls the plain sqlite3_* functions and a set of *_interop / interop_* helpers
 * in "SQLite.Interop.dll". This library is linked against Debian's libsqlcipher, which supplies
 * every plain sqlite3_* function (sqlite3_key included); Mono finds those through this library's
 * dependencies. Here are only the helpers libsqlcipher lacks, written from the DllImport
 * signatures in System.Data.SQLite.dll: most return a string together with its length in bytes,
 * or call the matching sqlite3_* function.
 *
 * Built with gcc by stubs/SQLite.Interop/SQLite.Interop.csproj; System.Data.SQLite.dll.config maps
 * "SQLite.Interop.dll" to the built libSQLite.Interop.so for Mono.
 */
#define SQLITE_HAS_CODEC 1
#include <sqlcipher/sqlite3.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

static int utf16_bytes(const void *p)
{
    const unsigned short *s = (const unsigned short *)p;
    int n = 0;
    if (!s) return 0;
    while (s[n]) n++;
    return n * 2;
}

/* A UTF-8 string and its length in bytes (0 for NULL). */
static const char *utf8_len(const char *s, int *len)
{
    *len = s ? (int)strlen(s) : 0;
    return s;
}

static const void *utf16_len(const void *s, int *len)
{
    *len = utf16_bytes(s);
    return s;
}

/* ---- versions and compile options of this library ---- */

EXPORT const char *interop_libversion(void) { return "1.0.111.0"; }

EXPORT const char *interop_sourceid(void) { return "stubs/SQLite.Interop over libsqlcipher"; }

/* This library adds no compile options of its own: the SQLite library's options are reported. */
EXPORT int interop_compileoption_used(const char *zOptName) { return sqlite3_compileoption_used(zOptName); }

EXPORT const char *interop_compileoption_get(int n) { return sqlite3_compileoption_get(n); }

/* ---- connections ---- */

/* last_rows_affected(): rows changed by the connection's last statement. The Entity Framework
 * provider checks it after each INSERT/UPDATE/DELETE it sends. */
static void last_rows_affected(sqlite3_context *context, int argc, sqlite3_value **argv)
{
    (void)argc; (void)argv;
    sqlite3_result_int(context, sqlite3_changes(sqlite3_context_db_handle(context)));
}

static int open_db(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **db, int utf16)
{
    int rc = sqlite3_open_v2(filename, db, flags, vfs);
    if (rc == SQLITE_OK && utf16)
        rc = sqlite3_exec(*db, "PRAGMA encoding = 'UTF-16';", 0, 0, 0);
    if (rc == SQLITE_OK && extFuncs)
        rc = sqlite3_create_function(*db, "last_rows_affected", 0, SQLITE_UTF8, 0, last_rows_affected, 0, 0);
    if (rc != SQLITE_OK && *db) {
        sqlite3_close(*db);
        *db = 0;
    }
    return rc;
}

/* extFuncs asks for the library's extension functions (here only last_rows_affected). */
EXPORT int sqlite3_open_interop(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **db)
{
    return open_db(filename, vfs, flags, extFuncs, db, 0);
}

/* The file name comes as UTF-8 as well; the new database uses UTF-16 text. */
EXPORT int sqlite3_open16_interop(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **db)
{
    return open_db(filename, vfs, flags, extFuncs, db, 1);
}

/* close_v2 lets the connection close once its remaining statements are finalized. */
EXPORT int sqlite3_close_interop(sqlite3 *db) { return sqlite3_close_v2(db); }

EXPORT int sqlite3_changes_interop(sqlite3 *db) { return sqlite3_changes(db); }

EXPORT const char *sqlite3_errmsg_interop(sqlite3 *db, int *len) { return utf8_len(sqlite3_errmsg(db), len); }

EXPORT int sqlite3_malloc_size_interop(void *p) { return (int)sqlite3_msize(p); }

/* ---- statements ---- */

EXPORT int sqlite3_prepare_interop(sqlite3 *db, const char *sql, int nBytes, sqlite3_stmt **stmt,
                                   const char **remain, int *nRemain)
{
    const char *tail = 0;
    int rc = sqlite3_prepare_v2(db, sql, nBytes, stmt, &tail);
    *remain = tail;
    *nRemain = tail ? nBytes - (int)(tail - sql) : 0;
    return rc;
}

EXPORT int sqlite3_finalize_interop(sqlite3_stmt *stmt) { return sqlite3_finalize(stmt); }

EXPORT int sqlite3_reset_interop(sqlite3_stmt *stmt) { return sqlite3_reset(stmt); }

EXPORT const char *sqlite3_bind_parameter_name_interop(sqlite3_stmt *stmt, int i, int *len)
{
    return utf8_len(sqlite3_bind_parameter_name(stmt, i), len);
}

#define COLUMN_TEXT(name) \
    EXPORT const char *sqlite3_##name##_interop(sqlite3_stmt *stmt, int i, int *len) \
    { return utf8_len(sqlite3_##name(stmt, i), len); } \
    EXPORT const void *sqlite3_##name##16_interop(sqlite3_stmt *stmt, int i, int *len) \
    { return utf16_len(sqlite3_##name##16(stmt, i), len); }

COLUMN_TEXT(column_name)
COLUMN_TEXT(column_decltype)
COLUMN_TEXT(column_database_name)
COLUMN_TEXT(column_table_name)
COLUMN_TEXT(column_origin_name)

/* Column and value text may hold NUL bytes: the length comes from SQLite, after the text. */
EXPORT const unsigned char *sqlite3_column_text_interop(sqlite3_stmt *stmt, int i, int *len)
{
    const unsigned char *text = sqlite3_column_text(stmt, i);
    *len = sqlite3_column_bytes(stmt, i);
    return text;
}

EXPORT const void *sqlite3_column_text16_interop(sqlite3_stmt *stmt, int i, int *len)
{
    const void *text = sqlite3_column_text16(stmt, i);
    *len = sqlite3_column_bytes16(stmt, i);
    return text;
}

EXPORT const unsigned char *sqlite3_value_text_interop(sqlite3_value *value, int *len)
{
    const unsigned char *text = sqlite3_value_text(value);
    *len = sqlite3_value_bytes(value);
    return text;
}

EXPORT const void *sqlite3_value_text16_interop(sqlite3_value *value, int *len)
{
    const void *text = sqlite3_value_text16(value);
    *len = sqlite3_value_bytes16(value);
    return text;
}

EXPORT int sqlite3_table_column_metadata_interop(sqlite3 *db, const char *dbName, const char *tblName,
                                                 const char *colName, const char **dataType,
                                                 const char **collSeq, int *notNull, int *primaryKey,
                                                 int *autoInc, int *dtLen, int *csLen)
{
    int rc = sqlite3_table_column_metadata(db, dbName, tblName, colName, dataType, collSeq,
                                           notNull, primaryKey, autoInc);
    if (rc == SQLITE_OK) {
        utf8_len(*dataType, dtLen);
        utf8_len(*collSeq, csLen);
    }
    return rc;
}

/* ---- backups, blobs, functions ---- */

EXPORT int sqlite3_backup_finish_interop(sqlite3_backup *backup) { return sqlite3_backup_finish(backup); }

EXPORT int sqlite3_blob_close_interop(sqlite3_blob *blob) { return sqlite3_blob_close(blob); }

/* needCollSeq asks the original library to remember the calling collation for the function;
 * the public API has no such thing (see sqlite3_context_collseq_interop). */
EXPORT int sqlite3_create_function_interop(sqlite3 *db, const char *name, int nArgs, int nType, void *pvUser,
                                           void (*func)(sqlite3_context *, int, sqlite3_value **),
                                           void (*fstep)(sqlite3_context *, int, sqlite3_value **),
                                           void (*ffinal)(sqlite3_context *), int needCollSeq)
{
    (void)needCollSeq;
    return sqlite3_create_function(db, name, nArgs, nType, pvUser, func, fstep, ffinal);
}

/* ---- helpers that need SQLite's internal structures ----
 * The public SQLite API gives no access to a function's calling collation, to a statement's
 * b-tree cursors or to an index column's conflict action, so these report what the public API
 * can: no collation (BINARY comparison), and SQLITE_ERROR for cursors and index details. */

EXPORT const char *sqlite3_context_collseq_interop(sqlite3_context *context, int *type, int *enc, int *len)
{
    (void)context;
    *type = 0;
    *enc = 0;
    *len = 0;
    return 0;
}

EXPORT int sqlite3_context_collcompare_interop(sqlite3_context *context, const void *p1, int p1len,
                                               const void *p2, int p2len)
{
    int n = p1len < p2len ? p1len : p2len;
    int c = memcmp(p1, p2, (size_t)n);
    (void)context;
    if (c) return c < 0 ? -1 : 1;
    return p1len == p2len ? 0 : (p1len < p2len ? -1 : 1);
}

EXPORT int sqlite3_cursor_rowid_interop(sqlite3_stmt *stmt, int cursor, sqlite3_int64 *rowid)
{
    (void)stmt; (void)cursor; (void)rowid;
    return SQLITE_ERROR;
}

EXPORT int sqlite3_table_cursor_interop(sqlite3_stmt *stmt, int iDb, int tableRootPage)
{
    (void)stmt; (void)iDb; (void)tableRootPage;
    return -1;
}

EXPORT int sqlite3_index_column_info_interop(sqlite3 *db, const char *catalog, const char *indexName,
                                             const char *columnName, int *sortOrder, int *onError,
                                             const char **collation, int *collLen)
{
    (void)db; (void)catalog; (void)indexName; (void)columnName;
    (void)sortOrder; (void)onError; (void)collation; (void)collLen;
    return SQLITE_ERROR;
}
