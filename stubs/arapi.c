/* Stand-in for the AR server's C API, which can't be had here: only the functions and members that
   ARSWrapper calls, doing the work on an SQLite database. The server name is the database file's
   path; forms are its tables, fields their columns (id = position + 1), entries their rows (id =
   rowid in 15 digits). Each call empties the status list and returns 0, or 2 with one status item. */
#include <sqlite3.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/wait.h>

#pragma pack(4)
typedef struct { unsigned int cacheId; int operationTime; char user[31], password[31], language[16], server[65]; } ARControlStruct;
typedef struct { unsigned int messageType; int messageNum; char *messageText, *appendedText; } ARStatusStruct;
typedef struct { unsigned int numItems; ARStatusStruct *statusList; } ARStatusList;
typedef struct { unsigned int numItems; char (*nameList)[255]; } ARNameList;
typedef struct { unsigned int numItems; unsigned int *internalIdList; } ARInternalIdList, ARUnsignedIntList;
typedef struct { unsigned int locType; char *filename; } ARLocStruct;
typedef struct { char *name; int origSize, compSize; ARLocStruct loc; } ARAttachStruct;
typedef struct { unsigned int dataType; union { int intVal; double realVal; char *charVal; ARAttachStruct *attachVal; } u; } ARValueStruct;
typedef struct { unsigned int fieldId; ARValueStruct value; } ARFieldValueStruct;
typedef struct { unsigned int numItems; ARFieldValueStruct *fieldValueList; } ARFieldValueList;
typedef struct { unsigned int numItems; ARFieldValueList *valueListList; } ARFieldValueListList;
typedef struct { unsigned int numItems; ARValueStruct *valueList; } ARValueList;
typedef struct { unsigned int numItems; ARValueList *valueListList; } ARValueListList;
typedef struct { unsigned int numItems; char (*entryIdList)[16]; } AREntryIdList;
typedef struct { unsigned int numItems; AREntryIdList *entryIdList; } AREntryIdListList;
typedef struct { AREntryIdList entryId; char *shortDesc; } AREntryListStruct;
typedef struct { unsigned int numItems; AREntryListStruct *entryList; } AREntryListList;
typedef struct { int year, month, day; } ARDateStruct;
/* The stand-in's own qualifier: a WHERE clause and the values of its parameters. */
typedef struct { char *where; unsigned int numItems; char **values; } ARQualifierStruct;

static void clear(ARStatusList *s) { s->numItems = 0; s->statusList = NULL; }

/* Puts one error item into the status list and returns 2. */
static int fail(ARStatusList *s, int num, const char *text, const char *appended)
{
  s->numItems = 1;
  s->statusList = calloc(1, sizeof(ARStatusStruct));
  s->statusList->messageType = 2;
  s->statusList->messageNum = num;
  s->statusList->messageText = strdup(text);
  s->statusList->appendedText = appended ? strdup(appended) : NULL;
  return 2;
}

/* Opens the server's database, creating it when missing; NULL (error 90) when it can't be opened. */
static sqlite3 *open_db(ARControlStruct *c, ARStatusList *s)
{
  sqlite3 *db;
  clear(s);
  if (sqlite3_open_v2(c->server, &db, SQLITE_OPEN_READWRITE | SQLITE_OPEN_CREATE, NULL) != SQLITE_OK) {
    fail(s, 90, "Cannot open the server's database", c->server);
    sqlite3_close(db);
    return NULL;
  }
  sqlite3_db_config(db, SQLITE_DBCONFIG_DQS_DML, 0, (int *)NULL);
  return db;
}

static int sql_fail(sqlite3 *db, ARStatusList *s) { return fail(s, 552, "SQL failure", sqlite3_errmsg(db)); }

/* Prepares SELECT * on the form and the rest of the statement; NULL (error 303) when there is no such form. */
static sqlite3_stmt *select_form(sqlite3 *db, const char *form, const char *rest, ARStatusList *s)
{
  sqlite3_stmt *st = NULL;
  char *sql = sqlite3_mprintf("SELECT * FROM \"%w\"%s", form, rest);
  if (sqlite3_prepare_v2(db, sql, -1, &st, NULL) != SQLITE_OK) fail(s, 303, "No such form", form);
  sqlite3_free(sql);
  return st;
}

