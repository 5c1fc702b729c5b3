/*
 * Holds one ladder's details for display. The constructor starts AdminEmails as an empty list, and
 * IsProposeMatchVisible is computed from LadderStyle.
 */
using System.Collections.Generic;

namespace DaltaFen.Views.MyCurrentLadder.ViewModels
{
    public class VmLadderDetails
    {
        #region Constructors

        public VmLadderDetails()
        {
            AdminEmails = new List<string>();
        }
        #endregion

        #region Properties

        public int Id { get; set; }
        public string Name { get; set; }
        public IList<string> AdminEmails { get; set; }
        public int TeamId { get; set; }
        public string AdminEmail { get; set; }
        public string LadderStyle { get; set; }
        /// <summary>
        /// Uses exact, case-sensitive string equality: only "ActivityBased" returns true, and null
        /// or any other style hides match proposing.
        /// </summary>
        public bool IsProposeMatchVisible => LadderStyle == "ActivityBased";

        #endregion
    }
}
