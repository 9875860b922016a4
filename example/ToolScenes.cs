// The start: the tool and test scenes (ModelTest, CapturePose, TestPaster, testFilter, TestWebCamera,
// tester, testCharacterData): each the level-1 or level-2 placeholder scene plus the tool's own objects.
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static class ToolScenes
    {
        public static void Build(string name)
        {
        }
    }
}