/* The data type of a field from its column's declared type. */
static unsigned int field_type(const char *declared)
{
  static const struct { const char *name; unsigned int type; } types[] = {
    {"INTEGER", 2}, {"REAL", 3}, {"ENUM", 6}, {"TIME", 7}, {"ATTACH", 11}, {"DATE", 13}};
  for (size_t i = 0; declared && i < sizeof types / sizeof *types; i++)
    if (!strcasecmp(declared, types[i].name)) return types[i].type;
  return 4;
}

/* Reads column i of the current row as a value of the given data type; NULL, attachments and type 0 give an empty value. */
static void get_value(sqlite3_stmt *st, int i, unsigned int type, ARValueStruct *v)
{
  v->dataType = sqlite3_column_type(st, i) == SQLITE_NULL || type == 11 ? 0 : type;
  if (v->dataType == 3) v->u.realVal = sqlite3_column_double(st, i);
  else if (v->dataType == 4) v->u.charVal = strdup((const char *)sqlite3_column_text(st, i));
  else if (v->dataType) v->u.intVal = sqlite3_column_int(st, i);
}

/* Binds a value as parameter i: an attachment binds the bytes of the file in its location. */
static int bind_value(sqlite3_stmt *st, int i, ARValueStruct *v)
{
  FILE *f;
  long n;
  char *bytes;
  switch (v->dataType) {
  case 0: return sqlite3_bind_null(st, i);
  case 3: return sqlite3_bind_double(st, i, v->u.realVal);
  case 4: return sqlite3_bind_text(st, i, v->u.charVal, -1, SQLITE_TRANSIENT);
  case 11:
    if (!(f = fopen(v->u.attachVal->loc.filename, "rb"))) return SQLITE_CANTOPEN;
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    rewind(f);
    bytes = malloc(n + 1);
    n = fread(bytes, 1, n, f);
    fclose(f);
    return sqlite3_bind_blob(st, i, bytes, n, free);
  default: return sqlite3_bind_int(st, i, v->u.intVal);
  }
}

/* Writes the values of the list into the entry whose rowid is row: field n is column n - 1. */
static int set_values(sqlite3 *db, const char *form, sqlite3_int64 row, ARFieldValueList *l, ARStatusList *s)
{
  sqlite3_stmt *st = select_form(db, form, "", s), *update = NULL;
  char *sql = sqlite3_mprintf("UPDATE \"%w\"", form);
  unsigned int i, id;
  int rc = st ? 0 : 2;
  for (i = 0; !rc && i < l->numItems; i++) {
    if ((id = l->fieldValueList[i].fieldId) < 1 || id > (unsigned int)sqlite3_column_count(st))
      rc = fail(s, 314, "No such field", NULL);
    else
      sql = sqlite3_mprintf("%z%s\"%w\" = ?", sql, i ? ", " : " SET ", sqlite3_column_name(st, id - 1));
  }
  sql = sqlite3_mprintf("%z WHERE rowid = ?", sql);
  if (!rc && sqlite3_prepare_v2(db, sql, -1, &update, NULL) != SQLITE_OK) rc = sql_fail(db, s);
  for (i = 0; !rc && i < l->numItems; i++)
    if (bind_value(update, i + 1, &l->fieldValueList[i].value) != SQLITE_OK)
      rc = fail(s, 552, "Cannot store the attachment", l->fieldValueList[i].value.u.attachVal->loc.filename);
  if (!rc) {
    sqlite3_bind_int64(update, i + 1, row);
    if (sqlite3_step(update) != SQLITE_DONE) rc = sql_fail(db, s);
    else if (!sqlite3_changes(db)) rc = fail(s, 302, "No such entry", NULL);
  }
  sqlite3_finalize(update);
  sqlite3_finalize(st);
  sqlite3_free(sql);
  return rc;
}

