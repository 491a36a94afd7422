namespace Melretro.SQLdoctor.Common.Services
{
    /// <summary>
    /// Hands out the services of the prescriptive analyzer.
    /// </summary>
    public static class RecommendationServicesFactory
    {
        private static readonly RecommendationService Service = new RecommendationService();

        public static T GetService<T>() where T : class
        {
            return Service as T;
        }
    }
}
