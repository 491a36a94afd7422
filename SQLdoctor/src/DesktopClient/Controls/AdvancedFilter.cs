#pragma warning disable 436
using System;
using System.Collections.Generic;
using System.Linq;

using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using System.Windows.Forms;


namespace Melretro.SQLdoctor.DesktopClient.Controls
{
	/// <summary>
	/// Describes the filtering applied to recommendations.
	/// </summary>
	[Serializable]
	public class AdvancedFilter
	{
        /// <summary>
        /// Create a new, empty advanced filter that filters no data.
        /// </summary>
        public AdvancedFilter()
		{
			// Create empty data sets that can be filled
			databaseFilter = new Dictionary<string, Dictionary<string, HashSet<string>>>();
			applicationFilter = new HashSet<string>();
			userFilter = new HashSet<string>();
			hostFilter = new HashSet<string>();
		}

        /// <summary>
        /// Create a deep copy of the given advanced filter.
        /// </summary>
        /// <param name="copy">The filter to copy.</param>
        public AdvancedFilter(AdvancedFilter copy) : this()
		{
			// Each root is assigned before its set is copied, because assigning a root that is not
			// Indeterminate clears the matching set; copying the set first and then assigning the
			// root would wipe the copy.
			this.ApplicationsRoot = copy.ApplicationsRoot;
			if (this.ApplicationsRoot == CheckState.Indeterminate)
			{
				// A fresh set is made so that later changes to either filter do not reach the
				// other; when the root is Checked or Unchecked the set stays empty, as the setter
				// requires.
				this.applicationFilter = new HashSet<string>(copy.applicationFilter);
			}

			this.UsersRoot = copy.UsersRoot;
			if (this.UsersRoot == CheckState.Indeterminate)
			{
				this.userFilter = new HashSet<string>(copy.userFilter);
			}

			this.HostsRoot = copy.HostsRoot;
			if (this.HostsRoot == CheckState.Indeterminate)
			{
				this.hostFilter = new HashSet<string>(copy.hostFilter);
			}

			this.DatabasesRoot = copy.DatabasesRoot;
			if (this.DatabasesRoot == CheckState.Indeterminate)
			{
				// The nested dictionaries are rebuilt level by level, so no database dictionary or
				// table set is shared between the two filters.
				foreach (KeyValuePair<string, Dictionary<string, HashSet<string>> > dbPair in 
					copy.databaseFilter)
				{
					Dictionary<string, HashSet<string> > dbDict = new Dictionary<string, HashSet<string>>();
					databaseFilter.Add(dbPair.Key, dbDict);
					foreach (KeyValuePair<string, HashSet<string>> schemaPair in dbPair.Value)
					{
						HashSet<string> tableSet = new HashSet<string>(schemaPair.Value);
						dbDict.Add(schemaPair.Key, tableSet);
					}
				}
			}
		}

        /// <summary>
        /// Indicate whether this filter includes everything.
        /// </summary>
        public bool IncludesEverything
        {
            get
            {
                // Only all four roots being Checked counts as everything; a root that is
                // Indeterminate with every item listed still reads false here.
                return ApplicationsRoot == CheckState.Checked && UsersRoot == CheckState.Checked && 
                    HostsRoot == CheckState.Checked && DatabasesRoot == CheckState.Checked;
            }
        }

        #region Filter categories
        // The check states of the various root items in the tree
        private CheckState applicationsRoot, databasesRoot, usersRoot, hostsRoot;

        /// <summary>
        /// The check state of the applications root in the filter tree.
        /// </summary>
        public CheckState ApplicationsRoot
        {
            get
            {
                return this.applicationsRoot;
            }
            set
            {
                // Any root other than Indeterminate drops the stored names, so the sets hold
                // entries only while the root is partial. Add the names after setting the root to
                // Indeterminate, never before.
                if (value != CheckState.Indeterminate)
                {
                    applicationFilter.Clear();
                }

                applicationsRoot = value;
            }
        }

        /// <summary>
        /// The check state of the databases root in the filter tree.
        /// </summary>
        public CheckState DatabasesRoot
        {
            get
            {
                return this.databasesRoot;
            }
            set
            {
                if (value != CheckState.Indeterminate)
                {
                    databaseFilter.Clear();
                }

                databasesRoot = value;
            }
        }

        /// <summary>
        /// The check state of the users root in the filter tree.
        /// </summary>
        public CheckState UsersRoot
        {
            get
            {
                return this.usersRoot;
            }
            set
            {
                if (value != CheckState.Indeterminate)
                {
                    userFilter.Clear();
                }

                usersRoot = value;
            }
        }

