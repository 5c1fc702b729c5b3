/*
 * One played match with its texts ready to show, a win flag, and an arrow glyph string drawn in
 * the colour FontAwesomeColor.
 */
namespace DaltaFen.Models.ApiModels.MyRecentMatchesModels
{
    public class MyRecentMatchesDto
    {
        public string LadderName { get; set; }
        public string DatePlayedDisplay { get; set; }
        public string OpponentDisplay { get; set; }
        public bool PlayerWinMatch { get; set; }
        public string ScoreDisplay { get; set; }
        public string ArrowRankFontAwesome { get; set; }
        /// <summary>Hex colour of the rank arrow.</summary>
        public string FontAwesomeColor { get; set; }
    }
}