int ARInitialization(ARControlStruct *c, ARStatusList *s)
{
  sqlite3 *db = open_db(c, s);
  sqlite3_close(db);
  return db ? 0 : 2;
}

int ARSetServerPort(ARControlStruct *c, char *server, int port, int rpcProgramNum, ARStatusList *s)
{
  clear(s);
  return 0;
}

int ARTermination(ARControlStruct *c, ARStatusList *s)
{
  clear(s);
  return 0;
}

/* Lists the forms: the database's tables, sorted by name. */
int ARGetListSchema(ARControlStruct *c, int changedSince, unsigned int schemaType, char *name,
                    ARInternalIdList *fieldIds, ARNameList *names, ARStatusList *s)
{
  sqlite3 *db = open_db(c, s);
  sqlite3_stmt *st;
  names->numItems = 0;
  names->nameList = NULL;
  if (!db) return 2;
  sqlite3_prepare_v2(db, "SELECT name FROM sqlite_schema WHERE type = ? AND name NOT GLOB ? ORDER BY name", -1, &st, NULL);
  sqlite3_bind_text(st, 1, "table", -1, SQLITE_STATIC);
  sqlite3_bind_text(st, 2, "sqlite_*", -1, SQLITE_STATIC);
  while (sqlite3_step(st) == SQLITE_ROW) {
    names->nameList = realloc(names->nameList, (names->numItems + 1) * sizeof *names->nameList);
    snprintf(names->nameList[names->numItems++], 255, "%s", sqlite3_column_text(st, 0));
  }
  sqlite3_finalize(st);
  sqlite3_close(db);
  return 0;
}

/* Gives the ids, names and data types of all the form's fields. */
int ARGetMultipleFields(ARControlStruct *c, char *schema, ARInternalIdList *idsWanted, void *exist,
                        ARInternalIdList *ids, ARNameList *names, void *mapping, ARUnsignedIntList *types,
                        void *p8, void *p9, void *p10, void *p11, void *p12, void *p13, void *p14,
                        void *p15, void *p16, void *p17, void *p18, ARStatusList *s)
{
  sqlite3 *db = open_db(c, s);
  sqlite3_stmt *st;
  int i, n;
  ids->numItems = names->numItems = types->numItems = 0;
  ids->internalIdList = types->internalIdList = NULL;
  names->nameList = NULL;
  if (!db || !(st = select_form(db, schema, "", s))) {
    sqlite3_close(db);
    return 2;
  }
  n = sqlite3_column_count(st);
  ids->internalIdList = malloc(n * sizeof(unsigned int));
  types->internalIdList = malloc(n * sizeof(unsigned int));
  names->nameList = malloc(n * sizeof *names->nameList);
  for (i = 0; i < n; i++) {
    ids->internalIdList[i] = i + 1;
    snprintf(names->nameList[i], 255, "%s", sqlite3_column_name(st, i));
    types->internalIdList[i] = field_type(sqlite3_column_decltype(st, i));
  }
  ids->numItems = names->numItems = types->numItems = n;
  sqlite3_finalize(st);
  sqlite3_close(db);
  return 0;
}

/* Turns a qualification into a WHERE clause: 'Field' becomes a quoted column, "text" a parameter. */
int ARLoadARQualifierStruct(ARControlStruct *c, char *schema, char *displayTag, char *text,
                            ARQualifierStruct *q, ARStatusList *s)
{
  char *w, *end;
  clear(s);
  q->where = w = malloc(2 * strlen(text) + 2);
  q->numItems = 0;
  q->values = NULL;
  for (; *text; text++) {
    if ((*text == '\'' || *text == '"') && (end = strchr(text + 1, *text))) {
      if (*text == '"') {
        q->values = realloc(q->values, (q->numItems + 1) * sizeof(char *));
        q->values[q->numItems++] = strndup(text + 1, end - text - 1);
        *w++ = '?';
      } else {
        *w++ = '"';
        while (++text < end) {
          if (*text == '"') *w++ = '"';
          *w++ = *text;
        }
        *w++ = '"';
      }
      text = end;
    } else
      *w++ = *text;
  }
  strcpy(w, w == q->where ? "1" : "");
  return 0;
}

