/*
 * Plain serializable data records: one describes a named, indexed setting entry with a URL and two
 * flags, the other a named video entry.
 */
using System;
using UnityEngine;


namespace IxteZa
{
    [Serializable]
    public class SettingItem
    {
        public string Name;

        public long Index;

        public string Url;

        public bool Enable;

        public bool Selected;
    }

    [Serializable]
    public class VideoItem
    {
        public string Name;
        public long AdIndex;
        public string VideoUrl;

        public bool EnableVideo;
        public bool EnableVideoSelected;
    }
}
