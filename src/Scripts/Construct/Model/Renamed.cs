/*
 * Holds a pair of uids, one new and one old.
 */
namespace Construct.Model
{
    public class Renamed
    {
        public string NewUid;
        public string OldUid;
    }
}
