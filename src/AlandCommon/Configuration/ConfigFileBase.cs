/*
 * Base for ini-backed settings whose virtual init records the file path for later reads.
 */
namespace AlandCommon.Configuration
{
    /// <summary>
    /// 基于 ini 文件的配置
    /// </summary>
    public abstract class ConfigFileBase
    {
        public string fileName { get; protected set; }

        public virtual void init(string fileName)
        {
            this.fileName = fileName;
        }
    }
}
