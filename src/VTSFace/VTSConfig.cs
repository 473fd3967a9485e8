/*
 * Keeps face-module settings in the "vtsfacebase" section of an INI file and exposes them through
 * one shared instance. Each property reads its key lazily on first get and caches the value in a
 * backing field. On set, it updates the cache and writes the key back at once. init must supply
 * the file path before any property is read, because a cached value is never reloaded when the
 * path changes. The rotation value uses the same "rotateType" key that VTSFaceCenter.RotateType_x
 * reads and writes.
 */
using System;
using AlandCommon;
using AlandCommon.Configuration;

namespace VTSFace
{
    public class VTSConfig : ConfigFileBase
    {
        /// <summary>
        /// Shared instance: all callers read and write through this one cache, so a value set here
        /// is seen by every later get without touching the file.
        /// </summary>
        readonly static public VTSConfig Instance = new VTSConfig();
        private string configFileName;

        /// <summary>
        /// Only stores the path. Cached fields are not cleared, so a property read before this call
        /// keeps whatever it loaded then.
        /// </summary>
        public void init(string configFile)
        {
            configFileName = configFile;
        }

        /// <summary>
        /// -1 marks "not yet loaded". The getter reloads while the cache is below 10, so a stored
        /// value under 10 is read from the file on every get. With 5 in the file, each get calls
        /// GetInt and returns 5. With 80 loaded, later gets skip the file.
        /// </summary>
        private int _floatFazhi = -1;
        public int floatFazhi
        {
            get
            {
                if (_floatFazhi < 10)
                {
                    _floatFazhi = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "floatFazhi", 80, configFileName);
                }
                return _floatFazhi;
            }
            set
            {
                _floatFazhi = value;
                AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "floatFazhi", value, configFileName);
            }
        }

        /// <summary>
        /// Same lazy load as floatFazhi, with the same below-10 reload rule and 80 as the GetInt
        /// fallback.
        /// </summary>
        private int _hongwaifazhi = -1;
        public int hongwaifazhi
        {
            get
            {
                if (_hongwaifazhi < 10)
                {
                    _hongwaifazhi = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "hongwaifazhi", 80, configFileName);
                }
                return _hongwaifazhi;
            }
            set
            {
                _hongwaifazhi = value; AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "hongwaifazhi", value, configFileName);
            }
        }

        /// <summary>
        /// The remaining int properties use -1 as the unloaded marker and reload only while the
        /// cache is negative. Any value of 0 or more, including a stored 0, is cached after the
        /// first get, while a negative value in the file is re-read on each get.
        /// </summary>
        private int _showNumerical = -1;
        public int showNumerical
        {
            get
            {
                if (_showNumerical < 0)
                {
                    _showNumerical = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "showNumerical", 1, configFileName);
                }
                return _showNumerical;
            }
            set
            {
                _showNumerical = value;
                AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "showNumerical", value, configFileName);
            }
        }

        private int _hongWaiNumerical = -1;
        public int hongWaiNumerical
        {
            get
            {
                if (_hongWaiNumerical < 0)
                {
                    _hongWaiNumerical = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "hongWaiNumerical", 0, configFileName);
                }
                return _hongWaiNumerical;
            }
            set
            {
                _hongWaiNumerical = value;
                AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "hongWaiNumerical", value, configFileName);
            }
        }
        private int _x = -1;
        public int x 
        {
            get
            {
                if (_x < 0) 
                {
                    _x = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "x", 0, configFileName);
                }
                return _x;
            }
            set
            {
                _x = value;
                AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "x", value, configFileName);
            }
        }
        private int _y = -1;
        public int y 
        {
            get
            {
                if (_y < 0)
                {
                    _y = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "y", 0, configFileName);
                }
                return _y;
            }
            set {
                _y = value;
                AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "y", value, configFileName);
            }
        }
        /// <summary>
        /// The 320 passed to GetInt here and the 240 for width are the fallback sizes. They match
        /// the initial values VTSFaceCenter gives its own height and width.
        /// </summary>
        private int _height = -1;
        public int height
        {
            get
            {
                if (_height < 0)
                {
                    _height = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "height", 320, configFileName);
                }
                return _height;
            }
            set
            {
                _height = value; AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "height", value, configFileName);
            }
        }
        private int _width = -1;
        public int width
        {
            get
            {
                if (_width < 0)
                {
                    _width = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "width", 240, configFileName);
                }
                return _width;
            }
            set
            {
                _width = value;
                AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "width", value, configFileName);
            }
        }
        /// <summary>
        /// The four location_* keys all fall back to 50.
        /// </summary>
        private int _location_y = -1;
        public int location_y 
        {
            get
            {
                if (_location_y < 0)
                {
                    _location_y = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "location_y", 50, configFileName);
                }
                return _location_y;
            }
            set {
                _location_y = value;
                AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "location_y", value, configFileName);
            }
        }
        private int _location_x = -1;
        public int location_x
        {
            get
            {
                if (_location_x < 0)
                {
                    _location_x = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "location_x", 50, configFileName);
                }
                return _location_x;
            }
            set
            {
                _location_x = value; AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "location_x", value, configFileName);
            }
        }
        private int _location_width = -1;
        public int location_width
        {
            get
            {
                if (_location_width < 0)
                {
                    _location_width = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "location_width", 50, configFileName);
                }
                return _location_width;
            }
            set
            {
                _location_width = value;
                AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "location_width", value, configFileName);
            }
        }
        private int _location_height = -1;
        public int location_height
        {
            get
            {
                if (_location_height < 0)
                {
                    _location_height = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "location_height", 50, configFileName);
                }
                return _location_height;
            }
            set
            {
                _location_height = value;
                AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "location_height", value, configFileName);
            }
        }

        /// <summary>
        /// null marks the flag as unloaded. Any nonzero integer in the file reads as true, and the
        /// setter writes back only 1 or 0. A stored 2 therefore reads as true and becomes 1 once
        /// the property is set to true.
        /// </summary>
        private bool? _hongwaiEnable = null;
        public bool hongwaiEnable
        {
            get
            {
                if (_hongwaiEnable == null)
                {
                    _hongwaiEnable = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "hongwaiEnable", 0, configFileName) != 0;
                }
                return _hongwaiEnable != null ? Convert.ToBoolean(_hongwaiEnable) : false;
            }
            set
            {
                _hongwaiEnable = value;
                AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "hongwaiEnable", value ? 1 : 0, configFileName);
            }
        }
        /// <summary>
        /// Same nullable caching as hongwaiEnable, with 0 (false) as the GetInt fallback.
        /// </summary>
        private bool? _huotiCheckEnable = null;
        public bool huotiCheckEnable
        {
            get
            {
                if (_huotiCheckEnable == null)
                {
                    _huotiCheckEnable = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "huotiCheckEnable", 0, configFileName) != 0;
                }
                return _huotiCheckEnable != null ? Convert.ToBoolean(_huotiCheckEnable) : false;
            }
            set
            {
                _huotiCheckEnable = value;
                AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "huotiCheckEnable", value ? 1 : 0, configFileName);
            }
        }

        /// <summary>
        /// Reads and writes the "rotateType" key, the same key VTSFaceCenter.RotateType_x uses.
        /// Each class caches it separately, so once both have loaded, a set through one is not seen
        /// by a get through the other. VTSFaceCenter maps 0 through 5 to a rotation or flip and any
        /// other value to none.
        /// </summary>
        private int _rotateType = -1;
        public int RotateType
        {
            get
            {
                if (_rotateType < 0)
                {
                    _rotateType = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "rotateType", 0, configFileName);
                }
                return _rotateType;
            }
            set
            {
                _rotateType = value;
                AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "rotateType", value, configFileName);
            }
        }
    }
}