void FreeARQualifierStruct(ARQualifierStruct *q, unsigned char freeStruct)
{
  for (unsigned int i = 0; i < q->numItems; i++) free(q->values[i]);
  free(q->values);
  free(q->where);
  if (freeStruct) free(q);
}

/* Lists the ids of the entries that match the qualifier, from firstRetrieve, at most maxRetrieve (0: all). */
int ARGetListEntry(ARControlStruct *c, char *schema, ARQualifierStruct *q, void *fields, void *sort,
                   unsigned int firstRetrieve, unsigned int maxRetrieve, AREntryListList *list,
                   unsigned int *numMatches, ARStatusList *s)
{
  sqlite3 *db = open_db(c, s);
  sqlite3_stmt *st;
  char *sql;
  unsigned int i;
  AREntryListStruct *e;
  list->numItems = 0;
  list->entryList = NULL;
  if (!db) return 2;
  sql = sqlite3_mprintf("SELECT rowid FROM \"%w\" WHERE %s ORDER BY rowid LIMIT ? OFFSET ?", schema, q->where);
  if (sqlite3_prepare_v2(db, sql, -1, &st, NULL) != SQLITE_OK) {
    sqlite3_free(sql);
    sql_fail(db, s);
    sqlite3_close(db);
    return 2;
  }
  sqlite3_free(sql);
  for (i = 0; i < q->numItems; i++) sqlite3_bind_text(st, i + 1, q->values[i], -1, SQLITE_STATIC);
  sqlite3_bind_int64(st, i + 1, maxRetrieve ? (sqlite3_int64)maxRetrieve : -1);
  sqlite3_bind_int64(st, i + 2, firstRetrieve);
  while (sqlite3_step(st) == SQLITE_ROW) {
    list->entryList = realloc(list->entryList, (list->numItems + 1) * sizeof(AREntryListStruct));
    e = &list->entryList[list->numItems++];
    e->entryId.numItems = 1;
    e->entryId.entryIdList = malloc(16);
    snprintf(e->entryId.entryIdList[0], 16, "%015lld", sqlite3_column_int64(st, 0));
    e->shortDesc = NULL;
  }
  sqlite3_finalize(st);
  sqlite3_close(db);
  return 0;
}

void FreeAREntryListList(AREntryListList *l, unsigned char freeStruct)
{
  for (unsigned int i = 0; i < l->numItems; i++) {
    free(l->entryList[i].entryId.entryIdList);
    free(l->entryList[i].shortDesc);
  }
  free(l->entryList);
  if (freeStruct) free(l);
}

/* Gives all the fields of each entry named, in the order of the form's columns. */
int ARGetMultipleEntries(ARControlStruct *c, char *schema, AREntryIdListList *ids, ARInternalIdList *fieldIds,
                         void *exist, ARFieldValueListList *out, ARStatusList *s)
{
  sqlite3 *db = open_db(c, s);
  sqlite3_stmt *st;
  ARFieldValueList *row;
  unsigned int i;
  int j, n, rc = 0;
  out->numItems = 0;
  out->valueListList = NULL;
  if (!db || !(st = select_form(db, schema, " WHERE rowid = ?", s))) {
    sqlite3_close(db);
    return 2;
  }
  n = sqlite3_column_count(st);
  out->valueListList = calloc(ids->numItems, sizeof(ARFieldValueList));
  for (i = 0; i < ids->numItems; i++) {
    sqlite3_reset(st);
    sqlite3_bind_int64(st, 1, atoll(ids->entryIdList[i].entryIdList[0]));
    if (sqlite3_step(st) != SQLITE_ROW) {
      rc = fail(s, 302, "No such entry", ids->entryIdList[i].entryIdList[0]);
      break;
    }
    row = &out->valueListList[out->numItems++];
    row->numItems = n;
    row->fieldValueList = calloc(n, sizeof(ARFieldValueStruct));
    for (j = 0; j < n; j++) {
      row->fieldValueList[j].fieldId = j + 1;
      get_value(st, j, field_type(sqlite3_column_decltype(st, j)), &row->fieldValueList[j].value);
    }
  }
  sqlite3_finalize(st);
  sqlite3_close(db);
  return rc;
}

