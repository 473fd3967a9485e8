/*
 * Data classes for a titled set of screenshots. MediaScreenshotInfo groups device, business type
 * and source values with a list of MediaDataEntity items, each holding a subtitle and photo data.
 */
using System.Collections.Generic;

namespace Elremex.Browser.Model
{
    public class MediaScreenshotInfo
    {
        public string id { get; set; }
        public string devId { get; set; }
        public string title { get; set; }
        /// <summary>
        /// Starts as an empty list, so items can be added without a null check.
        /// </summary>
        public List<MediaDataEntity> mediaData { get; set; } = new List<MediaDataEntity>();
        public int busType { get; set; }
        public int dataSources { get; set; }
        public string temp { get; set; }
    }

    public class MediaDataEntity
    {
        public string subTitle { get; set; }
        public string photoData { get; set; }
    }
}
