/*
 * One of the member's ladders, ready to show. Each optional text has its own Is...Visible flag,
 * set separately, so the view can hide that text.
 */
namespace DaltaFen.Models.ApiModels.MyCurrentLadderModels
{
    public class VmCurrentLadder
    {
        public int LadderId { get; set; }
        public string Name { get; set; }
        public string RankDisplay { get; set; }
        public string PartnerName { get; set; }
        public bool IsPartnerNameVisible { get; set; }
        public string WildcardMessage { get; set; }
        public bool IsWildcardMessageVisible { get; set; }
        public bool IsProposeMatchVisible { get; set; }
    }
}