static void free_values(ARValueStruct *v, unsigned int n)
{
  for (unsigned int i = 0; i < n; i++)
    if (v[i].dataType == 4) free(v[i].u.charVal);
}

void FreeARFieldValueListList(ARFieldValueListList *l, unsigned char freeStruct)
{
  for (unsigned int i = 0; i < l->numItems; i++) {
    for (unsigned int j = 0; j < l->valueListList[i].numItems; j++)
      free_values(&l->valueListList[i].fieldValueList[j].value, 1);
    free(l->valueListList[i].fieldValueList);
  }
  free(l->valueListList);
  if (freeStruct) free(l);
}

/* Adds an entry with the values, and its id in field 1; id receives it. */
int ARCreateEntry(ARControlStruct *c, char *schema, ARFieldValueList *l, char *id, ARStatusList *s)
{
  sqlite3 *db = open_db(c, s);
  char *sql;
  int rc;
  ARFieldValueList all = {l->numItems + 1, NULL};
  if (!db) return 2;
  sql = sqlite3_mprintf("INSERT INTO \"%w\" DEFAULT VALUES", schema);
  rc = sqlite3_exec(db, "BEGIN", NULL, NULL, NULL) || sqlite3_exec(db, sql, NULL, NULL, NULL) ? sql_fail(db, s) : 0;
  sqlite3_free(sql);
  if (!rc) {
    snprintf(id, 16, "%015lld", sqlite3_last_insert_rowid(db));
    all.fieldValueList = malloc(all.numItems * sizeof(ARFieldValueStruct));
    all.fieldValueList[0] = (ARFieldValueStruct){1, {4, {.charVal = id}}};
    memcpy(all.fieldValueList + 1, l->fieldValueList, l->numItems * sizeof(ARFieldValueStruct));
    rc = set_values(db, schema, sqlite3_last_insert_rowid(db), &all, s);
    free(all.fieldValueList);
  }
  if (!rc) sqlite3_exec(db, "COMMIT", NULL, NULL, NULL);
  sqlite3_close(db);
  return rc;
}

int ARSetEntry(ARControlStruct *c, char *schema, AREntryIdList *id, ARFieldValueList *l, int getTime,
               unsigned int option, ARStatusList *s)
{
  sqlite3 *db = open_db(c, s);
  int rc = db ? set_values(db, schema, atoll(id->entryIdList[0]), l, s) : 2;
  sqlite3_close(db);
  return rc;
}

/* Writes the attachment in field fieldId of the entry into the file named in loc. */
int ARGetEntryBLOB(ARControlStruct *c, char *schema, AREntryIdList *id, unsigned int fieldId,
                   ARLocStruct *loc, ARStatusList *s)
{
  sqlite3 *db = open_db(c, s);
  sqlite3_stmt *st;
  FILE *f;
  int rc = 2;
  if (db && (st = select_form(db, schema, " WHERE rowid = ?", s))) {
    sqlite3_bind_int64(st, 1, atoll(id->entryIdList[0]));
    if (fieldId < 1 || fieldId > (unsigned int)sqlite3_column_count(st))
      fail(s, 314, "No such field", NULL);
    else if (sqlite3_step(st) != SQLITE_ROW || sqlite3_column_type(st, fieldId - 1) != SQLITE_BLOB)
      fail(s, 302, "No such entry or no attachment", id->entryIdList[0]);
    else if (!(f = fopen(loc->filename, "wb")))
      fail(s, 552, "Cannot write the file", loc->filename);
    else {
      fwrite(sqlite3_column_blob(st, fieldId - 1), 1, sqlite3_column_bytes(st, fieldId - 1), f);
      rc = fclose(f) ? fail(s, 552, "Cannot write the file", loc->filename) : 0;
    }
    sqlite3_finalize(st);
  }
  sqlite3_close(db);
  return rc;
}

