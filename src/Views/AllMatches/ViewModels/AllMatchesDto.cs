/*
 * Holds a ladder's id and name together with its match count.
 */
namespace DaltaFen.Views.AllMatches.ViewModels
{
    public class AllMatchesDto
    {
        public int LadderId { get; set; }
        public string LadderName { get; set; }
        public int LadderMatchesCount { get; set; }
    }
}
