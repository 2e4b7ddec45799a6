/*
 * Describes a resource file by its name, size and version, plus loading flags.
 * DownLoadAssetBundleInfo inherits all of these and adds isChanged.
 */
using System;

namespace Game.MasterEntities
{
    public class ResFileVersionInfo
    {
        public string FileName;
        public int Size;
        public int Version;
        public bool InitLoad;
        public bool needDownLoad;
        public bool IsAssetBundle;
        public bool IsTutorial;
    }

    public class DownLoadAssetBundleInfo : ResFileVersionInfo
    {
        public bool isChanged;
    }
}
