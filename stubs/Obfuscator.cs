// Stand-in for the Beebyte obfuscator's [Skip] marker (exclude a member from renaming); it has no effect at run time.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class SkipAttribute : Attribute
    {
    }
}
