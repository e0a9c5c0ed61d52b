/*
 * Maps a package name to a version code: names containing "world" (case-sensitive) give "W", and
 * all others give "P".
 */
using System;

namespace LandeTro.version
{
    public class VersionUtil
    {
        public const string POLAND = "P";
        public const string WORLD = "W";
        public const string PATTERN = "world";

        public static string GetCurrentVersion(string package)
        {
            return package.Contains(PATTERN) ? WORLD : POLAND;
        }
    }
}
