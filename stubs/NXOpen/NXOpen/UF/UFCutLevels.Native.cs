// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Runtime.InteropServices;

namespace NXOpen.UF
{
    /// <summary>The levels kept here, handed to the native stand-in (stubs/ufun) whose
    /// UF_CUT_LEVELS_load the add-in calls directly.</summary>
    public partial class UFCutLevels
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int LevelsOf(Tag operation, int topOff, IntPtr levels, int capacity);

        // Kept alive for as long as the native library holds the function.
        private static readonly LevelsOf levelsOf = CopyLevels;

        [DllImport("libufun_cam.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void stub_set_levels_of(LevelsOf levelsOf);

        /// <summary>Registers with the native library; without it (not built) the add-in's own call fails as the host's would.</summary>
        public UFCutLevels()
        {
            try { stub_set_levels_of(levelsOf); } catch (DllNotFoundException) { }
        }

        private static int CopyLevels(Tag operation, int topOff, IntPtr levels, int capacity)
        {
            CutLevelsStruct s;
            UFSession.GetUFSession().CutLevels.Load(operation, out s);
            CutLevelSingle[] list = topOff == 1 ? s.top_off_levels : s.cut_levels;
            for (int i = 0; i < list.Length && i < capacity; i++)
                Marshal.StructureToPtr(list[i], levels + i * Marshal.SizeOf(typeof(CutLevelSingle)), false);
            return list.Length;
        }
    }
}
