using System;

namespace ElreRex.Common
{
    /// <summary>
    /// Style de bordure de l'éditeur
    /// </summary>
    public enum EditBorderStyle
    {
        /// <summary>
        /// These values are explicit because code may store or compare them numerically. Keep the
        /// numbers unchanged when adding members.
        /// </summary>
        None = 0,
        Fixed3D = 1,
        FixedSingle = 2,
        System = 3
    }

    /// <summary>
    /// Callback d'énumération des fenêtres enfants
    /// </summary>
    public delegate bool EnumChildProc(IntPtr hwnd, IntPtr lparam);

    /// <summary>
    /// Callback de hook
    /// </summary>
    public delegate IntPtr HookHandler(int ncode, IntPtr wparam, IntPtr lparam);
}