        /// <summary>
        /// The check state of the hosts root in the filter tree.
        /// </summary>
        public CheckState HostsRoot
        {
            get
            {
                return this.hostsRoot;
            }
            set
            {
                if (value != CheckState.Indeterminate)
                {
                    hostFilter.Clear();
                }

                hostsRoot = value;
            }
        }
        #endregion

        /// <summary>
        /// Indicate whether this filter excludes everything.
        /// </summary>
        public bool IncludesNothing
        {
            get
            {
                // When nothing is included every root must be Unchecked or Indeterminate and every
                // set empty. An Indeterminate root with an empty set counts as nothing too,
                // because no name can match it.
                return ApplicationsRoot != CheckState.Checked && UsersRoot != CheckState.Checked &&
                    HostsRoot != CheckState.Checked && DatabasesRoot != CheckState.Checked &&
                    applicationFilter.Count == 0 &&
                    databaseFilter.Count == 0 && userFilter.Count == 0 &&
                    hostFilter.Count == 0;
            }
        }

        #region Application filter
        // The set of applications in this filter; only has meaning if
        // this.applicationsRoot == CheckState.Indeterminate
        private HashSet<string> applicationFilter;

        /// <summary>
        /// The applications that this filter includes.  Only meaningful if
        /// ApplicationsRoot == CheckState.Indeterminate.
        /// </summary>
        public IEnumerable<string> Applications
        {
            get
            {
                return applicationFilter;
            }
        }

        /// <summary>
        /// Add an application to the filter.
        /// </summary>
        /// <param name="app">The name of the application to add.</param>
        public void AddApplication(string app)
        {
            applicationFilter.Add(app);
        }

        /// <summary>
        /// Indicate whether this filter matches the given application name.
        /// </summary>
        /// <param name="app">The name of an application.</param>
        /// <returns>True if there is an application filter and it matches the given
        /// application.</returns>
        public bool MatchesApplication(string app)
        {
            // A missing or empty name matches only when the root is Unchecked. It does not match
            // under Checked or Indeterminate, so an item with no application is dropped as soon as
            // that category is filtered at all.
            if (String.IsNullOrEmpty(app))
            {
                return this.ApplicationsRoot == CheckState.Unchecked;
            }

            // A Checked or an Unchecked root both match every non-empty name; only Indeterminate
            // looks at the set. The null or empty case above is what tells Unchecked and Checked
            // apart.
            return this.ApplicationsRoot != CheckState.Indeterminate ||
                applicationFilter.Contains(app);
        }
        #endregion

        #region User filter
        // The set of users in this filter; only has meaning if
        // this.usersRoot == CheckState.Indeterminate
        private HashSet<string> userFilter;

        /// <summary>
        /// The users that this filter includes.  Only meaningful if
        /// UsersRoot == CheckState.Indeterminate.
        /// </summary>
        public IEnumerable<string> Users
        {
            get
            {
                return userFilter;
            }
        }

        /// <summary>
        /// Add a username to the filter.
        /// </summary>
        /// <param name="user">The name of the user to add.</param>
        public void AddUser(string user)
        {
            userFilter.Add(user);
        }

        /// <summary>
        /// Indicate whether this filter matches the given user name.
        /// </summary>
        /// <param name="user">The name of a user.</param>
        /// <returns>True if there is a user filter and it matches the given
        /// user.</returns>
        public bool MatchesUser(string user)
        {
            // Same rule as applications: an empty user name matches only an Unchecked root.
            if (String.IsNullOrEmpty(user))
            {
                return this.UsersRoot == CheckState.Unchecked;
            }

            return this.UsersRoot != CheckState.Indeterminate ||
                userFilter.Contains(user);
        }
        #endregion

        #region Host filter
        // The set of hosts in this filter; only has meaning if
        // this.hostsRoot == CheckState.Indeterminate
        private HashSet<string> hostFilter;

        /// <summary>
        /// The hosts that this filter includes.  Only meaningful if
        /// HostsRoot == CheckState.Indeterminate.
        /// </summary>
        public IEnumerable<string> Hosts
        {
            get
            {
                return hostFilter;
            }
        }

        /// <summary>
        /// Add a hostname to the filter.
        /// </summary>
        /// <param name="host">The name of the host to add.</param>
        public void AddHost(string host)
        {
            hostFilter.Add(host);
        }

        /// <summary>
        /// Indicate whether this filter matches the given host name.
        /// </summary>
        /// <param name="host">The name of a host.</param>
        /// <returns>True if there is a host filter and it matches the given
        /// host.</returns>
        public bool MatchesHost(string host)
        {
            // Same rule as applications: an empty host name matches only an Unchecked root.
            if (String.IsNullOrEmpty(host))
            {
                return this.HostsRoot == CheckState.Unchecked;
            }

            return this.HostsRoot != CheckState.Indeterminate ||
                hostFilter.Contains(host);
        }
        #endregion

