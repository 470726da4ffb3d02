/*
 * Two-property holder pairing a string Value with its ETag string.
 */
using System;

namespace S9MobileViewApp.Model
{
    public class CacheData
    {
        public String Value { get; set; }

        public String ETag { get; set; }
    }
}
