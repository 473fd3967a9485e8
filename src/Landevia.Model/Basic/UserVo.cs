/*
 * Plain record of a user's id, name, depName, roleName and photoPath.
 */
namespace Landevia.Model.Basic
{
    public class UserVo
    {
        public string id;
        public string name;
        public string depName;
        public string roleName;

        public string photoPath;
    }
}
