// Stand-in for HarmonyX's Harmony.CreateAndPatchAll(Type, string), which Lib.Harmony lacks.
// It hands on to Lib.Harmony, so the patches are real.
using System;

namespace HarmonyLib
{
    public static class HarmonyX
    {
        extension(Harmony)
        {
            public static Harmony CreateAndPatchAll(Type type, string harmonyInstanceId)
            {
                var harmony = new Harmony(harmonyInstanceId);
                harmony.CreateClassProcessor(type).Patch();
                return harmony;
            }
        }
    }
}
