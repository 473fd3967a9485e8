/*
 * Plain record of a region's id, name and parentId.
 */
namespace Landevia.Model.Basic
{
    public class SysRegionVo
    {
        public string id { get; set; }
        public string name { get; set; }
        public string parentId { get; set; }
    }
}
