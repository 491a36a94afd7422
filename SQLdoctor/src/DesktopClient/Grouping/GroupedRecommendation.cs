/*
 * Combines several recommendations into one list that also acts as a single recommendation. Most
 * single-value properties are read from the first member, with a fixed default when the list is
 * empty. Status flags are combined across all members. The three display texts are worked out on
 * first read, from plural resource templates for the group's ID, and then cached.
 * Optimization-state setters do nothing; state updates are passed to the member with the matching
 * RankID.
 */
using System;
using System.Collections.Generic;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Helpers;
using Melretro.SQLdoctor.Common.Objects;
using Melretro.SQLdoctor.Common.Ranking;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.Common.Resources;

namespace Melretro.SQLdoctor.DesktopClient.Grouping
{
	internal class GroupedRecommendation : List<IRecommendation>, IRecommendation
	{
		/// <summary>
		/// Each cached text starts as null and is filled on the first read of its property. Null
		/// means it has not been worked out yet.
		/// </summary>
		string _findingTextResolved;
		string _impactExplanationTextResolved;
		string _recommendationTextResolved;

		/// <summary>
		/// This constructor is private, so outside code builds groups only through the two-argument
		/// constructor.
		/// </summary>
		GroupedRecommendation() { }

		/// <summary>
		/// Null arguments are skipped, so a new group can hold zero, one or two members. More can
		/// be added later through List.Add.
		/// </summary>
		public GroupedRecommendation(IRecommendation r1, IRecommendation r2)
		{
			if (r1 != null)
				Add(r1);

			if (r2 != null)
				Add(r2);
		}

		#region Index IRecommendation

		#region IRecommendation Members

		/// <summary>
		/// This is true if any member provides scripts, even though the group's own
		/// IsScriptGeneratorProvider is always false.
		/// </summary>
		public bool ContainsScriptGeneratorProvider
		{
			get
			{
				foreach (IRecommendation r in this)
				{
					if (r.IsScriptGeneratorProvider)
						return true;
				}

				return false;
			}
		}

		public bool ContainsTSqlRecommendation
		{
			get
			{
				foreach (IRecommendation r in this)
				{
					if (r is TSqlRecommendation)
						return true;
				}

				return false;
			}
		}

		#region IRecommendation Members

		public IEnumerable<string> AffectedBatches
		{
			// The first member stands for the whole group here and in the other single-value
			// properties. An empty group returns null.
			get { return Count > 0 ? this[0].AffectedBatches : null; }
		}

		public string ID
		{
			get { return Count > 0 ? this[0].ID : string.Empty; }
		}

		public string Category
		{
			get { return Count > 0 ? this[0].Category : string.Empty; }
		}

		public int ConfidenceFactor
		{
			// An empty group reports a confidence of 1, not 0. ImpactFactor follows the same rule.
			get { return Count > 0 ? this[0].ConfidenceFactor : 1; }
		}

		public string FindingText
		{
			get
			{
				// This runs once. The first member's text stays as the result when the group's ID
				// has no plural template.
				if(_findingTextResolved == null)
				{
					_findingTextResolved = Count > 0 ? this[0].FindingText : string.Empty;

					string findingTextPlural = SQLdoctorResources.GetPluralFinding(ID);
					if(!string.IsNullOrEmpty(findingTextPlural))
					{
						try
						{
							// The group itself is passed to FormatHelper.Format along with the
							// template.
							_findingTextResolved = FormatHelper.Format(findingTextPlural, this);
						} 
						catch (Exception e)
						{
							// If formatting fails, the raw template is kept and the error is
							// logged, so the getter does not throw.
							_findingTextResolved = findingTextPlural; // use the plural version as is
							ExceptionLogger.Log("GroupedRecommendation.FindingText", e);
						}
					}
				}

				return _findingTextResolved;
			}
		}

		public bool Flagged
		{
			get
			{
				// The group counts as flagged if any member is flagged. The setter pushes the
				// value to every member.
				foreach (IRecommendation r in this)
				{
					if (r.Flagged)
						return true;
				}

				return false;
			}
			set
			{
				foreach (IRecommendation r in this)
					r.Flagged = value;
			}
		}

