/*
 * Declares a three-string version record and the configuration contract requiring file-based
 * initialisation.
 */
using System;

namespace Arcface
{
    public struct ASFVERSION
    {
        public string Version;
        public string BuildDate;
        public string CopyRight;
    }
    public interface ISysaniaFaceConfiguration
    {
        bool init(string filePath);
    }


}
