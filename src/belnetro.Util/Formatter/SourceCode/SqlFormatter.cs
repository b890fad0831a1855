/*
 * Renders a T-SQL script as syntax-highlighted HTML. FormatNow parses the input with the ScriptDom
 * SQL Server 2008 parser and regenerates it with fixed layout options. It then parses the
 * regenerated text again and walks that token stream. Each token is written as a span whose class
 * is "CodeSql" followed by either a colour suffix from a word table or the token type name. Format
 * wraps whatever FormatNow returns in an outer div and code element. The word table is filled once
 * per instance in the constructor and afterwards only read, and GetTokens lists the token type
 * names a stylesheet can target.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;


using System.Windows.Forms;
using System.IO;
using System.Net;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace belnetro.Util.Formatter.SourceCode
{
    /// <summary>
    /// SqlFormatter
    /// </summary>
    class SqlFormatter : CodeFormatter
    {
        /// <summary>
        /// Filled only in the constructor and read in FormatNow once for each token of type
        /// Identifier. It is a non-generic Hashtable with the default comparer, so keys match by
        /// ordinal, case-sensitive string equality; that is why FormatNow lowercases the token text
        /// before the lookup. Every value stored is a string, which the "as string" cast in
        /// FormatNow relies on to turn a hit into a non-null suffix and a miss into null.
        /// </summary>
        private Hashtable htable;
        #region Instance

        /// <summary>
        /// Runs the base constructor first and then fills htable. Because the table belongs to the
        /// instance and nothing changes it after this point, one formatter can serve any number of
        /// Format calls. Each new instance repeats all the Add calls.
        /// </summary>
        public SqlFormatter()
            : base()
        {
              // Maps a lowercase T-SQL word to the suffix of the CSS class used for highlighting.
              // The class becomes "CodeSql" plus this value, so "select" gets the class
              // "CodeSqlIdentifierBlue". Keys are compared with the whole text of one token after
              // lowercasing. Hashtable.Add throws on a duplicate key, so each word may appear only
              // once or the constructor fails.
              htable = new Hashtable();
              
              // Built-in functions and system variables use the "IdentifierPink" suffix. Reserved
              // words use "IdentifierBlue". The few Gray, Green and Brown entries give their own
              // class suffixes.
              htable.Add("$partition", "IdentifierPink");
              // The system-variable keys keep their "@@" prefix because the lookup compares the
              // whole text of a single token. "@@ROWCOUNT" lowercases to "@@rowcount" and would
              // find "IdentifierPink", but only when the parser hands that text over as an
              // Identifier token. A token of any other type never reaches the table and is styled
              // by its type name instead.
              htable.Add("@@connections", "IdentifierPink");
              htable.Add("@@cpu_busy", "IdentifierPink");
              htable.Add("@@cursor_rows", "IdentifierPink");
              htable.Add("@@datefirst", "IdentifierPink");
              htable.Add("@@dbts", "IdentifierPink");
              // A value is only a class suffix and carries no meaning beyond that. "@@error" here
              // and "error_number" further down both yield "CodeSqlIdentifierPink", so the page
              // shows them alike.
              htable.Add("@@error", "IdentifierPink");
              htable.Add("@@fetch_status", "IdentifierPink");
              htable.Add("@@identity", "IdentifierPink");
              htable.Add("@@idle", "IdentifierPink");
              htable.Add("@@io_busy", "IdentifierPink");
              htable.Add("@@langid", "IdentifierPink");
              htable.Add("@@language", "IdentifierPink");
              htable.Add("@@lock_timeout", "IdentifierPink");
              htable.Add("@@max_connections", "IdentifierPink");
              htable.Add("@@max_precision", "IdentifierPink");
              htable.Add("@@nestlevel", "IdentifierPink");
              htable.Add("@@options", "IdentifierPink");
              htable.Add("@@pack_received", "IdentifierPink");
              htable.Add("@@pack_sent", "IdentifierPink");
              htable.Add("@@packet_errors", "IdentifierPink");
              htable.Add("@@procid", "IdentifierPink");
              htable.Add("@@remserver", "IdentifierPink");
              htable.Add("@@rowcount", "IdentifierPink");
              htable.Add("@@servername", "IdentifierPink");
              htable.Add("@@servicename", "IdentifierPink");
              htable.Add("@@spid", "IdentifierPink");
              htable.Add("@@textsize", "IdentifierPink");
              htable.Add("@@timeticks", "IdentifierPink");
              htable.Add("@@total_errors", "IdentifierPink");
              htable.Add("@@total_read", "IdentifierPink");
              htable.Add("@@total_write", "IdentifierPink");
              htable.Add("@@trancount", "IdentifierPink");
              htable.Add("@@version", "IdentifierPink");
              // From here the keys run in alphabetical order. The order of Add calls has no effect
              // on lookup, since Hashtable finds keys by hash. It only makes a duplicate easier to
              // spot before Add throws an ArgumentException during construction.
              htable.Add("abs", "IdentifierPink");
              htable.Add("absolute", "IdentifierBlue");
              htable.Add("acos", "IdentifierPink");
              htable.Add("action", "IdentifierBlue");
              htable.Add("ada", "IdentifierBlue");
              htable.Add("add", "IdentifierBlue");
              htable.Add("admin", "IdentifierBlue");
              htable.Add("after", "IdentifierBlue");
              htable.Add("aggregate", "IdentifierBlue");
              htable.Add("alias", "IdentifierBlue");
              htable.Add("all", "IdentifierBlue");
              htable.Add("allocate", "IdentifierBlue");
              htable.Add("alter", "IdentifierBlue");
              htable.Add("and", "IdentifierBlue");
              htable.Add("any", "IdentifierBlue");
              htable.Add("app_name", "IdentifierPink");
              htable.Add("applock_mode", "IdentifierPink");
              htable.Add("applock_test", "IdentifierPink");
              htable.Add("are", "IdentifierBlue");
              htable.Add("array", "IdentifierBlue");
              htable.Add("as", "IdentifierBlue");
              htable.Add("asc", "IdentifierBlue");
              htable.Add("ascii", "IdentifierPink");
              htable.Add("asensitive", "IdentifierBlue");
              htable.Add("asin", "IdentifierPink");
              htable.Add("assemblyproperty", "IdentifierPink");
              htable.Add("assertion", "IdentifierBlue");
              htable.Add("asymmetric", "IdentifierBlue");
              htable.Add("at", "IdentifierBlue");
              htable.Add("atan", "IdentifierPink");
              htable.Add("atn2", "IdentifierPink");
              htable.Add("atomic", "IdentifierBlue");
              htable.Add("authorization", "IdentifierBlue");
              htable.Add("avg", "IdentifierPink");
              htable.Add("backup", "IdentifierBlue");
              htable.Add("before", "IdentifierBlue");
              // Reserved words such as this one use the Blue suffix. The generator writes keywords
              // in lowercase (KeywordCasing.Lowercase), so after the reparse a keyword token's
              // text is usually already lowercase and the ToLower call in FormatNow leaves it
              // unchanged.
              htable.Add("begin", "IdentifierBlue");
              htable.Add("between", "IdentifierBlue");
              htable.Add("binary", "IdentifierBlue");
              htable.Add("binary_checksum", "IdentifierPink");
              htable.Add("bit", "IdentifierBlue");
              htable.Add("bit_length", "IdentifierBlue");
              htable.Add("blob", "IdentifierBlue");
              htable.Add("boolean", "IdentifierBlue");
              htable.Add("both", "IdentifierBlue");
              htable.Add("breadth", "IdentifierBlue");
              htable.Add("break", "IdentifierBlue");
              htable.Add("browse", "IdentifierBlue");
              htable.Add("bulk", "IdentifierBlue");
              htable.Add("by", "IdentifierBlue");
              htable.Add("call", "IdentifierBlue");
              htable.Add("called", "IdentifierBlue");
              htable.Add("cardinality", "IdentifierBlue");
              htable.Add("cascade", "IdentifierBlue");
              htable.Add("cascaded", "IdentifierBlue");
              htable.Add("case", "IdentifierBlue");
              // "cast" takes the Blue suffix while "try_cast" further down takes Pink. Each word
              // is classed by its own entry, and nothing links related words.
              htable.Add("cast", "IdentifierBlue");
              htable.Add("cast convert  ", "IdentifierPink");
              htable.Add("catalog", "IdentifierBlue");
              htable.Add("ceiling", "IdentifierPink");
              htable.Add("certencoded", "IdentifierPink");
              htable.Add("certprivatekey", "IdentifierPink");
              htable.Add("char", "IdentifierBlue");
              htable.Add("char_length", "IdentifierBlue");
              htable.Add("character", "IdentifierBlue");
              htable.Add("character_length", "IdentifierBlue");
              htable.Add("charindex", "IdentifierPink");
              htable.Add("check", "IdentifierBlue");
              htable.Add("checkpoint", "IdentifierBlue");
              htable.Add("checksum", "IdentifierPink");
              htable.Add("checksum_agg", "IdentifierPink");
              htable.Add("class", "IdentifierBlue");
              htable.Add("clob", "IdentifierBlue");
              htable.Add("close", "IdentifierBlue");
              htable.Add("clustered", "IdentifierBlue");
              // Colour is chosen per key, not by whether the word is a function. "coalesce" and
              // "nullif" use Blue here, while "isnull" further down uses Pink. COALESCE and ISNULL
              // in one query therefore come out in different classes when both arrive as
              // Identifier tokens.
              htable.Add("coalesce", "IdentifierBlue");
              htable.Add("col_length", "IdentifierPink");
              htable.Add("col_name", "IdentifierPink");
              htable.Add("collate", "IdentifierBlue");
              htable.Add("collation", "IdentifierBlue");
              htable.Add("collect", "IdentifierBlue");
              htable.Add("column", "IdentifierBlue");
              htable.Add("columnproperty", "IdentifierPink");
              htable.Add("commit", "IdentifierBlue");
              htable.Add("completion", "IdentifierBlue");
              htable.Add("compute", "IdentifierBlue");
              htable.Add("concat", "IdentifierPink");
              htable.Add("condition", "IdentifierBlue");
              htable.Add("connect", "IdentifierBlue");
              htable.Add("connection", "IdentifierBlue");
              htable.Add("connectionproperty", "IdentifierPink");
              htable.Add("constraint", "IdentifierBlue");
              htable.Add("constraints", "IdentifierBlue");
              htable.Add("constructor", "IdentifierBlue");
              htable.Add("contains", "IdentifierBlue");
              htable.Add("containstable", "IdentifierBlue");
              htable.Add("context_info", "IdentifierPink");
              htable.Add("continue", "IdentifierBlue");
              // "convert" maps to Blue and "try_convert" maps to Pink. Both entries are needed
              // because a lookup is an exact match of the whole token text.
              htable.Add("convert", "IdentifierBlue");
              htable.Add("corr", "IdentifierBlue");
              htable.Add("corresponding", "IdentifierBlue");
              htable.Add("cos", "IdentifierPink");
              htable.Add("cot", "IdentifierPink");
              // A lookup never matches by prefix, so "count_big" needs its own entry on the next
              // line. Without it, a COUNT_BIG token would miss the table and get the plain
              // "CodeSqlIdentifier" class rather than falling back to this entry.
              htable.Add("count", "IdentifierPink");
              htable.Add("count_big", "IdentifierPink");
              htable.Add("covar_pop", "IdentifierBlue");
              htable.Add("covar_samp", "IdentifierBlue");
              htable.Add("create", "IdentifierBlue");
              htable.Add("cross", "IdentifierBlue");
              htable.Add("cube", "IdentifierBlue");
              htable.Add("cume_dist", "IdentifierBlue");
              htable.Add("current", "IdentifierBlue");
              htable.Add("current_catalog", "IdentifierBlue");
              // "current_date" and "current_time" take the Blue suffix, but "current_timestamp"
              // and "current_user" below take Pink. Words from the same family can therefore
              // render in different colours.
              htable.Add("current_date", "IdentifierBlue");
              htable.Add("current_default_transform_group", "IdentifierBlue");
              htable.Add("current_path", "IdentifierBlue");
              htable.Add("current_request_id", "IdentifierPink");
              htable.Add("current_role", "IdentifierBlue");
              htable.Add("current_schema", "IdentifierBlue");
              htable.Add("current_time", "IdentifierBlue");
              htable.Add("current_timestamp", "IdentifierPink");
              htable.Add("current_transform_group_for_type", "IdentifierBlue");
              htable.Add("current_user", "IdentifierPink");
              htable.Add("cursor", "IdentifierBlue");
              htable.Add("cursor_status", "IdentifierPink");
              htable.Add("cycle", "IdentifierBlue");
              htable.Add("data", "IdentifierBlue");
              htable.Add("database", "IdentifierBlue");
              htable.Add("database_principal_id", "IdentifierPink");
              htable.Add("databasepropertyex", "IdentifierPink");
              htable.Add("date", "IdentifierBlue");
              htable.Add("dateadd", "IdentifierPink");
              htable.Add("datediff", "IdentifierPink");
              htable.Add("datename", "IdentifierPink");
              htable.Add("datepart", "IdentifierPink");
              // Any Identifier token whose lowercased text equals a key is coloured, even when the
              // word names a user's own column. A column called "Day" lowercases to "day", hits
              // this entry and gets "CodeSqlIdentifierPink", the same class as the DAY function.
              // The table has no way to tell the two uses apart.
              htable.Add("day", "IdentifierPink");
              htable.Add("db_id", "IdentifierPink");
              htable.Add("db_name", "IdentifierPink");
              htable.Add("dbcc", "IdentifierBlue");
              htable.Add("deallocate", "IdentifierBlue");
              htable.Add("dec", "IdentifierBlue");
              htable.Add("decimal", "IdentifierBlue");
              htable.Add("declare", "IdentifierBlue");
              htable.Add("default", "IdentifierBlue");
              htable.Add("deferrable", "IdentifierBlue");
              htable.Add("deferred", "IdentifierBlue");
              htable.Add("degrees", "IdentifierPink");
              htable.Add("delete", "IdentifierBlue");
              htable.Add("dense_rank", "IdentifierPink");
              htable.Add("deny", "IdentifierBlue");
              htable.Add("depth", "IdentifierBlue");
              htable.Add("deref", "IdentifierBlue");
              htable.Add("desc", "IdentifierBlue");
              htable.Add("describe", "IdentifierBlue");
              htable.Add("descriptor", "IdentifierBlue");
              htable.Add("destroy", "IdentifierBlue");
              htable.Add("destructor", "IdentifierBlue");
              htable.Add("deterministic", "IdentifierBlue");
              htable.Add("diagnostics", "IdentifierBlue");
              htable.Add("dictionary", "IdentifierBlue");
              htable.Add("difference", "IdentifierPink");
              htable.Add("disconnect", "IdentifierBlue");
              htable.Add("disk", "IdentifierBlue");
              htable.Add("distinct", "IdentifierBlue");
              htable.Add("distributed", "IdentifierBlue");
              htable.Add("domain", "IdentifierBlue");
              htable.Add("double", "IdentifierBlue");
              htable.Add("drop", "IdentifierBlue");
              htable.Add("dump", "IdentifierBlue");
              htable.Add("dynamic", "IdentifierBlue");
              htable.Add("each", "IdentifierBlue");
              htable.Add("element", "IdentifierBlue");
              htable.Add("else", "IdentifierBlue");
              htable.Add("end", "IdentifierBlue");
              htable.Add("end-exec", "IdentifierBlue");
              htable.Add("equals", "IdentifierBlue");
              htable.Add("errlvl", "IdentifierBlue");
              htable.Add("error_line", "IdentifierPink");
              htable.Add("error_message", "IdentifierPink");
              htable.Add("error_number", "IdentifierPink");
              htable.Add("error_procedure", "IdentifierPink");
              htable.Add("error_severity", "IdentifierPink");
              htable.Add("error_state", "IdentifierPink");
              htable.Add("escape", "IdentifierBlue");
              htable.Add("every", "IdentifierBlue");
              htable.Add("except", "IdentifierBlue");
              htable.Add("exception", "IdentifierBlue");
              htable.Add("exec", "IdentifierBlue");
              htable.Add("execute", "IdentifierBlue");
              htable.Add("exists", "IdentifierBlue");
              htable.Add("exit", "IdentifierBlue");
              htable.Add("exp", "IdentifierPink");
              htable.Add("external", "IdentifierBlue");
              htable.Add("extract", "IdentifierBlue");
              htable.Add("fetch", "IdentifierBlue");
              htable.Add("file", "IdentifierBlue");
              htable.Add("file_id", "IdentifierPink");
              htable.Add("file_idex", "IdentifierPink");
              htable.Add("file_name", "IdentifierPink");
              htable.Add("filegroup_id", "IdentifierPink");
              htable.Add("filegroup_name", "IdentifierPink");
              htable.Add("filegroupproperty", "IdentifierPink");
              htable.Add("fileproperty", "IdentifierPink");
              htable.Add("fillfactor", "IdentifierBlue");
              htable.Add("filter", "IdentifierBlue");
              htable.Add("first", "IdentifierBlue");
              htable.Add("float", "IdentifierBlue");
              htable.Add("floor", "IdentifierPink");
              htable.Add("fn_virtualfilestats", "IdentifierPink");
              htable.Add("for", "IdentifierBlue");
              htable.Add("foreign", "IdentifierBlue");
              htable.Add("format", "IdentifierPink");
              htable.Add("formatmessage", "IdentifierPink");
              htable.Add("fortran", "IdentifierBlue");
              htable.Add("found", "IdentifierBlue");
              htable.Add("free", "IdentifierBlue");
              htable.Add("freetext", "IdentifierBlue");
              htable.Add("freetexttable", "IdentifierBlue");
              htable.Add("from", "IdentifierBlue");
              htable.Add("full", "IdentifierBlue");
              htable.Add("fulltextcatalogproperty", "IdentifierPink");
              htable.Add("fulltextserviceproperty", "IdentifierPink");
              htable.Add("fulltexttable", "IdentifierBlue");
              htable.Add("function", "IdentifierBlue");
              htable.Add("fusion", "IdentifierBlue");
              htable.Add("general", "IdentifierBlue");
              htable.Add("get", "IdentifierBlue");
              htable.Add("get_filestream_transaction_context", "IdentifierPink");
              htable.Add("getansinull", "IdentifierPink");
              // Only the lookup uses the lowercased text; the span content is the token's own
              // text, HTML-encoded. For example, "GetDate" is looked up as "getdate", finds
              // "IdentifierPink", and is written as <span class="CodeSqlIdentifierPink"
              // >GetDate</span> with its casing kept.
              htable.Add("getdate", "IdentifierPink");
              htable.Add("getutcdate", "IdentifierPink");
              htable.Add("global", "IdentifierBlue");
              htable.Add("go", "IdentifierBlue");
              htable.Add("goto", "IdentifierBlue");
              htable.Add("grant", "IdentifierBlue");
              htable.Add("group", "IdentifierBlue");
              htable.Add("grouping", "IdentifierPink");
              htable.Add("grouping_id", "IdentifierPink");
              htable.Add("has_perms_by_name", "IdentifierPink");
              htable.Add("having", "IdentifierBlue");
              htable.Add("hold", "IdentifierBlue");
              htable.Add("holdlock", "IdentifierBlue");
              htable.Add("host", "IdentifierBlue");
              htable.Add("host_id", "IdentifierPink");
              htable.Add("host_name", "IdentifierPink");
              htable.Add("hour", "IdentifierBlue");
              htable.Add("identity", "IdentifierBlue");
              htable.Add("identity_insert", "IdentifierBlue");
              htable.Add("identitycol", "IdentifierBlue");
              htable.Add("if", "IdentifierBlue");
              htable.Add("ignore", "IdentifierBlue");
              htable.Add("immediate", "IdentifierBlue");
              htable.Add("in", "IdentifierBlue");
              htable.Add("include", "IdentifierBlue");
              htable.Add("index", "IdentifierBlue");
              htable.Add("index_col", "IdentifierPink");
              htable.Add("indexkey_property", "IdentifierPink");
              htable.Add("indexproperty", "IdentifierPink");
              htable.Add("indicator", "IdentifierBlue");
              htable.Add("initialize", "IdentifierBlue");
              htable.Add("initially", "IdentifierBlue");
              htable.Add("inner", "IdentifierBlue");
              htable.Add("inout", "IdentifierBlue");
              htable.Add("input", "IdentifierBlue");
              htable.Add("insensitive", "IdentifierBlue");
              htable.Add("insert", "IdentifierBlue");
              htable.Add("int", "IdentifierBlue");
              htable.Add("integer", "IdentifierBlue");
              htable.Add("intersect", "IdentifierBlue");
              htable.Add("intersection", "IdentifierBlue");
              htable.Add("interval", "IdentifierBlue");
              htable.Add("into", "IdentifierBlue");
              htable.Add("is", "IdentifierBlue");
              htable.Add("is_member", "IdentifierPink");
              htable.Add("is_rolemember", "IdentifierPink");
              htable.Add("is_srvrolemember", "IdentifierPink");
              htable.Add("isdate", "IdentifierPink");
              htable.Add("isnull", "IdentifierPink");
              htable.Add("isnumeric", "IdentifierPink");
              htable.Add("isolation", "IdentifierBlue");
              htable.Add("iterate", "IdentifierBlue");
              htable.Add("join", "IdentifierBlue");
              htable.Add("key", "IdentifierBlue");
              htable.Add("kill", "IdentifierBlue");
              htable.Add("language", "IdentifierBlue");
              htable.Add("large", "IdentifierBlue");
              htable.Add("last", "IdentifierBlue");
              htable.Add("lateral", "IdentifierBlue");
              htable.Add("leading", "IdentifierBlue");
              // "left" maps to Pink, while "right" further down maps to Gray. LEFT and RIGHT
              // therefore render in different classes whenever they reach the lookup as Identifier
              // tokens.
              htable.Add("left", "IdentifierPink");
              htable.Add("len", "IdentifierPink");
              htable.Add("less", "IdentifierBlue");
              htable.Add("level", "IdentifierBlue");
              htable.Add("like", "IdentifierBlue");
              htable.Add("like_regex", "IdentifierBlue");
              htable.Add("limit", "IdentifierBlue");
              htable.Add("lineno", "IdentifierBlue");
              htable.Add("ln", "IdentifierBlue");
              htable.Add("load", "IdentifierBlue");
              htable.Add("local", "IdentifierBlue");
              htable.Add("localtime", "IdentifierBlue");
              htable.Add("localtimestamp", "IdentifierBlue");
              htable.Add("locator", "IdentifierBlue");
              htable.Add("log", "IdentifierPink");
              htable.Add("log10", "IdentifierPink");
              htable.Add("login", "IdentifierBlue");
              htable.Add("lower", "IdentifierPink");
              htable.Add("ltrim", "IdentifierPink");
              htable.Add("map", "IdentifierBlue");
              htable.Add("match", "IdentifierBlue");
              // "max" and "min" share the Pink suffix. An Identifier token whose lowercased text
              // matches neither key, such as "maximum", gets "CodeSqlIdentifier" through the
              // empty-data branch in FormatNow.
              htable.Add("max", "IdentifierPink");
              htable.Add("member", "IdentifierBlue");
              htable.Add("merge", "IdentifierBlue");
              htable.Add("method", "IdentifierBlue");
              htable.Add("min", "IdentifierPink");
              htable.Add("min_active_rowversion", "IdentifierPink");
              htable.Add("minute", "IdentifierBlue");
              htable.Add("mod", "IdentifierBlue");
              htable.Add("modifies", "IdentifierBlue");
              htable.Add("modify", "IdentifierBlue");
              htable.Add("module", "IdentifierBlue");
              htable.Add("month", "IdentifierPink");
              htable.Add("multiset", "IdentifierBlue");
              htable.Add("names", "IdentifierBlue");
              htable.Add("national", "IdentifierBlue");
              htable.Add("natural", "IdentifierBlue");
              htable.Add("nchar", "IdentifierBlue");
              htable.Add("nclob", "IdentifierBlue");
              htable.Add("new", "IdentifierBlue");
              htable.Add("newid", "IdentifierPink");
              htable.Add("newsequentialid", "IdentifierPink");
              htable.Add("next", "IdentifierBlue");
              htable.Add("next value for", "IdentifierPink");
              htable.Add("no", "IdentifierBlue");
              htable.Add("nocheck", "IdentifierBlue");
              htable.Add("nonclustered", "IdentifierBlue");
              htable.Add("none", "IdentifierBlue");
              htable.Add("normalize", "IdentifierBlue");
              htable.Add("not", "IdentifierBlue");
              htable.Add("ntile", "IdentifierPink");
              // A Blue entry applies only if the parser emits the word as an Identifier token. If
              // it gives the word its own token type, this entry is never read and the class is
              // "CodeSql" plus that type's name.
              htable.Add("null", "IdentifierBlue");
              htable.Add("nullif", "IdentifierBlue");
              htable.Add("numeric", "IdentifierBlue");
              htable.Add("object", "IdentifierBlue");
              htable.Add("object_definition", "IdentifierPink");
              htable.Add("object_id", "IdentifierPink");
              htable.Add("object_name", "IdentifierPink");
              htable.Add("object_schema_name", "IdentifierPink");
              htable.Add("objectproperty", "IdentifierPink");
              htable.Add("objectpropertyex", "IdentifierPink");
              htable.Add("occurrences_regex", "IdentifierBlue");
              htable.Add("octet_length", "IdentifierBlue");
              htable.Add("of", "IdentifierBlue");
              htable.Add("off", "IdentifierBlue");
              htable.Add("offsets", "IdentifierBlue");
              htable.Add("old", "IdentifierBlue");
              htable.Add("on", "IdentifierBlue");
              htable.Add("only", "IdentifierBlue");
              htable.Add("open", "IdentifierBlue");
              htable.Add("opendatasource", "IdentifierBlue");
              htable.Add("openquery", "IdentifierBlue");
              htable.Add("openrowset", "IdentifierBlue");
              htable.Add("openxml", "IdentifierPink");
              htable.Add("operation", "IdentifierBlue");
              htable.Add("option", "IdentifierBlue");
              htable.Add("or", "IdentifierBlue");
              htable.Add("order", "IdentifierBlue");
              htable.Add("ordinality", "IdentifierBlue");
              htable.Add("original_db_name", "IdentifierPink");
              htable.Add("original_login", "IdentifierPink");
              htable.Add("out", "IdentifierBlue");
              htable.Add("outer", "IdentifierBlue");
              htable.Add("output", "IdentifierBlue");
              htable.Add("over", "IdentifierBlue");
              htable.Add("overlaps", "IdentifierBlue");
              htable.Add("overlay", "IdentifierBlue");
              htable.Add("pad", "IdentifierBlue");
              htable.Add("parameter", "IdentifierBlue");
              htable.Add("parameters", "IdentifierBlue");
              htable.Add("parse", "IdentifierPink");
              htable.Add("parsename", "IdentifierPink");
              htable.Add("partial", "IdentifierBlue");
              htable.Add("partition", "IdentifierBlue");
              htable.Add("pascal", "IdentifierBlue");
              htable.Add("path", "IdentifierBlue");
              htable.Add("patindex", "IdentifierPink");
              htable.Add("percent", "IdentifierBlue");
              htable.Add("percent_rank", "IdentifierBlue");
              htable.Add("percentile_cont", "IdentifierBlue");
              htable.Add("percentile_disc", "IdentifierBlue");
              htable.Add("permissions", "IdentifierPink");
              htable.Add("pi", "IdentifierPink");
              // "pivot" is one of the two keys with the Gray suffix; the other is "right".
              // "unpivot" uses Blue. A stylesheet must define "CodeSqlIdentifierGray" for these to
              // get their own colour.
              htable.Add("pivot", "IdentifierGray");
              htable.Add("plan", "IdentifierBlue");
              htable.Add("position", "IdentifierBlue");
              htable.Add("position_regex", "IdentifierBlue");
              htable.Add("postfix", "IdentifierBlue");
              htable.Add("power", "IdentifierPink");
              htable.Add("precision", "IdentifierBlue");
              htable.Add("prefix", "IdentifierBlue");
              htable.Add("preorder", "IdentifierBlue");
              htable.Add("prepare", "IdentifierBlue");
              htable.Add("preserve", "IdentifierBlue");
              htable.Add("primary", "IdentifierBlue");
              htable.Add("print", "IdentifierBlue");
              htable.Add("prior", "IdentifierBlue");
              htable.Add("privileges", "IdentifierBlue");
              htable.Add("proc", "IdentifierBlue");
              htable.Add("procedure", "IdentifierBlue");
              htable.Add("public", "IdentifierBlue");
              htable.Add("pwdcompare", "IdentifierPink");
              htable.Add("pwdencrypt", "IdentifierPink");
              htable.Add("quotename", "IdentifierPink");
              htable.Add("radians", "IdentifierPink");
              htable.Add("raiserror", "IdentifierBlue");
              htable.Add("rand", "IdentifierPink");
              htable.Add("range", "IdentifierBlue");
              htable.Add("rank", "IdentifierPink");
              htable.Add("read", "IdentifierBlue");
              htable.Add("reads", "IdentifierBlue");
              htable.Add("readtext", "IdentifierBlue");
              htable.Add("real", "IdentifierBlue");
              htable.Add("reconfigure", "IdentifierBlue");
              htable.Add("recursive", "IdentifierBlue");
              htable.Add("ref", "IdentifierBlue");
              htable.Add("references", "IdentifierBlue");
              htable.Add("referencing", "IdentifierBlue");
              htable.Add("regr_avgx", "IdentifierBlue");
              htable.Add("regr_avgy", "IdentifierBlue");
              htable.Add("regr_count", "IdentifierBlue");
              htable.Add("regr_intercept", "IdentifierBlue");
              htable.Add("regr_r2", "IdentifierBlue");
              htable.Add("regr_slope", "IdentifierBlue");
              htable.Add("regr_sxx", "IdentifierBlue");
              htable.Add("regr_sxy", "IdentifierBlue");
              htable.Add("regr_syy", "IdentifierBlue");
              htable.Add("relative", "IdentifierBlue");
              htable.Add("release", "IdentifierBlue");
              htable.Add("replace", "IdentifierPink");
              htable.Add("replicate", "IdentifierPink");
              htable.Add("replication", "IdentifierBlue");
              htable.Add("restore", "IdentifierBlue");
              htable.Add("restrict", "IdentifierBlue");
              htable.Add("result", "IdentifierBlue");
              htable.Add("return", "IdentifierBlue");
              htable.Add("returns", "IdentifierBlue");
              htable.Add("reverse", "IdentifierPink");
              htable.Add("revert", "IdentifierBlue");
              htable.Add("revoke", "IdentifierBlue");
              htable.Add("right", "IdentifierGray");
              htable.Add("role", "IdentifierBlue");
              htable.Add("rollback", "IdentifierBlue");
              htable.Add("rollup", "IdentifierBlue");
              htable.Add("round", "IdentifierPink");
              htable.Add("routine", "IdentifierBlue");
              htable.Add("row", "IdentifierBlue");
              htable.Add("row_number", "IdentifierPink");
              htable.Add("rowcount", "IdentifierBlue");
              htable.Add("rowcount_big", "IdentifierPink");
              htable.Add("rowguidcol", "IdentifierBlue");
              htable.Add("rows", "IdentifierBlue");
              htable.Add("rtrim", "IdentifierPink");
              htable.Add("rule", "IdentifierBlue");
              htable.Add("save", "IdentifierBlue");
              htable.Add("savepoint", "IdentifierBlue");
              htable.Add("schema", "IdentifierBlue");
              htable.Add("schema_id", "IdentifierPink");
              htable.Add("schema_name", "IdentifierPink");
              htable.Add("scope", "IdentifierBlue");
              htable.Add("scope_identity", "IdentifierPink");
              htable.Add("scroll", "IdentifierBlue");
              htable.Add("search", "IdentifierBlue");
              htable.Add("second", "IdentifierBlue");
              htable.Add("section", "IdentifierBlue");
              htable.Add("securityaudit", "IdentifierBlue");
              // Like every entry here, this one is consulted only when a token's type is
              // Identifier. When the parser marks the word with a keyword type of its own,
              // FormatNow takes the class from that type name and skips htable.
              htable.Add("select", "IdentifierBlue");
              htable.Add("semantickeyphrasetable", "IdentifierBlue");
              htable.Add("semanticsimilaritydetailstable", "IdentifierBlue");
              htable.Add("semanticsimilaritytable", "IdentifierBlue");
              htable.Add("sensitive", "IdentifierBlue");
              htable.Add("sequence", "IdentifierBlue");
              htable.Add("serverproperty", "IdentifierPink");
              htable.Add("session", "IdentifierBlue");
              htable.Add("session_user", "IdentifierPink");
              htable.Add("set", "IdentifierBlue");
              htable.Add("set datefirst ", "IdentifierPink");
              htable.Add("set dateformat ", "IdentifierPink");
              htable.Add("set language ", "IdentifierPink");
              htable.Add("sets", "IdentifierBlue");
              htable.Add("setuser", "IdentifierBlue");
              htable.Add("shutdown", "IdentifierBlue");
              htable.Add("sign", "IdentifierPink");
              htable.Add("similar", "IdentifierBlue");
              htable.Add("sin", "IdentifierPink");
              htable.Add("size", "IdentifierBlue");
              htable.Add("smallint", "IdentifierBlue");
              htable.Add("some", "IdentifierBlue");
              htable.Add("soundex", "IdentifierPink");
              // This is the only key with the Brown suffix, producing the class
              // "CodeSqlIdentifierBrown". It matches only when a single Identifier token's whole
              // lowercased text is exactly this word.
              htable.Add("sp_helplanguage", "IdentifierBrown");
              htable.Add("space", "IdentifierPink");
              htable.Add("specific", "IdentifierBlue");
              htable.Add("specifictype", "IdentifierBlue");
              htable.Add("sql", "IdentifierBlue");
              htable.Add("sqlca", "IdentifierBlue");
              htable.Add("sqlcode", "IdentifierBlue");
              htable.Add("sqlerror", "IdentifierBlue");
              htable.Add("sqlexception", "IdentifierBlue");
              htable.Add("sqlstate", "IdentifierBlue");
              htable.Add("sqlwarning", "IdentifierBlue");
              htable.Add("sqrt", "IdentifierPink");
              htable.Add("square", "IdentifierPink");
              htable.Add("start", "IdentifierBlue");
              htable.Add("state", "IdentifierBlue");
              htable.Add("statement", "IdentifierBlue");
              htable.Add("static", "IdentifierBlue");
              htable.Add("statistics", "IdentifierBlue");
              htable.Add("stats_date", "IdentifierPink");
              htable.Add("stddev_pop", "IdentifierBlue");
              htable.Add("stddev_samp", "IdentifierBlue");
              htable.Add("stdev", "IdentifierPink");
              htable.Add("stdevp", "IdentifierPink");
              htable.Add("str", "IdentifierPink");
              htable.Add("structure", "IdentifierBlue");
              htable.Add("stuff", "IdentifierPink");
              htable.Add("submultiset", "IdentifierBlue");
              htable.Add("substring", "IdentifierPink");
              htable.Add("substring_regex", "IdentifierBlue");
              htable.Add("sum", "IdentifierPink");
              htable.Add("suser_id", "IdentifierPink");
              htable.Add("suser_name", "IdentifierPink");
              htable.Add("suser_sid", "IdentifierPink");
              htable.Add("suser_sname", "IdentifierPink");
              htable.Add("switchoffset", "IdentifierPink");
              htable.Add("symmetric", "IdentifierBlue");
              // The three "sys." keys are the only ones with the Green suffix. Their text includes
              // the schema name and the dot, so an entry matches only a single token whose whole
              // lowercased text is, for example, "sys.fn_my_permissions".
              htable.Add("sys.fn_builtin_permissions", "IdentifierGreen");
              htable.Add("sys.fn_get_audit_file", "IdentifierGreen");
              htable.Add("sys.fn_my_permissions", "IdentifierGreen");
              htable.Add("sysdatetime", "IdentifierPink");
              htable.Add("sysdatetimeoffset", "IdentifierPink");
              htable.Add("system", "IdentifierBlue");
              htable.Add("system_user", "IdentifierPink");
              htable.Add("sysutcdatetime", "IdentifierPink");
              htable.Add("table", "IdentifierBlue");
              htable.Add("tablesample", "IdentifierBlue");
              htable.Add("tan", "IdentifierPink");
              htable.Add("temporary", "IdentifierBlue");
              htable.Add("terminate", "IdentifierBlue");
              htable.Add("textptr", "IdentifierPink");
              htable.Add("textsize", "IdentifierBlue");
              htable.Add("textvalid", "IdentifierPink");
              htable.Add("than", "IdentifierBlue");
              htable.Add("then", "IdentifierBlue");
              htable.Add("time", "IdentifierBlue");
              htable.Add("timestamp", "IdentifierBlue");
              htable.Add("timezone_hour", "IdentifierBlue");
              htable.Add("timezone_minute", "IdentifierBlue");
              htable.Add("to", "IdentifierBlue");
              htable.Add("todatetimeoffset", "IdentifierPink");
              htable.Add("top", "IdentifierBlue");
              htable.Add("trailing", "IdentifierBlue");
              htable.Add("tran", "IdentifierBlue");
              htable.Add("transaction", "IdentifierBlue");
              htable.Add("translate", "IdentifierBlue");
              htable.Add("translate_regex", "IdentifierBlue");
              htable.Add("translation", "IdentifierBlue");
              htable.Add("treat", "IdentifierBlue");
              htable.Add("trigger", "IdentifierBlue");
              htable.Add("trim", "IdentifierBlue");
              htable.Add("truncate", "IdentifierBlue");
              htable.Add("try_cast", "IdentifierPink");
              htable.Add("try_convert", "IdentifierPink");
              htable.Add("try_parse", "IdentifierPink");
              htable.Add("tsequal", "IdentifierBlue");
              htable.Add("type_id", "IdentifierPink");
              htable.Add("type_name", "IdentifierPink");
              htable.Add("typeproperty", "IdentifierPink");
              htable.Add("uescape", "IdentifierBlue");
              htable.Add("under", "IdentifierBlue");
              htable.Add("unicode", "IdentifierPink");
              htable.Add("union", "IdentifierBlue");
              htable.Add("unique", "IdentifierBlue");
              htable.Add("unknown", "IdentifierBlue");
              htable.Add("unnest", "IdentifierBlue");
              htable.Add("unpivot", "IdentifierBlue");
              htable.Add("update", "IdentifierBlue");
              htable.Add("updatetext", "IdentifierBlue");
              htable.Add("upper", "IdentifierPink");
              htable.Add("usage", "IdentifierBlue");
              htable.Add("use", "IdentifierBlue");
              // "user" takes Blue while "user_id" and "user_name" just below take Pink. Exact
              // matching keeps them apart: "USER_NAME" finds its own entry and never the shorter
              // "user".
              htable.Add("user", "IdentifierBlue");
              htable.Add("user_id", "IdentifierPink");
              htable.Add("user_name", "IdentifierPink");
              htable.Add("using", "IdentifierBlue");
              htable.Add("value", "IdentifierBlue");
              htable.Add("values", "IdentifierBlue");
              htable.Add("var", "IdentifierPink");
              htable.Add("var_pop", "IdentifierBlue");
              htable.Add("var_samp", "IdentifierBlue");
              htable.Add("varchar", "IdentifierBlue");
              htable.Add("variable", "IdentifierBlue");
              htable.Add("varp", "IdentifierPink");
              htable.Add("varying", "IdentifierBlue");
              htable.Add("view", "IdentifierBlue");
              htable.Add("waitfor", "IdentifierBlue");
              htable.Add("when", "IdentifierBlue");
              htable.Add("whenever", "IdentifierBlue");
              htable.Add("where", "IdentifierBlue");
              htable.Add("while", "IdentifierBlue");
              htable.Add("width_bucket", "IdentifierBlue");
              htable.Add("window", "IdentifierBlue");
              htable.Add("windows", "IdentifierBlue");
              // "with" takes Blue. In a hint such as WITH (NOLOCK), the parentheses are not
              // identifiers and are styled by their token type names through the final else branch
              // in FormatNow.
              htable.Add("with", "IdentifierBlue");
              htable.Add("within", "IdentifierBlue");
              htable.Add("within group", "IdentifierBlue");
              htable.Add("without", "IdentifierBlue");
              htable.Add("work", "IdentifierBlue");
              htable.Add("write", "IdentifierBlue");
              htable.Add("writetext", "IdentifierBlue");
              htable.Add("xact_state", "IdentifierPink");
              htable.Add("xmlagg", "IdentifierBlue");
              htable.Add("xmlattributes", "IdentifierBlue");
              htable.Add("xmlbinary", "IdentifierBlue");
              htable.Add("xmlcast", "IdentifierBlue");
              htable.Add("xmlcomment", "IdentifierBlue");
              htable.Add("xmlconcat", "IdentifierBlue");
              htable.Add("xmldocument", "IdentifierBlue");
              htable.Add("xmlelement", "IdentifierBlue");
              htable.Add("xmlexists", "IdentifierBlue");
              htable.Add("xmlforest", "IdentifierBlue");
              htable.Add("xmliterate", "IdentifierBlue");
              htable.Add("xmlnamespaces", "IdentifierBlue");
              htable.Add("xmlparse", "IdentifierBlue");
              htable.Add("xmlpi", "IdentifierBlue");
              htable.Add("xmlquery", "IdentifierBlue");
              htable.Add("xmlserialize", "IdentifierBlue");
              htable.Add("xmltable", "IdentifierBlue");
              htable.Add("xmltext", "IdentifierBlue");
              htable.Add("xmlvalidate", "IdentifierBlue");
              htable.Add("year", "IdentifierPink");
              htable.Add("zone", "IdentifierBlue");

              // These entries follow the alphabetical block. Add still throws if one of these
              // words is also added above.
              htable.Add("false", "IdentifierBlue");
              // "true" and "false" get the same Blue suffix as the reserved words, so a word of
              // this kind colours like a keyword whenever it arrives as an Identifier token.
              htable.Add("true", "IdentifierBlue");
              // A table hint written in any casing, such as "NOLOCK" or "NoLock", lowercases to
              // "nolock" and lands on this entry when it is an Identifier token. The result is the
              // class "CodeSqlIdentifierBlue".
              htable.Add("nolock", "IdentifierBlue");// with(nolock)

        }

        #endregion Instance

        #region Methods

        /// <summary>
        /// Code format
        /// </summary>
        /// <param name="input">Input code string</param>
        /// <param name="quotedIdentifiers">Quoted identifiers</param>
        /// <param name="htmlBased">Html-based format or text format</param>
        /// <returns>Formatted code string</returns>
        public override StringBuilder Format(string input, bool quotedIdentifiers, bool htmlBased)
        {
            // The parser reports errors as plain text, but Format wraps the result in the same
            // HTML container either way.
            StringBuilder sb = FormatNow(input, quotedIdentifiers, htmlBased);
            // The outer div carries the "divSqlCode" class so page styles can target the whole
            // block. The inner content is already HTML-encoded token by token.
            return new StringBuilder("<div class=\"divSqlCode\" ><code>" + sb.ToString() + "</code></div>");

        }
        /// <summary>
        /// Produces one of three results. When both parses succeed it returns a builder of
        /// highlighted HTML. When the first parse fails it returns a builder holding the error
        /// text. When the first parse succeeds but the reparse of the generated script reports
        /// errors, it returns null. The parser and the script generator are created anew on each
        /// call, so htable is the only state shared between calls. The quotedIdentifiers flag goes
        /// only to the parser; the generator's options are fixed.
        /// </summary>
        private StringBuilder FormatNow(string input, bool quotedIdentifiers, bool htmlBased)
        {
            // The flag decides whether the parser reads double-quoted text as an identifier or as
            // a string literal. That changes the token types and so the span classes produced.
            Microsoft.SqlServer.TransactSql.ScriptDom.TSql100Parser parser = new Microsoft.SqlServer.TransactSql.ScriptDom.TSql100Parser(quotedIdentifiers);
            // Stays null unless one of the two branches below assigns it. The success branch
            // assigns it only after the second parse comes back clean.
            System.Text.StringBuilder sb = null;

            // Receives the regenerated script from GenerateScript, which is then fed back to the
            // parser. On the error path it is never assigned.
            string sql;

            //SQL server 2008中的transact-SQL  可通过SqlParser的GenerateScript()得到T-SQL代码生成器

            Microsoft.SqlServer.TransactSql.ScriptDom.Sql100ScriptGenerator generator = new Sql100ScriptGenerator(new SqlScriptGeneratorOptions
            {
                SqlVersion = Microsoft.SqlServer.TransactSql.ScriptDom.SqlVersion.Sql100,
                KeywordCasing = Microsoft.SqlServer.TransactSql.ScriptDom.KeywordCasing.Lowercase,
                IndentationSize = 2,
                AlignClauseBodies = true,
                IndentViewBody = true,
                AlignColumnDefinitionFields = true,
                AsKeywordOnOwnLine = true,
                NewLineBeforeFromClause = true,
                NewLineBeforeGroupByClause = true,
                NewLineBeforeHavingClause = true,
                NewLineBeforeJoinClause = true,
                NewLineBeforeOrderByClause = true,
                NewLineBeforeWhereClause = true,
                MultilineSelectElementsList = true
            });

            //解析脚本     
            TSqlFragment f;  //剖析后产生的解析树 
            // Filled by Parse. An empty or null list means the script parsed cleanly.
            IList<Microsoft.SqlServer.TransactSql.ScriptDom.ParseError> errs;

            //重点：使用new StringReader(input)可把字符串转换成TextReader

            f=parser.Parse(new System.IO.StringReader(input), out errs);

           // 语法正确进行格式化
            if ((errs == null || errs.Count <= 0))
            {     
                // Produces the reformatted script text using the options above: lowercase
                // keywords, two-space indents and clause breaks.
                generator.GenerateScript(f, out sql);  
                // The generated text is parsed again so that ScriptTokenStream holds tokens and
                // whitespace in the new layout. Tokens from the first parse would still carry the
                // user's original spacing and casing.
                f = parser.Parse(new System.IO.StringReader(sql), out errs); 
                // Only a clean second parse produces highlighted output.
                if ((errs == null || errs.Count <= 0))
                {
                    // A new builder is created per call, so a formatter instance can be reused
                    // across scripts.
                    sb = new System.Text.StringBuilder();

                    //我们循环处理每一个token
                    foreach (TSqlParserToken token in f.ScriptTokenStream)
                    {
                        //T-SQL里实现语法高光染色
                        if (token.TokenType == TSqlTokenType.Identifier)
                        {
                            // Starts empty so that a failed lookup falls through to the default
                            // class below.
                            string data = string.Empty;
                            // Any exception raised while lowercasing or looking up is swallowed,
                            // for example one caused by a null token text. data then keeps
                            // string.Empty, and the span falls back to the token-type class, so
                            // one such token does not stop the rest of the script from being
                            // written.
                            try
                            {
                                // The token text is lowercased because every key in the table is
                                // lowercase. "SELECT", "Select" and "select" all find the same
                                // entry. A missing key yields null from the Hashtable indexer
                                // rather than an exception.
                                data = htable[token.Text.ToLower()] as string;
                            }
                            catch (Exception)
                            {
                            }
                            // Words not in the table keep the generic class "CodeSqlIdentifier".
                            // Known words get their colour class instead, so both cases still
                            // produce one span per token.
                            if (data == null || data.Trim() == "")
                                sb.Append("<span class=\"CodeSql" + token.TokenType.ToString() + "\" >" + WebUtility.HtmlEncode(token.Text) + "</span>");
                            else
                                sb.Append("<span class=\"CodeSql" + data + "\" >" + WebUtility.HtmlEncode(token.Text) + "</span>");
                        }
                        else if (token.TokenType == TSqlTokenType.WhiteSpace)
                        {
                            // Whitespace is written without a span. The newline the generator
                            // wrote (Environment.NewLine) becomes a line break and each space
                            // becomes a non-breaking space, so indentation survives HTML
                            // whitespace collapsing. A tab is left as it is.
                            sb.Append(token.Text.Replace(Environment.NewLine, "<br/>").Replace(" ", "&nbsp;"));
                        }
                        else
                        {
                            // Every other token type is styled by its enum name, giving classes
                            // such as "CodeSqlWhiteSpace" or "CodeSqlIdentifier". The stylesheet
                            // therefore needs one class per TSqlTokenType name it wants coloured.
                            // The text is HTML-encoded so operators like "<" and string contents
                            // cannot break the markup.
                            sb.Append("<span class=\"CodeSql" + token.TokenType.ToString() + "\" >" + WebUtility.HtmlEncode(token.Text) + "</span>");
                        }
                    }



                    // Limits blank space between statements. The replacement runs once and does
                    // not overlap. Three breaks become two. Five breaks become two plus the
                    // remaining two, which makes four.
                    sb = sb.Replace("<br/><br/><br/>", "<br/><br/>");


                }
            }
            else
            {
                //用一个循环，得到每个错误的代码     
                System.Text.StringBuilder sberr = new System.Text.StringBuilder();
                // The error output is plain text, one message and one offset per line. The offset
                // is the character position in the input string.
                sberr.Append("error:");
                // Each ParseError adds two lines. With two errors the text is "error:" joined
                // directly to the first message, then "offset" and its number, then the second
                // message and its offset, each line ended by Environment.NewLine. Unlike the
                // whitespace tokens on the success path, these line ends are not turned into
                // <br/>, so inside the code element they are raw newlines.
                foreach (ParseError err in errs)
                {
                    // Parser messages may quote the script text, so they are encoded before they
                    // go into the HTML wrapper.
                    sberr.AppendLine(WebUtility.HtmlEncode(err.Message));
                    // Errors on this path come only from the first parse, so each offset refers to
                    // the caller's original text rather than the regenerated script, which is
                    // never produced here.
                    sberr.AppendLine("offset " + err.Offset.ToString());
                }
                // The caller receives the error list in place of formatted code, through the same
                // return path.
                sb = sberr;
            }
            // Returned to Format, which calls ToString on it and wraps it in the div. The content
            // starts with "error:" only on the error path, which is the one marker telling an
            // error listing apart from highlighted code.
            return sb;
        }


        /// <summary>
        /// Returns every TSqlTokenType name. These are the suffixes that follow "CodeSql" in the
        /// class of a non-identifier token, so a caller can build a matching stylesheet.
        /// </summary>
        public override string[] GetTokens()
        {
            // Enum.GetNames returns every name of TSqlTokenType. This includes Identifier, which
            // is also the class suffix for identifiers not found in htable, and WhiteSpace, which
            // never gets a span because whitespace tokens are written bare. The colour suffixes
            // stored in htable, such as IdentifierBlue or IdentifierPink, are not enum names, so
            // classes like "CodeSqlIdentifierBlue" must be added to a stylesheet separately.
            return Enum.GetNames(typeof(Microsoft.SqlServer.TransactSql.ScriptDom.TSqlTokenType));
        }

        #endregion Methods
    }
}