		public string ImpactExplanationText
		{
			get
			{
				if(_impactExplanationTextResolved == null)
				{
					_impactExplanationTextResolved = Count > 0 ? this[0].ImpactExplanationText : string.Empty;

					// This follows the same once-only, template-then-fallback steps as
					// FindingText, using the impact-explanation template.
					string impactExplanationPlural = SQLdoctorResources.GetPluralImpactExplanation(ID);
					if (!string.IsNullOrEmpty(impactExplanationPlural))
					{
						try
						{
							_impactExplanationTextResolved = FormatHelper.Format(impactExplanationPlural, this);
						} 
						catch (Exception e)
						{
							_impactExplanationTextResolved = impactExplanationPlural; // use the plural version as is
							ExceptionLogger.Log("GroupedRecommendation.ImpactExplanationText", e);
						}
					}
				}

				return _impactExplanationTextResolved;
			}
		}

		public int ImpactFactor
		{
			get { return Count > 0 ? this[0].ImpactFactor : 1; }
		}

		public double Relevance
		{
			get { return Count > 0 ? this[0].Relevance : 0; }
		}

		public bool IsScriptGeneratorProvider
		{
			get { return false; }
		}

		public RecommendationLinks Links
		{
			get { return Count > 0 ? this[0].Links : null; }
		}

		public int RankID
		{
			get { return Count > 0 ? this[0].RankID : 0; }
		}

		public string RecommendationText
		{
			get
			{
				if (_recommendationTextResolved == null)
				{
					_recommendationTextResolved = Count > 0 ? this[0].RecommendationText : string.Empty;

					// This follows the same steps as FindingText, using the recommendation
					// template.
					string recommendationTextPlural = SQLdoctorResources.GetPluralRecommendation(ID);
					if (!string.IsNullOrEmpty(recommendationTextPlural))
					{
						try
						{
							_recommendationTextResolved = FormatHelper.Format(recommendationTextPlural, this);
						} 
						catch (Exception e)
						{
							_recommendationTextResolved = recommendationTextPlural; // use the plural version as is
							ExceptionLogger.Log("GroupedRecommendation.RecommendationText", e);
						}
					}
				}

				return _recommendationTextResolved;
			}
		}

		public RecommendationType RecommendationType
		{
			get { return Count > 0 ? this[0].RecommendationType : default(RecommendationType); }
		}

		public IEnumerable<DatabaseObjectName> SourceObjects
		{
			get { return Count > 0 ? this[0].SourceObjects : null; }
		}

		public IList<string> Tags
		{
			get { return Count > 0 ? this[0].Tags : null; }
		}

		public bool OptimizationComplete
		{
			get
			{
				// The group is complete only when every member is complete. An empty group reports
				// true.
				foreach (IRecommendation r in this)
				{
					if (!r.OptimizationComplete)
						return false;
				}

				return true;
			}
			// The assigned value is ignored because the state is derived from the members. The
			// same holds for the two setters below.
			set { }
		}

		public bool OptimizationInProgress
		{
			get
			{
				foreach (IRecommendation r in this)
				{
					if (r.OptimizationInProgress)
						return true;
				}

				return false;
			}
			set { }
		}

		public Exception OptimizationException
		{
			get
			{
				// This returns the first non-null exception in list order.
				foreach (IRecommendation r in this)
				{
					if (r.OptimizationException != null)
						return r.OptimizationException;
				}

				return null;
			}
			set { }
		}

		public void UpdateOptimizationState(IRecommendation r)
		{
			foreach (IRecommendation t in this)
			{
				// Members are matched by RankID, and only the first match is updated. If nothing
				// matches, the call does nothing.
				if (r.RankID == t.RankID)
				{
					t.UpdateOptimizationState(r);
					return;
				}
			}
		}
		
		#endregion

		#endregion Index IRecommendation

		#region Index IRecommendation new members

		#region IRecommendation Members

		public float ComputedRankFactor
		{
			get { return Count > 0 ? this[0].ComputedRankFactor : 0.0f; }
		}

		#endregion
		
		#region IRecommendation Members

		/// <summary>
		/// This does nothing for a group. ComputedRankFactor reports the first member's value,
		/// computed on that member.
		/// </summary>
		public void ComputeRankFactor(AnalysisConfiguration config, RankingStats rankingStats)
		{ }

		#endregion

		#endregion Index IRecommendation new members

		
		#endregion
	}
}