/* Runs the SQL as given; each row's values are typed by what SQLite returns. */
int ARGetListSQL(ARControlStruct *c, char *sql, unsigned int maxRetrieve, ARValueListList *out,
                 unsigned int *numMatches, ARStatusList *s)
{
  static const unsigned int by_value[] = {0, 2, 3, 4, 0, 0};
  sqlite3 *db = open_db(c, s);
  sqlite3_stmt *st = NULL;
  ARValueList *row;
  int j, n, rc;
  out->numItems = 0;
  out->valueListList = NULL;
  if (!db) return 2;
  if (sqlite3_prepare_v2(db, sql, -1, &st, NULL) != SQLITE_OK) rc = sql_fail(db, s);
  else {
    n = sqlite3_column_count(st);
    while ((rc = sqlite3_step(st)) == SQLITE_ROW) {
      out->valueListList = realloc(out->valueListList, (out->numItems + 1) * sizeof(ARValueList));
      row = &out->valueListList[out->numItems++];
      row->numItems = n;
      row->valueList = calloc(n, sizeof(ARValueStruct));
      for (j = 0; j < n; j++) get_value(st, j, by_value[sqlite3_column_type(st, j)], &row->valueList[j]);
    }
    rc = rc == SQLITE_DONE ? 0 : sql_fail(db, s);
  }
  sqlite3_finalize(st);
  sqlite3_close(db);
  return rc;
}

void FreeARValueListList(ARValueListList *l, unsigned char freeStruct)
{
  for (unsigned int i = 0; i < l->numItems; i++) {
    free_values(l->valueListList[i].valueList, l->valueListList[i].numItems);
    free(l->valueListList[i].valueList);
  }
  free(l->valueListList);
  if (freeStruct) free(l);
}

void FreeARNameList(ARNameList *l, unsigned char freeStruct)
{
  free(l->nameList);
  if (freeStruct) free(l);
}

void FreeARInternalIdList(ARInternalIdList *l, unsigned char freeStruct)
{
  free(l->internalIdList);
  if (freeStruct) free(l);
}

void FreeARUnsignedIntList(ARUnsignedIntList *l, unsigned char freeStruct)
{
  FreeARInternalIdList(l, freeStruct);
}

/* Runs the command on this machine: returnString gets what it printed, returnStatus its exit code. */
int ARExecuteProcess(ARControlStruct *c, char *command, int *returnStatus, char **returnString, ARStatusList *s)
{
  FILE *p;
  size_t n = 0, got;
  char *text = malloc(4097);
  clear(s);
  if (!(p = popen(command, "r"))) {
    free(text);
    return fail(s, 552, "Cannot run the process", command);
  }
  while ((got = fread(text + n, 1, 4096, p)) > 0) text = realloc(text, (n += got) + 4097);
  text[n] = 0;
  *returnStatus = WEXITSTATUS(pclose(p));
  *returnString = text;
  return 0;
}

/* Julian dates are Julian day numbers of the Gregorian calendar. */
int ARDateToJulianDate(ARControlStruct *c, ARDateStruct *date, int *julian, ARStatusList *s)
{
  int a = (14 - date->month) / 12, y = date->year + 4800 - a, m = date->month + 12 * a - 3;
  clear(s);
  if (date->month < 1 || date->month > 12 || date->day < 1 || date->day > 31)
    return fail(s, 9000, "Invalid date", NULL);
  *julian = date->day + (153 * m + 2) / 5 + 365 * y + y / 4 - y / 100 + y / 400 - 32045;
  return 0;
}

int ARJulianDateToDate(ARControlStruct *c, int julian, ARDateStruct *date, ARStatusList *s)
{
  int f = julian + 1401 + (4 * julian + 274277) / 146097 * 3 / 4 - 38, e = 4 * f + 3, h = e % 1461 / 4 * 5 + 2;
  clear(s);
  date->day = h % 153 / 5 + 1;
  date->month = (h / 153 + 2) % 12 + 1;
  date->year = e / 1461 - 4716 + (14 - date->month) / 12;
  return 0;
}