        #region Database filter (and friends)
        // The set of databases (and their schemata and tables) in this
        // filter; only has meaning if this.databasesRoot == CheckState.Indeterminate
        //
        // Iff a database is present in this set, then at least one of the       
        // schemata that will be displayed will also be present in the same set.  Iff
        // a schema is present in this set, then at least one of the tables that will 
        // be displayed will also be present in the same set.
        // 
        // When the databases tree is populated, however, any schemata with
        // no relevant tables and any databases with no relevant schemata
        // will be included.  This causes the tree's behavior to mesh with
        // my expectations
        private Dictionary<string, Dictionary<string, HashSet<string>>> databaseFilter;

        /// <summary>
        /// The databases that this filter includes.  Only meaningful if
        /// DatabaseRoot == CheckState.Indeterminate.
        /// </summary>
        public IEnumerable<string> Databases
        {
            get
            {
                return databaseFilter.Keys;
            }
        }

        /// <summary>
        /// Add a database to the filter.
        /// </summary>
        /// <param name="db">The name of the database to add.</param>
        public void AddDatabase(string db)
        {
            // Adding a database twice keeps its existing schemas instead of replacing them with an
            // empty dictionary.
            if (databaseFilter.ContainsKey(db))
            {
                return;
            }

		    databaseFilter.Add(db, new Dictionary<string, HashSet<string>>());
        }

        /// <summary>
        /// Add a schema to the filter.  If the database isn't already in the filter,
        /// it will also be added.
        /// </summary>
        /// <param name="db">The name of the database in which the schema resides.</param>
        /// <param name="schema">The name of the schema to add.</param>
        public void AddSchema(string db, string schema)
		{
            Dictionary<string, HashSet<string>> dbDict;
            // The database entry is created on demand, so adding a schema alone still makes its
            // database count for MatchesDatabase.
            if (! databaseFilter.TryGetValue(db, out dbDict))
            {
                dbDict = new Dictionary<string, HashSet<string>>();
                dbDict.Add(schema, new HashSet<string>());
                databaseFilter.Add(db, dbDict);
            }
            else
            {
                if (! dbDict.ContainsKey(schema))
                {
                    dbDict.Add(schema, new HashSet<string>());
                }
            }
		}

        /// <summary>
        /// Add a table to the filter.  If the database or schema aren't
        /// already in the filter, they will be added as well.
        /// </summary>
        /// <param name="db">The name of the database in which the table resides.</param>
        /// <param name="schema">The name of the schema in which the table resides.</param>
        /// <param name="table">The name of the table to add.</param>
        public void AddTable(string db, string schema, string table)
		{
            HashSet<string> tables;
            Dictionary<string, HashSet<string>> dbDict;
            // Missing database and schema entries are created along the way, so one table added
            // makes its database and schema match as well.
            if (! databaseFilter.TryGetValue(db, out dbDict))
            {
                dbDict = new Dictionary<string, HashSet<string>>();
                tables = new HashSet<string>();
                tables.Add(table);
                dbDict.Add(schema, tables);
                databaseFilter.Add(db, dbDict);
            }
            else
            {
                // Repeated calls for the same schema reuse its table set; a table added twice is
                // kept once.
                if (! dbDict.TryGetValue(schema, out tables))
                {
                    tables = new HashSet<string>();
                    dbDict.Add(schema, tables);
                }

                tables.Add(table);
            }
		}

        /// <summary>
        /// Get the schemata that this filter includes in the given database.
        /// </summary>
        /// <param name="db">A database included by this filter.</param>
        /// <returns>The set of schema included by the filter in the given
        /// database, or null if the database isn't included in the filter.</returns>
        public IEnumerable<string> GetSchemas(string db)
        {
            Dictionary<string, HashSet<string>> dbDict;

            // This returns the live key collection, not a copy, and null rather than an empty
            // sequence when the database is absent.
            return databaseFilter.TryGetValue(db, out dbDict) ? dbDict.Keys : null;
        }

        /// <summary>
        /// Get the tables that this filter includes in the given database and schema.
        /// </summary>
        /// <param name="db">A database included by the filter.</param>
        /// <param name="schema">A schema included by the filter in the given database.</param>
        /// <returns>The set of tables in the given schema that are included by the filter,
        /// or null if the database and/or schema aren't included by the filter.</returns>
        public IEnumerable<string> GetTables(string db, string schema)
        {
            Dictionary<string, HashSet<string>> dbDict;
            HashSet<string> tables;

            if (databaseFilter.TryGetValue(db, out dbDict) &&
                dbDict.TryGetValue(schema, out tables))
            {
                return tables;
            }

            return null;
        }

