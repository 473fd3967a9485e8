/*
 * Holds one user's face record: user ID, face ID, feature and photo data as strings, plus a
 * numeric source.
 */
namespace Elremex.Browser.Model
{
    public class RegisterTsUserFaceInfo
    {
        public string tsUserId { get; set; }
        public string faceId { get; set; }
        public string feature { get; set; }
        public string photoData { get; set; }
        public int dataSources { get; set; }

    }
}
