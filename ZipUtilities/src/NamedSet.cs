/*
 * A case-insensitive set of file paths whose Name gives the archive folder they are placed under
 * when zipped together.
 */
using System;
using System.Collections.Generic;

namespace ZipUtilities
{
    public class NamedSet:HashSet<string>
    {
        public NamedSet()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public string Name { get; set; }

        public void AddRange(IEnumerable<string> list)
        {
            foreach (var item in list)
            {
                Add(item);
            }
        }
    }
}
