// The start: the "Components" level, one object for each small component that no loaded scene holds,
// carrying what its script reads, so each can be driven with send, touch, mouse, key and click.
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static class ComponentsScene
    {
        public static void Build()
        {
        }
    }
}
