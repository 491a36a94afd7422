/*
 * Parses a T-SQL batch with ScriptDom and turns two patterns in it into recommendations: SELECT *
 * and the NOLOCK table hint. Analyze walks each statement with a Finder visitor that collects
 * query specifications and table references, then calls Make for every match, attaching the
 * statement's own text and the table names it concerns. A batch that does not parse throws
 * InvalidDataException carrying the parser's errors, which AnalysisEngine catches for session
 * T-SQL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Objects;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace Melretro.SQLdoctor.Common.Services
{
    /// <summary>
    /// The T-SQL checks of Diagnose Queries, on the batch as ScriptDom parses it.
    /// </summary>
    internal static class BatchAnalyzer
    {
        /// <summary>
        /// Collects every query specification and named table reference in the fragment it visits,
        /// including those in subqueries, in the order the traversal meets them.
        /// </summary>
        private class Finder : TSqlFragmentVisitor
        {
            public readonly List<QuerySpecification> Queries = new List<QuerySpecification>();
            public readonly List<NamedTableReference> Tables = new List<NamedTableReference>();

            public override void Visit(QuerySpecification node)
            {
                Queries.Add(node);
            }

            public override void Visit(NamedTableReference node)
            {
                Tables.Add(node);
            }
        }

        /// <summary>The recommendations for the batch; a batch that doesn't parse throws with the parser's errors.</summary>
        public static List<Recommendation> Analyze(string batch, bool includeTempTables)
        {
            IList<ParseError> errors;
            // The true argument parses with quoted identifiers on, so double-quoted text is read
            // as a name rather than a string.
            TSqlFragment script = new TSql150Parser(true).Parse(new StringReader(batch), out errors);
            // Any parse error stops the analysis of the whole batch, and the message lists every
            // error with its line.
            if (errors.Count > 0)
                throw new InvalidDataException("The T-SQL could not be parsed: " + string.Join("; ", errors.Select(e => string.Format("line {0}: {1}", e.Line, e.Message))));
            var result = new List<Recommendation>();
            foreach (TSqlStatement statement in ((TSqlScript)script).Batches.SelectMany(b => b.Statements))
            {
                var finder = new Finder();
                statement.Accept(finder);
                // The offsets cut this statement's own text out of the batch, so each
                // recommendation shows only the statement it came from.
                string text = batch.Substring(statement.StartOffset, statement.FragmentLength);
                foreach (QuerySpecification query in finder.Queries.Where(q => q.SelectElements.OfType<SelectStarExpression>().Any()))
                {
                    var tables = new Finder();
                    if (query.FromClause != null)
                        query.FromClause.Accept(tables);
                    // The FROM clause is walked on its own, so the names include joined tables and
                    // the tables of subqueries inside it.
                    List<string> names = tables.Tables.Select(t => t.SchemaObject.BaseIdentifier.Value).ToList();
                    // A query is skipped only when it has tables and all of them are temp tables:
                    // FROM #a JOIN #b is skipped, #a JOIN t is reported, and a query without FROM
                    // is always reported.
                    if (!includeTempTables && names.Count > 0 && names.All(n => n.StartsWith("#", StringComparison.Ordinal)))
                        continue;
                    result.Add(Make("SDR-Q1", text, names,
                        "The query selects all columns (SELECT *).",
                        "Every column is read and sent, whether it is used or not, and a change to the table changes what the query returns.",
                        "Name the columns that the query needs.", 3));
                }
                // Each hinted table reference gives its own recommendation, so two NOLOCK tables
                // in one statement give two.
                foreach (NamedTableReference table in finder.Tables.Where(t => t.TableHints.Any(h => h.HintKind == TableHintKind.NoLock)))
                {
                    result.Add(Make("SDR-Q2", text, new List<string> { table.SchemaObject.BaseIdentifier.Value },
                        string.Format("The query reads {0} with the NOLOCK hint.", table.SchemaObject.BaseIdentifier.Value),
                        "Dirty reads can return rows twice, miss rows, or return data that is rolled back.",
                        "Remove the NOLOCK hint, or use snapshot isolation where readers must not block writers.", 4));
                }
            }
            return result;
        }

        private static Recommendation Make(string id, string statement, List<string> tables, string finding, string impact, string advice, int impactFactor)
        {
            // Every recommendation is built as a TSqlRecommendation with the same confidence; only
            // the ID, texts, impact factor, statement and tables differ.
            return new TSqlRecommendation
            {
                ID = id,
                Category = "T-SQL",
                RecommendationType = RecommendationType.TSql,
                FindingText = finding,
                ImpactExplanationText = impact,
                RecommendationText = advice,
                ConfidenceFactor = 4,
                ImpactFactor = impactFactor,
                Sql = new SqlStatement { Script = statement },
                SourceObjects = tables.Select(t => new DatabaseObjectName { ObjectName = t }).ToList(),
            };
        }
    }
}