        /// <summary>
        /// Indicate whether the filter matches the given database.
        /// </summary>
        /// <param name="db">The name of the database to check.</param>
        /// <returns>True if the filter matches the databases tree root or 
        /// if the given database matches the filter.</returns>
        public bool MatchesDatabase(string db)
        {
            // Under an Indeterminate root a null db matches nothing, since no listed database
            // has a null name.
            return (this.DatabasesRoot != CheckState.Indeterminate ||
                (db != null && databaseFilter.ContainsKey(db)));
        }

        /// <summary>
        /// Indicate whether the filter matches the given schema.
        /// </summary>
        /// <param name="db">The name of the database in which the schema resides.</param>
        /// <param name="schema">The name of the schema to check.</param>
        /// <returns>True if the filter matches the databases tree root or
        /// if the given schema matches the filter.</returns>
        public bool MatchesSchema(string db, string schema)
		{
			Dictionary<string, HashSet<string>> dbDict;

			return (this.DatabasesRoot != CheckState.Indeterminate ||
				(databaseFilter.TryGetValue(db, out dbDict) &&
				dbDict.ContainsKey(schema)));
		}

        /// <summary>
        /// Indicate whether the fitler matches the given table.
        /// </summary>
        /// <param name="db">The name of the database in which the table resides.</param>
        /// <param name="schema">The name of the schema in which the table resides.</param>
        /// <param name="table">The name of the table to check.</param>
        /// <returns>True if the filter matches the database tree root or
        /// if the given table matches the filter.</returns>
        public bool MatchesTable(string db, string schema, string table)
		{
			Dictionary<string, HashSet<string>> dbDict;
			HashSet<string> tables;

			return (this.DatabasesRoot != CheckState.Indeterminate ||
				(databaseFilter.TryGetValue(db, out dbDict) &&
				dbDict.TryGetValue(schema, out tables) &&
				tables.Contains(table)));
		}
        #endregion
        #region recommendation filtering
        /// <summary>
		/// Determines whether this filter matches the given recommendation.
		/// </summary>
		/// <param name="recommendation">The recommendation to filter on.</param>
		/// <returns>True if the given recommendation matches this filter.</returns>
		public bool MatchesRecommendation(IRecommendation recommendation)
		{
			// If the recommendation needs to be checked against all of
			// these, do so
			if(recommendation is IProvideApplicationName)
			{
				// Each category that the recommendation provides must match. A category it does
				// not provide rejects the recommendation unless that root is Unchecked.
				if(!this.MatchesApplication((recommendation as IProvideApplicationName).ApplicationName))
				{
					return false;
				}
			}
			else if (ApplicationsRoot != CheckState.Unchecked)
			{
				// A recommendation lacking an application name passes this step only when the
				// applications root is Unchecked.
				return false;
			}
			
			if( recommendation is IProvideUserName)
			{
				if(!this.MatchesUser((recommendation as IProvideUserName).UserName))
				{
					return false;
				}
			}
			else if( UsersRoot != CheckState.Unchecked)
			{
				return false;
			}
			
			if(recommendation is IProvideHostName)
			{
				if(!this.MatchesHost((recommendation as IProvideHostName).HostName))
				{
					return false;
				}
			}
			else if( HostsRoot != CheckState.Unchecked )
			{
				return false;
			}

			// The database is checked here even when a table is provided below, so under
			// Indeterminate the database must be listed as well as the table.
			if( recommendation is IProvideDatabase )
			{
				if(!this.MatchesDatabase((recommendation as IProvideDatabase).Database))
				{
					return false;
				}
			}
			else if( DatabasesRoot != CheckState.Unchecked )
			{
				return false;
			}
		
			// Schema and table, on the other hand, are a bit odd.  If the recommendation
			// doesn't declare a schema or table, then it must be in a database that
			// is included in the filter (or the root of the database tree is checked).
            // If it does, then it needs to be included in that schema, otherwise it
            // must be included in the dbo schema (the default).
			if(recommendation is IProvideTableName)
			{
				IProvideTableName tableName = (recommendation as IProvideTableName);
                // A missing schema is read as "dbo"; for example database "Sales" with table
                // "Orders" and no schema is looked up as Sales.dbo.Orders.
                string schema = String.IsNullOrEmpty(tableName.Schema) ? 
                    "dbo" : tableName.Schema;

				// The table match decides the result, so the checks for earlier categories have
				// already run; for a table in a listed database whose schema or table is not
				// listed, this returns false.
				return this.MatchesTable(tableName.Database, schema, 
                    tableName.Table);
			}

			// If we've made it this far, then we're good
			return true;
		}
        #endregion
	}
}
