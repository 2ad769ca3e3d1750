// Stand-in for the host's ImGui node library: makes the nodes that the generated code asks for by name.
using System;
using VL.Core;

namespace VL.ImGui
{
    public static class NodeFactory
    {
        public static IVLNode Create(NodeContext context, string name, string category)
            => throw new NotSupportedException($"No node {category}.{name}");
    }
}
