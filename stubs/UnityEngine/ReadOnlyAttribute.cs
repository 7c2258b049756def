// Stand-in for Unity.Collections.ReadOnlyAttribute (marks job data the job only reads) (engine not available here).
using System;

namespace Unity.Collections
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute { }
}
