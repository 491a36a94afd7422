using System;
using System.Collections;
using System.Linq;


namespace Melretro.SQLdoctor.StandardClient.Controls.SettingsTabs
{
    class RecommendationIdSortComparer : IComparer
    {
        /// <summary>
        /// Performs comparison to help sort correctly by numbers instead of as strings.
        /// Sorts recommendations by category plus a numeric id instead of as string - 
        /// RL1 comes before RL10, R1 before R2, etc.
        /// Fall back to recommendationId string comparison when the category and the
        /// numeric id are the same.
        /// The exact format for a recommendation key is:
        /// "prefix""categoryAbbreviation""numericValue""suffix"; i.e. RLBP5v1.
        /// Exact format for the sorting is actually "categoryAbbrevation""numericValue".
        /// </summary>
        public int Compare(Object xcell, Object ycell)
        {
            // Both arguments must be UltraGridCell instances with non-null values, or the cast or
            // ToString throws.
            var gridCellX = (Infragistics.Win.UltraWinGrid.UltraGridCell)xcell;
            var gridCellY = (Infragistics.Win.UltraWinGrid.UltraGridCell)ycell;
            var xRecId = gridCellX.Value.ToString();
            var yRecId = gridCellY.Value.ToString();
            string xCategory, yCategory;
            int xIndex, yIndex;
            SplitRecommendationId(xRecId, out xCategory, out xIndex);
            SplitRecommendationId(yRecId, out yCategory, out yIndex);
            // Category is compared first, so number order only applies within one category.
            var result = xCategory.CompareTo(yCategory);
            if (result == 0)
            {
                result = xIndex.CompareTo(yIndex);
                if (result == 0)
                {
                    // Ties on category and number, such as "12v1" and "12v2", fall back to the
                    // full text.
                    return xRecId.CompareTo(yRecId);
                }
            }
            return result;
        }

        /// <summary>
        /// Splits a recommendation id into its numeric value and text portion.
        /// The format for a recommendation key is:
        /// "prefix""categoryAbbreviation""numericValue""suffix"; i.e. RLBP5v1.
        /// Exact format for the sorting is actually "categoryAbbrevation""numericValue".
        /// </summary>
        /// <param name="recommendationId">The recommendation id to split.</param>
        /// <param name="categoryId">returns the text portion of the id.</param>
        /// <param name="recommendationIndex">returns the numeric value of the id.</param>
        private static void SplitRecommendationId(string recommendationId, out string categoryId, out int recommendationIndex)
        {
            // Looks complex but is simple - figures out where the numeric portion of the key
            // starts so that the category id can be extracted - assumes that the numeric portion
            // is in the middle and not at the start or end of the recommendation key.
            var indexOfFirstNumber = recommendationId.IndexOf(recommendationId.ToCharArray().First(char.IsDigit));
            // Skips the fixed four-character prefix. The first digit must sit at index 4 or later,
            // and the id must contain a digit at all, or this step throws. For example,
            // "ABCDXY12v3" gives category "XY".
            categoryId = recommendationId.Substring(4, indexOfFirstNumber - 4);
            var indexString = recommendationId.Substring(indexOfFirstNumber);
            var endOfNumber = indexString.IndexOf('v');
            // A 'v' cannot be at index 0 because indexString starts with a digit. With no 'v',
            // everything after the first digit must parse as an integer.
            if (endOfNumber > 0)
            {
                indexString = indexString.Substring(0, endOfNumber);    // Trim the version suffix from the index (i.e. 5 instead of 5v1).
            }
            recommendationIndex = int.Parse(indexString);
        }
    }
}
