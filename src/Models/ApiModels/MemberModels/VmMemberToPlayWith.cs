/*
 * An empty class with no members, so an instance carries no data.
 */
namespace DaltaFen.Models.ApiModels.MemberModels
{
    public class VmMemberToPlayWith
    {
    }
}
