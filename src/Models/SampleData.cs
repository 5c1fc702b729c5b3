using System.Collections.Generic;

namespace DaltaFen.Models
{
    /// <summary>Images the side menu links show.</summary>
    public static class SampleData
    {
        public static IList<string> DashboardImagesList { get; private set; } = new List<string>();

        public static void Initialize()
        {
            DashboardImagesList = new List<string> { "dashboard_1.jpg", "dashboard_2.jpg", "dashboard_3.jpg", "dashboard_4.jpg" };
        }
    }

    /// <summary>The menu's links are built by RootPage, so there is nothing more to define at start.</summary>
    public static class SamplesDefinition
    {
        public static void Initialize()
        {
        }
    }
}
