// Stands in for the in-game cheat console: the host's typed commands call these hooks.
using System;

public static class DebugConsole
{
    public static Action<int> OnAddMoney;
    public static Action OnClearPrefs;
}
